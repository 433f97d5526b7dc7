namespace MiriTo.UI.Wizard
{
    /// <summary>
    /// A workflow of one wizard: leaving the wizard completes the flow.
    /// </summary>
    public class WorkflowSingle : Workflow
    {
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

        protected internal override void PrevWizard()
        {
            FlowCompleted();
        }

        protected internal override void NextWizard()
        {
            FlowCompleted();
        }

        protected internal override void GoHome()
        {
            FlowCompleted();
        }
    }
}
