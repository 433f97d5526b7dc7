/*
 * Wizard page with four action buttons in a left column and an information panel on the right. The
 * presenter sets captions, the info text and whether Reset is visible. Each button forwards a
 * press straight to the matching presenter handler. The base class's fan, IR and syringe icons are
 * switched on for this page.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using MiriTo.UI;
namespace MiriTo.Shell.Views
{
    [DesignTimeVisibleAttribute(false)]
    class ViewFilterResults : ViewWizard<Presenters.FilterResultsPresenter>
    {
        IContainer components = null;
        ObtenexButton btnAsset;
        ObtenexButton btnProbe;
        ObtenexButton btnReset;
        ObtenexButton btnApply;
        ObtenexLabel labInfo;

        public string BtnAssetText
        {
            set { this.btnAsset.Text = value; }
        }
        public string BtnProbeText
        {
            set { this.btnProbe.Text = value; }
        }
        public string BtnResetText
        {
            set { this.btnReset.Text = value; }
        }
        public string BtnApplyText
        {
            set { this.btnApply.Text = value; }
        }

        public string InfoText
        {
            set { this.labInfo.Text = value; }
        }
        /// <summary>
        /// Write-only: the view never reads this back, so the presenter owns whether Reset is
        /// visible.
        /// </summary>
        public bool BtnResetVisible
        {
            set { this.btnReset.Visible = value; }
        }

        public ViewFilterResults()
        {
            InitializeComponent();
            // Buttons fire on MouseDown for any mouse button, and the arguments are ignored.
            btnAsset.MouseDown += delegate(object b, MouseEventArgs c) { presenter.OnAsset(); };
            btnProbe.MouseDown += delegate(object b, MouseEventArgs c) { presenter.OnProbe(); };
            btnReset.MouseDown += delegate(object b, MouseEventArgs c) { presenter.OnReset(); };
            btnApply.MouseDown += delegate(object b, MouseEventArgs c) { presenter.OnApply(); };
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned here, so only base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region " Windows Form Designer generated code "


        /// <summary>
        /// The gap between Probe at y 140 and Reset at y 265 splits the column into two groups. The
        /// SetChildIndex calls leave btnAsset frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnAsset = new MiriTo.UI.ObtenexButton();
            this.btnProbe = new MiriTo.UI.ObtenexButton();
            this.btnReset = new MiriTo.UI.ObtenexButton();
            this.btnApply = new MiriTo.UI.ObtenexButton();
            this.labInfo = new MiriTo.UI.ObtenexLabel();
            this.SuspendLayout();

            ((System.Windows.Forms.Control)(this.btnAsset)).Location = new System.Drawing.Point(25, 65);
            ((System.Windows.Forms.Control)(this.btnAsset)).Name = "btnAsset";
            ((System.Windows.Forms.Control)(this.btnAsset)).Size = new System.Drawing.Size(250, 50);
            ((System.Windows.Forms.Control)(this.btnAsset)).TabIndex = 6;
            ((System.Windows.Forms.Control)(this.btnAsset)).Text = "btnAsset";

            ((System.Windows.Forms.Control)(this.btnProbe)).Location = new System.Drawing.Point(25, 140);
            ((System.Windows.Forms.Control)(this.btnProbe)).Name = "btnProbe";
            ((System.Windows.Forms.Control)(this.btnProbe)).Size = new System.Drawing.Size(250, 50);
            ((System.Windows.Forms.Control)(this.btnProbe)).TabIndex = 7;
            ((System.Windows.Forms.Control)(this.btnProbe)).Text = "btnProbe";

            ((System.Windows.Forms.Control)(this.btnReset)).Location = new System.Drawing.Point(25, 265);
            ((System.Windows.Forms.Control)(this.btnReset)).Name = "btnReset";
            ((System.Windows.Forms.Control)(this.btnReset)).Size = new System.Drawing.Size(250, 50);
            ((System.Windows.Forms.Control)(this.btnReset)).TabIndex = 9;
            ((System.Windows.Forms.Control)(this.btnReset)).Text = "btnReset";

            ((System.Windows.Forms.Control)(this.btnApply)).Location = new System.Drawing.Point(25, 335);
            ((System.Windows.Forms.Control)(this.btnApply)).Name = "btnApply";
            ((System.Windows.Forms.Control)(this.btnApply)).Size = new System.Drawing.Size(250, 50);
            ((System.Windows.Forms.Control)(this.btnApply)).TabIndex = 10;
            ((System.Windows.Forms.Control)(this.btnApply)).Text = "btnApply";

            ((System.Windows.Forms.Control)(this.labInfo)).Location = new System.Drawing.Point(295, 65);
            ((System.Windows.Forms.Control)(this.labInfo)).Name = "labInfo";
            ((System.Windows.Forms.Control)(this.labInfo)).Size = new System.Drawing.Size(320, 320);
            ((System.Windows.Forms.Control)(this.labInfo)).Text = "labInfo";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnAsset);
            this.Controls.Add(this.btnProbe);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.labInfo);
            this.Name = "ViewFilterResults";
            this.ShowFanIcon = true;
            this.ShowIrIcon = true;
            this.ShowSyringeIcon = true;
            this.Controls.SetChildIndex(this.labInfo, 0);
            this.Controls.SetChildIndex(this.btnApply, 0);
            this.Controls.SetChildIndex(this.btnReset, 0);
            this.Controls.SetChildIndex(this.btnProbe, 0);
            this.Controls.SetChildIndex(this.btnAsset, 0);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
