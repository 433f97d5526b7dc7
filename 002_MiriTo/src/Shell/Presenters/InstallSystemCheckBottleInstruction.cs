/*
 * Preparation step of the system check that shows the air-flush instruction under the preparation
 * title; the instruction title and buttons come from InstructionPresenter.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	internal class InstallSystemCheckBottleInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleNewSystemCheckPreparation; }
		}

		protected override string InstructionText
		{
			get { return Res.InstrSystemCheckAirFlush; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_InstallBottleInstruction"; }
		}
	}
}
