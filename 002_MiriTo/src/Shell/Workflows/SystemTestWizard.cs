/*
 * Runs either a system flush or a leak test, chosen by appData.measType, as a short state machine
 * in which ShowView starts the presenter for each state. FirstView creates the test service
 * through MeasCreator and subscribes to its Completed event. A flush goes InstallBottle,
 * FlushTime, StageOne; a leak test skips FlushTime. The test starts on entering StageOne.
 * Completion moves to ShowResult unless cancel was confirmed, and Destroy detaches the handler
 * before releasing the service.
 */
using System;
using System.Windows.Forms;
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Interfaces;
using MiriTo.Infrastructure.Measurements;
using MiriTo.Resources;
using MiriTo.Shell.Interfaces;
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using MiriTo.UI.MVP;
using MiriTo.UI.Wizard;

namespace MiriTo.Shell.Workflows {

    /// <summary>
    /// Controls Analyzer flow for measurement System Test (system flush or leak test).
    /// </summary>
    internal sealed class SystemTestWizard : Wizard, IEventSubscriber {
        private static readonly Logger logger = LogManager.GetLogger("SystemTestWizard");
        private readonly AppData appData = AppData.Instance;
        private State state;
        /// <summary>
        /// Set to true once the user confirms cancel. It also makes MeasCompletedHandler ignore a
        /// later completion.
        /// </summary>
        private bool canceled;
        /// <summary>
        /// Assigned only in FirstView. Subscribe, Unsubscribe and Next rely on it.
        /// </summary>
        private IMeasService test;

        #region Workflow

        /// <summary>
        /// Enumeration of work states.
        /// </summary>
        private enum State {
            InstallBottle,      // 0
            FlushTime,          // 1
            StageOne,           // 2
            CleanUp,            // 3
            ShowResult,         // 4
        }

        /// <summary>
        /// Constructor logs the wizard creation.
        /// </summary>
        public SystemTestWizard() {
            logger.Debug(logger.Name);
        }

        /// <summary>
        /// Create presenter for FirstView.
        /// </summary>
        public override void FirstView() {
            // Created before Subscribe, which attaches to its Completed event.
            this.test = MeasCreator.CreateSystemTest();
            this.Subscribe();
            ShowView(State.InstallBottle);
        }

        /// <summary>
        /// Creates presenter for LastView.
        /// </summary>
        public override void LastView() {
            throw new Exception("SystemTestWizard.LastView was not defined!");
        }

        /// <summary>
        /// Releases the wizard and its measurement service.
        /// </summary>
        public override void Destroy() {
            base.Destroy();
            // The handler is detached before MeasCreator releases the service.
            Unsubscribe();
            MeasCreator.DestroyService();
        }

        /// <summary>
        /// Shows the next view.
        /// </summary>
        /// <param name="nextState">new view state</param> 
        private void ShowView(State nextState) {
            ViewManager.StopPresenter();
            state = nextState;

            switch (state) {
                case State.InstallBottle:
                    // FlushTime and CleanUp have one presenter each. InstallBottle, StageOne and
                    // ShowResult pick the flush or leak-test presenter from measType.
                    if (appData.measType.IsSystemFlush()) {
                        ViewManager.StartPresenter(new SystemFlushInstruction());
                    } else {
                        ViewManager.StartPresenter(new LeakTestInstruction());
                    }
                    break;
                case State.FlushTime:
                    ViewManager.StartPresenter(new TypeFlushTimePresenter());
                    break;
                case State.StageOne:
                    if (appData.measType.IsSystemFlush()) {
                        ViewManager.StartPresenter(new SystemFlushPresenter());
                    } else {
                        ViewManager.StartPresenter(new LeakTestPresenter());
                    }
                    break;
                case State.ShowResult:
                    if (appData.measType.IsSystemFlush()) {
                        ViewManager.StartPresenter(new SystemFlushResultInstruction());
                    } else {
                        ViewManager.StartPresenter(new LeakTestResultInfoPresenter());
                    }
                    break;
                case State.CleanUp:
                    ViewManager.StartPresenter(new CleanUpInstruction());
                    break;
                default:
                    // A state without a case leaves the previous presenter stopped and starts
                    // none.
                    break;
            }
        }

        /// <summary>
        /// Handler for navigation Left.
        /// </summary>
        public override void Back() {
            logger.Debug(String.Format("Back|state {0}", state));

            // Only the flush FlushTime step goes back inside the wizard. Every other state,
            // including a running StageOne, uses WizardBack.
            if (appData.measType.IsSystemFlush() && state.Equals(State.FlushTime)) {
                ShowView(State.InstallBottle);
            } else {
                WizardBack();
            }
        }

        /// <summary>
        /// Handler for navigation Right.
        /// </summary>
        public override void Next() {
            logger.Debug(String.Format("Next|state {0}", state));

            switch (state) {
                case State.InstallBottle:
                    if (appData.measType.IsSystemFlush()) {
                        ShowView(State.FlushTime);
                    } else {
                        // A leak test has no flush-time step, so the test starts directly from
                        // InstallBottle, right after the StageOne view is shown.
                        ShowView(State.StageOne);
                        this.test.Start();
                    }
                    break;
                case State.FlushTime:
                    ShowView(State.StageOne);
                    // For a flush, the test starts only after the flush time step, and the
                    // StageOne view is shown before Start.
                    this.test.Start();
                    break;
                default:
                    // StageOne, ShowResult and CleanUp all leave through WizardNext, including
                    // while the test in StageOne is still running.
                    WizardNext();
                    break;
            }
        }

        /// <summary>
        /// Handler for navigation Home.
        /// </summary>
        public override void Home() {
            if (!IsCancelConfirmed) {
                return;
            }

            logger.Debug(String.Format("Home|state {0}", state));

            // Only a cancel during StageOne is logged as an error. Every confirmed Home leaves
            // through WizardHome.
            if (state.Equals(State.StageOne)) {
                logger.Error(String.Format("Canceled|{0}|state {1}", appData.measType, state));
            }
            WizardHome();
        }

        #endregion

        #region Proprieties

        /// <summary>
        /// Confirm cancel progress
        /// </summary>
        private bool IsCancelConfirmed {
            get {
                if (!canceled) {
                    // Only Yes confirms. Any other result leaves canceled false, so the dialog
                    // appears again on the next Home.
                    canceled = MsgBox.ShowModal(Res.MsgCancelProgress, Res.BtnYes, Res.BtnNo).Equals(DialogResult.Yes);
                }
                return canceled;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Subscribe to events raised by the test service.
        /// </summary>
        public void Subscribe() {
            this.test.Completed += MeasCompletedHandler;
        }

        /// <summary>
        /// Unsubscribe to events raised by the test service.
        /// </summary>
        public void Unsubscribe() {
            this.test.Completed -= MeasCompletedHandler;
        }

        /// <summary>
        /// Event handler on measurement completed
        /// </summary>
        public void MeasCompletedHandler(object sender, EventArgs e) {
            // After a confirmed cancel, a late completion does not replace the current view.
            if (canceled) {
                return;
            }

            logger.Debug("CompletedHandler");
            // Moves to the result view without checking the current state.
            ShowView(State.ShowResult);
        }

        #endregion
    }
}
