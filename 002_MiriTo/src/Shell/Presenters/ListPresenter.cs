/*
 * Wizard presenter bound to ViewList that adds nothing to PresenterWizard.
 */
using MiriTo.UI.Wizard;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
    internal abstract class ListPresenter : PresenterWizard<ViewList>
    {
    }
}
