/*
 * Progress screen for stage one of the system check: it fills the system-check title format with
 * the stage-one title, puts the instruction in the title line, and gives its capture name and
 * capture total.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	internal class SystemCheckStageOnePresenter : ProgressPresenter
	{
		protected override string StatusText
		{
			get { return string.Format(Res.TitleNewSystemCheck, Res.TitleStageOneOil); }
		}

		protected override string InstructionTitle
		{
			get { return Res.InstrStageOneSystemCheck; }
		}

		protected override string InstructionText
		{
			get { return string.Empty; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_AirMeasurement"; }
		}

		protected override int CaptureTotal
		{
			get { return 876; }
		}
	}
}
