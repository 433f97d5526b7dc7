namespace MiriTo.Shell.Views
{
    partial class ViewListResult
    {
        private System.ComponentModel.IContainer components = null;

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
            this.listView = new MiriTo.UI.ObtenexListView();
            this.infoPanel = new MiriTo.UI.ObtenexInfoPanel();
            this.labPpmWarning = new MiriTo.UI.ObtenexLabel();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView.Location = new System.Drawing.Point(25, 55);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(330, 324);
            this.listView.TabIndex = 6;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // infoPanel
            // 
            this.infoPanel.Location = new System.Drawing.Point(385, 55);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new System.Drawing.Size(230, 324);
            this.infoPanel.TabIndex = 9;
            // 
            // labPpmWarning
            // 
            this.labPpmWarning.Location = new System.Drawing.Point(25, 370);
            this.labPpmWarning.Name = "labPpmWarning";
            this.labPpmWarning.Size = new System.Drawing.Size(590, 19);
            this.labPpmWarning.Text = "labPpmWarning";
            // 
            // ViewListResult
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labPpmWarning);
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.listView);
            this.Name = "ViewListResult";
            this.Controls.SetChildIndex(this.listView, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.labPpmWarning, 0);
            this.ResumeLayout(false);
        }

        private MiriTo.UI.ObtenexListView listView;
        private MiriTo.UI.ObtenexInfoPanel infoPanel;
        private MiriTo.UI.ObtenexLabel labPpmWarning;
    }
}
