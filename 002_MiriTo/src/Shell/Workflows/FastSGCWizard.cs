/*
 * Runs a repeating test sequence as a four-view wizard and swaps the PGA logging configuration for
 * as long as the wizard is open. FirstView stops temperature control, saves the current PgaLog
 * tokens and installs its own token set. It then creates a FastSGCService, subscribes to its
 * Completed and FatalError events, and shows the bottle instructions. Next from that view starts
 * the service, and every Completed event that arrives while the progress view is showing starts it
 * again, so the run repeats until the user leaves. Destroy undoes FirstView in reverse. A single
 * canceled flag, latched when the user confirms cancelling, makes both event handlers return
 * early.
 */
using System;
using System.Windows.Forms;

using MiriTo;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.Infrastructure.Services;
using MiriTo.Resources;
using MiriTo.Shell.Interfaces;
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using MiriTo.UI.MVP;
using MiriTo.UI.Wizard;

using NLog;

namespace MiriTo.Shell.Workflows
{
    internal sealed class FastSGCWizard : Wizard, IEventSubscriber
    {
        /// <summary>
        /// Each value maps to one presenter in ShowView; Back and Next handle only some of these
        /// values and throw for the rest.
        /// </summary>
        private enum State
        {
            InstallBottle,
            Progress,
            Cleanup,
            MicRepair
        }

        private static readonly Logger logger = LogManager.GetLogger("FastSGCWizard");

        /// <summary>
        /// The current view. CompletedHandler reads it to decide whether to restart the service, so
        /// it must be updated before a service run starts.
        /// </summary>
        private State state;
        /// <summary>
        /// Latched to true by IsCancelConfirmed and never cleared in this class. Once set, no
        /// further prompts appear and both event handlers ignore the service.
        /// </summary>
        private bool canceled;
        /// <summary>
        /// Configuration captured in FirstView and handed back to PgaLog.Init in Destroy, so
        /// Destroy depends on FirstView having run.
        /// </summary>
        private TokenFile tokens;

        /// <summary>
        /// Created in FirstView and cancelled and cleared in Destroy. Subscribe, Unsubscribe and
        /// the navigation methods all dereference it, so they are only valid between those two
        /// calls.
        /// </summary>
        public FastSGCService Service { get; private set; }

        public FastSGCWizard()
        {
            logger.Debug(logger.Name);
        }

        /// <summary>
        /// The backup must be taken before PgaLog.Init replaces the tokens, and Service must exist
        /// before Subscribe attaches handlers to it.
        /// </summary>
        public override void FirstView()
        {
            // disable temp control
            TempControl.Stop();
            // backup current config
            tokens = PgaLog.GetTokens();
            // update config for new properties
            PgaLog.Init(
                new TokenFile {
                    {"period", "1000"},
                    {"reg122", "PK_RAW"},
                    {"reg322", "MIC1_RAW"},
                    {"reg324", "MIC2_RAW"}
                });

            Service = new FastSGCService();

            Subscribe();

            ShowView(State.InstallBottle);
        }

        /// <summary>
        /// This wizard can only be entered at its first view; entering from the end throws.
        /// </summary>
        public override void LastView()
        {
            throw new Exception(string.Format("{0}.LastView was not defined!", logger.Name));
        }

        /// <summary>
        /// Unsubscribe has to run before Service is set to null, because it dereferences Service.
        /// The remaining steps mirror FirstView in reverse order.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();

            Unsubscribe();

            // stop service
            Service.Cancel();
            Service = null;

            // stop logging
            PgaLog.Stop();

            // restore config
            PgaLog.Init(tokens);

            // re-enable temp control
            TempControl.Start();
        }

        #region IEventSubscriber methods

        public void Subscribe()
        {
            logger.Debug("Subscribe");

            // Attaching and detaching use the same lock, so a subscribe and an unsubscribe never
            // interleave on the service events.
            lock (this)
            {
                Service.Completed += CompletedHandler;
                Service.FatalError += FatalErrorHandler;
            }
        }

        public void Unsubscribe()
        {
            logger.Debug("Unsubscribe");

            lock (this)
            {
                Service.Completed -= CompletedHandler;
                Service.FatalError -= FatalErrorHandler;
            }
        }

        #endregion

