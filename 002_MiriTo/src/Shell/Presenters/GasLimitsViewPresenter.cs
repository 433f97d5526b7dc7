/*
 * Read-only version of the gas limit table, with edit and extra buttons hidden, used for result
 * analysis.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    internal class GasLimitsViewPresenter : GasLimitsEditPresenter
    {
        protected override bool EditEnabled { get { return false; } }
        protected override bool ExtraVisible { get { return false; } }
        protected override string StatusText { get { return Res.TitleNewMeasResultAnalysisGasLimits; } }
        public override string CaptureName { get { return "NewMeas_Result_Analysis_GasLimits"; } }
    }
}
