namespace MiriTo.Shell.Views
{
    partial class ViewListData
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
            this.btnAddNew = new MiriTo.UI.ObtenexButton();
            this.btnRemove = new MiriTo.UI.ObtenexButton();
            this.btnEdit = new MiriTo.UI.ObtenexButton();
            this.dataView = new MiriTo.UI.ObtenexListView();
            this.btnRename = new MiriTo.UI.ObtenexButton();
            this.btnExtra = new MiriTo.UI.ObtenexButton();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView.Location = new System.Drawing.Point(25, 55);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(245, 260);
            this.listView.TabIndex = 16;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // btnAddNew
            // 
            this.btnAddNew.Location = new System.Drawing.Point(25, 330);
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.Size = new System.Drawing.Size(245, 50);
            this.btnAddNew.TabIndex = 15;
            this.btnAddNew.Text = "btnAddNew";
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(465, 265);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(150, 50);
            this.btnRemove.TabIndex = 14;
            this.btnRemove.Text = "btnRemove";
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(294, 265);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(150, 50);
            this.btnEdit.TabIndex = 13;
            this.btnEdit.Text = "btnEdit";
            // 
            // dataView
            // 
            this.dataView.FullRowSelect = true;
            this.dataView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.dataView.Location = new System.Drawing.Point(294, 55);
            this.dataView.Name = "dataView";
            this.dataView.Size = new System.Drawing.Size(321, 199);
            this.dataView.TabIndex = 17;
            this.dataView.View = System.Windows.Forms.View.Details;
            // 
            // btnRename
            // 
            this.btnRename.Location = new System.Drawing.Point(294, 330);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(321, 50);
            this.btnRename.TabIndex = 18;
            this.btnRename.Text = "btnRename";
            // 
            // btnExtra
            // 
            this.btnExtra.Location = new System.Drawing.Point(25, 265);
            this.btnExtra.Name = "btnExtra";
            this.btnExtra.Size = new System.Drawing.Size(245, 50);
            this.btnExtra.TabIndex = 19;
            this.btnExtra.Text = "btnExtra";
            // 
            // ViewListData
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnExtra);
            this.Controls.Add(this.btnRename);
            this.Controls.Add(this.dataView);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.btnAddNew);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnEdit);
            this.Name = "ViewListData";
            this.ShowFanIcon = true;
            this.ShowIrIcon = true;
            this.ShowSyringeIcon = true;
            this.Controls.SetChildIndex(this.btnEdit, 0);
            this.Controls.SetChildIndex(this.btnRemove, 0);
            this.Controls.SetChildIndex(this.btnAddNew, 0);
            this.Controls.SetChildIndex(this.listView, 0);
            this.Controls.SetChildIndex(this.dataView, 0);
            this.Controls.SetChildIndex(this.btnRename, 0);
            this.Controls.SetChildIndex(this.btnExtra, 0);
            this.ResumeLayout(false);
        }

        private MiriTo.UI.ObtenexListView listView;
        private MiriTo.UI.ObtenexButton btnAddNew;
        private MiriTo.UI.ObtenexButton btnRemove;
        private MiriTo.UI.ObtenexButton btnEdit;
        private MiriTo.UI.ObtenexListView dataView;
        private MiriTo.UI.ObtenexButton btnRename;
        private MiriTo.UI.ObtenexButton btnExtra;
    }
}
