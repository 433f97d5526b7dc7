/*
 * Declares coredll window functions, with constants and structures laid out like their native
 * counterparts, so managed code can read and change a window's style bits, set a list view's
 * extended styles and read custom-draw notifications.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MiriTo.UI
{
    /// <summary>
    /// Window calls and structures of coredll used by the list view and the double-buffered
    /// controls.
    /// </summary>
    static class Win32
    {
        /// <summary>
        /// Index -16 makes GetWindowLong and SetWindowLong address the window's style bits, and
        /// WS_BORDER and WS_VSCROLL are two of those bits.
        /// </summary>
        public const int GWL_STYLE = -16;
        public const uint WS_BORDER = 0x00800000;
        public const uint WS_VSCROLL = 0x00200000;

        /// <summary>
        /// List view messages are numbered from 0x1000. The set message takes, in wParam, a mask of
        /// the LVS_EX flags to change and, in lParam, their new values.
        /// </summary>
        public const int LVM_SETEXTENDEDLISTVIEWSTYLE = 0x1000 + 54;
        public const int LVM_GETEXTENDEDLISTVIEWSTYLE = 0x1000 + 55;
        public const uint LVS_EX_GRIDLINES = 0x00000001;
        public const uint LVS_EX_FLATSB = 0x00000100;
        public const uint LVS_EX_DOUBLEBUFFER = 0x00010000;
        public const uint LVS_EX_GRADIENT = 0x20000000;

        /// <summary>
        /// Sequential layout keeps the fields in native order, so a structure marshalled from a
        /// native pointer reads correctly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public Rectangle ToRectangle()
            {
                // Width and height come from the edges: left 10 and right 50 give a width of 40.
                return Rectangle.FromLTRB(left, top, right, bottom);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NMHDR
        {
            public IntPtr hwndFrom;
            public IntPtr idFrom;
            public int code;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NMCUSTOMDRAW
        {
            public NMHDR hdr;
            public int dwDrawStage;
            public IntPtr hdc;
            public RECT rc;
            public int dwItemSpec;
            public int uItemState;
            public IntPtr lItemlParam;
        }

        [DllImport("coredll.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, uint wParam, uint lParam);

        [DllImport("coredll.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int index);

        [DllImport("coredll.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int index, uint newLong);

        [DllImport("coredll.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

        [DllImport("coredll.dll")]
        public static extern IntPtr CallWindowProc(IntPtr prevWndFunc, IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    }
}
