namespace MiriTo.UI.Wizard
{
    /// <summary>
    /// A sequence of pages. FirstView enters it from the start, LastView when going back into it;
    /// Back, Next and Home move between its pages, and WizardBack, WizardNext and WizardHome leave
    /// it to the workflow that holds it. Destroy runs once, when the workflow drops it.
    /// </summary>
    public abstract class Wizard
    {
        internal Workflow owner;

        public abstract void FirstView();

        public abstract void LastView();

        public abstract void Back();

        public abstract void Next();

        public abstract void Home();

        public virtual void Destroy()
        {
        }

        protected void WizardBack()
        {
            if (owner != null)
                owner.WizardBack();
        }

        protected void WizardNext()
        {
            if (owner != null)
                owner.WizardNext();
        }

        protected void WizardHome()
        {
            if (owner != null)
                owner.WizardHome();
        }
    }
}
