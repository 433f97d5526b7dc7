namespace MiriTo.UI.MVP.Interfaces
{
    /// <summary>
    /// A view learns its presenter when the presenter is started, before OnStart runs.
    /// </summary>
    public interface IView
    {
        void AssignPresenter(object p);
    }
}
