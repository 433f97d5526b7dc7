/*
 * Read-only gas limit table that shows the caution and warning values from AppData.Instance
 * instead of the current result limit set.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    internal class GasLimitsViewSavedPresenter : GasLimitsViewPresenter
    {
        protected override string StatusText { get { return Res.TitleViewResultsRecordAnalysisGasLimits; } }
        public override string CaptureName { get { return "ViewResults_Record_Analysis_GasLimits"; } }
        protected override GasLimits Caution { get { return AppData.Instance.caution; } }
        protected override GasLimits Warning { get { return AppData.Instance.warning; } }
    }
}
