/*
 * Generic base view that runs its designer setup when constructed and, once given a presenter,
 * hides the status icons.
 */
using System.ComponentModel;
using MiriTo.UI;
using MiriTo.UI.MVP.Interfaces;

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal partial class View<TPresenter> : ObtenexView, IView
    where TPresenter : class
    {
        protected TPresenter presenter;

        public View()
        {
            InitializeComponent();
        }

        public void AssignPresenter(object p)
        {
            HideIcons();
            // The 'as' cast leaves presenter null when p is not a TPresenter.
            presenter = p as TPresenter;
        }
    }
}
