/*
 * Shows a samples list with a two-column result list and a delete button beside it, and passes the
 * index of the selected sample to the presenter on selection or delete. The presenter fills both
 * lists, sets the button's text and enabled state, and toggles ResultVisible to show or hide the
 * result panel.
 */
using System.Collections.Generic;
using System.ComponentModel;

using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal partial class ViewSelfTestResults : ViewWizard<SelfTestResultsPresenter>
    {
        public ViewSelfTestResults()
        {
            InitializeComponent();

            listView.BeginUpdate();
            // The headers stay hidden and the captions empty, so the columns only set widths and
            // alignment. The -2 width lets each last column take the rest of its list.
            listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            listView.Columns.Add(string.Empty, 160, System.Windows.Forms.HorizontalAlignment.Left);
            listView.Columns.Add(string.Empty, 120, System.Windows.Forms.HorizontalAlignment.Left);
            listView.Columns.Add(string.Empty, -2, System.Windows.Forms.HorizontalAlignment.Left);
            listView.EndUpdate();

            listResult.BeginUpdate();
            listResult.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            listResult.Columns.Add(string.Empty, 130, System.Windows.Forms.HorizontalAlignment.Left);
            listResult.Columns.Add(string.Empty, -2, System.Windows.Forms.HorizontalAlignment.Right);
            listResult.EndUpdate();

            listView.SelectedIndexChanged += (b, c) =>
            {
                var index = listView.SelectedIndex;
                if (presenter != null && index >= 0)
                    presenter.SelectedIndexChanged(index);
            };

            btnDelete.MouseDown += (b, c) =>
            {
                // Delete acts on the current samples selection and does nothing when no row is
                // selected or no presenter is set.
                var index = listView.SelectedIndex;
                if (presenter != null && index >= 0)
                    presenter.OnDelete(index);
            };
        }

        public string ButtonDeleteText
        {
            set { btnDelete.Text = value; }
        }

        public bool ButtonDeleteEnabled
        {
            set { btnDelete.Enabled = value; }
        }

        public bool ResultVisible
        {
            get { return listResult.Visible; }
            set
            {
                // The change check means the resize runs only on a real toggle. When the result
                // list is hidden, the samples list grows from 370 to 590 wide. Its right edge then
                // moves from 395 to 615, where the result list ended (405 + 210), and the last
                // column is refit.
                if (listResult.Visible != value)
                {
                    listResult.Visible = btnDelete.Visible = value;
                    listView.Width = listResult.Visible ? 370 : 590;
                    listView.AutoSizeLastColumn();
                }
            }
        }

        public void BindSamplesList(IBindListData bindData, int selectedIndex)
        {
            listView.BindData = bindData;
            listView.SelectedIndex = selectedIndex;
        }

        public void FillSamplesList(IEnumerable<TextListItem> data)
        {
            listView.Fill(data);
            // Focus is set before row 0 is selected, so keyboard input goes to the samples list
            // with the first sample chosen.
            listView.Focus();
            listView.SelectedIndex = 0;
        }

        public void FillResultList(IEnumerable<string[]> data)
        {
            listResult.Fill(data);
            // Focus goes back to the samples list, so filling the results doesn't take keyboard
            // input away from it.
            listView.Focus();
        }
    }
}
