/*
 * Shows a paged, four-column record list with remove, view-errors and page buttons, and forwards
 * each button press and each non-negative selection change to the presenter supplied by
 * ViewWizard. The presenter sends content back through Bind or Fill, sets the page text through
 * PagesInfo and reaches the buttons through the exposed properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal partial class ViewSelectRecord : ViewWizard<SelectRecordPresenter>
    {
        public ViewSelectRecord()
        {
            InitializeComponent();

            // The columns are added between BeginUpdate and EndUpdate so the list redraws once.
            // The header style changes from the designer's None so the captions show, but they
            // can't be clicked.
            listView.BeginUpdate();
            listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listView.Columns.Add("Equipment", 140, System.Windows.Forms.HorizontalAlignment.Left);
            listView.Columns.Add("Type", 120, System.Windows.Forms.HorizontalAlignment.Left);
            listView.Columns.Add("Location", 120, System.Windows.Forms.HorizontalAlignment.Left);
            // A width of -2 makes WinForms stretch this last column over what is left of the
            // 590-wide list after the first three columns (140 + 120 + 120).
            listView.Columns.Add("Date/Time", -2, System.Windows.Forms.HorizontalAlignment.Left);
            listView.EndUpdate();
            
            pageLabel.Text = string.Empty;

            // These handlers run on MouseDown, so each action starts when the button is pressed,
            // not when it is released.
            btnRemove.MouseDown += (b, c) => presenter.Remove();
            btnViewErrors.MouseDown += (b, c) => presenter.ShowErrors();
            btnPrevPage.MouseDown += (b, c) => presenter.PrevPage();
            btnNextPage.MouseDown += (b, c) => presenter.NextPage();

            listView.SelectedIndexChanged += (b, c) =>
            {
                var index = listView.SelectedIndex;
                // A negative index, meaning no row is selected, is ignored, and so is any change
                // that arrives before a presenter is assigned.
                if (presenter != null && index >= 0)
                    presenter.SelectedIndexChanged(index);
            };
        }

        public void Bind(IBindListData bindData, int selectedIndex)
        {
            listView.BindData = bindData;
            // The selection is applied after the new data is in place, so the index refers to the
            // new rows.
            listView.SelectedIndex = selectedIndex;
        }

        public void Fill(IEnumerable<TextListItem> items, int selectedIndex)
        {
            listView.Fill(items);
            listView.SelectedIndex = selectedIndex;
        }

        public string PagesInfo
        {
            set { pageLabel.Text = value; }
        }

        public int SelectedIndex
        {
            get { return listView.SelectedIndex; }
        }

        public ObtenexButton ButtonRemove
        {
            get { return btnRemove; }
        }

        public ObtenexButton ButtonErrors
        {
            get { return btnViewErrors; }
        }

        public ObtenexButton ButtonPrevPage
        {
            get { return btnPrevPage; }
        }

        public ObtenexButton ButtonNextPage
        {
            get { return btnNextPage; }
        }
    }
}
