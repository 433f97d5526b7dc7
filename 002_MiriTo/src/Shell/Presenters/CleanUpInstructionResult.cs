/*
 * Clean-up result screen. It has the same status title and capture name as the clean-up
 * instruction, but shows the result instruction text, with Back disabled.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	class CleanUpInstructionResult : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return string.Format(Res.TitleNewMeasurement, Res.TitleCleanUp); }
		}
		protected override string InstructionText
		{
			get { return Res.InstrCleanUpResult; }
		}
		public override string CaptureName
		{
			get { return "NewMeas_CleanUpInstruction"; }
		}
		protected override bool EnableBack
		{
			get { return false; }
		}
	}
}
