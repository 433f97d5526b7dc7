/*
 * Same ETRA diagram screen opened from saved results, differing only in its status title and
 * capture name.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    class ETRADiagramSavedPresenter : ETRADiagramPresenter
    {
        protected override string StatusText { get { return Res.TitleViewResultsRecordDiagnosisJapanDiagram; } }
        public override string CaptureName { get { return "ViewResults_Record_DiagnosisTools_ETRADiagram"; } }
    }
}
