using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
    /// <summary>
    /// Base of the screens that show a table of gases with a detail panel.
    /// </summary>
    internal abstract class ListResultPresenter : PresenterWizard<ViewListResult>
    {
    }
}
