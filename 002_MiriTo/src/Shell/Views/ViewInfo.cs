/*
 * Info page that shows a title, a column list of text pairs and an optional action button whose
 * press goes to the presenter's OnClick.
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
    internal class ViewInfo : ViewWizard<InfoPresenter>
    {
        private IContainer components;
        private ObtenexLabel labTitle;
        private ObtenexInfoPanel infoPanel;
        private ObtenexButton btnApply;

        public ViewInfo()
        {
            InitializeComponent();

            this.infoPanel.ViewColumns = true;
            this.infoPanel.HOffset = 180;
            // Hidden until ButtonText receives a non-empty value, so the designer placeholder
            // "btnApply" is never shown.
            this.btnApply.Visible = false;

            this.btnApply.MouseDown += (b,c) => presenter.OnClick();
        }

        //*********************************************
        public string InstructionText
        {
            set
            {
                this.labTitle.Text = value;
            }
        }

        public IEnumerable<TextPairItem> Items
        {
            set
            {
                this.infoPanel.Items = value;
            }
        }

        public string ButtonText
        {
            set
            {
                this.btnApply.Text = value;
                // Null or empty text hides the button again, so this one setter both shows and
                // removes it.
                this.btnApply.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public void UseCompactView()
        {
            // Widens the label offset from the constructor's 180 to 220 and switches to the medium
            // font. Nothing in this view switches back.
            this.infoPanel.HOffset = 220;
            this.infoPanel.UseMediumFont = true;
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
            this.labTitle = new ObtenexLabel();
            this.infoPanel = new ObtenexInfoPanel();
            this.btnApply = new ObtenexButton();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Location = new Point(25, 60);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new Size(590, 44);
            this.labTitle.Text = "labTitle";
            // 
            // infoPanel
            // 
            this.infoPanel.HOffset = 0;
            this.infoPanel.Location = new Point(25, 118);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new Size(590, 202);
            this.infoPanel.TabIndex = 7;
            this.infoPanel.ViewColumns = false;
            this.infoPanel.VOffset = 0;
            // 
            // btnApply
            // 
            this.btnApply.Location = new Point(25, 332);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(590, 50);
            this.btnApply.TabIndex = 9;
            this.btnApply.Text = "btnApply";
            // 
            // ViewInfo
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.labTitle);
            this.Name = "ViewInfo";
            this.Controls.SetChildIndex(this.labTitle, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.btnApply, 0);
            this.ResumeLayout(false);
        }
    }
}
