/*
 * Runs a two-stage flow that starts in a ViewResultsWizard (the Select state) and can move on to a
 * MeasResultWizard (the View state), with the state field recording which one is active.
 * NextWizard and PrevWizard switch between the two wizards, while stepping past either end, or
 * GoHome, completes the flow.
 */
using MiriTo.UI.Wizard;

namespace MiriTo.Shell.Workflows
{
    internal sealed class MainViewResultsFlow : Workflow
    {
        private enum State
        {
            Select,
            View,
        }

        private State state;

        public override void Start()
        {
            CreateWizard(State.Select);
            wizard.FirstView();
        }

        protected override void PrevWizard()
        {
            switch (this.state)
            {
            case State.View:
                // Going back from View rebuilds the select wizard and opens it at its last view
                // rather than its first.
                CreateWizard(State.Select);
                wizard.LastView();
                break;
            default:
                FlowCompleted();
                break;
            }
        }

        protected override void NextWizard()
        {
            switch (this.state)
            {
            case State.Select:
                CreateWizard(State.View);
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

        private void CreateWizard(State nextState)
        {
            // The state is set before the wizard is added, so later calls to PrevWizard or
            // NextWizard branch on the stage that was just created.
            this.state = nextState;

            switch (this.state)
            {
                case State.Select:
                    this.AddWizard(new ViewResultsWizard());
                    break;
                case State.View:
                    this.AddWizard(new MeasResultWizard());
                    break;
            }
        }
    }
}
