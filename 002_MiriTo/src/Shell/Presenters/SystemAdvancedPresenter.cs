/*
 * Runs the advanced system menu. OnStart labels each button from the resource classes and shows
 * the screenshot button only when AppConf.DebugScreenshots is set. Each button handler passes its
 * request to the current workflow, but only when that workflow is a MainSystemFlow, and does
 * nothing otherwise. Screenshots works on its own: it needs a USB stick, rebuilds a per-locale
 * capture folder, asks for confirmation, runs ScreenMaker and then goes home.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
	internal class SystemAdvancedPresenter : PresenterWizard<ViewSystemAdvanced>
	{
		protected override bool VisibleNext
		{
			// This menu has no Next step, because every choice leaves through its own handler.
			get { return false; }
		}

		protected override string StatusText
		{
			get { return R.TitleSystemAdvanced; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			// The hydrogen button calls OnH2Setup through OnHydrCalibr, and the printer-select
			// button carries the temperature-control title and leads to OnTempControl.
			view.ButtonHydrCalibr.Text = R.BtnH2Setup;
			view.ButtonHydrCalibr.SmallText = " ";
			view.ButtonPrinterSelect.Text = R.TempControlTitle;
			view.ButtonPrinterSelect.SmallText = " ";
			view.ButtonAppConf.Text = R.BtnAppConf;
			view.ButtonAppConf.SmallText = R.TextAppConf;
			view.ButtonAmbientLimits.Text = R.BtnAmbientLimits;
			view.ButtonAmbientLimits.SmallText = " ";
			view.ButtonPgaTest.Text = R.BtnPgaTest;
			view.ButtonPgaTest.SmallText = " ";
			view.ButtonScreenshots.Text = R.BtnMakeScreens;
			view.ButtonScreenshots.SmallText = " ";
			// The screenshot button is visible only when the DebugScreenshots setting is on.
			view.ButtonScreenshots.Visible = AppConf.DebugScreenshots;
			view.ButtonHost.Text = Res.BtnHost;
		}

		public void OnHydrCalibr()
		{
			// A null workflow, or one of any other type, makes the cast yield null, so the click
			// is ignored.
			var wizard = WorkflowService.workflow as MainSystemFlow;
			if (wizard != null)
				wizard.OnH2Setup();
		}

		#region handle view events
		public void OnAppConf()
		{
			var wizard = WorkflowService.workflow as MainSystemFlow;
			if (wizard != null)
				wizard.OnAppConf();
		}

		public void OnAmbientLimits()
		{
			var wizard = WorkflowService.workflow as MainSystemFlow;
			if (wizard != null)
				wizard.OnAmbientLimits();
		}

		public void OnPgaTest()
		{
			var wizard = WorkflowService.workflow as MainSystemFlow;
			if (wizard != null)
				wizard.OnPgaTest();
		}

		public void OnTempControl()
		{
			var wizard = WorkflowService.workflow as MainSystemFlow;
			if (wizard != null)
				wizard.OnTempControl();
		}

		public void OnHost()
		{
			var wizard = WorkflowService.workflow as MainSystemFlow;
			if (wizard != null)
				wizard.OnHost();
		}

		public void Screenshots()
		{
			// Capturing stops here with a message when no USB stick is reported.
			if (Upgrade.IsUsbStickInserted.Equals(false))
			{
				MsgBox.ShowModal("Please inject USB stick!", Res.BtnOK);
				return;
			}
			try
			{
				if (!Directory.Exists(FlashFx.ScreenshotFolder))
					Directory.CreateDirectory(FlashFx.ScreenshotFolder);
				// A null or empty locale falls back to "en-US", so for example an unset locale
				// writes into ScreenshotFolder\en-US.
				string locale = string.IsNullOrEmpty(AppConf.Locale) ? "en-US" : AppConf.Locale;
				string folder = Path.Combine(FlashFx.ScreenshotFolder, locale);
				// Any existing folder for this locale is deleted with its contents, so each run
				// starts empty and no images from an earlier run remain.
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
				Directory.CreateDirectory(folder);
				// Later captures are saved into this folder.
				ScreenCapture.ScreensFolder = folder;
			}
			catch (Exception)
			{
				// Any failure while creating or deleting the folders ends the run before anything
				// is captured.
				MsgBox.ShowModal("Cannot create screenshots folder!", Res.BtnOK);
				return;
			}
			// The run goes on only on DialogResult.Yes; any other result returns with nothing
			// captured.
			if (MsgBox.ShowModal("It will start making screen shots.\nPlease do not touch the screen.", Res.BtnOK, Res.BtnCancel)
				!= DialogResult.Yes)
				return;
			try
			{
				// An exception from ScreenMaker.Start is discarded, so the completion message and
				// the return home follow in every case.
				ScreenMaker.Start();
			}
			catch (Exception)
			{
			}
			MsgBox.ShowModal("Making screen shots completed!", Res.BtnOK);
			Home();
		}
		#endregion
	}
}
