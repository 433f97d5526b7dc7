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

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        internal void Start()
        {
            OnStart();
        }

        internal void Stop()
        {
            OnStop();
        }
    }
}
