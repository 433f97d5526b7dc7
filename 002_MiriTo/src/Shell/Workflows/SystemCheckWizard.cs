/*
 * Runs the system check as a state machine over the single state field. User navigation (Next,
 * Back, Home) and events from the system check service both move it on through ShowView, which
 * stops the current presenter, records the new state and starts the presenter for that state.
 * FirstView creates the service and subscribes to it before the first view appears, and Destroy
 * detaches the handlers and releases the service. The service is started at stage one, gets a user
 * event after injection, and later runs stage three with or without purging. Completion events are
 * routed by whatever state is current when they arrive, and a counter of finished stage-two runs
 * decides whether a failed check offers a retry or goes straight to the result.
 */
using System;
using System.Windows.Forms;
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Measurements;
using MiriTo.Infrastructure.Services;
using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Interfaces;
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using MiriTo.UI.MVP;
using MiriTo.UI.Wizard;

namespace MiriTo.Shell.Workflows {

    /// <summary>
    /// Controls Analyzer flow for measurement System Check.
    /// Measurement is stopped at system check.
    /// </summary>
    internal sealed class SystemCheckWizard : Wizard, IEventSubscriber {
        /// <summary>
        /// The logger name is also used inside the exception messages this wizard throws.
        /// </summary>
        private static readonly Logger logger = LogManager.GetLogger("SystemCheckWizard");
        private readonly Hardware hw = Hardware.Instance;
        private readonly AppData appData = AppData.Instance;
        /// <summary>
        /// Current view. Back, Next, Home and CompletedHandler all dispatch on it, so it must be
        /// set before any service call whose completion it will route.
        /// </summary>
        private State state;
        /// <summary>
        /// Set to true once the user confirms cancel and never reset here, so later Home calls skip
        /// the dialog.
        /// </summary>
        private bool canceled;
        /// <summary>
        /// Number of stage-two runs that completed since FirstView. Retry goes back to
        /// InstallGasTube without resetting it, so the second pass reaches 2, and a repeated
        /// failure then shows the result instead of another retry.
        /// </summary>
        private int counter;
        /// <summary>
        /// Assigned only in FirstView. Subscribe, Unsubscribe and every navigation step that
        /// starts, signals or cancels the measurement use it, so they rely on FirstView having run.
        /// </summary>
        private Infrastructure.Measurements.SystemCheckService service;

        #region Workflow

        /// <summary>
        /// Enumeration of work states.
        /// </summary>
        private enum State {
            InstallGasTube,         // 0
            StageOne,               // 1
            InjectGasTube,          // 2
            StageTwo,               // 3
            InstallBottle,          // 4
            StageThree,             // 5
            StageThreePurging,      // 6
            CaseTemp,               // 7
            TempProbe,              // 8
            ShowDetails,            // 9
            InjectTimeout,          // 10
            Retry,                  // 11
            RetryH2Lim,             // 12
            ShowResult,             // 13
            GasTubeCanceled,        // 14
            BottleCanceled,         // 15
            StageThreeCompleted,    // 16
            H2Fail3a,               // 17
            H2Done3a,               // 18
            H2Done3b,               // 19
            MicRepair,              // 20
            MicRepairError,         // 21
            /// <summary>
            /// MicRepairPurging and MicRepairCompleted reuse the presenters of StageThreePurging
            /// and StageThreeCompleted. They are separate states so that CompletedHandler and Next
            /// route them differently.
            /// </summary>
            MicRepairPurging,       // 22
            MicRepairCompleted,     // 23
        }

        /// <summary>
        /// Constructor logs the wizard creation.
        /// </summary>
        public SystemCheckWizard() {
            logger.Debug(logger.Name);
        }

        /// <summary>
        /// Create presenter for FirstView.
        /// </summary>
        public override void FirstView() {
            // The counter is reset only here, so a Retry pass through InstallGasTube keeps the
            // count from the first pass.
            counter = 0;
            // The service must exist before Subscribe attaches the handlers and before Next at
            // InstallGasTube starts it.
            this.service = MeasCreator.CreateSystemCheck();
            this.Subscribe();
            ShowView(State.InstallGasTube);
        }

