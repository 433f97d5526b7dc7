/*
 * Setup screen for the hydrogen user-experience mode and the flush time. OnStart fills the view
 * from AppConf. Mode changes and flush-time edits from the view are written straight back to
 * AppConf, and the description text follows the selected mode.
 */
using System;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
	internal class HyrdSetupUserPresenter : PresenterWizard<ViewHyrdSetupUser>
	{
		protected override bool VisibleNext
		{
			get { return false; }
		}
		protected override string StatusText
		{
			get { return R.TitleH2Setup; }
		}
		protected override void OnStart()
		{
			base.OnStart();

			view.SetH2UserExperience(AppConf.H2UserExperience);
			view.SetFlushTimeValue(AppConf.H2FlushTime.ToString());
			view.SetFlushTimeTitle(R.BtnH2FlushTime);

			view.SetBtnDisabledText(R.BtnH2Disabled);
			view.SetBtnManualText(R.BtnH2Manual);
			view.SetBtnUserText(R.BtnH2User);
			view.SetBtnSGCText(R.BtnH2SGC);

			UpdateDescriptionText();

		}
		public void OnH2UserExperienceChanged(H2UserExperience userExperience)
		{
			AppConf.H2UserExperience = userExperience;
			UpdateDescriptionText();
		}
		public void OnFlushTimeClick()
		{
			string val = KeyboardHelper.TypeNumeric(R.BtnH2FlushTime, AppConf.H2FlushTime.ToString());
			// The displayed value is refreshed only when UpdateFlushTime accepts the input;
			// cancelled or rejected entries leave both AppConf and the view unchanged.
			if (!string.IsNullOrEmpty(val))
				if (UpdateFlushTime(val))
					view.SetFlushTimeValue(AppConf.H2FlushTime.ToString());
		}
		private bool UpdateFlushTime(string text)
		{
			try
			{
				int val = int.Parse(text);
				// Accepts only 6 to 19, so 5 and 20 are rejected. Non-integer text throws, the
				// exception is swallowed, and the method also returns false.
				if (val > 5 && val < 20)
				{
					AppConf.H2FlushTime = val;
					return true;
				}
			}
			catch (Exception)
			{}
			return false;
		}
		private void UpdateDescriptionText()
		{
			// Auto uses the SGC description; any other value leaves the current text as it is.
			switch (AppConf.H2UserExperience)
			{
				case H2UserExperience.Disabled:
					view.SetDescriptionText(R.H2UserExperienceDisabled);
					break;
				case H2UserExperience.Manual:
					view.SetDescriptionText(R.H2UserExperienceManual);
					break;
				case H2UserExperience.User:
					view.SetDescriptionText(R.H2UserExperienceUser);
					break;
				case H2UserExperience.Auto:
					view.SetDescriptionText(R.H2UserExperienceSGC);
					break;
			}
		}
	}
}
