/*
 * Shows the live progress of a fast SGC run driven by the service of the current FastSGCWizard.
 * OnStart clears the texts, hides both bars and subscribes to the service's UpdateProgress event.
 * Each event resets the bar maxima and the state texts, then restarts a one-second timer. On every
 * tick, UpdateProgress sets the bars to the seconds elapsed since the start of the cycle and of
 * the whole run. OnStop unsubscribes, drops the service and disposes the timer.
 */
using System;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
 using R = MiriTo.Resources.R;
 using Res = MiriTo.Resources.Res;
using MiriTo.Shell.Workflows;

namespace MiriTo.Shell.Presenters
{
    class FastSGCProgressPresenter : PresenterWizard<ViewFastSGCProgress>
    {
        private Timer timer;
        /// <summary>
        /// Set only in OnStart, from the current wizard, and cleared in OnStop. Each method checks
        /// it for null before using it.
        /// </summary>
        private FastSGCService service;

        protected override string StatusText { get { return R.TitleFastSGCInstruction; } }

        protected override void OnStart()
        {
            base.OnStart();

            view.InfoText = string.Empty;
            view.StateText = string.Empty;
            view.RepairText = string.Empty;
            view.ProgressCurrentVisible = false;
            view.ProgressTotalVisible = false;
            view.ProgressCurrentTimeRemainingText = R.FastSGCSTimeRemainingCurrent;
            view.ProgressTotalTimeRemainingText = R.FastSGCSTimeRemainingTotal;

            // Service is null when the current wizard is not a FastSGCWizard; UpdateUIText below
            // then leaves the texts empty.
            var currentWorkFlow = UI.Wizard.Workflow.wizard as FastSGCWizard;
            if (currentWorkFlow != null)
            {
                service = currentWorkFlow.Service;
            }

            if (service != null)
            {
                service.UpdateProgress += UpdateProgressHandler;
            }
            
            // The timer is created switched off and is first started by UpdateProgressHandler, so
            // the bars do not move until the service reports a cycle.
            timer = new Timer { Interval = 1000, Enabled = false };
            timer.Tick += (sender, e) =>
            {
                UpdateProgress();
            };
            UpdateUIText();
        }

        protected override void OnStop()
        {
            // Closes any open modal message box before the page goes away.
            UI.MsgBox.CloseModal();

            if (service != null)
            {
                // Unsubscribes before clearing the field, so later events from the service no
                // longer reach this page.
                service.UpdateProgress -= UpdateProgressHandler;
                service = null;
            }
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Dispose();
                timer = null;
            }

            base.OnStop();
        }


        private void UpdateProgress()
        {
            if (service != null)
            {
                var now = DateTime.UtcNow;
                view.SuspendLayout();
                // The bar values are elapsed whole seconds, measured against UtcNow like
                // CycleStart and TotalStart. For example, a cycle started 75.6 s ago shows 75.
                view.ProgressCurrentValue = (int)(now - service.CycleStart).TotalSeconds;
                view.ProgressTotalValue = (int)(now - service.TotalStart).TotalSeconds;
                view.ProgressCurrentVisible = !service.IsCompleted;
                // The total bar appears only for a run with a positive Total, and both bars hide
                // once the service reports completion.
                view.ProgressTotalVisible = !service.IsCompleted && service.Total > 0;
                view.ResumeLayout();
            }
        }

        private void UpdateUIText()
        {
            if (service == null)
            {
                return;
            }
            // The state line shows "-" in place of the total when Total is 0 or below.
            view.InfoText = string.Format(R.FastSGCInfo, service.LogPath);
            view.StateText = string.Format(
                R.FastSGCState, service.Current, service.Total > 0 ? service.Total.ToString() : "-");
            view.RepairText = string.Format(R.FastSGCRepair, service.MicRepair);
        }
        private void UpdateProgressHandler(object sender, EventArgs args)
        {
            if (service != null)
            {
                // The timer is paused while the maxima change, so a tick cannot write values in
                // the middle of this update.
                timer.Enabled = false;
                // The current values are saved before the maxima are set and written back
                // afterwards, so each bar keeps its elapsed position against the new maximum.
                var currentValue = view.ProgressCurrentValue;
                var totalValue = view.ProgressTotalValue;

                view.SuspendLayout();
                view.ProgressCurrentMaximum = service.CurrentTime;
                view.ProgressTotalMaximum = service.TotalTime;

                view.ProgressCurrentValue = currentValue;
                view.ProgressTotalValue = totalValue;

                view.ProgressCurrentVisible = !service.IsCompleted;
                view.ProgressTotalVisible = !service.IsCompleted && service.Total > 0;
                UpdateUIText();
                view.ResumeLayout();
                // Restarting the timer here starts the one-second polling after the first event,
                // and resumes it after each later one.
                timer.Enabled = true;
            }
        }
    }
}
