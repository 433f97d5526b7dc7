/*
 * Common base for the upgrade screens: each derived control starts as a 640 by 400 steel-blue
 * panel with Tahoma text and holds the UpgradeForm it was built for.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Upgrade
{
    [DesignTimeVisible(false)]
    public class UCBase : UserControl
    {
        private UpgradeForm form;
        private IContainer components = null;

        public UCBase(UpgradeForm form)
        {
            InitializeComponent();
            this.form = form;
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
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.SteelBlue;
            this.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.ForeColor = Color.WhiteSmoke;
            this.Name = "UCBase";
            this.Size = new Size(640, 400);
            this.ResumeLayout(false);
        }
    }
}