        /// <summary>
        /// Creates presenter for LastView.
        /// </summary>
        public override void LastView() {
            // The wizard has no closing view of its own, so calling this always throws with the
            // wizard name.
            throw new Exception(String.Format("{0}.LastView was not defined!", logger.Name));
        }

        /// <summary>
        /// Releases the wizard and its measurement service.
        /// </summary>
        public override void Destroy() {
            base.Destroy();
            // The handlers are detached before MeasCreator releases the service.
            Unsubscribe();
            MeasCreator.DestroyService();
        }

        /// <summary>
        /// Shows the next view.
        /// </summary>
        /// <param name="nextState">new view state</param> 
        private void ShowView(State nextState) {
            // The previous presenter is stopped before the new one starts, and state is assigned
            // before the switch so the new presenter matches the recorded state.
            ViewManager.StopPresenter();
            state = nextState;

            switch (state) {
                case State.InstallGasTube:
                    ViewManager.StartPresenter(new InstallSystemCheckBottleInstruction());
                    break;
                case State.StageOne:
                    // Runs on every entry to StageOne, including the pass after Retry or
                    // RetryH2Lim, so each attempt is counted.
                    AppConf.IncrementProbeCount();
                    ViewManager.StartPresenter(new SystemCheckStageOnePresenter());
                    break;
                case State.InjectGasTube:
                    ViewManager.StartPresenter(new InjectSystemCheckInstruction());
                    break;
                case State.StageTwo:
                    ViewManager.StartPresenter(new SystemCheckStageTwoPresenter());
                    break;
                case State.TempProbe:
                    ViewManager.StartPresenter(new TempProbePresenter());
                    break;
                case State.ShowResult:
                    ViewManager.StartPresenter(new SystemCheckResultPresenter());
                    break;
                case State.Retry:
                    ViewManager.StartPresenter(new SystemCheckResultRetryPresenter());
                    break;
                case State.RetryH2Lim:
                    ViewManager.StartPresenter(new SystemCheckResultRetryH2Presenter());
                    break;
                case State.InjectTimeout:
                    ViewManager.StartPresenter(new InjectTimeoutInstruction());
                    break;
                case State.GasTubeCanceled:
                    ViewManager.StartPresenter(new SystemCheckGasTubeCanceledPresenter());
                    break;
                case State.BottleCanceled:
                    ViewManager.StartPresenter(new SystemCheckBottleCanceledPresenter());
                    break;
                case State.InstallBottle:
                    ViewManager.StartPresenter(new SystemCheckInstallBottleInstruction());
                    break;
                case State.StageThree:
                    ViewManager.StartPresenter(new SystemCheckStageThreePresenter());
                    break;
                case State.StageThreePurging:
                    ViewManager.StartPresenter(new SystemCheckStageThreePurgingPresenter());
                    break;
                case State.StageThreeCompleted:
                    ViewManager.StartPresenter(new SystemCheckCompletedPresenter());
                    break;
                case State.ShowDetails:
                    ViewManager.StartPresenter(new SystemCheckDetailsPresenter());
                    break;
                case State.CaseTemp:
                    ViewManager.StartPresenter(new SystemCheckCaseTempInstruction());
                    break;
                case State.H2Fail3a:
                    ViewManager.StartPresenter(new SystemCheckRealignFail3aInstruction());
                    break;
                case State.H2Done3a:
                    ViewManager.StartPresenter(new SystemCheckRealignDone3aInstruction());
                    break;
                case State.H2Done3b:
                    ViewManager.StartPresenter(new SGCDone3bInfoPresenter());
                    break;
                case State.MicRepair:
                    ViewManager.StartPresenter(new MicRepairPresenter());
                    break;
                case State.MicRepairError:
                    ViewManager.StartPresenter(new MicRepairErrorPresenter());
                    break;
                case State.MicRepairPurging:
                    // Same presenter as StageThreePurging, but because the state is distinct,
                    // CompletedHandler moves on to MicRepairCompleted instead of
                    // StageThreeCompleted.
                    ViewManager.StartPresenter(new SystemCheckStageThreePurgingPresenter());
                    break;
                case State.MicRepairCompleted:
                    // Same presenter as StageThreeCompleted, but Next from this state leaves
                    // through WizardNext without evaluating the retry rules.
                    ViewManager.StartPresenter(new SystemCheckCompletedPresenter());
                    break;
                    
                default:
                    // A state without a case here throws, naming the wizard and the state.
                    throw new Exception(string.Format("{0}.ShowView for {1} was not defined!", logger.Name, state));
            }
        }

