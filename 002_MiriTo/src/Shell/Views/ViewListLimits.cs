/*
 * Shows a four-column list of limit entries with change, reset, reset-all and extra buttons and an
 * info label, and passes button presses and row selection to a ListLimitsPresenter. The presenter
 * sets up the screen through the text and visibility setters and fills the rows with FillList.
 * After a change, it writes the new values back into the selected row with ChangeItem. SetHeaders
 * and ChangeItem index into the column layout that the constructor builds.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
    [System.ComponentModel.DesignTimeVisible(false)]
    partial class ViewListLimits : ViewWizard<ListLimitsPresenter>
    {
        public ViewListLimits()
        {
            InitializeComponent();
            labText.Text = string.Empty;
            listView.BeginUpdate();
            // Turns on visible, non-clickable headers, overriding the designer's None; HideHeaders
            // and SetHeaders switch between the two styles later.
            listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listView.Columns.Add(string.Empty, 175, HorizontalAlignment.Left);
            listView.Columns.Add(string.Empty, 60, HorizontalAlignment.Left);
            listView.Columns.Add(string.Empty, 80, HorizontalAlignment.Left);
            // Width -2 lets WinForms size this last column to fill the remaining width. SetHeaders
            // and ChangeItem depend on exactly these four columns existing.
            listView.Columns.Add(string.Empty, -2, HorizontalAlignment.Left);
            listView.EndUpdate();

            btnChange.MouseDown += (b, c) => presenter.OnChange();
            btnReset.MouseDown += (b, c) => presenter.OnReset();
            btnResetAll.MouseDown += (b, c) => presenter.OnResetAll();
            btnExtra.MouseDown += (b, c) => presenter.OnExtra();

            listView.SelectedIndexChanged += (b, c) =>
            {
                int edit_index = listView.SelectedIndex;
                if (presenter != null && edit_index >= 0)
                {
                    presenter.SelectedIndexChanged(edit_index);
                }
            };
        }

        public bool ButtonsVisible
        {
            // Shows or hides all three action buttons together. ResetVisible controls only the two
            // reset buttons, so for those two the most recent of the two setters wins.
            set { btnChange.Visible = btnReset.Visible = btnResetAll.Visible = value; }
        }

        public string ButtonChangeText
        {
            set { btnChange.Text = value; }
        }

        public string ButtonResetText
        {
            set { btnReset.Text = value; }
        }

        public string ButtonResetAllText
        {
            set { btnResetAll.Text = value; }
        }

        public string ButtonExtraText
        {
            set { btnExtra.Text = value; }
        }

        public bool ButtonExtraVisible
        {
            set { btnExtra.Visible = value; }
        }

        public string InfoText
        {
            set { labText.Text = value; }
        }

        public bool ResetVisible
        {
            set { btnReset.Visible = btnResetAll.Visible = value; }
        }

        public void HideHeaders()
        {
            listView.BeginUpdate();
            listView.HeaderStyle = ColumnHeaderStyle.None;
            listView.EndUpdate();
        }
        
        public void SetHeaders(string h1, string h2, string h3, string h4)
        {
            listView.BeginUpdate();
            listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listView.Columns[0].Text = h1;
            listView.Columns[1].Text = h2;
            listView.Columns[2].Text = h3;
            listView.Columns[3].Text = h4;
            listView.EndUpdate();
        }

        public void FillList(IEnumerable<string[]> data)
        {
            listView.Fill(data);
            // Picks the first row only while the change button is visible, so a list shown without
            // action buttons opens with no row chosen by this call.
            if (btnChange.Visible)
            {
                listView.SelectedIndex = 0;
            }
        }

        public void FillList(IEnumerable<string[]> data, int index)
        {
            listView.Fill(data);
            listView.SelectedIndex = index;
        }

        public int SelectedIndex
        {
            get { return listView.SelectedIndex; }
            set { listView.SelectedIndex = value; }
        }

        public void ChangeItem(string caution, string warning)
        {
            // Rewrites only the third and fourth cells of the selected row, in place, leaving the
            // first two untouched; with no row selected it does nothing.
            var item = listView.SelectedItem;
            if (item != null)
            {
                listView.BeginUpdate();
                item.SubItems[2].Text = caution;
                item.SubItems[3].Text = warning;
                listView.EndUpdate();
            }
        }
    }
}
