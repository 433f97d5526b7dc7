namespace MiriTo.Shell.Views
{
    partial class ViewListLimits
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
            this.btnChange = new MiriTo.UI.ObtenexButton();
            this.btnReset = new MiriTo.UI.ObtenexButton();
            this.btnResetAll = new MiriTo.UI.ObtenexButton();
            this.btnExtra = new MiriTo.UI.ObtenexButton();
            this.labText = new MiriTo.UI.ObtenexLabel();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView.Location = new System.Drawing.Point(25, 55);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(400, 324);
            this.listView.TabIndex = 0;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // btnChange
            // 
            this.btnChange.Location = new System.Drawing.Point(450, 55);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(165, 50);
            this.btnChange.TabIndex = 1;
            this.btnChange.Text = "btnChange";
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(450, 125);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(165, 50);
            this.btnReset.TabIndex = 2;
            this.btnReset.Text = "btnReset";
            // 
            // btnResetAll
            // 
            this.btnResetAll.Location = new System.Drawing.Point(450, 195);
            this.btnResetAll.Name = "btnResetAll";
            this.btnResetAll.Size = new System.Drawing.Size(165, 50);
            this.btnResetAll.TabIndex = 3;
            this.btnResetAll.Text = "btnResetAll";
            // 
            // btnExtra
            // 
            this.btnExtra.Location = new System.Drawing.Point(450, 329);
            this.btnExtra.Name = "btnExtra";
            this.btnExtra.Size = new System.Drawing.Size(165, 50);
            this.btnExtra.TabIndex = 6;
            this.btnExtra.Text = "btnExtra";
            // 
            // labText
            // 
            this.labText.Location = new System.Drawing.Point(450, 260);
            this.labText.Name = "labText";
            this.labText.Size = new System.Drawing.Size(165, 55);
            this.labText.Text = "labText";
            // 
            // ViewListLimits
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labText);
            this.Controls.Add(this.btnExtra);
            this.Controls.Add(this.btnResetAll);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.btnChange);
            this.Name = "ViewListLimits";
            this.ShowFanIcon = true;
            this.ShowIrIcon = true;
            this.ShowSyringeIcon = true;
            this.Controls.SetChildIndex(this.btnChange, 0);
            this.Controls.SetChildIndex(this.listView, 0);
            this.Controls.SetChildIndex(this.btnReset, 0);
            this.Controls.SetChildIndex(this.btnResetAll, 0);
            this.Controls.SetChildIndex(this.btnExtra, 0);
            this.Controls.SetChildIndex(this.labText, 0);
            this.ResumeLayout(false);
        }

        private MiriTo.UI.ObtenexListView listView;
        private MiriTo.UI.ObtenexButton btnChange;
        private MiriTo.UI.ObtenexButton btnReset;
        private MiriTo.UI.ObtenexButton btnResetAll;
        private MiriTo.UI.ObtenexButton btnExtra;
        private MiriTo.UI.ObtenexLabel labText;
    }
}
