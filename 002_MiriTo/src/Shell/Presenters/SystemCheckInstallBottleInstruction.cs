/*
 * Preparation screen asking the user to install the system-check bottle, with no instruction title
 * and with Back disabled, so the user can't step back from this point.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    internal class SystemCheckInstallBottleInstruction : InstructionPresenter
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
            get { return Res.InstrSystemCheckInstallBottle; }
        }

        public override string CaptureName
        {
            get { return "NewSGC_InstallBottle"; }
        }

        protected override bool EnableBack 
        { 
            get { return false; } 
        }  
    }
}
