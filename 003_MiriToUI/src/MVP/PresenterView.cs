using MiriTo.UI.MVP.Interfaces;

namespace MiriTo.UI.MVP
{
    /// <summary>
    /// A presenter with a view of type TView. The view is made once per type and shared by every
    /// presenter of that type, so building the presenter already builds its view.
    /// </summary>
    public abstract class PresenterView<TView> : Presenter where TView : SmartPart, IView, new()
    {
        protected TView view;

        protected PresenterView()
        {
            view = ViewManager.Cache<TView>();
        }

        internal override SmartPart View
        {
            get { return view; }
        }

        internal override void AssignView()
        {
            view.AssignPresenter(this);
        }
    }
}
