using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MiriTo.DAL.BusinessObjects;
using MiriTo.UI;
using MiriTo.UI.MVP;

namespace MiriTo.Tests
{
    /// <summary>
    /// The program's screens on one UI thread of their own, their workspace in a form, as the
    /// container form holds it: touches on the buttons of the page shown, on-screen dialogs
    /// worked one step at a time while they run.
    /// </summary>
    internal static class Screens
    {
        private static Form form;

        public static Control Page
        {
            get { return ViewManager.Workspace.ActiveSmartPart; }
        }

        /// <summary>
        /// The dialog on top, while one runs.
        /// </summary>
        public static Form Top
        {
            get { return Application.OpenForms[Application.OpenForms.Count - 1]; }
        }

        public static void Run(Action test)
        {
            if (form == null)
            {
                var ready = new ManualResetEvent(false);
                var thread = new Thread(() =>
                {
                    form = new Form { Width = 640, Height = 480 };
                    form.Controls.Add(ViewManager.Workspace);
                    form.Load += delegate { ready.Set(); };
                    Application.Run(form);
                }) { IsBackground = true };
                thread.Start();
                ready.WaitOne();
            }
            ExceptionDispatchInfo failure = null;
            form.Invoke(new Action(() =>
            {
                try
                {
                    test();
                }
                catch (Exception e)
                {
                    failure = ExceptionDispatchInfo.Capture(e);
                }
            }));
            if (failure != null)
                failure.Throw();
        }

        /// <summary>
        /// The configuration as the program reads it at its next start.
        /// </summary>
        public static void Restart()
        {
            Database.Instance.Close();
            Device.Open(false);
        }

        /// <summary>
        /// A touch raises the control's MouseDown, as a tap on the screen does.
        /// </summary>
        public static void Touch(Control control)
        {
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        /// <summary>
        /// Touches the visible control of that text or name on the page and lets its press (a
        /// button's comes 200 ms after the touch) run.
        /// </summary>
        public static void Touch(string text)
        {
            Press(text);
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Touches the visible control of that text or name on the dialog on top, else on the page.
        /// </summary>
        private static void Press(string text)
        {
            Touch(Find<Control>(Application.OpenForms.Count > 1 ? Top : Page, x => x.Visible && (x.Text == text || x.Name == text)));
        }

        public static T Find<T>(Control parent, Func<T, bool> which) where T : Control
        {
            return All(parent).OfType<T>().FirstOrDefault(which);
        }

        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in All(control))
                    yield return child;
            }
        }

        /// <summary>
        /// Selects the row of that text in a list of the page.
        /// </summary>
        public static void Select(string text)
        {
            var list = Find<ObtenexListView>(Page, x => x.Visible && x.Items.Cast<ListViewItem>().Any(i => i.Text == text));
            list.SelectedIndex = list.Items.Cast<ListViewItem>().First(i => i.Text == text).Index;
        }

        /// <summary>
        /// Types the texts into the fields of the dialog on top, in their tab order.
        /// </summary>
        public static Action Fields(params string[] texts)
        {
            return () =>
            {
                var boxes = All(Top).OfType<ObtenexTextBox>().OrderBy(x => x.TabIndex).ToArray();
                for (int i = 0; i < texts.Length; i++)
                    boxes[i].Text = texts[i];
            };
        }

        public static Action Tap(string text)
        {
            return () => Press(text);
        }

        /// <summary>
        /// Touches what opens a dialog and, while dialogs are open, runs one step every 300 ms on
        /// the one on top. A dialog still open a second after the last step is closed.
        /// </summary>
        public static void Modal(Action open, params Action[] steps)
        {
            var next = 0;
            ExceptionDispatchInfo failure = null;
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += delegate
            {
                if (Application.OpenForms.Count < 2)
                    return;
                try
                {
                    if (next < steps.Length)
                        steps[next]();
                    else if (next > steps.Length + 3)
                        MsgBox.CloseModal();
                }
                catch (Exception e)
                {
                    failure = failure ?? ExceptionDispatchInfo.Capture(e);
                }
                next++;
            };
            timer.Start();
            open();
            for (var end = DateTime.Now.AddSeconds(20); (next < steps.Length || Application.OpenForms.Count > 1) && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            timer.Dispose();
            if (failure != null)
                failure.Throw();
            if (next < steps.Length)
                throw new InvalidOperationException("the dialog's steps did not run");
        }
    }
}
