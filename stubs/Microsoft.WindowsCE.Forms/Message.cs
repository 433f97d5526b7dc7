/*
 * Stand-in for Message of the Compact Framework's Microsoft.WindowsCE.Forms: a window message as
 * MessageWindow.WndProc receives it.
 */
using System;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public IntPtr HWnd { get; set; }

        public int Msg { get; set; }

        public IntPtr WParam { get; set; }

        public IntPtr LParam { get; set; }
    }
}
