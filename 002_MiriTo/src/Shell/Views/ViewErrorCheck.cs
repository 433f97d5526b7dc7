/*
 * Shows an error check result as a two-column list plus a legend with a gas row and a hardware
 * row, each with a caution and a warning colour swatch. The presenter sets all texts, swatch
 * colours and list rows through write-only properties and FillList; the column text setters depend
 * on the two columns the constructor adds.
 */
using System.Collections.Generic;
using MiriTo.Shell.Presenters;
using System.Windows.Forms;
using MiriTo.UI;
using System.Drawing;

namespace MiriTo.Shell.Views
{
    [System.ComponentModel.DesignTimeVisible(false)]
    partial class ViewErrorCheck : ViewWizard<ErrorCheckZeroPresenter>
    {
        public ViewErrorCheck()
        {
            InitializeComponent();

            this.labGas.TextAlign = ContentAlignment.MiddleLeft;
            this.labHardware.TextAlign = ContentAlignment.MiddleLeft;

            // List

            listView.BeginUpdate();
            listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listView.Columns.Add("", 60, HorizontalAlignment.Left);
            // Width -2 asks the list view to size this column to its header text; as the last
            // column it stretches to the remaining width.
            listView.Columns.Add("", -2, HorizontalAlignment.Left);
            listView.EndUpdate();
        }

        public string Column1Text
        {
            set { this.listView.Columns[0].Text = value; }
        }

        public string Column2Text
        {
            set { this.listView.Columns[1].Text = value; }
        }

        public string GasText
        {
            set { this.labGas.Text = value; }
        }

        public string HardwareText
        {
            set { this.labHardware.Text = value; }
        }

        /// <summary>
        /// One caption serves both the gas and hardware rows, so each set gives the two caution
        /// labels the same text.
        /// </summary>
        public string CautionText
        {
            set { this.labGasCaution.Text = this.labHWCaution.Text = value; }
        }

        public string WarningText
        {
            set { this.labGasWarning.Text = this.labHWWarning.Text = value; }
        }

        public Color GasCautionColor
        {
            set { this.pGasCaution.BackColor = value; }
        }

        public Color GasWarningColor
        {
            set { this.pGasWarning.BackColor = value; }
        }

        public Color HardwareCautionColor
        {
            set { this.pHWCaution.BackColor = value; }
        }

        public Color HardwareWarningColor
        {
            set { this.pHWWarning.BackColor = value; }
        }

        public void FillList(IEnumerable<TextListItem> data)
        {
            listView.Fill(data);
        }
    }
}
