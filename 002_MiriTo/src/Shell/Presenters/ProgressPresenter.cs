/*
 * Runs a timed progress screen in the wizard. On start, the presenter fills the view's texts,
 * subscribes to the active measurement service's total-time event and creates a one-second timer
 * that stays off until that event arrives. Each tick sets the bar to the elapsed seconds and calls
 * ProgressTick. Once the stop time passes, the timer turns off and ProgressCompleted runs. OnStop
 * removes the subscription, disposes the timer and clears the view. The system flush and leak test
 * steps here are subclasses that supply texts and a fixed capture maximum.
 */
using OpenNETCF;
using System;
using System.Diagnostics;
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.UI;
using MiriTo.Infrastructure.Interfaces;
using MiriTo.Infrastructure.Measurements;
using MiriTo.Infrastructure.Services;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
    internal abstract class ProgressPresenter : PresenterWizard<ViewProgress>
    {
        private static readonly Logger logger = LogManager.GetLogger("ProgressPresenter");

        private System.Windows.Forms.Timer timer;

        private IMeasService service;
        private DateTime timeStart, timeStop;

        protected abstract string InstructionTitle { get; }
        protected abstract string InstructionText { get; }
        protected abstract int CaptureTotal { get; }

        protected override bool VisibleBack { get { return false; } }
        protected override bool VisibleNext { get { return false; } }

        protected override void OnStart()
        {
            base.OnStart();

            view.InstructionTitle = InstructionTitle;
            view.InstructionText = InstructionText;
            view.TimeRemainingText = Res.TextTimeRemaining;

            // In screen-capture mode no service is subscribed and no timer is created; OnStop
            // handles both being null.
            if (AppConf.ScreenCapture) return;

            service = MeasCreator.ActiveService;
            if (service != null)
                service.SetTotalTime += SetTotalTimeHandler;

            timer = new System.Windows.Forms.Timer() { Interval = 1000, Enabled = false };
            timer.Tick += (sender, e) =>
                {
                    var now = DateTime.UtcNow;
                    // The bar value comes from wall-clock time since timeStart, not from a tick
                    // count, so late ticks do not make it lag.
                    if (now < timeStop)
                    {
                        var span = now - timeStart;
                        view.ProgressBarValue = (int)span.TotalSeconds;
                        logger.Trace(string.Format("timer.Tick|ProgressTick {0}:{1}", view.ProgressBarValue, view.ProgressBarMaximum));
                        ProgressTick();
                    }
                    else
                    {
                        // The timer is disabled before ProgressCompleted runs, so that call
                        // happens once per total-time event.
                        timer.Enabled = false;
                        logger.Debug("timer.Tick|ProgressCompleted");
                        ProgressCompleted();
                    }
                };
        }

        protected override void OnStop()
        {
            logger.Debug(string.Format("OnStop|ProgressBarValue: {0}", view.ProgressBarValue));
            MsgBox.CloseModal();
            if (service != null)
            {
                // Unsubscribing ensures that a later SetTotalTime event can no longer reach this
                // presenter after its timer is disposed.
                service.SetTotalTime -= SetTotalTimeHandler;
                service = null;
            }
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Dispose();
                timer = null;
            }
            view.ProgressBarMaximum = 0;
            view.InstructionTitle = string.Empty;
            view.InstructionText = string.Empty;
            base.OnStop();
        }

        /// <summary>
        /// Restarts timing on every call. For e.Value 300, the stop time is 300 s from now and the
        /// bar maximum is 300, so the bar advances one step per tick. Relies on the timer created
        /// in OnStart.
        /// </summary>
        public void SetTotalTimeHandler(object sender, OpenNETCF.GenericEventArgs<int> e)
        {
            logger.Debug(string.Format("SetTotalTimeHandler|{0}", e.Value));
            timeStart = DateTime.UtcNow;
            timeStop = timeStart.AddSeconds(e.Value);
            view.ProgressBarMaximum = e.Value;
            timer.Enabled = true;
        }

        /// <summary>
        /// Meaningful only after SetTotalTimeHandler has set timeStart and timeStop.
        /// RetainedSeconds turns negative once the stop time has passed.
        /// </summary>
        protected int ElapsedSeconds { get { return (int)(DateTime.UtcNow - timeStart).TotalSeconds; } }
        protected int RetainedSeconds { get { return (int)(timeStop - DateTime.UtcNow).TotalSeconds; } }

        protected virtual void ProgressCompleted() { }
        protected virtual void ProgressTick() { }

        public override void CaptureScreen(string prefix, int n1)
        {
            view.ProgressBarMaximum = CaptureTotal;
            base.CaptureScreen(prefix, n1);
        }
    }

    internal class SystemFlushPresenter : ProgressPresenter
    {
        protected override string StatusText { get { return Res.TitleNewSystemFlushSample; } }

        protected override string InstructionTitle { get { return Res.InstrSystemFlush; } }
        protected override string InstructionText { get { return string.Empty; } }
        public override string CaptureName { get { return "NewSystemFlush_Measurement"; } }

        protected override int CaptureTotal { get { return 590; } }

        /// <summary>
        /// Replaces the base capture instead of calling it. It sets the bar one step short of full,
        /// repaints and saves the screen directly.
        /// </summary>
        public override void CaptureScreen(string prefix, int n1)
        {
            view.ProgressBarMaximum = CaptureTotal;
            view.ProgressBarValue = CaptureTotal - 1;
            view.Refresh();
            ScreenCapture.Save(prefix, n1, CaptureName);
        }
    }

    internal class LeakTestPresenter : ProgressPresenter
    {
        protected override string StatusText { get { return Res.TitleNewLeakTestSample; } }

        protected override string InstructionTitle { get { return Res.InstrLeakTest; } }
        protected override string InstructionText { get { return string.Empty; } }
        public override string CaptureName { get { return "NewLeakTest_Measurement"; } }

        protected override int CaptureTotal { get { return 590; } }
    }
}
