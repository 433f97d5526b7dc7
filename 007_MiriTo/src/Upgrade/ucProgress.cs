/*
 * Progress screen with a scrolling text log and a bar whose fill is a panel resized by percentage.
 * SetMessage appends lines and drops the oldest once the count passes the limit; an empty text
 * clears the log.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Upgrade
{
    [DesignTimeVisible(false)]
    public partial class UCProgress : UCBase
    {
        /// <summary>
        /// Counts the lines appended since the last clear; only an empty SetMessage resets it.
        /// </summary>
        private int numLines = 0;
        private const int maxLines = 12;
        private IContainer components = null;
        private Label labInfo;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;

        public UCProgress(UpgradeForm form)
          : base(form)
        {
            InitializeComponent();

            labInfo.Text = string.Empty;
        }

        /// <summary>
        /// Uses the parent width minus 4 for the 2-pixel margin on each side: with the 576-wide
        /// parent, 50 gives 286 pixels, and 286 reads back as 50; integer division truncates.
        /// </summary>
        public int Progress
        {
            get
            {
                var inner = panel3.Parent.Width - 4;
                return inner > 0 ? panel3.Width * 100 / inner : 0;
            }
            set
            {
                panel3.Width = (panel3.Parent.Width - 4) * value / 100;
            }
        }

        public void SetMessage(string text)
        {
            if(string.IsNullOrEmpty(text))
            {
                this.numLines = 0;
                this.labInfo.Text = string.Empty;
            }
            else
            {
                // Because of the post-increment, calls 1 to 13 only append; from the 14th call on,
                // the first line is cut before adding, so 13 lines stay visible.
                if (numLines++ > maxLines)
                {
                    var pos = labInfo.Text.IndexOf("\n", 0, StringComparison.Ordinal);
                    if (pos >= 0)
                    {
                        this.labInfo.Text = labInfo.Text.Substring(pos + 1);
                    }
                }
                this.labInfo.Text = this.labInfo.Text + text + "\n";
            }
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
            this.labInfo = new Label();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.panel3 = new Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labInfo
            // 
            this.labInfo.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.labInfo.ForeColor = Color.White;
            this.labInfo.Location = new Point(30, 30);
            this.labInfo.Name = "labInfo";
            this.labInfo.Size = new Size(580, 290);
            this.labInfo.Text = "labInfo";
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.WhiteSmoke;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Location = new Point(30, 340);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(580, 54);
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.SteelBlue;
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Location = new Point(2, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(576, 50);
            // 
            // panel3
            // 
            this.panel3.BackColor = Color.WhiteSmoke;
            this.panel3.Location = new Point(2, 2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(337, 46);
            // 
            // UCProgress
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.SteelBlue;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labInfo);
            this.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.ForeColor = Color.WhiteSmoke;
            this.Name = "UCProgress";
            this.Size = new Size(640, 400);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
