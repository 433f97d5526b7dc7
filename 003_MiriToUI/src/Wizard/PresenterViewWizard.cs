using MiriTo.UI.MVP;
using MiriTo.UI.MVP.Interfaces;
using MiriTo.UI.Wizard.Interfaces;

namespace MiriTo.UI.Wizard
{
    /// <summary>
    /// A wizard page: its buttons go to the current wizard of the running workflow.
    /// </summary>
    public abstract class PresenterViewWizard<TView> : PresenterView<TView>, IPresenterWizard
        where TView : SmartPart, IView, IViewWizard, new()
    {
        public virtual void Back()
        {
            Workflow.wizard.Back();
        }

        public virtual void Next()
        {
            Workflow.wizard.Next();
        }

        public virtual void Home()
        {
            Workflow.wizard.Home();
        }
    }
}
