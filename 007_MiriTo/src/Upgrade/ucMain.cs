/*
 * Main menu screen with three full-width buttons whose presses call the owning form's upgrade,
 * version-select and restore actions. The form can grey out all three together through
 * EnableButtons.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.Common;

namespace Upgrade
{
    [DesignTimeVisible(false)]
    public class UCMain : UCBase
    {
        private IContainer components = null;
        private Startup.FlatButton btnUpgrade;
        private Startup.FlatButton btnBackup;
        private Startup.FlatButton btnDowngrade;

        public UCMain(UpgradeForm form)
          : base(form)
        {
            InitializeComponent();

            btnUpgrade.Text = "Upgrade Transport X² firmware to latest version";
            btnDowngrade.Text = "Select Transport X² firmware version to load";
            btnBackup.Text = "Restore Transport X² firmware and data from backup file";

            // Handlers run on MouseDown, so the action starts when the button is pressed rather
            // than when it is released.
            btnUpgrade.MouseDown += (sender, args) => form.BtnUpgrade();
            btnDowngrade.MouseDown += (sender, args) => form.BtnDowngrade();
            btnBackup.MouseDown += (sender, args) => form.BtnRestore();
        }

        /// <summary>
        /// The getter reads only the upgrade button, since the setter keeps all three in the same
        /// state; setting the current value does nothing.
        /// </summary>
        public bool EnableButtons
        {
            get
            {
                return btnUpgrade.Enabled;
            }
            set
            {
                if (btnUpgrade.Enabled != value)
                {
                    // Disabled buttons get light grey text and enabled ones white, replacing the
                    // designer's WhiteSmoke.
                    btnUpgrade.ForeColor = btnBackup.ForeColor = btnDowngrade.ForeColor = value ? Color.White : Color.LightGray;
                    btnUpgrade.Enabled = btnBackup.Enabled = btnDowngrade.Enabled = value;
                }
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
            this.btnUpgrade = new Startup.FlatButton();
            this.btnBackup = new Startup.FlatButton();
            this.btnDowngrade = new Startup.FlatButton();
            this.SuspendLayout();
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.BackColor = Color.SteelBlue;
            this.btnUpgrade.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.btnUpgrade.ForeColor = Color.WhiteSmoke;
            this.btnUpgrade.Location = new Point(55, 30);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new Size(530, 100);
            this.btnUpgrade.TabIndex = 0;
            this.btnUpgrade.Text = "btnUpgrade";
            // 
            // btnBackup
            // 
            this.btnBackup.BackColor = Color.SteelBlue;
            this.btnBackup.Font = new Font("Tahoma", 13F, FontStyle.Regular);
            this.btnBackup.ForeColor = Color.WhiteSmoke;
            this.btnBackup.Location = new Point(55, 284);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new Size(530, 100);
            this.btnBackup.TabIndex = 1;
            this.btnBackup.Text = "btnBackup";
            // 
            // btnDowngrade
            // 
            this.btnDowngrade.BackColor = Color.SteelBlue;
            this.btnDowngrade.Font = new Font("Tahoma", 13F, FontStyle.Regular);
            this.btnDowngrade.ForeColor = Color.WhiteSmoke;
            this.btnDowngrade.Location = new Point(55, 157);
            this.btnDowngrade.Name = "btnDowngrade";
            this.btnDowngrade.Size = new Size(530, 100);
            this.btnDowngrade.TabIndex = 2;
            this.btnDowngrade.Text = "btnDowngrade";
            // 
            // UCMain
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.SteelBlue;
            this.Controls.Add(this.btnDowngrade);
            this.Controls.Add(this.btnBackup);
            this.Controls.Add(this.btnUpgrade);
            this.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.ForeColor = Color.WhiteSmoke;
            this.Name = "UCMain";
            this.Size = new Size(640, 400);
            this.ResumeLayout(false);
        }
    }
}
