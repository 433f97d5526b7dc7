/*
 * Wizard page that shows a one-column list next to an info panel and edit, remove and add buttons.
 * Button presses and list selection changes go to the presenter. The presenter sends back button
 * captions, enabled states, panel details and list contents through the setters and fill methods.
 * The list can be filled from a bound data source or from strings or string arrays, and each fill
 * then sets the selected index.
 */
using System.Collections.Generic;

using System.ComponentModel;

using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
  [DesignTimeVisible(false)]
  internal partial class ViewListSelect : ViewWizard<ListSelectPresenter>
  {
    public ViewListSelect()
    {
      InitializeComponent();

      listView.BeginUpdate();
      listView.HeaderStyle = ColumnHeaderStyle.None;
      // Width -2 is the WinForms auto-size value, so this single column with its hidden header
      // reads as a plain list.
      listView.Columns.Add(string.Empty, -2, HorizontalAlignment.Left);
      listView.EndUpdate();

      infoPanel.ViewColumns = true;
      infoPanel.HOffset = 120;

      // Connect events ...

      btnEdit.MouseDown += (b, c) => presenter.Rename(this.SelectedText);
      // Edit and remove pass the selected row's text rather than its index; see SelectedText for
      // the no-selection case.
      btnRemove.MouseDown += (b, c) => presenter.Remove(this.SelectedText);
      btnAddNew.MouseDown += (b, c) => presenter.AddNew();

      listView.SelectedIndexChanged += (b, c) =>
      {
        int idx = listView.SelectedIndex;
        // Only a non-negative index is passed on, and only once a presenter is attached.
        if (presenter != null && idx >= 0)
        {
          presenter.SelectedIndexChanged(idx);
        }
      };

    }

    /// <summary>
    /// One flag shows or hides the info panel and all three buttons together.
    /// </summary>
    public void VisibleButtons(bool visible)
    {
      infoPanel.Visible = btnEdit.Visible
        = btnRemove.Visible = btnAddNew.Visible = visible;
    }

    public IEnumerable<TextPairItem> Details { set { infoPanel.Items = value; } }
    public string ButtonEditText { set { btnEdit.Text = value; } }
    public string ButtonRemoveText { set { btnRemove.Text = value; } }
    public string ButtonAddNewText { set { btnAddNew.Text = value; } }
    public bool ButtonEditEnabled { set { btnEdit.Enabled = value; } }
    public bool ButtonRemoveEnabled { set { btnRemove.Enabled = value; } }
    /// <summary>
    /// Returns an empty string instead of null when no row is selected.
    /// </summary>
    public string SelectedText { get { return listView.SelectedItem == null ? string.Empty : listView.SelectedItem.Text; } }

    public void Bind(IBindListData bindData, int selectedIndex)
    {
      listView.BindData = bindData;
      // The index is set after the data so that it selects from the new items.
      listView.SelectedIndex = selectedIndex;
    }

    public void FillList(IEnumerable<string> data, int selectedIndex)
    {
      listView.Fill(data);
      listView.SelectedIndex = selectedIndex;
    }


    public void FillList(IEnumerable<string[]> data, int selectedIndex)
    {
      listView.Fill(data);
      listView.SelectedIndex = selectedIndex;
    }
  }
}
