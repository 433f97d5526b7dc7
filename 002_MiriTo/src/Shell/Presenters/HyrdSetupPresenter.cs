/*
 * Menu screen for hydrogen setup that passes each choice to MainSystemFlow, when that is the
 * active workflow. The manual-alignment button is shown only when the configured user experience
 * is Manual.
 */
namespace MiriTo.Shell.Presenters
{
    using System;
    using System.Windows.Forms;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Resources;
    using MiriTo.Shell.Interfaces;
    using MiriTo.Shell.Workflows;
    using MiriTo.UI;
    using MiriTo.UI.MVP;

    /// <summary>
    /// Hydrogen measurement setup screen.
    /// </summary>
    internal class HyrdSetupPresenter : PresenterWizard<MiriTo.Shell.Views.ViewHydrSetup>
    {
        protected override bool VisibleNext
        {
            // Next is hidden because each button starts its own step in the workflow.
            get { return false; }
        }

        protected override string StatusText
        {
            get { return R.TitleH2Setup; }
        }

        /// <summary>
        /// Called when the presenter is started.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            base.view.ButtonUser.Text = R.BtnH2SetupUser;
            base.view.ButtonSensor.Text = R.BtnH2SetupSensor;
            base.view.ButtonStart3.Text = R.BtnH2SetupStart3;
            // The start button stays hidden for every experience setting other than Manual.
            base.view.ButtonStart3.Visible = AppConf.H2UserExperience.Equals(H2UserExperience.Manual);
        }

        /// <summary>
        /// User Setup button pressed.
        /// </summary>
        public void OnUser()
        {
            // When the active workflow is not a MainSystemFlow, the press does nothing.
            var wf = WorkflowService.workflow as MainSystemFlow;
            if (wf != null)
            {
                wf.OnH2SetupUser();
            }
        }
        
        /// <summary>
        /// Sensor Setup button pressed.
        /// </summary>
        public void OnSensor()
        {
            var wf = WorkflowService.workflow as MainSystemFlow;
            if (wf != null)
            {
                wf.OnH2SetupSensor();
            }
        }

        /// <summary>
        /// Start3 button pressed.
        /// </summary>
        public void OnStart3()
        {
            // If either the SGC factory flag or the consumption factory flag is unset, the user
            // must confirm with Yes before alignment starts. Choosing No leaves AppData unchanged.
            if (AppConf.H2SGCFfactorySet.Equals(false) || AppConf.H2ConsFactorySet.Equals(false))
            {
                DialogResult res = MsgBox.ShowModal("SGC factory and/or Consumption factory is not set.\nManual alignment cannot be done correct.\nDo you want to continue anyway?", Res.BtnYes, Res.BtnNo);
                if (res.Equals(DialogResult.No))
                {
                    return;
                }
            }

            // Manual calibration and the system-check type are set in AppData before the workflow
            // is asked to start alignment.
            AppData.Instance.h2Calibr = H2Calibration.Manual;
            AppData.Instance.measType = MeasType.SystemCheck;
            var wf = WorkflowService.workflow as MainSystemFlow;
            if (wf != null)
            {
                wf.OnH2ManualAlign();
            }
        }
    }
}
