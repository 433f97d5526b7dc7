/*
 * Same Duval triangle screen opened from saved results, differing only in its status title and
 * capture name.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    class DuvalsTriangleSavedPresenter : DuvalsTrianglePresenter
    {
        protected override string StatusText { get { return Res.TitleViewResultsRecordDiagnosisDuval; } }
        public override string CaptureName { get { return "ViewResults_Record_DiagnosisTools_Duval"; } }
    }
}
