/*
 * Shows the results of one measurement as a hub of screens rooted at Advanced. Public jump methods
 * set the state directly, and ShowView starts that state's presenter after stopping the current
 * one. The IsNewMeas field, fixed at construction, chooses between the presenter for a new
 * measurement and its Saved counterpart in every state. Back climbs one level: method screens
 * return to Diagnosis, GasLimits returns to Analysis, the top-level screens return to Advanced,
 * and Advanced leaves through WizardBack. Next only moves from an instruction screen to its chart.
 * When DiagnosisChangedFlag is raised during the wizard's life, Destroy writes the updated result
 * to the database behind a wait popup.
 */
using System;
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using MiriTo.UI.MVP;
using MiriTo.UI.Wizard;
using Res = MiriTo.Resources.Res;

namespace MiriTo.Shell.Workflows
{
    internal sealed class MeasResultWizard : Wizard
    {
        private static readonly Logger logger = LogManager.GetLogger("MeasResultWizard");

        /// <summary>
        /// Each Instruction state shows a screen before its chart, and Next moves from it to the
        /// matching chart state.
        /// </summary>
        private enum State
        {
            Advanced,
            ShowResult,
            Analysis,
            Diagnosis,
            GasLimits,
            KeyGas,
            KeyGasInstruction,
            Roger,
            RogerInstruction,
            Duval,
            DuvalInstruction,
            GasPattern,
            GasPatternInstruction,
            Diagram,
            DiagramInstruction,
            NoAnalysis,
        };

        public MeasResultWizard()
        {
            logger.Debug(logger.Name);
            // Clearing the flag here means that only diagnosis changes made while this wizard is
            // open trigger the database update in Destroy.
            DiagnosisChangedFlag.Reset();
            // True only when the current flow is WorkflowService.Flow.Meas; any other flow gets
            // the Saved presenters for the life of this wizard.
            IsNewMeas = WorkflowService.CurrentFlow.Equals(WorkflowService.Flow.Meas);
        }

        public override void Destroy()
        {
            base.Destroy();

            if (DiagnosisChangedFlag.Modified)
            {
                // The flag is cleared before the write, and the popup stays up only around the
                // UpdateAppDataResult call.
                DiagnosisChangedFlag.Reset();
                MsgBox.ShowPopUp(Res.MsgPleaseWait);
                Database.Instance.UpdateAppDataResult();
                MsgBox.ClosePopUp();
            }
        }

        private State state;

        private readonly AppData appData = AppData.Instance;
        /// <summary>
        /// Readonly and set once in the constructor, so a wizard never switches between new and
        /// saved presenters.
        /// </summary>
        private readonly bool IsNewMeas;

        public override void FirstView()
        {
            logger.Debug(@"FirstView");
            ShowView(State.Advanced);
        }

        public override void LastView()
        {
            // This wizard can't be entered from its end; LastView always throws.
            throw new Exception(string.Format(@"{0}.LastView was not defined!", logger.Name));
        }