        /// <summary>
        /// Handler for navigation Left.
        /// </summary>
        public override void Back() {
            logger.Debug(String.Format("Back|state {0}", state));

            // Only InstallGasTube and ShowDetails handle Back. Any other state throws.
            switch (state) {
                case State.InstallGasTube:
                    WizardBack();
                    break;
                case State.ShowDetails:
                    // Returns to the view that fits the outcome. A later pass always goes to
                    // ShowResult. On the first pass a system check error gives Retry, otherwise an
                    // H2 limit error gives RetryH2Lim, otherwise ShowResult. Example: counter 1,
                    // no system check error and an H2 limit error leads to RetryH2Lim.
                    if (counter > 1) {
                        ShowView(State.ShowResult);
                    } else if (appData.IsSystemCheckError) {
                        ShowView(State.Retry);
                    } else if (appData.IsSystemCheckH2LimError) {
                        ShowView(State.RetryH2Lim);
                    } else {
                        ShowView(State.ShowResult);
                    }
                    break;
                default:
                    throw new Exception(string.Format("{0}.Back for {1} was not defined!", logger.Name, state));
            }
        }

        /// <summary>
        /// Handler for navigation Right.
        /// </summary>
        public override void Next() {
            logger.Debug(String.Format("Next|state {0}", state));

            switch (state) {
                case State.InstallGasTube:
                    // A case temperature out of range stops at the CaseTemp instruction, and the
                    // service is not started.
                    if (!IsCaseTempValid) {
                        ShowView(State.CaseTemp);
                    } else {
                        // The view switches before Start, so state is already StageOne when the
                        // service begins raising events.
                        ShowView(State.StageOne);
                        service.Start();
                    }
                    break;
                case State.StageOne:
                    ShowView(State.InjectGasTube);
                    break;
                case State.InjectGasTube:
                    ShowView(State.StageTwo);
                    // The user event reports the injection to the service. State is already
                    // StageTwo, so the Completed event that follows increments counter and moves
                    // on to InstallBottle.
                    service.SetUserEvent();
                    break;
                case State.StageTwo:
                    // If the user moves on before the service completes, the later Completed event
                    // finds ShowResult and is ignored, so counter is not incremented.
                    ShowView(State.ShowResult);
                    break;
                case State.InjectTimeout:
                    ShowView(State.GasTubeCanceled);
                    break;
                case State.ShowResult:
                    WizardNext();
                    break;
                case State.InstallBottle:
                case State.TempProbe:
                    // TempProbe loops on itself: each Next rechecks the probe and stays on
                    // TempProbe until the probe is connected.
                    if (!hw.IsTemperatureProbeConnected()) {
                        ShowView(State.TempProbe);
                    } else if (appData.IsFatalError) {
                        ShowView(State.MicRepairPurging);
                        service.RunStageThree(true);
                    } else {
                        // Without a system check error, stage three runs with false in StageThree.
                        // With one, it runs with true in StageThreePurging. In both cases ShowView
                        // comes first because CompletedHandler routes on the state.
                        switch (appData.IsSystemCheckError) {
                            case false:
                                ShowView(State.StageThree);
                                service.RunStageThree(false);
                                break;
                            default:
                                ShowView(State.StageThreePurging);
                                service.RunStageThree(true);
                                break;
                        }
                    }
                    break;
                case State.StageThreeCompleted:
                    // With factory calibration the H2 limit error is not considered. Retry is
                    // offered only for a system check error on the first pass.
                    if (appData.h2Calibr.IsFactory()) {
                        ShowView(appData.IsSystemCheckError && counter == 1 ? State.Retry : State.ShowResult);
                    } else if (appData.IsSystemCheckError) {
                        ShowView(counter == 1 ? State.Retry : State.ShowResult);
                    } else if (!appData.IsSystemCheckH2LimError) {
                        ShowView(State.ShowResult);
                    } else if (counter == 1) {
                        ShowView(State.RetryH2Lim);
                    } else {
                        // Realigns with the measured hydrogen concentration, then checks the
                        // realignment. The flag passed is true when H2 user experience is
                        // Disabled, or when it is Manual with no calibration.
                        appData.sgcData.Realign(appData.resultData.conc.hydrogen);
                        Infrastructure.Calculations.ErrorCheck.CheckH2Realign(
                            appData.sgcData,
                            AppConf.H2UserExperience.IsDisabled() ||
                            (AppConf.H2UserExperience.IsManual() && appData.h2Calibr.IsNone()));

                        // Example: Manual with h2Calibr None gives H2Done3a whatever
                        // sgcData.IsValid is. Manual with a calibration, User or Auto gives
                        // H2Done3b when sgcData is valid, otherwise H2Fail3a.
                        switch (AppConf.H2UserExperience) {
                            case H2UserExperience.Disabled:
                                ShowView(State.H2Done3a);
                                break;
                            case H2UserExperience.Manual:
                                if (appData.h2Calibr.IsNone()) {
                                    ShowView(State.H2Done3a);
                                } else {
                                    ShowView(appData.sgcData.IsValid ? State.H2Done3b : State.H2Fail3a);
                                }
                                break;
                            case H2UserExperience.User:
                            case H2UserExperience.Auto:
                                ShowView(appData.sgcData.IsValid ? State.H2Done3b : State.H2Fail3a);
                                break;
                            default:
                                // Any other H2UserExperience value throws, naming the state and
                                // the setting.
                                throw new Exception(string.Format("{0}.Next for {1}.{2} was not defined!", logger.Name, state, AppConf.H2UserExperience.ToString()));
                        }
                    }
                    break;
                case State.Retry:
                case State.RetryH2Lim:
                    // Both retry views start over at InstallGasTube with counter unchanged, and
                    // the case temperature check runs again.
                    ShowView(State.InstallGasTube);
                    break;
                case State.H2Fail3a:
                case State.H2Done3a:
                case State.H2Done3b:
                case State.MicRepairCompleted:
                    WizardNext();
                    break;
                case State.MicRepairError:
                    // After a failed mic repair, Next at InstallBottle runs the probe and
                    // fatal-error checks again.
                    ShowView(State.InstallBottle);
                    break;
                default:
                    throw new Exception(string.Format("{0}.Next for {1} was not defined!", logger.Name, state));
            }
        }

