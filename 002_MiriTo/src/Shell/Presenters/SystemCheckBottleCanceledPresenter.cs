/*
 * Clean-up screen shown when the bottle step is cancelled: it keeps the parent's clean-up title
 * and hidden buttons and changes only the text and capture name.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	internal class SystemCheckBottleCanceledPresenter : SystemCheckGasTubeCanceledPresenter
	{
		protected override string InstructionText
		{
			get { return Res.InstrSystemCheckBottleCanceled; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_InstallBottleCancelled"; }
		}
	}
}
