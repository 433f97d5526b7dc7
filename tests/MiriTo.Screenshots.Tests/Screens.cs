using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace MiriTo.Tests
{
    /// <summary>
    /// The screens' thread, as the program's UI thread: its message loop runs for the rest of the
    /// test run, so what other threads hand to the screens later (a saved result's list events)
    /// is served. Screens are made and used on it.
    /// </summary>
    internal static class Screens
    {
        private static Control loop;

        public static void Run(Action action)
        {
            if (loop == null)
            {
                var made = new ManualResetEvent(false);
                var thread = new Thread(() =>
                {
                    loop = new Control();
                    IntPtr handle = loop.Handle;
                    made.Set();
                    Application.Run();
                });
                thread.IsBackground = true;
                thread.Start();
                made.WaitOne();
            }
            ExceptionDispatchInfo error = null;
            loop.Invoke(new Action(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = ExceptionDispatchInfo.Capture(e);
                }
            }));
            if (error != null)
                error.Throw();
        }
    }
}
