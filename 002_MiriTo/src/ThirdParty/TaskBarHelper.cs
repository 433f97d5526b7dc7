using System;
using System.Runtime.InteropServices;

namespace MiriTo.ThirdParty
{
    /// <summary>
    /// Class for handling window taskbar
    /// </summary>
    public static class TaskBarHelper
    {
        /// <summary>
        /// nCmdShow values passed to ShowWindow.
        /// </summary>
        private const int SW_HIDE = 0;
        private const int SW_SHOW = 1;
        private const string TaskBarClassName = "HHTaskBar";

        /// <summary>
        /// Finds the window.
        /// </summary>
        /// <param name="lpClassName">Name of the lp class.</param>
        /// <param name="lpWindowName">Name of the lp window.</param>
        /// <returns></returns>
        [DllImport("coredll.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Shows the window.
        /// </summary>
        /// <param name="hWnd">The w HND.</param>
        /// <param name="nCmdShow">The n cmd show.</param>
        /// <returns></returns>
        [DllImport("coredll.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Toggles taskbar visibility.
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        private static void Toggle(bool show)
        {
            // A null window name matches a window of this class whatever its title.
            IntPtr hWnd = FindWindow(TaskBarClassName, null);
            // When no taskbar window exists, Show and Hide do nothing and report nothing.
            if (hWnd != IntPtr.Zero)
            {
                ShowWindow(hWnd, show ? SW_SHOW : SW_HIDE);
            }
        }

        /// <summary>
        /// Shows this instance.
        /// </summary>
        public static void Show()
        {
            Toggle(true);
        }

        /// <summary>
        /// Hides this instance.
        /// </summary>
        public static void Hide()
        {
            Toggle(false);
        }

    }
}
