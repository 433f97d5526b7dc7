/*
 * Chains the measurement wizards: details, then sample, then a system flush, the results view, or
 * the end of the flow. Each step goes through CreateWizard, which records the state and adds the
 * new wizard, followed by FirstView, or LastView when going back into details. The choice after
 * sampling reads flags on the shared AppData instance.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.UI.Wizard;

using NLog;

namespace MiriTo.Shell.Workflows
{
    internal sealed class MainMeasFlow : Workflow
    {
        #region types

        private enum State
        {
            MeasDetails,
            MeasSample,
            MeasResult,
            MeasSysFlush
        }

        #endregion

        #region private

        /// <summary>
        /// The step whose wizard was added most recently; PrevWizard and NextWizard switch on it.
        /// </summary>
        private State state;

        #endregion

        #region public methods

        public override void Start()
        {            
            CreateWizard(State.MeasDetails);
            wizard.FirstView();
        }

        #endregion
        
        #region protected methods

        /// <summary>
        /// Only the sample step can go back, and it re-enters details at its last view; going back
        /// from any other step ends the flow.
        /// </summary>
        protected override void PrevWizard()
        {
            switch (state)
            {                
                case State.MeasSample:
                    CreateWizard(State.MeasDetails);
                    wizard.LastView();
                    break;
                default:
                    FlowCompleted();
                    break;
            }
        }

        /// <summary>
        /// After sampling, a required system flush takes priority over the result. If no flush is
        /// needed and the measurement failed, the flow ends without showing results. Any step after
        /// result or flush completes the flow.
        /// </summary>
        protected override void NextWizard()
        {
            switch (state)
            {
                case State.MeasDetails:
                    CreateWizard(State.MeasSample);
                    wizard.FirstView();
                    break;
                case State.MeasSample:
                    if(AppData.Instance.SystemFlushRequried)
                    {
                        CreateWizard(State.MeasSysFlush);
                        wizard.FirstView();
                    }
                    else
                    {
                        if (AppData.Instance.IsMeasSucceed)
                        {
                            CreateWizard(State.MeasResult);
                            wizard.FirstView();
                        }
                        else
                        {
                            FlowCompleted();
                        }
                    }       
                    break;

                default:
                    FlowCompleted();
                    break;
            }
        }

        protected override void GoHome()
        {
            FlowCompleted();
        }
        
        #endregion

        #region private methods

        /// <summary>
        /// Every State value has a case here. The flush case sets the shared measType before adding
        /// the wizard.
        /// </summary>
        private void CreateWizard(State nextState)
        {
            state = nextState;
            switch (state)
            {                
                case State.MeasDetails:
                    AddWizard(new MeasDetailsWizard());
                    break;
                case State.MeasSample:
                    AddWizard(new MeasSampleWizard());
                    break;
                case State.MeasResult:
                    AddWizard(new MeasResultWizard());
                    break;
                case State.MeasSysFlush:
                    AppData.Instance.measType = MeasType.SystemFlush;
                    AddWizard(new SystemTestWizard());
                    break;
            }
        }
        
        #endregion
    }
}
