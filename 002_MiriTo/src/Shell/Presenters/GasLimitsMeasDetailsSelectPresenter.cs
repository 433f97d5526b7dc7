/*
 * Gas limit selection used as step 10 of 10 of the new-measurement wizard, with Next and Home
 * shown. Edit asks a MeasDetailsWizard to open gas limit editing and does nothing when the wizard
 * is of another type.
 */
using MiriTo.Shell.Workflows;
using MiriTo.UI.Wizard;

namespace MiriTo.Shell.Presenters
{
    using Resources;

    internal class GasLimitsMeasDetailsSelectPresenter : GasLimitsSelectPresenter
    {
        protected override string StatusText
        { get { return string.Format(Res.TitleNewMeasurementSample, 10, 10, Res.TitleGasLimits); } }
        public override string CaptureName { get { return "NewMeas_10_GasLimits"; } }
        protected override bool VisibleNext { get { return true; } }
        protected override bool VisibleHome { get { return true; } }

        public override void Edit(string name)
        {
            (Workflow.wizard as MeasDetailsWizard)?.EditGasLimits();
        }
    }
}
