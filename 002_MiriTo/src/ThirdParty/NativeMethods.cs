using System;
using System.Runtime.InteropServices;

namespace MiriTo.ThirdParty
{
    /// <summary>
    /// Windows CE calls of the shell and its launcher.
    /// </summary>
    public static class NativeMethods
    {
        /// <summary>
        /// Posted to every top-level window by <see cref="CloseShell"/>; the shell's message
        /// window closes the database and the shell when it receives it.
        /// </summary>
        public const int WM_CLOSE_SHELL = WM_APP + 1;

        private const int WM_APP = 0x8000;
        private const int HWND_BROADCAST = 0xFFFF;
        private const int POWER_STATE_RESET = 0x00800000;

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int SetSystemPowerState(string psState, int stateFlags, int options);

        [DllImport("coredll.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool GetDiskFreeSpaceEx(string directoryName, out ulong freeBytesAvailable, out ulong totalNumberOfBytes, out ulong totalNumberOfFreeBytes);

        /// <summary>
        /// Asks a running shell to close.
        /// </summary>
        public static void CloseShell()
        {
            PostMessage(new IntPtr(HWND_BROADCAST), WM_CLOSE_SHELL, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Restarts the device.
        /// </summary>
        public static void SoftReset()
        {
            SetSystemPowerState(null, POWER_STATE_RESET, 0);
        }
    }
}