        private void ShowView(State nextState)
        {
            logger.Debug(@"ShowView");
            ViewManager.StopPresenter();
            state = nextState;

            switch (state)
            {
                case State.Advanced:
                    // The first branch is cast to Presenter so the conditional expression has a
                    // common type across the two unrelated presenter classes.
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new ResultAdvancedPresenter()
                                                               : new ResultAdvancedSavedPresenter());
                    break;
                case State.ShowResult:
                    // Same choice as the other states, written as if/else: a saved measurement
                    // gets ViewResultStoredPresenter, and a new one gets
                    // ViewResultNewMeasStoredPresenter.
                    Presenter viewresultPresenter;
                    if (IsNewMeas == false)
                    {
                        viewresultPresenter = new ViewResultStoredPresenter();
                    }
                    else
                    {
                        viewresultPresenter = new ViewResultNewMeasStoredPresenter();
                    }
                    ViewManager.StartPresenter(viewresultPresenter);
                    break;
                case State.Analysis:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new AnalysisPresenter()
                                                               : new AnalysisSavedPresenter());
                    break;
                case State.Diagnosis:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new DiagnosisPresenter()
                                                               : new DiagnosisSavedPresenter());
                    break;
                case State.GasLimits:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new GasLimitsViewPresenter()
                                                               : new GasLimitsViewSavedPresenter());
                    break;
                case State.KeyGasInstruction:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new KeyGasInstructionPresenter()
                                                               : new KeyGasInstructionSavedPresenter());
                    break;
                case State.KeyGas:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new KeyGasPresenter()
                                                               : new KeyGasSavedPresenter());
                    break;
                case State.RogerInstruction:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new RogerInstructionPresenter()
                                                               : new RogerInstructionSavedPresenter());
                    break;
                case State.Roger:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new RogersRatiosPresenter()
                                                               : new RogersRatiosSavedPresenter());
                    break;
                case State.DuvalInstruction:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new DuvalInstructionPresenter()
                                                               : new DuvalInstructionSavedPresenter());
                    break;
                case State.Duval:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new DuvalsTrianglePresenter()
                                                               : new DuvalsTriangleSavedPresenter());
                    break;
                case State.GasPatternInstruction:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new ETRAGasPatternInstructionPresenter()
                                                               : new ETRAGasPatternInstructionSavedPresenter());
                    break;
                case State.GasPattern:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new ETRAGasPatternPresenter()
                                                               : new ETRAGasPatternSavedPresenter());
                    break;
                case State.DiagramInstruction:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new ETRADiagramInstructionPresenter()
                                                               : new ETRADiagramInstructionSavedPresenter());
                    break;
                case State.Diagram:
                    // When the static IsAvailable is false, a fallback instruction presenter runs
                    // while state stays Diagram, so Back still returns to Diagnosis.
                    if (false == ETRADiagramPresenter.IsAvailable)
                    {
                        ViewManager.StartPresenter(IsNewMeas ? (Presenter)new NoETRADiagnosisInstructionPresenter()
                                                                   : new NoETRADiagnosisInstructionSavedPresenter());
                        break;
                    }
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new ETRADiagramPresenter()
                                                               : new ETRADiagramSavedPresenter());
                    break;
                case State.NoAnalysis:
                    ViewManager.StartPresenter(IsNewMeas ? (Presenter)new NoAnalysisInstructionPresenter()
                                                               : new NoAnalysisInstructionSavedPresenter());
                    break;
            }
        }

        public override void Back()
        {
            logger.Debug(string.Format(@"Back|state {0}", state));
            switch (state)
            {
                case State.Advanced:
                    // Advanced is the root screen, so Back leaves the wizard here.
                    WizardBack();
                    break;
                case State.ShowResult:
                // The top-level result screens, including the NoAnalysis fallback, all return to
                // the Advanced hub.
                case State.Analysis:
                case State.Diagnosis:
                case State.NoAnalysis:
                    ShowView(State.Advanced);
                    break;
                // A chart goes back to Diagnosis, not to its instruction; for example, Back from
                // Roger opens Diagnosis, not RogerInstruction.
                case State.KeyGas:
                case State.KeyGasInstruction:
                case State.Roger:
                case State.RogerInstruction:
                case State.Duval:
                case State.DuvalInstruction:
                case State.GasPattern:
                case State.GasPatternInstruction:
                case State.Diagram:
                case State.DiagramInstruction:
                    ShowView(State.Diagnosis);
                    break;
                case State.GasLimits:
                    // The gas-limit view is one level below Analysis, so Back returns there.
                    ShowView(State.Analysis);
                    break;
                default:
                    throw new Exception(string.Format(@"{0}.Back for {1} was not defined!", logger.Name, state));
            }
        }

        public override void Next()
        {
            logger.Debug(string.Format(@"Next|state {0}", state));
            // Next is defined only for the five instruction states; from any other state it
            // throws, and this wizard never calls WizardNext.
            switch (state)
            {
                case State.KeyGasInstruction:
                    ShowView(State.KeyGas);
                    break;
                case State.RogerInstruction:
                    ShowView(State.Roger);
                    break;
                case State.DuvalInstruction:
                    ShowView(State.Duval);
                    break;
                case State.GasPatternInstruction:
                    ShowView(State.GasPattern);
                    break;
                case State.DiagramInstruction:
                    ShowView(State.Diagram);
                    break;
                default:
                    throw new Exception(string.Format(@"{0}.Next for {1} was not defined!", logger.Name, state));
            }
        }

        public override void Home()
        {
            logger.Debug(string.Format(@"Home|state {0}", state));
            WizardHome();
        }

        public void View()
        {
            // Each public jump method sets its target state directly, whatever the current state
            // is.
            ShowView(State.ShowResult);
        }

        public void Analysis()
        {
            // Only an EquipType of 0 gets the analysis screen; any other value, for example 1,
            // shows NoAnalysis instead.
            ShowView((0 == appData.asset.EquipType) ? State.Analysis : State.NoAnalysis);
        }

        public void Diagnosis()
        {
            // Uses the same EquipType test as Analysis, so equipment that gets no analysis also
            // gets no diagnosis screen.
            ShowView((0 == appData.asset.EquipType) ? State.Diagnosis : State.NoAnalysis);
        }

        public void GasLimits()
        {
            ShowView(State.GasLimits);
        }

        public void KeyGas()
        {
            // Each diagnosis method opens on its instruction screen first, and the chart is
            // reached only by Next from there.
            ShowView(State.KeyGasInstruction);
        }

        public void RogersRatios()
        {
            ShowView(State.RogerInstruction);
        }

        public void DuvalsTriangle()
        {
            ShowView(State.DuvalInstruction);
        }

        public void ETRAGasPattern()
        {
            ShowView(State.GasPatternInstruction);
        }

        public void ETRADiagram()
        {
            // Availability of the diagram is checked only later, when Next moves from this
            // instruction screen to the Diagram state.
            ShowView(State.DiagramInstruction);
        }
    }
}
