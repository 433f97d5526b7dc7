namespace MiriTo.UI.Wizard.Interfaces
{
    /// <summary>
    /// A wizard page's status line and its Back, Next and Home buttons.
    /// </summary>
    public interface IViewWizard
    {
        void EnableButtons(bool back, bool next, bool home);
        void VisibleButtons(bool back, bool next, bool home);
        void SetButtonsText(string back, string next, string home);
        void SetStatusText(string text);
    }
}
