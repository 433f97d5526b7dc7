/*
 * Wraps a single presenter as a wizard: entering from either end shows that presenter, and each
 * button hands control straight back to the owning workflow.
 */
using MiriTo.UI.MVP;

namespace MiriTo.UI.Wizard
{
    /// <summary>
    /// A wizard of one page: its buttons leave it at once.
    /// </summary>
    public class WizardSingle : Wizard
    {
        private readonly Presenter presenter;

        public WizardSingle(Presenter presenter)
        {
            this.presenter = presenter;
        }

        public override void FirstView()
        {
            ViewManager.StopPresenter();
            ViewManager.StartPresenter(presenter);
        }

        public override void LastView()
        {
            // With only one page, entering from the end is the same as entering from the start.
            FirstView();
        }

        public override void Back()
        {
            WizardBack();
        }

        public override void Next()
        {
            WizardNext();
        }

        public override void Home()
        {
            WizardHome();
        }
    }
}
