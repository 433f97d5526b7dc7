/*
 * Owner-drawn button that paints a flat bordered box with centred text and shows a pressed look
 * while the mouse or stylus is held down. Mouse, resize and text changes only update state and
 * invalidate, and OnPaint draws everything from that state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Startup
{
    [DesignTimeVisible(true)]
    internal class FlatButton : Control
    {
        private bool pushed;

        /// <summary>
        /// Left empty so no separate background pass is painted; OnPaint clears the whole surface
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //https://stackoverflow.com/questions/3217239/how-to-create-a-flat-custom-button
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // One pixel is taken off width and height because DrawRectangle draws one pixel past
            // its size, which would cut off the right and bottom border.
            var rect = new Rectangle(0, 0, this.ClientRectangle.Width-1, this.ClientRectangle.Height-1);
            var format = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            e.Graphics.Clear(this.pushed ? Color.LightSteelBlue : this.BackColor);
            using (var textBrush = new SolidBrush(this.pushed ? Color.Black : this.ForeColor))
            using (var pen = new Pen(this.ForeColor, this.pushed ? 2f : 1f))
            {
                e.Graphics.DrawRectangle(pen, rect);
                e.Graphics.DrawString(this.Text, this.Font, textBrush, rect, format);
            }

            base.OnPaint(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.Invalidate();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.pushed = true;
            this.Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.pushed = false;
            this.Invalidate();
        }
    }
}
