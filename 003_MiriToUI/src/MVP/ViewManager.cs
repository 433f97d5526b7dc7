using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MiriTo.UI.MVP
{
    /// <summary>
    /// Runs one presenter at a time in the Workspace and keeps one view per view type. Call it
    /// from the UI thread; other threads reach the UI through EventInvoker.
    /// </summary>
    public static class ViewManager
    {
        private static readonly Dictionary<Type, SmartPart> views = new Dictionary<Type, SmartPart>();
        private static readonly Workspace workspace;
        private static readonly Control eventInvoker;
        private static Presenter activePresenter;

        /// <summary>
        /// The invoker's handle is made here, on the thread that first uses ViewManager.
        /// </summary>
        static ViewManager()
        {
            workspace = new Workspace();
            eventInvoker = new Control();
            eventInvoker.CreateControl();
        }

        public static Workspace Workspace
        {
            get { return workspace; }
        }

        public static Control EventInvoker
        {
            get { return eventInvoker; }
        }

        /// <summary>
        /// Returns the view of type T, made on the first call. The program finds this method by
        /// name, so it stays the only public one called Cache.
        /// </summary>
        public static T Cache<T>() where T : SmartPart, new()
        {
            SmartPart view;
            if (!views.TryGetValue(typeof(T), out view) || view.IsDisposed)
            {
                view = new T();
                views[typeof(T)] = view;
            }
            return (T)view;
        }

        /// <summary>
        /// Stops the running presenter, shows the new one's view, assigns it and starts it.
        /// </summary>
        public static void StartPresenter(Presenter presenter)
        {
            StopPresenter();
            activePresenter = presenter;
            workspace.Show(presenter.View);
            presenter.AssignView();
            presenter.Start();
        }

        /// <summary>
        /// Runs OnStop of the running presenter, if any; its view stays until the next one shows.
        /// </summary>
        public static void StopPresenter()
        {
            var presenter = activePresenter;
            activePresenter = null;
            if (presenter != null)
                presenter.Stop();
        }
    }
}
