// SharpDevelop verwendete zum Generieren dieser Datei.
namespace MiriTo.Shell.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using MiriTo.UI;
    using MiriTo.Shell.Presenters;

    [DesignTimeVisible(false)]
    internal partial class ViewAnalysis : ViewWizard<AnalysisPresenter>
    {
        /// <summary>
        /// Colours the three legend panels: the normal panel takes the list's own background, so
        /// normal rows need no highlight, while caution is yellow and warning red.
        /// </summary>
        public ViewAnalysis()
        {
            // Erforderlich, um Designer-UnterstÃ¼tzung zu ermÃ¶glichen
            InitializeComponent();
            pNormal.BackColor = listView.BackColor;
            pCaution.BackColor = Color.Yellow;
            pWarning.BackColor = Color.Red;
            listView.BeginUpdate();
            listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            // The three columns start with empty headers, which SetHeaders fills in later. A width
            // of -2 makes the last column size itself to its header text or fill the remaining
            // width.
            listView.Columns.Add("", 200, HorizontalAlignment.Left);
            listView.Columns.Add("", 60, HorizontalAlignment.Left);
            listView.Columns.Add("", -2, HorizontalAlignment.Left);
            listView.EndUpdate();
            // The handler uses MouseDown, so it fires when the button is pressed, not when it is
            // released. The lambda reads presenter only when it runs, so the presenter can be
            // assigned after construction.
            btnLimits.MouseDown += (b, c) => { presenter.OnViewLimits(); };
            // Going through the property setter also sets the list height to 280, the height used
            // when no warning is shown.
            PpmWarningText = String.Empty;
            labPpmWarning.Font = ObtenexStyle.MediumFont;
            labPpmWarning.ForeColor = Color.Salmon;
        }
        public String GasKeyText { set { labGasKey.Text = value; } }
        public String NormalText { set { labNormal.Text = value; } }
        public String CautionText { set { labCaution.Text = value; } }
        public String WarningText { set { labWarning.Text = value; } }
        public String ConditionText { set { labCondition.Text = value; } }
        public String ResultText { set { labResult.Text = value; } }
        public String InfoText { set { labInfo.Text = value; } }
        public String ButtonLimitsText { set { btnLimits.Text = value; } }
        public Color ListViewBackColor { get { return listView.BackColor; } }
        public void FillList(IEnumerable<TextListItem> data) { listView.Fill(data); }
        public void SetHeaders(String h1, String h2, String h3)
        {
            // This relies on the three columns added in the constructor. A fourth header would
            // need another column there.
            listView.Columns[0].Text = h1;
            listView.Columns[1].Text = h2;
            listView.Columns[2].Text = h3;
        }
        public void SetResult(TextItem ti)
        {
            labResult.Text = ti.Text;
            // The result panel takes the item's colour, so the verdict shows both as text and as a
            // colour.
            pResult.BackColor = ti.Color;
        }
        public String PpmWarningText 
        { 
            get { return labPpmWarning.Text; } 
            set 
            { 
                labPpmWarning.Text = value;
                // A blank or null warning gives 280. Any text gives 268, so the list shrinks by 12
                // while the warning label shows.
                listView.Height = String.IsNullOrEmpty(value) ? 280 : 268;
            } 
        }
    }

}// Namespace
