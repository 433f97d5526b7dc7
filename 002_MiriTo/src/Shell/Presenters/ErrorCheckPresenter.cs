/*
 * Error list whose Back button reads Back and whose Next button reads Resolve, replacing the
 * inherited Resolve label on Back.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    class ErrorCheckPresenter : ErrorCheckFinalPresenter
    {
        protected override string TextBack { get { return Res.BtnBack; } }
        protected override string TextNext { get { return Res.BtnResolve; } }
        public override string CaptureName { get { return "NewMeas_ErrorCheck"; } }
    }
}
