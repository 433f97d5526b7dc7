/*
 * Final screen of the SGC realignment, whose behaviour depends on AppConf.H2UserExperience. Manual
 * shows current and new values and waits for Save, User only offers a realign button, and Auto
 * stores the new values at once. Storing writes through Database and copies the three active
 * factors from AppData's SGC data into AppConf. It also sets the saved flag that Next checks
 * before leaving.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Resources;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
	class SGCDone3bInfoPresenter : InfoPresenter
	{
		/// <summary>
		/// Set only by UpdateAppConf; while it is false, Next asks for confirmation before moving
		/// on.
		/// </summary>
		private bool saved;

		protected override bool EnableBack
		{
			get { return false; }
		}
		protected override string StatusText
		{
			get
			{
				return "SGC Realignment > Done 3b";
			}
		}
		protected override string InstructionText
		{
			get
			{
				return string.Empty;
			}
		}
		protected override IEnumerable<TextPairItem> Items
		{
			get
			{
				// An empty list, so the base start shows no rows; Manual mode replaces it with
				// ItemsRaw.
				return new List<TextPairItem>();
			}
		}
		/// <summary>
		/// Pairs each active factor's stored value with the value from AppData's SGC data, and adds
		/// the factory values for reference, all at two decimals.
		/// </summary>
		private static IEnumerable<TextPairItem> ItemsRaw
		{
			get
			{
				var sgc = AppData.Instance.sgcData;
				return new[]
				{
					new TextPairItem("SGCF_active (current)", AppConf.H2SGCFactive.ToString("F2")),
					new TextPairItem("SGCF_active (new)", sgc.SGCFactive.ToString("F2")),

					new TextPairItem("Consumption_active (current)", AppConf.H2ConsActive.ToString("F2")),
					new TextPairItem("Consumption_active (new)", sgc.ConsActive.ToString("F2")),

					new TextPairItem("Sens_active (current)", AppConf.H2SensActive.ToString("F2")),
					new TextPairItem("Sens_active (new)", sgc.SensActive.ToString("F2")),

					new TextPairItem(string.Empty, string.Empty),

					new TextPairItem("SGCF_factory", AppConf.H2SGCFfactory.ToString("F2")),
					new TextPairItem("Consumption_factory", AppConf.H2ConsFactory.ToString("F2")),
				};
			}
		}
		/// <summary>
		/// Shown after a Manual save. AppConf already holds the new values by then, so one column
		/// is enough.
		/// </summary>
		private static IEnumerable<TextPairItem> ItemsSaved
		{
			get
			{
				return new[]
				{
					new TextPairItem("SGCF_active", AppConf.H2SGCFactive.ToString("F2")),
					new TextPairItem("Consumption_active", AppConf.H2ConsActive.ToString("F2")),
					new TextPairItem("Sens_active", AppConf.H2SensActive.ToString("F2")),

					new TextPairItem(string.Empty, string.Empty),

					new TextPairItem("SGCF_factory", AppConf.H2SGCFfactory.ToString("F2")),
					new TextPairItem("Consumption_factory", AppConf.H2ConsFactory.ToString("F2")),
				};
			}
		}

		protected override void OnStart()
		{
			base.OnStart();
			view.UseCompactView();

			// Disabled, or any other value, keeps the empty instruction text and list from the
			// base start and leaves the button text as the view has it.
			switch (AppConf.H2UserExperience)
			{
				case H2UserExperience.Manual:
					view.Items = ItemsRaw;
					view.InstructionText = "The H2 sensor can be realignment with following values:";
					view.ButtonText = "Save new values";
					break;
				case H2UserExperience.User:
					view.InstructionText = "The H2 sensor shows a minor misalignment which can be corrected.";
					view.ButtonText = "Realign H2 sensor";
					break;
				case H2UserExperience.Auto:
					view.InstructionText = "The H2 sensor has been realigned.";
					view.ButtonText = string.Empty;
					// Auto saves without asking, so the saved flag is already set and Next will
					// not warn.
					Database.Instance.UpdateSGCRealigh();
					UpdateAppConf();
					break;
			}
		}
		private void UpdateAppConf()
		{
			saved = true;
			var sgc = AppData.Instance.sgcData;
			AppConf.H2SGCFactive = sgc.SGCFactive;
			AppConf.H2ConsActive = sgc.ConsActive;
			AppConf.H2SensActive = sgc.SensActive;
		}
		/// <summary>
		/// After confirmation, saves exactly as Auto mode does, then replaces the list and empties
		/// the button text. Answering No leaves everything unsaved.
		/// </summary>
		public override void OnClick()
		{
			string msg = "Current 'active' values will be changed.\nDo you want to continue?";
			var res = MsgBox.ShowModal(msg, Res.BtnYes, Res.BtnNo);
			if (res == DialogResult.Yes)
			{
				Database.Instance.UpdateSGCRealigh();
				UpdateAppConf();
				view.Items = AppConf.H2UserExperience == H2UserExperience.Manual ? ItemsSaved : Items;
				view.ButtonText = string.Empty;
			}
		}
		public override void Next()
		{
			if(!saved)
			{
				string msg = "The new values were not saved.\nDo you want to continue anyway?";
				if(MiriTo.UI.MsgBox.ShowModal(msg, Res.BtnYes, Res.BtnNo) == DialogResult.No)
					return;
			}
			base.Next();
		}
	}
}
