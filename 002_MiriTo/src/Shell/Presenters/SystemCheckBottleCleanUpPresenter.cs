/*
 * Bottle clean-up screen built on the gas-tube cancel screen. It changes the instruction text and
 * shows Next, so the user can go on while Back stays hidden.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	internal class SystemCheckBottleCleanUpPresenter : SystemCheckGasTubeCanceledPresenter
	{
        protected override string InstructionText
		{
			get { return Res.InstrSystemCheckBottleCleanUp; }
		}

		protected override bool VisibleNext
		{
			// Turns the parent's hidden Next back on, so this clean-up screen has a way forward.
			get { return true; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_InstallBottleCleanUp"; }
		}
	}
}
