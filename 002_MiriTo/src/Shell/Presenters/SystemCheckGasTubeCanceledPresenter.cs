/*
 * Clean-up screen for a cancelled gas tube, and base class for the bottle cancel and clean-up
 * screens. It fills the system-check title format with the clean-up title and hides Back and Next,
 * so leaving it is left to subclasses or the workflow.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    internal class SystemCheckGasTubeCanceledPresenter : InstructionPresenter
    {
        protected override string StatusText
        {
            get { return string.Format(Res.TitleNewSystemCheck, Res.TitleCleanUp); }
        }

        protected override string InstructionTitle
        {
            get { return string.Empty; }
        }

        protected override string InstructionText
        {
            get { return Res.InstrSystemCheckGasTubeCanceled; }
        }

        protected override bool VisibleBack
        {
            // Back and Next are hidden here, and subclasses such as
            // SystemCheckBottleCleanUpPresenter turn Next back on.
            get { return false; }
        }

        protected override bool VisibleNext
        {
            get { return false; }
        }

        public override string CaptureName
        {
            get { return "NewSGC_GasTubeCancelled"; }
        }
    }
}
