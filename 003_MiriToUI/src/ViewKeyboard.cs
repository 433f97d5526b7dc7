using System.Drawing;
using System.Windows.Forms;

namespace MiriTo.UI
{
    /// <summary>
    /// Keyboard view: a status line above the top bar, the subclass's fields at y 50-112, the
    /// on-screen keyboard under them and OK/Cancel under the bottom bar. The full size (640x480)
    /// holds the letter layouts, the small one (500x400) the small numeric pad; subclasses pick
    /// the layout with LayoutManager after this constructor.
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public class ViewKeyboard : ObtenexViewModal
    {
        private ObtenexLabel statusLabel;
        private ObtenexKeyboard keyboard;
        private ObtenexButton btnOK;
        private ObtenexButton btnCancel;

        public ViewKeyboard() : this(false)
        {
        }

        public ViewKeyboard(bool small)
        {
            SuspendLayout();
            Size = small ? new Size(500, 400) : new Size(640, 480);
            statusLabel = new ObtenexLabel { Location = new Point(25, 8), Size = new Size(Width - 50, 26) };
            keyboard = small
                ? new ObtenexKeyboard { Location = new Point(10, 130), Size = new Size(480, 170) }
                : new ObtenexKeyboard { Location = new Point(30, 130), Size = new Size(580, 230) };
            // The fields the subclass adds come first in the tab order.
            btnOK = new ObtenexButton { Location = new Point(25, Height - 65), Size = new Size(150, 50), TabIndex = 100 };
            btnCancel = new ObtenexButton { Location = new Point(Width - 175, Height - 65), Size = new Size(150, 50), TabIndex = 101 };
            btnOK.MouseDown += delegate { FireEvent(DialogResult.OK); };
            btnCancel.MouseDown += delegate { FireEvent(DialogResult.Cancel); };
            Controls.Add(statusLabel);
            Controls.Add(keyboard);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            ResumeLayout(false);
        }

        public string StatusText { set { statusLabel.Text = value; } }
        public string ButtonOKText { set { btnOK.Text = value; } }
        public string ButtonCancelText { set { btnCancel.Text = value; } }
        public bool ButtonOKEnabled { get { return btnOK.Enabled; } set { btnOK.Enabled = value; } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var pen = ObtenexStyle.Pen(ForeColor);
            DrawFrame(e.Graphics, ObtenexStyle.ThickPen(ForeColor));
            DrawBarTop(e.Graphics, pen);
            DrawBarBottom(e.Graphics, pen);
        }
    }
}
