/*
 * Yes/No prompt screen: the form sets Message and may keep a FileName with it, and either button
 * records its answer in Result before calling back to the form's MessageButtonClick.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Upgrade
{
    [DesignTimeVisible(false)]
    public partial class UCMessage : UCBase
    {
        private IContainer components = null;
        private Panel panel1;
        private Panel panel2;
        private Startup.FlatButton btnNo;
        private Startup.FlatButton btnYes;
        private Label labMsg;

        public UCMessage(UpgradeForm form)
          : base(form)
        {
            InitializeComponent();

            btnYes.Text = "Yes";
            btnNo.Text = "No";

            // Result is set before the callback so the form reads the answer just chosen rather
            // than the one from the previous prompt.
            btnYes.MouseDown += (sender, args) =>
            {
                Result = DialogResult.Yes;
                form.MessageButtonClick();
            };

            btnNo.MouseDown += (sender, args) =>
            {
                Result = DialogResult.No;
                form.MessageButtonClick();
            };
        }

        /// <summary>
        /// Carries a file name alongside the prompt for the caller; nothing in this control reads
        /// it.
        /// </summary>
        public string FileName
        {
            get;
            set;
        }
        
        /// <summary>
        /// Write-only: the text goes straight into the label, which holds the only copy.
        /// </summary>
        public string Message
        {
            set
            {
                labMsg.Text = value;
            }
        }

        public DialogResult Result
        {
            get;
            private set;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.btnNo = new Startup.FlatButton();
            this.btnYes = new Startup.FlatButton();
            this.labMsg = new Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.WhiteSmoke;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Location = new Point(12, 80);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(612, 246);
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.SteelBlue;
            this.panel2.Controls.Add(this.btnNo);
            this.panel2.Controls.Add(this.btnYes);
            this.panel2.Controls.Add(this.labMsg);
            this.panel2.Location = new Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(606, 240);
            // 
            // btnNo
            // 
            this.btnNo.BackColor = Color.SteelBlue;
            this.btnNo.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.btnNo.ForeColor = Color.WhiteSmoke;
            this.btnNo.Location = new Point(376, 162);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new Size(180, 60);
            this.btnNo.TabIndex = 4;
            this.btnNo.Text = "btnNo";
            // 
            // btnYes
            // 
            this.btnYes.BackColor = Color.SteelBlue;
            this.btnYes.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.btnYes.ForeColor = Color.WhiteSmoke;
            this.btnYes.Location = new Point(51, 162);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new Size(180, 60);
            this.btnYes.TabIndex = 3;
            this.btnYes.Text = "btnYes";
            // 
            // labMsg
            // 
            this.labMsg.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.labMsg.ForeColor = Color.WhiteSmoke;
            this.labMsg.Location = new Point(51, 27);
            this.labMsg.Name = "labMsg";
            this.labMsg.Size = new Size(505, 112);
            this.labMsg.Text = "labMsg";
            this.labMsg.TextAlign = ContentAlignment.TopCenter;
            // 
            // UCMessage
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.SteelBlue;
            this.Controls.Add(this.panel1);
            this.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.ForeColor = Color.WhiteSmoke;
            this.Name = "UCMessage";
            this.Size = new Size(640, 400);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
