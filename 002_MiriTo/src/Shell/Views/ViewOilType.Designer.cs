namespace MiriTo.Shell.Views
{
  partial class ViewOilType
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
      this.listViewValue = new MiriTo.UI.ObtenexListView();
      this.listViewType = new MiriTo.UI.ObtenexListView();
      this.btnAddNew = new MiriTo.UI.ObtenexButton();
      this.btnRemove = new MiriTo.UI.ObtenexButton();
      this.btnEdit = new MiriTo.UI.ObtenexButton();
      this.btnRename = new MiriTo.UI.ObtenexButton();
      this.SuspendLayout();
      // 
      // listViewValue
      // 
      this.listViewValue.FullRowSelect = true;
      this.listViewValue.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.listViewValue.Location = new System.Drawing.Point(310, 60);
      this.listViewValue.Name = "listViewValue";
      this.listViewValue.Size = new System.Drawing.Size(310, 195);
      this.listViewValue.TabIndex = 22;
      this.listViewValue.View = System.Windows.Forms.View.Details;
      // 
      // listViewType
      // 
      this.listViewType.FullRowSelect = true;
      this.listViewType.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.listViewType.Location = new System.Drawing.Point(25, 60);
      this.listViewType.Name = "listViewType";
      this.listViewType.Size = new System.Drawing.Size(269, 195);
      this.listViewType.TabIndex = 23;
      this.listViewType.View = System.Windows.Forms.View.Details;
      // 
      // btnAddNew
      // 
      this.btnAddNew.Location = new System.Drawing.Point(25, 270);
      this.btnAddNew.Name = "btnAddNew";
      this.btnAddNew.Size = new System.Drawing.Size(269, 50);
      this.btnAddNew.TabIndex = 24;
      this.btnAddNew.Text = "btnAddNew";
      // 
      // btnRemove
      // 
      this.btnRemove.Location = new System.Drawing.Point(25, 332);
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.Size = new System.Drawing.Size(269, 50);
      this.btnRemove.TabIndex = 25;
      this.btnRemove.Text = "btnRemove";
      // 
      // btnEdit
      // 
      this.btnEdit.Location = new System.Drawing.Point(310, 270);
      this.btnEdit.Name = "btnEdit";
      this.btnEdit.Size = new System.Drawing.Size(310, 50);
      this.btnEdit.TabIndex = 26;
      this.btnEdit.Text = "btnEdit";
      // 
      // btnRename
      // 
      this.btnRename.Location = new System.Drawing.Point(310, 332);
      this.btnRename.Name = "btnRename";
      this.btnRename.Size = new System.Drawing.Size(310, 50);
      this.btnRename.TabIndex = 27;
      this.btnRename.Text = "btnRename";
      // 
      // ViewOilType
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.btnRename);
      this.Controls.Add(this.btnEdit);
      this.Controls.Add(this.btnRemove);
      this.Controls.Add(this.btnAddNew);
      this.Controls.Add(this.listViewType);
      this.Controls.Add(this.listViewValue);
      this.Name = "ViewOilType";
      this.Controls.SetChildIndex(this.listViewValue, 0);
      this.Controls.SetChildIndex(this.listViewType, 0);
      this.Controls.SetChildIndex(this.btnAddNew, 0);
      this.Controls.SetChildIndex(this.btnRemove, 0);
      this.Controls.SetChildIndex(this.btnEdit, 0);
      this.Controls.SetChildIndex(this.btnRename, 0);
      this.ResumeLayout(false);
    }

    private MiriTo.UI.ObtenexListView listViewValue;
    private MiriTo.UI.ObtenexListView listViewType;
    private MiriTo.UI.ObtenexButton btnAddNew;
    private MiriTo.UI.ObtenexButton btnRemove;
    private MiriTo.UI.ObtenexButton btnEdit;
    private MiriTo.UI.ObtenexButton btnRename;
  }
}
