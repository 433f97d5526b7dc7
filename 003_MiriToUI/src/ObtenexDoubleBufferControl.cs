/*
 * Base for controls that paint through a cached bitmap. A subclass draws in DrawControl, which
 * runs only when the cache is empty; OnPaint then copies the bitmap to the screen. Refresh drops
 * the cache so the next paint redraws. BeginUpdate and EndUpdate nest, stopping window redraw
 * through WM_SETREDRAW until the outermost EndUpdate, which refreshes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MiriTo.UI
{
    [DesignTimeVisible(false)]
    public abstract class ObtenexDoubleBufferControl : UserControl
    {
        // Win32 constants
        private const int WM_SETREDRAW = 0x0B;  // Enables or disables redrawing of the control

        Bitmap bmp;

        protected abstract void DrawControl(Graphics g);

        protected override void Dispose(bool disposing)
        {
            DisposeControl();
            base.Dispose(disposing);
        }

        private void DisposeControl()
        {
            if (bmp != null)
            {
                bmp.Dispose();
                bmp = null;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (bmp == null)
            {
                // Sized to the client area at the moment it is built, and kept until Refresh or
                // Dispose drops it.
                bmp = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
                using (var g = Graphics.FromImage(bmp))
                {
                    DrawControl(g);
                }
            }
            e.Graphics.DrawImage(bmp, 0, 0);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        public override void Refresh()
        {
            DisposeControl();
            base.Refresh();
        }

        private int suspendCounter = 0;

        //  Public Methods
        public void BeginUpdate()
        {
            // Only the outermost call sends the message; nested calls just count.
            if (suspendCounter == 0)
                Win32.SendMessage(base.Handle, WM_SETREDRAW, 0, 0);
            suspendCounter++;
        }

        public void EndUpdate()
        {
            // Must pair with BeginUpdate. Redraw resumes, and the cache is rebuilt, only when the
            // count gets back to zero.
            suspendCounter--;
            if (suspendCounter == 0)
            {
                Win32.SendMessage(base.Handle, WM_SETREDRAW, 1, 0);
                Refresh();
            }
        }
    }
}
