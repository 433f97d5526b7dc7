using System;
using MiriTo.UI.MVP;

namespace MiriTo.UI.Wizard
{
    /// <summary>
    /// Chains wizards. One workflow runs at a time and its current wizard is the static wizard
    /// that pages reach. Adding a wizard drops the current one; FlowCompleted drops it and raises
    /// Completed.
    /// </summary>
    public abstract class Workflow
    {
        public static Wizard wizard { get; private set; }

        public event EventHandler Completed;

        public abstract void Start();

        /// <summary>
        /// The current wizard left by its Back, Next or Home.
        /// </summary>
        protected abstract void PrevWizard();

        protected abstract void NextWizard();

        protected abstract void GoHome();

        internal void WizardBack()
        {
            PrevWizard();
        }

        internal void WizardNext()
        {
            NextWizard();
        }

        internal void WizardHome()
        {
            GoHome();
        }

        protected void AddWizard(Wizard w)
        {
            RemoveWizard();
            w.owner = this;
            wizard = w;
        }

        protected void AddWizard(Presenter presenter)
        {
            AddWizard(new WizardSingle(presenter));
        }

        /// <summary>
        /// Stops the running page before the wizard's Destroy, so the page is done with what the
        /// wizard releases.
        /// </summary>
        protected void RemoveWizard()
        {
            var w = wizard;
            if (w == null)
                return;
            wizard = null;
            ViewManager.StopPresenter();
            w.Destroy();
            w.owner = null;
        }

        protected void FlowCompleted()
        {
            RemoveWizard();
            var handler = Completed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
