namespace MiriTo.Shell.Views
{
  partial class ViewListSelect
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
      this.btnEdit = new MiriTo.UI.ObtenexButton();
      this.btnRemove = new MiriTo.UI.ObtenexButton();
      this.btnAddNew = new MiriTo.UI.ObtenexButton();
      this.listView = new MiriTo.UI.ObtenexListView();
      this.infoPanel = new MiriTo.UI.ObtenexInfoPanel();
      this.SuspendLayout();
      // 
      // btnEdit
      // 
      this.btnEdit.Location = new System.Drawing.Point(294, 260);
      this.btnEdit.Name = "btnEdit";
      this.btnEdit.Size = new System.Drawing.Size(150, 50);
      this.btnEdit.TabIndex = 8;
      this.btnEdit.Text = "btnEdit";
      // 
      // btnRemove
      // 
      this.btnRemove.Location = new System.Drawing.Point(465, 260);
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.Size = new System.Drawing.Size(150, 50);
      this.btnRemove.TabIndex = 9;
      this.btnRemove.Text = "btnRemove";
      // 
      // btnAddNew
      // 
      this.btnAddNew.Location = new System.Drawing.Point(294, 329);
      this.btnAddNew.Name = "btnAddNew";
      this.btnAddNew.Size = new System.Drawing.Size(321, 50);
      this.btnAddNew.TabIndex = 10;
      this.btnAddNew.Text = "btnAddNew";
      // 
      // listView
      // 
      this.listView.FullRowSelect = true;
      this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.listView.Location = new System.Drawing.Point(25, 55);
      this.listView.Name = "listView";
      this.listView.Size = new System.Drawing.Size(245, 324);
      this.listView.TabIndex = 12;
      this.listView.View = System.Windows.Forms.View.Details;
      // 
      // infoPanel
      // 
      this.infoPanel.Location = new System.Drawing.Point(294, 55);
      this.infoPanel.Name = "infoPanel";
      this.infoPanel.Size = new System.Drawing.Size(321, 185);
      this.infoPanel.TabIndex = 14;
      // 
      // ViewListSelect
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.infoPanel);
      this.Controls.Add(this.listView);
      this.Controls.Add(this.btnAddNew);
      this.Controls.Add(this.btnRemove);
      this.Controls.Add(this.btnEdit);
      this.Name = "ViewListSelect";
      this.Controls.SetChildIndex(this.btnEdit, 0);
      this.Controls.SetChildIndex(this.btnRemove, 0);
      this.Controls.SetChildIndex(this.btnAddNew, 0);
      this.Controls.SetChildIndex(this.listView, 0);
      this.Controls.SetChildIndex(this.infoPanel, 0);
      this.ResumeLayout(false);
    }

    private MiriTo.UI.ObtenexButton btnEdit;
    private MiriTo.UI.ObtenexButton btnRemove;
    private MiriTo.UI.ObtenexButton btnAddNew;
    private MiriTo.UI.ObtenexListView listView;
    private MiriTo.UI.ObtenexInfoPanel infoPanel;
  }
}
