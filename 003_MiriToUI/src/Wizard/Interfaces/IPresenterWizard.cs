namespace MiriTo.UI.Wizard.Interfaces
{
    /// <summary>
    /// What a wizard page's Back, Next and Home buttons call.
    /// </summary>
    public interface IPresenterWizard
    {
        void Back();
        void Next();
        void Home();
    }
}
