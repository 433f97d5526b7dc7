/*
 * Progress screen for stage three. It uses the same TitleStageOneOil status format as
 * SystemCheckStageOnePresenter and shows its instruction as body text with an empty title. It is
 * the base of the purging-only variant.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	internal class SystemCheckStageThreePresenter : ProgressPresenter
	{
		protected override string StatusText
		{
			get { return string.Format(Res.TitleNewSystemCheck, Res.TitleStageOneOil); }
		}

		protected override string InstructionTitle
		{
			get { return string.Empty; }
		}

		protected override string InstructionText
		{
			get { return Res.InstrSystemCheckStageThree; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_StageThree"; }
		}

		protected override int CaptureTotal
		{
			get { return 390; }
		}
	}
}
