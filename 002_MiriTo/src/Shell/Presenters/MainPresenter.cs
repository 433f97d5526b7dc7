/*
 * Runs the main menu screen. On start it tries to move pending data into the results, labels the
 * buttons, and picks the banner from the service, beta and measurement-mode settings. It then
 * checks how long it has been since the last probe record, or since the configured creation date
 * if there is none. When that is more than NoActivityCount days, it arms a one-shot timer whose
 * tick offers a system flush. The button handlers hand control to WorkflowService, and the timer
 * is torn down in OnStop.
 */
using System;
using System.Windows.Forms;

using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;

using MiriTo.DAL.BusinessObjects;

using MiriTo.Shell.Helpers;
using MiriTo.Shell.Interfaces;
using MiriTo.Shell.Views;

using MiriTo.UI;
using MiriTo.UI.MVP;

using MiriTo.Shell.Workflows;

using N = System;
using C = System.Convert;
using D = System.DateTime;

namespace MiriTo.Shell.Presenters
{
    internal class MainPresenter : PresenterView<ViewMain>, IScreenCapture
    {
        /// <summary>
        /// Stays null unless OnStart found the no-activity condition, which is why OnStop checks it
        /// before disposing.
        /// </summary>
        private Timer timer;

        protected override void OnStart()
        {
            base.OnStart();

            // Any exception is swallowed so a failed save never stops the menu from opening.
            try { AppData.Instance.SaveToResults(); }
            catch { /* DO NOTHING */ }

            view.BtnNewMeasText = Res.BtnNewMeas;
            view.BtnViewResultsText = Res.BtnViewResults;
            view.BtnSelfTestText = Res.BtnSelfTest;
            view.BtnSetupText = Res.BtnSettings;
            view.BtnSystemText = Res.BtnSystem;
            view.BtnPCSyncText = Res.BtnPCSync;
            view.BtnExitText = Res.BtnExit;

            // In screen-capture mode the banner and the inactivity check are skipped, because
            // CaptureScreen sets those states itself.
            if (AppConf.ScreenCapture)
                return;

            // The service banner (red) wins over the beta banner, which appears for DebugBeta or
            // any non-default measurement mode.
            if (AppConf.CheckProbeService)
            {
                view.BetaColorRed = true;
                view.BetaText = Res.TextUnitService;
            }
            else if (AppConf.DebugBeta || AppConf.MeasMode != MeasMode.Default)
            {
                view.BetaColorRed = false;
                view.BetaText = "THIS IS A BETA VERSION - DO NOT TO DISTRIBUTE TO CUSTOMERS";
            } 
            else
            {
                view.BetaText = string.Empty;
            }

            // The flush question is not asked inside OnStart but on the first timer tick, 1500 ms
            // later.
            if (ShowNoActivityWarning())
            {
                timer = new Timer() { Interval = 1500, Enabled = true };
                this.timer.Tick += new EventHandler(OnTick);
            }
        }

        protected override void OnStop()
        {
            if (timer != null)
            {
                timer.Enabled = false;
                this.timer.Tick -= new EventHandler(OnTick);
                timer.Dispose();
                timer = null;
            }
            base.OnStop();
        }

        private void OnTick(object sender, N.EventArgs e)
        {
            // The timer is disabled before the dialog and never re-enabled, so declining the flush
            // asks no more until the presenter is started again.
            timer.Enabled = false;
            if (ConfirmSystemFlush())
            {
                // The measurement type is set to SystemFlush before the flush workflow is entered.
                AppData.Instance.measType = MeasType.SystemFlush;
                WorkflowService.OnRunSystemFlush();
            }
        }

        private static bool ShowH2Warning
        {
            get
            {
                // True when either of the two factory flags is false; only both true suppresses
                // the warning.
                return AppConf.H2SGCFfactorySet.Equals(false) || AppConf.H2ConsFactorySet.Equals(false);
            }
        }
        private static bool ShowNoActivityWarning()
        {
            // MinValue is the fallback when there is no probe and the creation date cannot be
            // converted, which makes the elapsed days huge so the warning shows.
            N.DateTime dt = D.MinValue;

            var probe = Database.Instance.Store.ProbeSelectLast();
            if (probe != null)
                dt = probe.date_time;
            else
            {
                try { dt = C.ToDateTime(AppConf.CreationDateTime); }
                catch { /* DO NOTHING */ }
            }

            // Strictly greater: with NoActivityCount 7, a last probe 10 days ago gives true, while
            // exactly 7.0 days gives false.
            return (D.UtcNow - dt).TotalDays > AppConf.NoActivityCount;
        }
        private static bool ConfirmSystemFlush()
        {
            return DialogResult.Yes == MsgBox.ShowModal(string.Format(Res.MsgNoActivity, AppConf.NoActivityCount), Res.BtnRunFlush, Res.BtnCancel);
        }

        public void NewMeasurement()
        {
            // The warning is only informational; the measurement workflow starts whatever the user
            // answers.
            if (ShowH2Warning)
                MsgBox.ShowModal(Res.MsgSGCNotCalibrated, Res.BtnOK);

            WorkflowService.OnMeasurement();
        }
        public void Results()
        {
            WorkflowService.OnResults();
        }
        public void SelfTest()
        {
            WorkflowService.OnSelfTest();
        }
        public void Setup()
        {
            WorkflowService.OnSetup();
        }
        public void System()
        {
            WorkflowService.OnSystem();
        }
        public void PCSync()
        {
            WorkflowService.OnPCSync();
        }
        public void Exit()
        {
            WorkflowService.OnShutdown();
        }

        public string CaptureName
        {
            get { return "Main"; }
        }
        /// <summary>
        /// Saves three shots in order: the plain screen, the red service banner and the no-activity
        /// popup. It clears the banner text between shots and closes the popup at the end.
        /// </summary>
        public void CaptureScreen(string prefix, int n1)
        {
            view.BetaText = string.Empty;
            view.Refresh();
            ScreenCapture.Save(prefix, n1, CaptureName);

            view.BetaColorRed = true;
            view.BetaText = Res.TextUnitService;
            view.Refresh();
            ScreenCapture.Save(prefix, n1, CaptureName + "_UnitService");
            view.BetaText = string.Empty;
            view.Refresh();

            CaptureFormHelper.ShowPopUp(string.Format(Res.MsgNoActivity, AppConf.NoActivityCount), Res.BtnRunFlush, Res.BtnCancel);
            ScreenCapture.Save(prefix, n1, CaptureName + "_NoActivity");
            CaptureFormHelper.ClosePopUp();
        }
    }
}
