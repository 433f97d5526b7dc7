/*
 * Start-up and shutdown screens that show the logo and a message. GoodbyePresenter reuses the
 * welcome view and closes the database on a thread-pool thread, then switches to the second
 * message once the close completes. Its button starts workflow shutdown.
 */
using System.Threading;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Interfaces;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;
using MiriTo.UI.MVP;

namespace MiriTo.Shell.Presenters
{
    internal class WelcomePresenter : PresenterView<ViewWelcome>, IScreenCapture
    {
        protected virtual string Text { get { return Res.TextWelcome; } }

        protected override void OnStart()
        {
            base.OnStart();
            view.Logo = R.GELogoBoot;
            view.WaitText = Text;
        }

        public virtual void OnButton() { }

        public virtual string CaptureName { get { return "Welcome"; } }

        public virtual void CaptureScreen(string prefix, int n1)
        {
            ScreenCapture.Save(prefix, n1, CaptureName);
        }
    }
    
    internal class GoodbyePresenter : WelcomePresenter
    {
        protected override string Text { get { return Res.TextGoodbye1; } }

        protected override void OnStart()
        {
            base.OnStart();

            // In capture mode the database stays open and the text is not switched; CaptureScreen
            // sets up both states itself.
            if (AppConf.ScreenCapture) return;
            ThreadPool.QueueUserWorkItem(ShuttingDown);
        }

        private void ShuttingDown(object obj)
        {
            Database.Instance.Close();
            // The view is not touched from the pool thread. The text change goes through
            // InvokeIfNeeded and appears only after Close has returned.
            view.InvokeIfNeeded(() =>
            {
                view.WaitText = Res.TextGoodbye2;
            });
        }

        public override void OnButton()
        {
            WorkflowService.Shutdown();
        }

        public override string CaptureName { get { return "Goodbye"; } }

        /// <summary>
        /// Captures both the stopping and the stopped state; the text is switched to the second
        /// message between the two saves.
        /// </summary>
        public override void CaptureScreen(string prefix, int n1)
        {
            ScreenCapture.Save(prefix, n1, CaptureName + "_Stopping");
            view.WaitText = Res.TextGoodbye2;
            view.Refresh();
            ScreenCapture.Save(prefix, n1, CaptureName + "_Stopped");
        }
    }
}
