namespace MiriTo.UI.MVP
{
    /// <summary>
    /// Logic of one screen. ViewManager.StartPresenter shows its view and runs OnStart;
    /// StopPresenter runs OnStop.
    /// </summary>
    public abstract class Presenter
    {
        internal abstract SmartPart View { get; }

        internal abstract void AssignView();

        protected internal virtual void OnStart()
        {
        }

        protected internal virtual void OnStop()
        {
        }
    }
}