        /// <summary>
        /// The old presenter is stopped before state changes. This keeps the recorded state
        /// matching the presenter that is running.
        /// </summary>
        private void ShowView(State nextState)
        {
            ViewManager.StopPresenter();

            state = nextState;
            switch (state)


            {
                case State.InstallBottle:
                    ViewManager.StartPresenter(new FastSGCInstructionPresenter());
                    break;
                case State.Progress:
                    ViewManager.StartPresenter(new FastSGCProgressPresenter());
                    break;
                
                case State.Cleanup:
                    ViewManager.StartPresenter(new FastSGCCleanUpInstruction());
                    break;
                case State.MicRepair:
                    ViewManager.StartPresenter(new MicRepairPresenter());
                    break;

                default:
                    throw new Exception(string.Format("{0}.ShowView for {1} was not defined!", logger.Name, state));

            }
        }

        /// <summary>
        /// At Progress, the user returns to the instructions without a prompt only if the run has
        /// completed; otherwise the service is cancelled first, and only after the user confirms.
        /// </summary>
        public override void Back()
        {
            logger.Debug(string.Format("Back|state {0}", state));

            switch (state)
            {
                case State.InstallBottle:
                    WizardBack();
                    break;

                case State.Progress:
                    if (Service.IsCompleted) // go back if test was completed
                    {
                        ShowView(State.InstallBottle);
                    }
                    else if (IsCancelConfirmed) // if not, cancel must be confirmed
                    {
                        Service.Cancel();
                        ShowView(State.InstallBottle);
                        PgaLog.Log("Canceled");
                    }
                    break;
                default:
                    throw new Exception(string.Format("{0}.Back for {1} was not defined!", logger.Name, state));

            }
        }

        /// <summary>
        /// Moving from InstallBottle switches to the progress view before Init and Start. This way,
        /// a Completed event sees state already set to Progress and restarts the run. Moving from
        /// Cleanup calls WizardBack, so the finished wizard leaves backward.
        /// </summary>
        public override void Next()
        {
            logger.Debug(string.Format("Next|state {0}", state));

            switch (state)
            {
                case State.InstallBottle:
                    ShowView(State.Progress);
                    // start giving flow
                    Service.Init();
                    Service.Start();
                    break;

                case State.Progress:
                    if (Service.IsCompleted) // go anywhere if test was completed
                    {
                        ShowView(State.Cleanup);
                    }
                    else if (IsCancelConfirmed) // if not, cancel must be confirmed
                    {
                        Service.Cancel();
                        ShowView(State.Cleanup);
                        PgaLog.Log("Canceled");
                    }
                    break;

                case State.Cleanup:
                    WizardBack();
                    break;

                default:
                    throw new Exception(string.Format("{0}.Next for {1} was not defined!", logger.Name, state));

            }
        }

        /// <summary>
        /// The confirmation prompt comes before any other step, even at InstallBottle. In later
        /// states, "Canceled" is logged only when the run has not completed.
        /// </summary>
        public override void Home()
        {
            if (!IsCancelConfirmed)
            {
                return;
            }

            logger.Debug(string.Format("Home|state {0}", state));

            switch (state)
            {
                case State.InstallBottle:
                    WizardHome();
                    break;

                default:
                    if (!Service.IsCompleted)
                    {
                        PgaLog.Log("Canceled");
                    }
                    // go anywhere
                    WizardHome();
                    break;
            }
        }

        #region private

        /// <summary>
        /// The modal is shown only while canceled is false. Yes latches the flag; No returns false
        /// and the same dialog appears on the next call.
        /// </summary>
        private bool IsCancelConfirmed
        {
            get
            {
                if (!canceled)
                {
                    canceled = MsgBox.ShowModal(Res.MsgCancelProgress, Res.BtnYes, Res.BtnNo).Equals(DialogResult.Yes);
                }
                return canceled;
            }
        }

        /// <summary>
        /// For example, three completions while on the progress view produce three "Completed" log
        /// entries and three restarts. On any other view, the completion is logged but the service
        /// is not restarted.
        /// </summary>
        private void CompletedHandler(object sender, EventArgs e)
        {
            if (canceled)
            {
                return;
            }

            logger.Debug("CompletedHandler");

            // log
            PgaLog.Log("Completed");

            if (state.Equals(State.Progress))
            {
                // restart
                Service.Start();
            }
        }

        /// <summary>
        /// Only records the error; it neither stops the service nor changes the view.
        /// </summary>
        private void FatalErrorHandler(object sender, EventArgs e)
        {
            if (canceled)
            {
                return;
            }

            logger.Debug("FatalErrorHandler");

            // log
            PgaLog.Log("FatalError");
        }

        #endregion

    }
}
