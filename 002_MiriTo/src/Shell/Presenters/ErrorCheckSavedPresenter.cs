/*
 * Error list opened from saved results, keeping the Back and Resolve labels with its own title and
 * capture name.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    class ErrorCheckSavedPresenter : ErrorCheckPresenter
    {
        protected override string StatusText { get { return Res.TitleViewResultsRecordErrorCheck; } }
        public override string CaptureName { get { return "ViewResults_Record_ErrorCheck"; } }
    }
}
