using System.Drawing;
using System.Windows.Forms;

namespace MiriTo.UI
{
    /// <summary>
    /// Buttons under a message: none (a popup that the caller closes), OK, or Yes and No.
    /// </summary>
    public enum MsgBoxButton
    {
        None,
        OK,
        YesNo
    }

    /// <summary>
    /// Message box view: the message centred in a frame, the buttons under the bottom bar. OK
    /// answers DialogResult.OK, Yes and No answer DialogResult.Yes and DialogResult.No.
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public class ViewMsgBox : ObtenexViewModal
    {
        private readonly MsgBoxButton buttons;
        private string message;
        private ObtenexButton btnOK;
        private ObtenexButton btnYes;
        private ObtenexButton btnNo;

        public ViewMsgBox(string msg) : this(msg, MsgBoxButton.None)
        {
        }

        public ViewMsgBox(string msg, MsgBoxButton buttons)
        {
            this.buttons = buttons;
            message = msg;
            SuspendLayout();
            Size = new Size(480, 280);
            btnOK = AddButton(165, DialogResult.OK, buttons == MsgBoxButton.OK);
            btnYes = AddButton(60, DialogResult.Yes, buttons == MsgBoxButton.YesNo);
            btnNo = AddButton(270, DialogResult.No, buttons == MsgBoxButton.YesNo);
            ResumeLayout(false);
        }

        public string ButtonOKText { set { btnOK.Text = value; } }
        public string ButtonYesText { set { btnYes.Text = value; } }
        public string ButtonNoText { set { btnNo.Text = value; } }

        public void UpdateMessage(string msg)
        {
            message = msg;
            Invalidate();
        }

        private ObtenexButton AddButton(int x, DialogResult result, bool visible)
        {
            var button = new ObtenexButton { Location = new Point(x, Height - 65), Size = new Size(150, 50), Visible = visible };
            // ObtenexButton raises MouseDown as its delayed press.
            button.MouseDown += delegate { FireEvent(result); };
            Controls.Add(button);
            return button;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var withButtons = buttons != MsgBoxButton.None;
            DrawFrame(e.Graphics, ObtenexStyle.ThickPen(ForeColor));
            if (withButtons)
                DrawBarBottom(e.Graphics, ObtenexStyle.Pen(ForeColor));
            DrawText(e.Graphics, message, false, withButtons);
        }
    }
}
