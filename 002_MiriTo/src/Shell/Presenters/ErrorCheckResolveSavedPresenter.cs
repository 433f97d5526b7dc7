/*
 * Resolve screen opened from saved results, with its own title and capture name.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    class ErrorCheckResolveSavedPresenter : ErrorCheckResolvePresenter
    {
        protected override string StatusText { get { return Res.TitleViewResultsRecordErrorCheckResolve; } }
        public override string CaptureName { get { return "ViewResults_Record_ErrorCheck_Resolve"; } }
        /// <summary>
        /// Next appears only when the stored error data flags an ambient error.
        /// </summary>
        protected override bool VisibleNext { get { return AppData.Instance.errorData.ambient_error; } }
    }
}
