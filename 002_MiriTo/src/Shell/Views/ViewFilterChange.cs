/*
 * Screen that asks the user to change a filter. The presenter pushes a status line, instructions
 * and both button captions through write-only properties. Pressing either button calls the
 * presenter's Done or RemindLater right away; the view keeps no state.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using MiriTo.UI;
using MiriTo;
namespace MiriTo.Shell.Views
{
    [DesignTimeVisibleAttribute(false)]
    class ViewFilterChange : View<Presenters.FilterChangePresenter>
    {
        IContainer components = null;

        ObtenexLabel labInstruction;
        ObtenexButton btnRemindLater;
        ObtenexButton btnDone;
        ObtenexLabel statusLabel;

        public ViewFilterChange()
        {
            InitializeComponent();
            // Handlers run on MouseDown for any mouse button, before release, and ignore their
            // arguments. The presenter is read when the event fires, not when the handler is
            // attached.
            btnDone.MouseDown += delegate(object b, MouseEventArgs c) { presenter.Done(); };

            btnRemindLater.MouseDown += delegate(object b, MouseEventArgs c) { presenter.RemindLater(); };
        }

        public string StatusText
        {
            set
            {
                statusLabel.Text = value;
            }
        }

        public string InstructionText
        {
            set
            {
                this.labInstruction.Text = value;
            }
        }
        public string ButtonDoneText
        {
            set
            {
                this.btnDone.Text = value;
            }
        }
        public string ButtonRemindLaterText
        {
            set
            {
                this.btnRemindLater.Text = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null because InitializeComponent never creates it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region " Windows Form Designer generated code "

        /// <summary>
        /// The status line sits at the top, the instruction text fills the middle, and Done sits
        /// left of Remind Later along the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.labInstruction = new MiriTo.UI.ObtenexLabel();
            this.statusLabel = new MiriTo.UI.ObtenexLabel();
            this.btnRemindLater = new MiriTo.UI.ObtenexButton();
            this.btnDone = new MiriTo.UI.ObtenexButton();
            this.SuspendLayout();

            ((System.Windows.Forms.Control)(this.labInstruction)).Location = new System.Drawing.Point(25, 70);
            ((System.Windows.Forms.Control)(this.labInstruction)).Name = "labInstruction";
            ((System.Windows.Forms.Control)(this.labInstruction)).Size = new System.Drawing.Size(590, 256);
            ((System.Windows.Forms.Control)(this.labInstruction)).Text = "labInstruction";

            ((System.Windows.Forms.Control)(this.statusLabel)).Location = new System.Drawing.Point(25, 8);
            ((System.Windows.Forms.Control)(this.statusLabel)).Name = "statusLabel";
            ((System.Windows.Forms.Control)(this.statusLabel)).Size = new System.Drawing.Size(590, 26);
            ((System.Windows.Forms.Control)(this.statusLabel)).Text = "statusLabel";

            ((System.Windows.Forms.Control)(this.btnRemindLater)).Location = new System.Drawing.Point(400, 415);
            ((System.Windows.Forms.Control)(this.btnRemindLater)).Name = "btnRemindLater";
            ((System.Windows.Forms.Control)(this.btnRemindLater)).Size = new System.Drawing.Size(215, 50);
            ((System.Windows.Forms.Control)(this.btnRemindLater)).TabIndex = 2;
            ((System.Windows.Forms.Control)(this.btnRemindLater)).Text = "btnRemindLater";

            ((System.Windows.Forms.Control)(this.btnDone)).Location = new System.Drawing.Point(220, 415);
            ((System.Windows.Forms.Control)(this.btnDone)).Name = "btnDone";
            ((System.Windows.Forms.Control)(this.btnDone)).Size = new System.Drawing.Size(150, 50);
            ((System.Windows.Forms.Control)(this.btnDone)).TabIndex = 3;
            ((System.Windows.Forms.Control)(this.btnDone)).Text = "btnDone";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.btnRemindLater);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.labInstruction);
            this.Name = "ViewFilterChange";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
