/*
 * Shows the wait screen while the oil-gas service reports oil temperature equalisation. Whether
 * the oil reading was above 30 is fixed once at construction and picks the title and instruction
 * texts. Each OilTempEqual event does one of three things: finishes the step, shows a calculating
 * message, or restarts a countdown from the reported remaining seconds. A 1-second timer counts
 * that estimate down and moves the progress bar between events. OnStop stops the timer and
 * detaches from the service.
 */
using System;
using System.Windows.Forms;

using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;

using MiriTo.Infrastructure.Interfaces;
using MiriTo.Infrastructure.Measurements;
using MiriTo.Infrastructure.Services;

using MiriTo.Shell.Views;

using M = System.Math;
using D = System.DateTime;

namespace MiriTo.Shell.Presenters
{
    internal class OilTempEqualPresenter : PresenterWizard<ViewOilTempEqual>
    {
        protected override bool VisibleBack { get { return false; } }
        protected override bool VisibleNext { get { return false; } }

        protected override string StatusText
        {
            get
            {
                if (!isAboveOTR)
                    return Res.TitleOilTempWarming;
                return Res.TitleOilTempAbove;
            }
        }
        public override string CaptureName { get { return "NewMeas_OilTempEqual"; } }

        private readonly Hardware hw = Hardware.Instance;

        /// <summary>
        /// Read once in the constructor and never refreshed, so the texts stay the same even if the
        /// temperature crosses 30 during the wait.
        /// </summary>
        private readonly bool isAboveOTR;

        private int timeRemaining;
        /// <summary>
        /// Elapsed seconds plus the remaining estimate, clamped at zero. After 20 s with an
        /// estimate of 100 it is 120, and ticks keep it at 120. Once the estimate runs out,
        /// remaining goes negative, the maximum equals the elapsed time and the bar shows full.
        /// </summary>
        private int timeTotal { get { return timeElapsed + M.Max(timeRemaining, 0); } }

        private D startTime;
        /// <summary>
        /// Whole seconds since startTime, which OnStart sets.
        /// </summary>
        private int timeElapsed { get { return (int)(D.UtcNow - startTime).TotalSeconds; } }

        private IOilGasService service;

        private Timer timer;

        public OilTempEqualPresenter()
        {
            this.isAboveOTR = hw.GetOilTemperature() > 30;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // In screen-capture mode there is no subscription and no timer, and CaptureScreen
            // fills the view itself.
            if (AppConf.ScreenCapture)
                return;

            view.InstrText = isAboveOTR ? Res.TextOilTempAbove : Res.TextOilTempWarming;
            view.CurrentText = string.Empty;
            view.TimeRemainingText = Res.TextTimeRemainingApprox;

            view.HideProgressBar();
            startTime = D.UtcNow;

            service = MeasCreator.OilGasService;
            service.OilTempEqual += new OilTempEqualEventHandler(this.SetOilTempEvent);

            // Created disabled; it starts only after the first event that carries a usable
            // estimate.
            timer = new Timer() { Interval = 1000, Enabled = false };
            timer.Tick += delegate {
                timeRemaining--;
                view.ProgressBarMaximum = timeTotal;
                view.ProgressBarValue = timeElapsed;
            };
        }

        protected override void OnStop()
        {
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Dispose();
                timer = null;
            }
            if (service != null)
            {
                // Removing with a new delegate instance works because delegates compare equal when
                // target and method match.
                service.OilTempEqual -= new OilTempEqualEventHandler(this.SetOilTempEvent);
            }
            base.OnStop();
        }

        public void SetOilTempEvent(object sender, OilTempEqualEventArgs e)
        {
            // i.e. READY!
            if (e.t_Remaining.Equals(float.MinValue))
            {
                Next();
                return;
            }
            // MaxValue or NaN means there is no estimate yet; the state is appended to the
            // calculating text and the progress bar is left unchanged.
            if (e.t_Remaining.Equals(float.MaxValue) || float.IsNaN(e.t_Remaining))
            {
                view.CurrentText = Res.TextOilTempCalculating + e.state;
                return;
            }
            // The current-temperature line is shown only when the oil started above 30.
            view.CurrentText = isAboveOTR ? string.Format(Res.TextOilTempCurrent, e.T_Oil, e.state) : string.Empty;

            // The timer is stopped while the new estimate replaces the countdown, then restarted
            // so its ticks count from the fresh value.
            timer.Enabled = false;
            // The cast truncates, so 45.9 seconds becomes 45.
            timeRemaining = (int)e.t_Remaining;
            view.ProgressBarMaximum = timeTotal;
            view.ProgressBarValue = timeElapsed;
            timer.Enabled = true;
            view.ShowProgressBar();
        }

        /// <summary>
        /// Renders three fixed states from sample values: the above case with the bar at 30 of 120,
        /// the warming case without a bar, and the calculating case.
        /// </summary>
        public override void CaptureScreen(string prefix, int n1)
        {
            view.StatusText = Res.TitleOilTempAbove;
            view.InstrText = Res.TextOilTempAbove;
            view.CurrentText = string.Format(Res.TextOilTempCurrent, 28, "");
            view.TimeRemainingText = Res.TextTimeRemainingApprox;
            view.ProgressBarMaximum = 120;
            view.ProgressBarValue = 30;
            view.ShowProgressBar();
            view.Refresh();
            Helpers.ScreenCapture.Save(prefix, n1, CaptureName + "_AboveOTR");

            view.StatusText = Res.TitleOilTempWarming;
            view.InstrText = Res.TextOilTempWarming;
            view.CurrentText = string.Empty;
            view.HideProgressBar();
            view.Refresh();
            Helpers.ScreenCapture.Save(prefix, n1, CaptureName + "_BelowOTR");

            view.StatusText = Res.TitleOilTempWarming;
            view.InstrText = Res.TextOilTempWarming;
            view.CurrentText = Res.TextOilTempCalculating;
            view.HideProgressBar();
            view.Refresh();
            Helpers.ScreenCapture.Save(prefix, n1, CaptureName + "_Calculating");
        }
    }
}
