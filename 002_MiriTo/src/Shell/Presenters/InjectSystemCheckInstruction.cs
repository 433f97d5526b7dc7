/*
 * Sets up the system-check injection screen: it reuses the sample-injection presenter, and fills
 * the TitleNewSystemCheck format with the inject title as its argument. It shows the gas-flush
 * instruction and gives its own capture name and capture total.
 */
using System.Diagnostics.CodeAnalysis;
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	internal class InjectSystemCheckInstruction : InjectSamplePresenter
	{
		protected override string StatusText
		{
			// Res.TitleInjectSystemCheck fills the format placeholders of Res.TitleNewSystemCheck.
			get { return string.Format(Res.TitleNewSystemCheck, Res.TitleInjectSystemCheck); }
		}

		protected override string InstructionTitle
		{
			get { return Res.TextInstructions; }
		}

		protected override string InstructionText
		{
			get { return Res.InstrSystemCheckGasFlush; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_InjectInstruction"; }
		}

		protected override int CaptureTotal
		{
			get { return 90; }
		}
	}
}
