/*
 * Wizard page that shows progress as three text labels and two progress bars, one for the current
 * step and one for the total. It has no logic of its own: the presenter pushes text, maximums,
 * values and visibility through the properties, and only the numeric and visibility values can be
 * read back. Both bars start with Maximum and Value at 0. Because each value setter clamps against
 * the bar's current maximum, the presenter has to set a maximum before a value will show.
 */
using System.ComponentModel;
using System;
using System.Windows.Forms;
using System.Drawing;

using MiriTo.UI;
namespace MiriTo.Shell.Views
{

    [DesignTimeVisibleAttribute(false)]
    class ViewFastSGCProgress : ViewWizard<Presenters.FastSGCProgressPresenter>
    {
        IContainer components = null;
        /// <summary>
        /// Upper bar, at y 235, for progress within the current step.
        /// </summary>
        ObtenexProgressBar progressCurrent;
        /// <summary>
        /// Lower bar, at y 320, for progress across the whole run.
        /// </summary>
        ObtenexProgressBar progressTotal;
        ObtenexLabel labInfo;
        ObtenexLabel labState;
        ObtenexLabel labRepair;

        public ViewFastSGCProgress()
        {
            InitializeComponent();
        }
        public string InfoText
        {
            set { labInfo.Text = value; }
        }
        public string StateText
        {
            set { labState.Text = value; }
        }
        public string RepairText
        {
            set { labRepair.Text = value; }
        }
        public string ProgressCurrentTimeRemainingText
        {
            set { progressCurrent.TimeRemainingText = value; }
        }
        public string ProgressTotalTimeRemainingText
        {
            set { progressTotal.TimeRemainingText = value; }
        }
        /// <summary>
        /// Set ProgressCurrentMaximum first, because the clamp uses whatever maximum is in place
        /// when this setter runs.
        /// </summary>
        public int ProgressCurrentValue
        {
            get { return progressCurrent.Value; }
            // Caps the value at Maximum. For example, with Maximum 100 a value of 130 is stored as
            // 100, and with the initial Maximum of 0 any positive value becomes 0.
            set { progressCurrent.Value = Math.Min(value, progressCurrent.Maximum); }
        }
        public int ProgressTotalValue
        {
            get { return progressTotal.Value; }
            // Same cap as the current bar, checked against the total bar's own maximum.
            set { progressTotal.Value = Math.Min(value, progressTotal.Maximum); }
        }
        public int ProgressCurrentMaximum
        {
            get { return progressCurrent.Maximum; }
            set { progressCurrent.Maximum = value; }
        }
        public int ProgressTotalMaximum
        {
            get { return progressTotal.Maximum; }
            set { progressTotal.Maximum = value; }
        }
        public bool ProgressCurrentVisible
        {
            get { return progressCurrent.Visible; }
            set { progressCurrent.Visible = value; }
        }
        public bool ProgressTotalVisible
        {
            get { return progressTotal.Visible; }
            set { progressTotal.Visible = value; }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so in practice only the base disposal
            // does any work.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region " Component Designer generated code "


        /// <summary>
        /// Labels sit above the bars at y 60, 145 and 190. Each SetChildIndex call moves its
        /// control to the front, so the last one, labRepair, ends up topmost in z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressCurrent = new MiriTo.UI.ObtenexProgressBar();
            this.progressTotal = new MiriTo.UI.ObtenexProgressBar();
            this.labInfo = new MiriTo.UI.ObtenexLabel();
            this.labState = new MiriTo.UI.ObtenexLabel();
            this.labRepair = new MiriTo.UI.ObtenexLabel();
            this.SuspendLayout();

            ((System.Windows.Forms.Control)(this.progressCurrent)).Location = new System.Drawing.Point(25, 235);
            this.progressCurrent.Maximum = 0;
            ((System.Windows.Forms.Control)(this.progressCurrent)).Name = "progressCurrent";
            ((System.Windows.Forms.Control)(this.progressCurrent)).Size = new System.Drawing.Size(590, 65);
            ((System.Windows.Forms.Control)(this.progressCurrent)).TabIndex = 6;
            this.progressCurrent.Value = 0;

            ((System.Windows.Forms.Control)(this.progressTotal)).Location = new System.Drawing.Point(25, 320);
            this.progressTotal.Maximum = 0;
            ((System.Windows.Forms.Control)(this.progressTotal)).Name = "progressTotal";
            ((System.Windows.Forms.Control)(this.progressTotal)).Size = new System.Drawing.Size(590, 65);
            ((System.Windows.Forms.Control)(this.progressTotal)).TabIndex = 7;
            this.progressTotal.Value = 0;

            ((System.Windows.Forms.Control)(this.labInfo)).Location = new System.Drawing.Point(25, 60);
            ((System.Windows.Forms.Control)(this.labInfo)).Name = "labInfo";
            ((System.Windows.Forms.Control)(this.labInfo)).Size = new System.Drawing.Size(590, 65);
            ((System.Windows.Forms.Control)(this.labInfo)).Text = "labInfo";

            ((System.Windows.Forms.Control)(this.labState)).Location = new System.Drawing.Point(25, 145);
            ((System.Windows.Forms.Control)(this.labState)).Name = "labState";
            ((System.Windows.Forms.Control)(this.labState)).Size = new System.Drawing.Size(590, 26);
            ((System.Windows.Forms.Control)(this.labState)).Text = "labState";

            ((System.Windows.Forms.Control)(this.labRepair)).Location = new System.Drawing.Point(25, 190);
            ((System.Windows.Forms.Control)(this.labRepair)).Name = "labRepair";
            ((System.Windows.Forms.Control)(this.labRepair)).Size = new System.Drawing.Size(590, 26);
            ((System.Windows.Forms.Control)(this.labRepair)).Text = "labRepair";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labRepair);
            this.Controls.Add(this.labState);
            this.Controls.Add(this.labInfo);
            this.Controls.Add(this.progressTotal);
            this.Controls.Add(this.progressCurrent);
            this.Name = "ViewFastSGCProgress";
            this.Controls.SetChildIndex(this.progressCurrent, 0);
            this.Controls.SetChildIndex(this.progressTotal, 0);
            this.Controls.SetChildIndex(this.labInfo, 0);
            this.Controls.SetChildIndex(this.labState, 0);
            this.Controls.SetChildIndex(this.labRepair, 0);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
