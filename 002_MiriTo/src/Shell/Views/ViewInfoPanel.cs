/*
 * Minimal page that shows the presenter's text-pair items in one info panel, in column view with a
 * label offset of 160 and the normal font.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal class ViewInfoPanel : ViewWizard<InfoPanelPresenter>
    {
        private IContainer components;
        private ObtenexInfoPanel infoPanel;
        
        public ViewInfoPanel()
        {
            InitializeComponent();

            // These settings override the designer layout, where column view and the offset are
            // not set.
            this.infoPanel.ViewColumns = true;
            this.infoPanel.HOffset = 160;
            this.infoPanel.UseMediumFont = false;
        }

        //*********************************************
        public IEnumerable<TextPairItem> Items
        {
            set
            {
                // Write-only: this view passes the sequence straight to the panel and keeps no
                // field of its own for it.
                this.infoPanel.Items = value;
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
            this.infoPanel = new ObtenexInfoPanel();
            this.SuspendLayout();
            // 
            // infoPanel
            // 
            this.infoPanel.Location = new Point(25, 55);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new Size(590, 330);
            this.infoPanel.TabIndex = 6;
            // 
            // ViewInfoPanel
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.infoPanel);
            this.Name = "ViewInfoPanel";
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.ResumeLayout(false);
        }
    }
}
