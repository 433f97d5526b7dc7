/*
 * Displays a three-column result list beside an info panel of text pairs, with an optional warning
 * line under the list that is set through PpmWarningText.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
    [System.ComponentModel.DesignTimeVisible(false)]
    partial class ViewListResult : ViewWizard<ListResultPresenter>
    {
        public IEnumerable<TextPairItem> Info
        {
            set { infoPanel.Items = value; }
        }

        public ViewListResult()
        {
            InitializeComponent();
            listView.BeginUpdate();
            listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listView.Columns.Add(string.Empty, 180, HorizontalAlignment.Left);
            listView.Columns.Add(string.Empty, 60, HorizontalAlignment.Left);
            // Width -2 makes this last column fill the remaining width, and its values are
            // right-aligned.
            listView.Columns.Add(string.Empty, -2, HorizontalAlignment.Right);
            listView.EndUpdate();
            infoPanel.BeginUpdate();
            infoPanel.UseMediumFont = true;
            infoPanel.ViewColumns = false;
            infoPanel.HOffset = 20;
            infoPanel.EndUpdate();

            PpmWarningText = string.Empty;
            labPpmWarning.Font = ObtenexStyle.MediumFont;
            labPpmWarning.ForeColor = System.Drawing.Color.Salmon;
        }

        public void SetHeaders(string h1, string h2, string h3)
        {
            listView.Columns[0].Text = h1;
            listView.Columns[1].Text = h2;
            listView.Columns[2].Text = h3;
        }

        public void FillList(IEnumerable<string[]> data)
        {
            listView.Fill(data);
        }

        public string PpmWarningText
        {
            get { return labPpmWarning.Text; }
            set
            {
                labPpmWarning.Text = value;
                // The warning label starts at y 370 and the list at y 55. At the full height of
                // 324 the list would end at 379 and cover the label, while 312 ends it at 367,
                // just above. Null and empty both restore the full height.
                listView.Height = string.IsNullOrEmpty(value) ? 324 : 312;
            }
        }
    }
}
