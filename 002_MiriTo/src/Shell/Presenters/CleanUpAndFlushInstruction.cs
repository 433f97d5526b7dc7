/*
 * Instruction screen for the clean-up step that also asks for a flush. Fixed English text is
 * appended to the shared clean-up strings, and Back is enabled and relabelled "Run Flush".
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	class CleanUpAndFlushInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return string.Format(Res.TitleNewMeasurement, Res.TitleCleanUp + " And Flush!!"); }
		}
		protected override string InstructionText
		{
			get { return Res.InstrCleanUp + "\n\nAnd Flush!!"; }
		}
		public override string CaptureName
		{
			get { return "NewMeas_CleanUpAndFlushInstruction"; }
		}
		protected override string TextBack
		{
			get { return "Run Flush"; }
		}
		protected override bool EnableBack
		{
			get { return true; }
		}
	}
}
