/*
 * Error screen shown when the system-check flush fails: it has the error title, the flush-error
 * text, no instruction title, and Back disabled.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    internal class SystemCheckFlushErrorInstruction : InstructionPresenter
    {
        protected override string StatusText
        {
            get { return Res.TitleNewSystemCheckError; }
        }

        protected override string InstructionTitle
        {
            get { return string.Empty; }
        }

        protected override string InstructionText
        {
            get { return Res.InstrSystemCheckFlushError; }
        }

        public override string CaptureName
        {
            get { return "NewSGC_Error"; }
        }

        protected override bool EnableBack
        {
            // Back is disabled, so the user can't return to the step that failed.
            get { return false; }
        }
    }
}
