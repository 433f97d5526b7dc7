/*
 * Purging-only variant of the stage-three progress screen: it keeps the parent's title and changes
 * the instruction text, capture name and capture total.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	internal class SystemCheckStageThreePurgingPresenter : SystemCheckStageThreePresenter
	{
		protected override string InstructionText
		{
			get { return Res.InstrSystemCheckStageThreePurgingOnly; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_StageThreePurgingOnly"; }
		}

		protected override int CaptureTotal
		{
			get { return 300; }
		}
	}
}
