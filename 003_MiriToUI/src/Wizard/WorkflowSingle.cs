/*
 * Runs a flow of one wizard: Start adds it and calls FirstView, and going back, going forward or
 * going home each end the flow at once.
 */
namespace MiriTo.UI.Wizard
{
    /// <summary>
    /// A workflow of one wizard: leaving the wizard completes the flow.
    /// </summary>
    public class WorkflowSingle : Workflow
    {
        /// <summary>
        /// Held from the constructor until Start, so making the flow adds no wizard yet.
        /// </summary>
        private readonly Wizard first;

        public WorkflowSingle(Wizard wizard)
        {
            first = wizard;
        }

        public override void Start()
        {
            AddWizard(first);
            wizard.FirstView();
        }

        protected override void PrevWizard()
        {
            FlowCompleted();
        }

        protected override void NextWizard()
        {
            FlowCompleted();
        }

        protected override void GoHome()
        {
            FlowCompleted();
        }
    }
}
