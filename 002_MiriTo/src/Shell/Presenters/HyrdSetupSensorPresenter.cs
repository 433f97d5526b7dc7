/*
 * Setup screen for the hydrogen sensor's correction factors, each stored in AppConf and shown on
 * its own button with four decimals. OnStart initialises HydrogenCalibrate, labels the buttons and
 * calls UpdateUI, which refreshes the values, sample counts and colours. The view invokes the On
 * handlers. Value buttons go through TypeValue for keyboard entry and range clamping, the three
 * active-factor handlers ask for confirmation first, and the two calibration buttons hand control
 * to the main system workflow.
 */
using System.Globalization;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Infrastructure.Services;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
	internal class HyrdSetupSensorPresenter : PresenterWizard<ViewHyrdSetupSensor>
	{
		protected override bool VisibleNext
		{
			get { return false; }
		}
		protected override string StatusText
		{
			get
			{
				return R.TitleH2Setup;
			}
		}
		protected override void OnStart()
		{
			base.OnStart();
			// Must run before UpdateUI, which reads its sample counts.
			HydrogenCalibrate.Instance.Init();
			view.ButtonCalibrSGCFfactory.Text = R.BtnCalibrSGCFfactory;
			view.ButtonSGCFfactory.Text = R.BtnSGCFfactory;
			view.ButtonSGCFactive.Text = R.BtnSGCFactive;
			view.ButtonCalibrConsFactory.Text = R.BtnCalibrConsFactory;
			view.ButtonConsFactory.Text = R.BtnConsFactory;
			view.ButtonConsActive.Text = R.BtnConsActive;
			view.ButtonReset.Text = R.BtnH2Reset;
			view.ButtonGas.Text = R.BtnH2Gas;
			view.ButtonSensActive.Text = R.BtnSensActive;

			UpdateUI();
		}
		/// <summary>
		/// Rebuilds every value, count and colour from AppConf. OnStart and OnReset rely on it,
		/// while the single-value handlers update only their own button.
		/// </summary>
		private void UpdateUI()
		{
			view.ButtonSGCFfactory.SmallText = AppConf.H2SGCFfactory.ToString("F4");
			view.ButtonSGCFactive.SmallText = AppConf.H2SGCFactive.ToString("F4");
			view.ButtonConsFactory.SmallText = AppConf.H2ConsFactory.ToString("F4");
			view.ButtonConsActive.SmallText = AppConf.H2ConsActive.ToString("F4");
			view.ButtonGas.SmallText = AppConf.H2GasKc.ToString("F4");
			view.ButtonSensActive.SmallText = AppConf.H2SensActive.ToString("F4");

			view.ButtonCalibrSGCFfactory.SmallText = string.Format(Resources.Res.TextCount, HydrogenCalibrate.Instance.CountSgcSamples.ToString());
			view.ButtonCalibrConsFactory.SmallText = string.Format(Resources.Res.TextCount, HydrogenCalibrate.Instance.CountOilSamples.ToString());

			// Factory buttons stay highlighted until a factory value has been entered; the active,
			// gas and sensitivity buttons stay highlighted while their value is exactly 1.
			SetButtonColor(view.ButtonSGCFfactory, AppConf.H2SGCFfactorySet == false);
			SetButtonColor(view.ButtonSGCFactive, AppConf.H2SGCFactive == 1F);
			SetButtonColor(view.ButtonConsFactory, AppConf.H2ConsFactorySet == false);
			SetButtonColor(view.ButtonConsActive, AppConf.H2ConsActive == 1F);
			SetButtonColor(view.ButtonGas, AppConf.H2GasKc == 1F);
			SetButtonColor(view.ButtonSensActive, AppConf.H2SensActive == 1F);
		}
		/// <summary>
		/// A true change paints the button orange with black text; false restores the standard
		/// style.
		/// </summary>
		private static void SetButtonColor(ObtenexButton btn, bool change)
		{
			if (change)
			{
				btn.BackColor = System.Drawing.Color.Orange;
				btn.ForeColor = System.Drawing.Color.Black;
			}
			else
			{
				btn.BackColor = ObtenexStyle.ButtonBackColor;
				btn.ForeColor = ObtenexStyle.ButtonForeColor;
			}
		}

		/// <summary>
		/// Marks the next run as a factory calibration of type SystemCheck and starts it through
		/// the workflow. If the current workflow is not a MainSystemFlow, nothing starts, but the
		/// AppData fields stay set.
		/// </summary>
		public void OnCalibrSGCFfactory()
		{
			AppData.Instance.h2Calibr = H2Calibration.Factory;
			AppData.Instance.measType = MeasType.SystemCheck;

			var w = WorkflowService.workflow as MainSystemFlow;
			if (w != null)
			{
				w.OnH2FactoryStart();
			}
		}

		public void OnSGCFfactory()
		{
			var value = TypeValue(
				R.BtnSGCFfactory,
				AppConf.H2SGCFfactory,
				SGCLimits.SGCFfactoryMin,
				SGCLimits.SGCFfactoryMax);

			// Cancelled or unparsable input returns the current value, and so does retyping the
			// same value; both stop here, so the Set flag is raised only by a real change.
			if (value == AppConf.H2SGCFfactory) return;
			AppConf.H2SGCFfactorySet = true;
			AppConf.H2SGCFfactory = value;
			view.ButtonSGCFfactory.SmallText = AppConf.H2SGCFfactory.ToString("F4");
			SetButtonColor(view.ButtonSGCFfactory, AppConf.H2SGCFfactorySet == false);
		}

		/// <summary>
		/// Unlike the factory handler, the value is written back even when unchanged. Answering No
		/// leaves everything as it was.
		/// </summary>
		public void OnSGCFactive()
		{
			string msg = R.MsgH2SetupSensorActive;
			var res = MsgBox.ShowModal(msg, Res.BtnYes, Res.BtnNo);
			if (res == DialogResult.Yes)
			{
				AppConf.H2SGCFactive = TypeValue(
					R.BtnSGCFactive,
					AppConf.H2SGCFactive,
					SGCLimits.SGCFactiveMin,
					SGCLimits.SGCFactiveMax);

				view.ButtonSGCFactive.SmallText = AppConf.H2SGCFactive.ToString("F4");
				SetButtonColor(view.ButtonSGCFactive, AppConf.H2SGCFactive == 1F);
			}
		}
		/// <summary>
		/// Same as OnCalibrSGCFfactory, but the run type is Oil.
		/// </summary>
		public void OnCalibrConsFactory()
		{
			AppData.Instance.h2Calibr = H2Calibration.Factory;
			AppData.Instance.measType = MeasType.Oil;

			var w = WorkflowService.workflow as MainSystemFlow;
			if (w != null)
			{
				w.OnH2FactoryStart();
			}
		}
		public void OnConsFactory()
		{
			var value = TypeValue(
				R.BtnConsFactory,
				AppConf.H2ConsFactory,
				SGCLimits.ConsFactoryMin,
				SGCLimits.ConsFactoryMax);

			if (value == AppConf.H2ConsFactory) return;
			AppConf.H2ConsFactorySet = true;
			AppConf.H2ConsFactory = value;
			view.ButtonConsFactory.SmallText = AppConf.H2ConsFactory.ToString("F4");
			SetButtonColor(view.ButtonConsFactory, AppConf.H2ConsFactorySet == false);
		}

		public void OnConsActive()
		{
			string msg = R.MsgH2SetupSensorActive;
			var res = MsgBox.ShowModal(msg, Res.BtnYes, Res.BtnNo);
			if (res == DialogResult.Yes)
			{
				AppConf.H2ConsActive = TypeValue(
					R.BtnConsActive,
					AppConf.H2ConsActive,
					SGCLimits.ConsActiveMin,
					SGCLimits.ConsActiveMax);

				view.ButtonConsActive.SmallText = AppConf.H2ConsActive.ToString("F4");
				SetButtonColor(view.ButtonConsActive, AppConf.H2ConsActive == 1F);
			}
		}

		/// <summary>
		/// After confirmation, every factor returns to 1 and both Set flags are cleared, so
		/// UpdateUI then paints all six value buttons orange.
		/// </summary>
		public void OnReset()
		{
			string msg = R.MsgH2SetupSensorReset;
			var res = MsgBox.ShowModal(msg, Res.BtnYes, Res.BtnNo);
			if (res == DialogResult.Yes)
			{
				AppConf.H2SGCFfactory = 1F;
				AppConf.H2SGCFactive = 1F;
				AppConf.H2ConsFactory = 1F;
				AppConf.H2ConsActive = 1F;
				AppConf.H2GasKc = 1F;
				AppConf.H2SensActive = 1F;
				AppConf.H2SGCFfactorySet = false;
				AppConf.H2ConsFactorySet = false;
				HydrogenCalibrate.Instance.Reset();
				UpdateUI();
			}
		}

		/// <summary>
		/// Unlike the active factors, the gas factor is edited without a confirmation prompt.
		/// </summary>
		public void OnGas()
		{
			AppConf.H2GasKc = TypeValue(
				R.BtnH2Gas,
				AppConf.H2GasKc,
				SGCLimits.GasMin,
				SGCLimits.GasMax);

			view.ButtonGas.SmallText = AppConf.H2GasKc.ToString("F4");
			SetButtonColor(view.ButtonGas, AppConf.H2GasKc == 1F);
		}
		public void OnSensActive()
		{
			string msg = R.MsgH2SetupSensorActive;
			var res = MsgBox.ShowModal(msg, Res.BtnYes, Res.BtnNo);
			if (res == DialogResult.Yes)
			{
				AppConf.H2SensActive = TypeValue(
					R.BtnSensActive,
					AppConf.H2SensActive,
					SGCLimits.SensActiveMin,
					SGCLimits.SensActiveMax);

				view.ButtonSensActive.SmallText = AppConf.H2SensActive.ToString("F4");
				SetButtonColor(view.ButtonSensActive, AppConf.H2SensActive == 1F);
			}
		}
		/// <summary>
		/// Opens the numeric keyboard preset with the current value at four decimals and returns
		/// the parsed value clamped to [min, max]. For example, with min 0.5 and max 2, typing 3
		/// yields 2 and typing 0.1 yields 0.5. Empty input returns current unchanged; a parse error
		/// shows the limits message and also returns current.
		/// </summary>
		private static float TypeValue(string title, float current, float min, float max)
		{
			string sval = KeyboardHelper.TypeNumeric(title, current.ToString("F4"));
			if (!string.IsNullOrEmpty(sval))
			{
				try
				{
					// Parses with the current culture's decimal separator, the same one the F4
					// formatting uses.
					float val = float.Parse(sval, NumberStyles.Float);
					if (val < min) val = min;
					if (val > max) val = max;
					return val;
				}
				catch
				{
					MsgBox.ShowModal(
						string.Format(R.MsgHydrFactorLimits, min, max),
						Res.BtnOK);
				}
			}
			return current;
		}
	}
}
