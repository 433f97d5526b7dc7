/*
 * Shows the peak concentration and factor that HydrogenCalibrate computed, and lets the user save
 * that factor or open the results list. The labels name the SGC factory factor when the current
 * measurement type is a system check, and the consumption factor otherwise. Saving is refused when
 * the factor is outside the configured limits. A successful save moves straight on to the results
 * view.
 */
namespace MiriTo.Shell.Presenters
{
    using System.Windows.Forms;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Infrastructure.Calculations;
    using MiriTo.Resources;
    using MiriTo.UI;

    /// <summary>
    /// Calibration of hydrogen sensor presenter class.
    /// </summary>
    internal class HydrCalibrConsFactorPresenter : PresenterWizard<MiriTo.Shell.Views.ViewHydrCalibrConsFactor>
    {
        private readonly HydrogenCalibrate hydrCalibr = HydrogenCalibrate.Instance;

        /// <summary>
        /// Called when the presenter is started.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            bool isSystemCheck = AppData.Instance.measType.IsSystemCheck();
            base.view.StatusText = isSystemCheck ? R.TextHydrSGCFfactory : R.TextHydrConsFactory;
            base.view.PeakConcText = R.TextHydrPeakConc;
            base.view.ConsFactorText = isSystemCheck ? R.TextHydrSGCFfactory : R.TextHydrConsFactory;
            base.view.ViewText = R.TextHydrView;
            base.view.SaveText = R.TextHydrSave;
            base.view.ButtonViewText = Res.View;
            base.view.ButtonSaveText = Res.Save;
            // Both values are shown with one decimal place. For example, 12.36 is displayed as
            // "12.4".
            base.view.PeakConcValue = hydrCalibr.ConcPeak.ToString("F1");
            base.view.ConsFactorValue = hydrCalibr.ConsFactor.ToString("F1");
            UpdateButtons();
        }

        /// <summary>
        /// Button View has been pressed.
        /// </summary>
        public void OnView()
        {
            Workflows.HydrCalibrResultWizard wiz = UI.Wizard.Workflow.wizard as Workflows.HydrCalibrResultWizard;
            if (wiz != null)
            {
                // The call is made only when the active wizard is a HydrCalibrResultWizard;
                // otherwise the button does nothing.
                wiz.ViewResults();
            }
        }

        /// <summary>
        /// Button Save has been pressed.
        /// </summary>
        public void OnSave()
        {
            float val = hydrCalibr.ConsFactor;
            // The limits are inclusive. For example, with a minimum of 0.5 and a maximum of 2.0, a
            // factor of 2.0 is saved while 2.1 shows the limits message and returns without
            // saving.
            if (val<AppConf.HydrImproveKcMin || val>AppConf.HydrImproveKcMax)
            {
                MsgBox.ShowModal(string.Format(R.MsgHydrFactorLimits, AppConf.HydrImproveKcMin, AppConf.HydrImproveKcMax), Res.BtnOK);
                return;
            }

            MsgBox.ShowPopUp(MiriTo.Resources.Res.MsgPleaseWait);
            hydrCalibr.Save();
            MsgBox.ClosePopUp();
            OnView();
        }

        /// <summary>
        /// Enables or disables buttons.
        /// </summary>
        private void UpdateButtons()
        {
            // While there is an unsaved calibration, Save and Back are enabled and Next is
            // disabled. Once nothing is modified, the opposite holds.
            base.view.ButtonSaveEnabled = hydrCalibr.Modified;
            base.view.ButtonBack.Enabled = hydrCalibr.Modified;
            base.view.ButtonNext.Enabled = !hydrCalibr.Modified;
        }
    }
}
