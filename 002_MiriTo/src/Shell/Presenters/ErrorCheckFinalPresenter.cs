/*
 * Same error list as ErrorCheckZeroPresenter under another capture name.
 */
namespace MiriTo.Shell.Presenters
{
    class ErrorCheckFinalPresenter : ErrorCheckZeroPresenter
    {
        public override string CaptureName { get { return "NewMeas_ErrorCheck_ViewErrors_Final"; } }
    }
}
