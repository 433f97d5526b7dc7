/*
 * Stand-in for MessageWindow of the Compact Framework's Microsoft.WindowsCE.Forms: a hidden window
 * that receives the messages posted to its handle or to HWND_BROADCAST. The coredll stand-in's
 * PostMessage writes each message as a line "<hwnd> <msg> <wParam> <lParam>" to
 * $STUBS_STATE_DIR/messages; a window reads the lines written after it was made, on the thread
 * that made it (which runs the message loop), and hands each of its own to WndProc.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Microsoft.WindowsCE.Forms
{
    public class MessageWindow : IDisposable
    {
        private const long HWND_BROADCAST = 0xFFFF;
        private static int windows;
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private readonly string queue;
        private long position;

        public MessageWindow()
        {
            // A handle of its own on this machine: the process id and a count within the process.
            Hwnd = new IntPtr(Process.GetCurrentProcess().Id * 256L + Interlocked.Increment(ref windows));
            string folder = Environment.GetEnvironmentVariable("STUBS_STATE_DIR");
            queue = Path.Combine(string.IsNullOrEmpty(folder) ? "/tmp/stubs-state" : folder, "messages");
            position = File.Exists(queue) ? new FileInfo(queue).Length : 0;
            timer.Interval = 100;
            timer.Tick += delegate { Receive(); };
            timer.Enabled = true;
        }

        public IntPtr Hwnd { get; private set; }

        protected virtual void WndProc(ref Message m)
        {
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        private void Receive()
        {
            if (!File.Exists(queue))
            {
                return;
            }

            string text;
            using (FileStream stream = new FileStream(queue, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                byte[] data = new byte[Math.Max(0, stream.Length - position)];
                stream.Position = position;
                text = Encoding.ASCII.GetString(data, 0, stream.Read(data, 0, data.Length));
            }

            // A line still being written is read on the next tick.
            string lines = text.Substring(0, text.LastIndexOf('\n') + 1);
            position += lines.Length;
            foreach (string line in lines.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = line.Split(' ');
                long hwnd = long.Parse(fields[0]);
                if (hwnd == HWND_BROADCAST || hwnd == Hwnd.ToInt64())
                {
                    Message m = new Message();
                    m.HWnd = Hwnd;
                    m.Msg = int.Parse(fields[1]);
                    m.WParam = new IntPtr(long.Parse(fields[2]));
                    m.LParam = new IntPtr(long.Parse(fields[3]));
                    WndProc(ref m);
                }
            }
        }
    }
}
