/*
 * Preparation-stage instruction for installing the oil bottle. It adds a warning line and shows a
 * syringe indicator for as long as the screen is active.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Services;
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	class InstallOilBottleInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return string.Format(Res.TitleNewMeasurementPreparation, Res.TitleInstallOil); }
		}
		protected override string InstructionText
		{
			get
			{
				// Read each time the text is requested, so the figures match the currently
				// selected moisture sensor.
				var f = AppConf.MoistSensors.Current;
				return string.Format(Res.InstrInstallOil_2, f.KWoil, f.ZWoil);
			}
		}
		protected override string InstructionWarning
		{
			get
			{
				return Res.InstrInstallOil_2_Warning;
			}
		}
		public override string CaptureName
		{
			get { return "NewMeas_InstallOilBottleInstruction"; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			TempControl.ShowSyringe();
		}

		/// <summary>
		/// Hides the syringe before the base stop, mirroring OnStart, which shows it after the base
		/// start.
		/// </summary>
		protected override void OnStop()
		{
			TempControl.HideSyringe();
			base.OnStop();
		}
	}
}