        /// <summary>
        /// Handler for navigation Home.
        /// </summary>
        public override void Home() {
            // The confirmation dialog appears only until the first Yes. After that, Home proceeds
            // at once.
            if (!IsCancelConfirmed) {
                return;
            }

            logger.Debug(String.Format("Home|state {0}", state));
            logger.Error(String.Format("Canceled|{0}|state {1}", appData.measType, state));
            // Once cancel is confirmed, the service is cancelled in every state, before the next
            // view is chosen.
            service.Cancel();

            switch (state) {
                // Cancelling during stage two or stage three shows a canceled view inside the
                // wizard. Any other state leaves through WizardHome.
                case State.StageTwo:
                    ShowView(State.GasTubeCanceled);
                    break;
                case State.StageThree:
                case State.StageThreePurging:
                    ShowView(State.BottleCanceled);
                    break;
                default:
                    WizardHome();
                    break;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Subscribe to events raised by the system check service.
        /// </summary>
        public void Subscribe() {
            logger.Debug("Subscribe");
            // Locks on the wizard instance, as Unsubscribe does, so attaching and detaching the
            // four handlers never interleave.
            lock (this) {
                service.WaitSampleInjection += WaitInjectionHandler;
                service.SampleInjectionTimeout += OilInjectionTimeoutHandler;
                service.Completed += CompletedHandler;
                service.FatalError += FatalErrorHandler;
            }
        }

        /// <summary>
        /// Unsubscribe to events raised by the system check service.
        /// </summary>
        public void Unsubscribe() {
            logger.Debug("Unsubscribe");
            lock (this) {
                service.WaitSampleInjection -= WaitInjectionHandler;
                service.SampleInjectionTimeout -= OilInjectionTimeoutHandler;
                service.Completed -= CompletedHandler;
                service.FatalError -= FatalErrorHandler;
            }
        }

        /// <summary>
        /// Event handler on system is ready for injection
        /// </summary>
        private void WaitInjectionHandler(object sender, EventArgs e) {
            logger.Debug("WaitInjectionHandler");
            // Moves to InjectGasTube without checking the current state.
            ShowView(State.InjectGasTube);
        }

        /// <summary>
        /// Event handler on injection timeout
        /// </summary>
        private void OilInjectionTimeoutHandler(object sender, EventArgs e) {
            logger.Debug("OilInjectionTimeoutHandler");
            // The timeout view is shown before the service is cancelled. Next from it goes to
            // GasTubeCanceled.
            ShowView(State.InjectTimeout);
            service.Cancel();
        }

        /// <summary>
        /// Event handler on fatal error
        /// </summary>
        public void FatalErrorHandler(object sender, EventArgs e) {
            logger.Debug("FatalErrorHandler");
            // The service is cancelled and results are saved before a view is chosen. Only a mic
            // error has a follow-up view; any other fatal error throws after the save.
            service.Cancel();
            appData.SaveToResults();

            if (appData.errorData.mic_error) {
                ShowView(State.MicRepair);
            }else {
                throw new Exception(String.Format("SystemCheckWizard.FatalErrorHandler unknown error! Current state {0}", state));
            }
        }

        /// <summary>
        /// Event handler on measurement completed
        /// </summary>
        private void CompletedHandler(object sender, EventArgs e) {
            logger.Debug("CompletedHandler");

            switch (state) {
                case State.StageTwo:
                    // The only place counter grows: once for each stage two that completes while
                    // its view is shown.
                    counter++;
                    ShowView(State.InstallBottle);
                    break;
                case State.StageThree:
                    // An H2 flush error after plain stage three runs stage three again with true
                    // as purging. That run's completion goes to StageThreeCompleted without
                    // another check.
                    if (appData.IsSystemCheckH2FlushError) {
                        ShowView(State.StageThreePurging);
                        service.RunStageThree(true);
                    } else {
                        ShowView(State.StageThreeCompleted);
                    }
                    break;
                case State.StageThreePurging:
                    ShowView(State.StageThreeCompleted);
                    break;
                case State.MicRepair:
                    // The repair outcome comes from errorData. Both outcomes eventually lead back
                    // to InstallBottle: directly on success, or after Next on MicRepairError.
                    if (appData.errorData.mic_repair_error)
                    {
                        // mic repair error
                        ShowView(State.MicRepairError);
                    }
                    else
                    {
                        ShowView(State.InstallBottle);
                    }
                    break;
                case State.MicRepairPurging:
                    ShowView(State.MicRepairCompleted);
                    break;
                // Completion in any other state, for example after the user moved on or cancelled,
                // is ignored.
                default:
                    break;
            }
        }

        #endregion

        #region Proprieties

        /// <summary>
        /// Is case temperature in range
        /// </summary>
        private bool IsCaseTempValid {
            get {
                float cell = hw.GetCellTemperature();
                float unit = hw.GetBoardTemperature();

                // Both readings are logged on every check.
                logger.Error(string.Format("IsCaseTempValid|unit {0:F2}|cell {1:F2}", unit, cell));

                // Bounds are exclusive: board temperature above 15 and below 50, cell temperature
                // above 15 and below 40. Example: board 20 and cell 40 gives false, because the
                // cell reading is not below 40.
                return unit > 15 && unit < 50 && cell > 15 && cell < 40;
            }
        }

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

        public void SystemCheckDetails() {
            // Shows the details view from outside the wizard. Back from ShowDetails returns to the
            // result or retry view chosen in Back.
            ShowView(State.ShowDetails);
        }
    }
}
