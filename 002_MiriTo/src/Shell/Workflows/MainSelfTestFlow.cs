/*
 * Self-test menu flow. It starts on the menu presenter, and its public methods replace the current
 * wizard with the system check, system test or history view and open its first view. PrevWizard
 * returns to the menu from any of those three views. NextWizard returns to the menu only from the
 * check and the test; from the history view or the menu, it completes the flow.
 */
using MiriTo.Shell.Presenters;

using NLog;

namespace MiriTo.Shell.Workflows
{
    internal class MainSelfTestFlow : MiriTo.UI.Wizard.Workflow
    {
        #region types

        private enum State
        {
            Start,
            SystemCheck,
            SystemTest,
            ViewHistory
        }

        #endregion

        #region private

        /// <summary>
        /// The view whose wizard was added last. PrevWizard and NextWizard use it to choose between
        /// going back to the menu and completing.
        /// </summary>
        private State state;

        #endregion

        #region public methods

        public override void Start()
        {
            CreateWizard(State.Start);
            wizard.FirstView();
        }

        /// <summary>
        /// These entry points call RemoveWizard before adding the new wizard. The PrevWizard and
        /// NextWizard paths add without removing first.
        /// </summary>
        public void SystemTest()
        {
            RemoveWizard();
            CreateWizard(State.SystemTest);
            wizard.FirstView();
        }

        public void SystemCheck()
        {
            RemoveWizard();
            CreateWizard(State.SystemCheck);
            wizard.FirstView();
        }

        public void ViewHistory()
        {
            RemoveWizard();
            CreateWizard(State.ViewHistory);
            wizard.FirstView();
        }

        #endregion
        
        #region protected methods

        /// <summary>
        /// From any of the three sub-views, going back reopens the menu; from the menu itself, it
        /// ends the flow.
        /// </summary>
        protected override void PrevWizard()
        {
            switch (state)
            {
                case State.SystemCheck:
                case State.SystemTest:
                case State.ViewHistory:
                    CreateWizard(State.Start);
                    wizard.FirstView();
                    break;
                default:
                    FlowCompleted();
                    break;
            }
        }

        /// <summary>
        /// Finishing the check or the test returns to the menu. Finishing history falls to the
        /// default and completes the flow.
        /// </summary>
        protected override void NextWizard()
        {
            switch (state)
            {
                case State.SystemCheck:
                case State.SystemTest:
                    CreateWizard(State.Start);
                    wizard.FirstView();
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
        /// Records nextState before adding the matching presenter or wizard; every State value has
        /// a case.
        /// </summary>
        private void CreateWizard(State nextState)
        {
            state = nextState;
            switch (state)
            {
                case State.Start:
                    AddWizard(new SelfTestPresenter());
                    break;
                case State.SystemCheck:
                    AddWizard(new SystemCheckWizard());
                    break;
                case State.SystemTest:
                    AddWizard(new SystemTestWizard());
                    break;
                case State.ViewHistory:
                    AddWizard(new SelfTestResultsPresenter());
                    break;
            }
        }
        
        #endregion
    }
}
