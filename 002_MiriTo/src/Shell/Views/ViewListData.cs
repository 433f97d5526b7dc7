/*
 * Shows a one-column list of names beside a multi-column data grid, with buttons that pass edit,
 * remove, rename, add-new and extra actions to a ListDataPresenter. Button presses and list
 * selection changes flow from the controls to the presenter. The presenter pushes content back
 * through FillList and FillData and can show or hide the extra button. Edit, remove and rename act
 * on whichever row text is selected at the moment of the press.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
    [System.ComponentModel.DesignTimeVisible(false)]
    partial class ViewListData : ViewWizard<ListDataPresenter>
    {
        public ViewListData()
        {
            InitializeComponent();
            dataView.HeaderStyle = ColumnHeaderStyle.None;

            listView.BeginUpdate();
            listView.HeaderStyle = ColumnHeaderStyle.None;
            listView.Columns.Add(string.Empty, -2, HorizontalAlignment.Left);
            listView.EndUpdate();

            // These actions fire on MouseDown rather than Click and read the selection at that
            // instant; with no row selected, the presenter receives an empty string.
            btnEdit.MouseDown += (b, c) => presenter.Edit(SelectedText);
            btnRemove.MouseDown += (b, c) => presenter.Remove(SelectedText);
            btnRename.MouseDown += (b, c) => presenter.Rename(SelectedText);
            btnAddNew.MouseDown += (b, c) => presenter.AddNew();
            btnExtra.MouseDown += (b, c) => presenter.Extra();

            listView.SelectedIndexChanged += (b, c) =>
            {
                // A change that leaves no row selected gives a negative index and is not
                // forwarded, and nothing is forwarded while the presenter is still null.
                int edit_index = listView.SelectedIndex;
                if (presenter != null && edit_index >= 0)
                {
                    presenter.SelectedIndexChanged(edit_index);
                }
            };
        }

        public ObtenexButton ButtonEdit
        {
            get { return btnEdit; }
        }
        
        public ObtenexButton ButtonRemove
        {
            get { return btnRemove; }
        }
        
        public ObtenexButton ButtonAddNew
        {
            get { return btnAddNew; }
        }
        
        public ObtenexButton ButtonRename
        {
            get { return btnRename; }
        }

        public string SelectedText
        {
            get
            {
                return listView.SelectedItem == null
                                   ? string.Empty
                                   : listView.SelectedItem.Text;
            }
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

        /// <summary>
        /// Rebuilds the grid's columns first, one per entry in colWidth and in that order, then
        /// fills the rows; an empty width array leaves the grid with no columns.
        /// </summary>
        public void FillData(int[] colWidth, IEnumerable<string[]> data)
        {
            dataView.BeginUpdate();
            dataView.Columns.Clear();
            foreach (var width in colWidth)
            {
                dataView.Columns.Add(string.Empty, width, HorizontalAlignment.Left);
            }
            dataView.EndUpdate();

            dataView.Fill(data);
        }

        public bool ButtonExtraVisible
        {
            get { return btnExtra.Visible; }
            set
            {
                btnExtra.Visible = value;
                // The extra button sits at y 265 under the list, which starts at y 55. When the
                // button is shown, the list shrinks to the grid's height of 199 and ends at 254,
                // clear of the button. When it is hidden, the list returns to 260 and reaches down
                // to 315.
                listView.Height = value ? dataView.Height : 260;
            }
        }

        public string ButtonExtraText
        {
            set { btnExtra.Text = value; }
        }

        public void SetFocusToView()
        {
            listView.Focus();
        }
    }
}
