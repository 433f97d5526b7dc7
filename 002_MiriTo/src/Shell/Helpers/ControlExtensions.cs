/*
 * Extension methods that run a callback or raise an event on the thread owning a Windows Forms
 * control. When the caller is on another thread, the InvokeIfNeeded overloads marshal through
 * Control.Invoke, which blocks until the call finishes; otherwise they call directly. A null
 * control or handler does nothing, and any exception is swallowed, so a failing handler never
 * reaches the code that raised the event. The FireInUIThread overloads let an event be raised as
 * h.FireInUIThread(sender, args) by handing it to ViewManager.EventInvoker.
 */
using System;
using System.Windows.Forms;
using MiriTo.UI;
using MiriTo.UI.MVP;
using MiriTo.Infrastructure.Services;

namespace MiriTo.Shell.Helpers
{
    static class ControlExtensions
    {
        /// <summary>
        /// Executes 'doIt' in control's thread.
        /// </summary>
        public static void InvokeIfNeeded(this Control control, Action doIt)
        {
            if (control == null) return;
            try
            {
                if (control.InvokeRequired)
                    control.Invoke(doIt);
                else
                    doIt();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// There is one overload per delegate type because Control.Invoke takes a Delegate plus its
        /// arguments as an object array, and sender and arg are passed as those arguments.
        /// </summary>
        public static void InvokeIfNeeded(this Control control, ListChangedEventHandler handler, object sender, ListChangedEventArgs arg)
        {
            if (control == null || handler == null) return;

            try
            {
                if (control.InvokeRequired)
                    control.Invoke(handler, sender, arg);
                else
                    handler(sender, arg);
            }
            catch { }
        }

        public static void InvokeIfNeeded(this Control control, EventHandler handler, object sender, EventArgs arg)
        {
            if (control == null || handler == null) return;

            try
            {
                if (control.InvokeRequired)
                    control.Invoke(handler, sender, arg);
                else
                    handler(sender, arg);
            }
            catch { }
        }

        public static void InvokeIfNeeded<T>(this Control control, EventHandler<T> handler, object sender, T arg) where T : EventArgs
        {
            if (control == null || handler == null) return;

            try
            {
                if (control.InvokeRequired)
                    control.Invoke(handler, sender, arg);
                else
                    handler(sender, arg);
            }
            catch { }
        }

        public static void InvokeIfNeeded(this Control control, OilTempEqualEventHandler handler, object sender, OilTempEqualEventArgs arg)
        {
            if (control == null || handler == null) return;

            try
            {
                if (control.InvokeRequired)
                    control.Invoke(handler, sender, arg);
                else
                    handler(sender, arg);
            }
            catch { }
        }

        /// <summary>
        /// Being an extension method, this may be called on an event field with no subscribers,
        /// which is null; the receiving InvokeIfNeeded then decides what happens.
        /// </summary>
        public static void FireInUIThread(this ListChangedEventHandler h, object sender, ListChangedEventArgs args)
        {
            ViewManager.EventInvoker.InvokeIfNeeded(h, sender, args);
        }

        public static void FireInUIThread(this EventHandler h, object sender, EventArgs args)
        {
            ViewManager.EventInvoker.InvokeIfNeeded(h, sender, args);
        }

        public static void FireInUIThread<T>(this EventHandler<T> h, object sender, T args) where T : EventArgs
        {
            ViewManager.EventInvoker.InvokeIfNeeded(h, sender, args);
        }

        public static void FireInUIThread(this OilTempEqualEventHandler h, object sender, OilTempEqualEventArgs args)
        {
            ViewManager.EventInvoker.InvokeIfNeeded(h, sender, args);
        }
    }
}
