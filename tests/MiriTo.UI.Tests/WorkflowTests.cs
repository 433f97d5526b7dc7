/*
 * Drives a Workflow subclass through a hub page and two-page wizards, and checks the whole
 * sequence of events. Each Page logs "start" and "stop" into a shared list, and each TwoPages
 * wizard logs "destroy". TwoPages moves between its pages by stopping the current presenter and
 * starting a new Page, and leaves the wizard through WizardBack, WizardNext or WizardHome. The
 * expected log then shows Flow's PrevWizard, NextWizard or GoHome choosing what comes next, based
 * on the state it recorded when it last created a wizard. A second test reaches ViewManager's
 * generic Cache by reflection and checks that it returns one view per type, the same view a new
 * Page gets.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MiriTo.UI.MVP;
using MiriTo.UI.MVP.Interfaces;
using MiriTo.UI.Wizard;
using MiriTo.UI.Wizard.Interfaces;
using Xunit;

namespace MiriTo.UI.Tests
{
    /// <summary>
    /// The wizard/workflow state machine driven the way the program's flows drive it: a hub page
    /// added as a presenter, menu jumps that remove the hub, wizards of several pages whose
    /// Back/Next/Home leave them to the flow, and Home completing the flow.
    /// </summary>
    public class WorkflowTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test starts with an empty log shared
        /// by every page and wizard it creates.
        /// </summary>
        private readonly List<string> log = new List<string>();

        [Fact]
        public void FlowMovesThroughItsWizardsAndDestroysEachOnce()
        {
            using (var form = new Form())
            {
                // Page.OnStart checks that its view has a handle and is visible, so the static
                // workspace is placed on a shown form first.
                form.Controls.Add(ViewManager.Workspace);
                form.Show();
                var flow = new Flow(log);
                var completed = 0;
                flow.Completed += delegate { completed++; };

                // Trace: Start shows the hub, and OnMenu replaces it with A.1. Next goes to A.2,
                // Back returns to A.1, and Back again leaves A for the hub. OnMenu gives A.1
                // again, Next goes to A.2, and Next leaves A for B.1. Back leaves B for A's last
                // page, A.2, and Home completes the flow.
                flow.Start();
                flow.OnMenu();
                Active().Next();
                Active().Back();
                Active().Back();
                flow.OnMenu();
                Active().Next();
                Active().Next();
                Active().Back();
                Active().Home();

                // The hub is a plain Page, so it logs no destroy. Each time a TwoPages wizard is
                // left it logs one destroy, so A is destroyed three times and B once. No entry
                // carries the "(view not ready)" suffix.
                Assert.Equal(new[]
                {
                    "start hub", "stop hub",
                    "start A.1", "stop A.1", "start A.2", "stop A.2", "start A.1",
                    "stop A.1", "destroy A", "start hub",
                    "stop hub", "start A.1", "stop A.1", "start A.2",
                    "stop A.2", "destroy A", "start B.1",
                    "stop B.1", "destroy B", "start A.2",
                    "stop A.2", "destroy A",
                }, log);
                // Completed fires once, from GoHome; the hub's Back path to FlowCompleted is never
                // taken here.
                Assert.Equal(1, completed);
                Assert.Null(Workflow.wizard);
                // The workspace is removed before the form is disposed, because disposing a form
                // also disposes its child controls.
                form.Controls.Remove(ViewManager.Workspace);
            }
        }

        [Fact]
        public void ContainerFormFindsTheViewCacheByReflection()
        {
            // ContainerForm.CacheViews: GetMethod("Cache"), MakeGenericMethod, Invoke(null, null).
            var cache = typeof(ViewManager).GetMethod("Cache").MakeGenericMethod(typeof(PageView));
            var view = cache.Invoke(null, null);

            // Two calls give the same object, and a Page made afterwards is handed that same view.
            Assert.Same(view, cache.Invoke(null, null));
            Assert.Same(view, new Page("cached", log).View);
        }

        private static Page Active()
        {
            // The cast fails if the active smart part is not a PageView whose Presenter is a Page.
            return (Page)((PageView)ViewManager.Workspace.ActiveSmartPart).Presenter;
        }

        internal class PageView : SmartPart, IView, IViewWizard
        {
            /// <summary>
            /// Set through AssignPresenter; OnStart compares it with the page to confirm the view
            /// was bound before the start.
            /// </summary>
            public object Presenter;

            public void AssignPresenter(object p)
            {
                Presenter = p;
            }

            /// <summary>
            /// The wizard button and status calls need no effect in these tests.
            /// </summary>
            public void EnableButtons(bool back, bool next, bool home) { }
            public void VisibleButtons(bool back, bool next, bool home) { }
            public void SetButtonsText(string back, string next, string home) { }
            public void SetStatusText(string text) { }
        }

        internal class Page : PresenterViewWizard<PageView>
        {
            private readonly string name;
            private readonly List<string> log;

            public Page(string name, List<string> log)
            {
                this.name = name;
                this.log = log;
            }

            public PageView View { get { return view; } }

            /// <summary>
            /// A page is started only once its view is shown, with its handle, and knows it.
            /// </summary>
            protected override void OnStart()
            {
                // All four conditions must hold at start. Otherwise the entry gets a suffix and
                // the expected log no longer matches.
                var ready = view.Presenter == this && view.IsHandleCreated && view.Visible
                    && ViewManager.Workspace.ActiveSmartPart == view;
                log.Add("start " + name + (ready ? string.Empty : " (view not ready)"));
            }

            protected override void OnStop()
            {
                log.Add("stop " + name);
            }
        }

        /// <summary>
        /// Two pages: Back from the first and Next from the second leave the wizard.
        /// </summary>
        private class TwoPages : MiriTo.UI.Wizard.Wizard
        {
            private readonly string name;
            private readonly List<string> log;
            private int page;

            public TwoPages(string name, List<string> log)
            {
                this.name = name;
                this.log = log;
            }

            public override void FirstView() { Show(1); }
            public override void LastView() { Show(2); }
            /// <summary>
            /// Back changes pages only from page 2. From page 1, or page 0 before any Show, it
            /// leaves through WizardBack.
            /// </summary>
            public override void Back() { if (page == 2) Show(1); else WizardBack(); }
            /// <summary>
            /// Next changes pages only from page 1. Any other page, including 0, leaves through
            /// WizardNext.
            /// </summary>
            public override void Next() { if (page == 1) Show(2); else WizardNext(); }
            public override void Home() { WizardHome(); }

            public override void Destroy()
            {
                // The destroy entry is logged after base.Destroy, which matches the "stop", then
                // "destroy" order expected in the log.
                base.Destroy();
                log.Add("destroy " + name);
            }

            private void Show(int n)
            {
                // Stopping first keeps each "stop" entry ahead of the next "start" in the log.
                ViewManager.StopPresenter();
                page = n;
                ViewManager.StartPresenter(new Page(name + "." + n, log));
            }
        }

        /// <summary>
        /// A hub page, a menu jump to wizard A, A's Next goes to B, B's Back returns to A's last
        /// page, Back from A returns to the hub, Back from the hub and Home complete the flow.
        /// </summary>
        private class Flow : Workflow
        {
            private readonly List<string> log;
            /// <summary>
            /// Null until Start. PrevWizard treats null and "hub" alike and completes the flow.
            /// </summary>
            private string state;

            public Flow(List<string> log)
            {
                this.log = log;
            }

            public override void Start()
            {
                Create("hub");
                wizard.FirstView();
            }

            public void OnMenu()
            {
                // Drops whatever wizard is current before a new A is made; leaving the hub this
                // way logs only "stop hub".
                RemoveWizard();
                Create("A");
                wizard.FirstView();
            }

            protected override void PrevWizard()
            {
                // B goes back to A's last page, A goes back to the hub, and the hub (or no state)
                // completes the flow.
                if (state == "B")
                {
                    Create("A");
                    wizard.LastView();
                }
                else if (state == "A")
                {
                    Create("hub");
                    wizard.FirstView();
                }
                else
                    FlowCompleted();
            }

            protected override void NextWizard()
            {
                // Any Next out of a wizard leads to B; in these tests only A's does.
                Create("B");
                wizard.FirstView();
            }

            protected override void GoHome()
            {
                FlowCompleted();
            }

            private void Create(string next)
            {
                // The state is recorded before AddWizard, so PrevWizard later knows which wizard
                // is being left.
                state = next;
                if (next == "hub")
                    AddWizard(new Page("hub", log));
                else
                    AddWizard(new TwoPages(next, log));
            }
        }
    }
}
