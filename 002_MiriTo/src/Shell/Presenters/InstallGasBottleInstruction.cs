/*
 * Preparation-stage instruction asking for the gas bottle to be installed; it keeps the inherited
 * title, warning and navigation.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	class InstallGasBottleInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return string.Format(Res.TitleNewMeasurementPreparation, Res.TitleInstallGas); }
		}
		protected override string InstructionText
		{
			get { return Res.InstrInstallGasSystemFlush; }
		}
		public override string CaptureName
		{
			get { return "NewMeas_InstallGasBottleInstruction"; }
		}
	}
}
