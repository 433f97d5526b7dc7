/*
 * Wizard page that pairs a list of types on the left with a four-column value table on the right.
 * Selecting a type notifies the presenter, and the value table is filled separately through
 * FillListValue. The buttons send the selected type index to the presenter, and Edit also sends
 * the selected value row. The presenter adds, removes and renames type rows directly through this
 * view, and it updates the caution and warning cells of the selected value row in place.
 */
using System.Collections.Generic;

using System.ComponentModel;

using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
  [DesignTimeVisible(false)]
  internal partial class ViewOilType : ViewWizard<OilTypePresenter>
  {
    public ViewOilType()
    {
      InitializeComponent();

      listViewType.BeginUpdate();
      listViewType.HeaderStyle = ColumnHeaderStyle.None;
      listViewType.Columns.Add(string.Empty, -2, HorizontalAlignment.Left);
      listViewType.EndUpdate();

      listViewValue.BeginUpdate();
      // Unlike the type list, the value table keeps a visible, non-clickable header, so the texts
      // given to SetHeaders are shown.
      listViewValue.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      listViewValue.Columns.Add(string.Empty, 100, HorizontalAlignment.Left);
      listViewValue.Columns.Add(string.Empty, 60, HorizontalAlignment.Left);
      listViewValue.Columns.Add(string.Empty, 60, HorizontalAlignment.Left);
      // The first three columns have fixed widths, and -2 auto-sizes the last one.
      listViewValue.Columns.Add(string.Empty, -2, HorizontalAlignment.Left);
      listViewValue.EndUpdate();

      // Connect events ...

      btnEdit.MouseDown += (b, c) => presenter.Edit(listViewType.SelectedIndex, listViewValue.SelectedIndex);
      btnRename.MouseDown += (b, c) => presenter.Rename(listViewType.SelectedIndex);
      btnRemove.MouseDown += (b, c) => presenter.Remove(listViewType.SelectedIndex);
      btnAddNew.MouseDown += (b, c) => presenter.AddNew();

      listViewType.SelectedIndexChanged += (b, c) =>
      {
        int idx = listViewType.SelectedIndex;
        if (presenter != null && idx >= 0)
        {
          presenter.SelectedTypeIndexChanged(idx);
        }
      };
    }

    #region Properties

    public string ButtonEditText { set { btnEdit.Text = value; } }
    public string ButtonRenameText { set { btnRename.Text = value; } }
    public string ButtonRemoveText { set { btnRemove.Text = value; } }
    public string ButtonAddNewText { set { btnAddNew.Text = value; } }

    public int SelectedTypeIndex
    {
      get { return listViewType.SelectedIndex; }
      set
      {
        listViewType.SelectedIndex = value;
        listViewType.Focus();
      }
    }

    public void SetHeaders(string h1, string h2, string h3, string h4)
    {
      listViewValue.BeginUpdate();

      // This relies on the four columns added in the constructor, so indices 0 to 3 must exist.
      listViewValue.Columns[0].Text = h1;
      listViewValue.Columns[1].Text = h2;
      listViewValue.Columns[2].Text = h3;
      listViewValue.Columns[3].Text = h4;

      listViewValue.EndUpdate();
    }
    #endregion

    #region Methods

    public void FillListType(IEnumerable<string> data)
    {
      listViewType.Fill(data);
      // The first row is selected only while the list is visible.
      if (listViewType.Visible) listViewType.SelectedIndex = 0;
    }

    public void FillListValue(IEnumerable<string[]> data)
    {
      // ResumeLayout(false) resumes layout without forcing an immediate layout pass.
      SuspendLayout();
      listViewValue.Fill(data);
      if (listViewValue.Visible) listViewValue.SelectedIndex = 0;
      ResumeLayout(false);
    }

    public bool AddNewEnabled { set { btnAddNew.Visible = value; } }

    /// <summary>
    /// Turning edit off hides the whole value table along with the Edit button.
    /// </summary>
    public bool EditEnabled { set { listViewValue.Visible = btnEdit.Visible = value; } }

    public bool RemoveEnabled { set { btnRename.Visible = btnRemove.Visible = value; } }

    public void AddType(string name)
    {
      // The new row is appended and selected, and focus moves to the list.
      listViewType.Items.Add(new ListViewItem(name)).Selected = true;
      listViewType.Focus();
    }

    public void RemoveType(int index)
    {
      listViewType.Items.RemoveAt(index);
      // Example: with three rows, removing index 2 leaves a count of 2, and 2 is not less than 2,
      // so index 1 is selected. Removing index 0 selects the row that moved up into index 0.
      listViewType.SelectedIndex = index < listViewType.Items.Count ? index : index - 1;
      listViewType.Focus();
    }

    public void RenameType(int index, string name)
    {
      listViewType.Items[index].Text = name;
    }

    #endregion

    public void ChangeItem(string caution, string warning)
    {
      var item = listViewValue.SelectedItem;
      if (item != null)
      {
        listViewValue.BeginUpdate();

        // Sub-items 2 and 3 are the third and fourth columns, so the row needs at least four
        // cells.
        item.SubItems[2].Text = caution;
        item.SubItems[3].Text = warning;

        listViewValue.EndUpdate();
      }
    }
  }
}
