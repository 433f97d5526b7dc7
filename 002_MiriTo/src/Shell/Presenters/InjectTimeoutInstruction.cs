/*
 * Screen shown when the injection time has expired. The instruction title is blanked instead of
 * using the default, Back is disabled and Home is hidden, so neither leads away from this step.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	class InjectTimeoutInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return string.Format(Res.TitleNewMeasurement, Res.TitleTimeExpired); }
		}
		protected override string InstructionTitle
		{
			get { return string.Empty; }
		}
		protected override string InstructionText
		{
			get { return Res.InstrTimeExpired; }
		}
		public override string CaptureName
		{
			get { return "NewMeas_InjectTimeoutInstruction"; }
		}
		protected override bool EnableBack
		{
			get { return false; }
		}
		protected override bool VisibleHome
		{
			get { return false; }
		}
	}
}
