/*
 * Preparation screen for the case-temperature step, with no instruction title. It shows neither
 * Back nor Next, so the screen offers no navigation buttons of its own.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	internal class SystemCheckCaseTempInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleNewSystemCheckPreparation; }
		}

		protected override string InstructionTitle
		{
			get { return string.Empty; }
		}

		protected override string InstructionText
		{
			get { return Res.InstrSystemCheckCaseTemp; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_CaseTemp"; }
		}

		protected override bool VisibleBack
		{
			get { return false; }
		}

		protected override bool VisibleNext
		{
			get { return false; }
		}
	}
}
