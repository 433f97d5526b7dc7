/*
 * Key-gas comparison page. A bar chart plots a result series against a diagnosis series over six
 * gases, beside a legend and an info panel. Left and right buttons ask the presenter for the
 * previous or next diagnosis. The presenter feeds data back through DrawChart, SetLegenda,
 * SetAxiesTitle and the text properties. The caption between the arrows grows to two lines when
 * its text is too wide.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal class ViewKeyGas : ViewWizard<KeyGasPresenter>
    {
        /// <summary>
        /// These colours serve as both the chart column colours and the legend keys, so the legend
        /// matches the bars. They must stay distinct, or the Dictionary initializer in SetLegenda
        /// throws on a duplicate key.
        /// </summary>
        private static readonly Color ColorResult       = Color.Orange;
        private static readonly Color ColorDiagnosis    = Color.SeaGreen;

        private static readonly string[] x_labels = { "CO", "H2", "CH4", "C2H6", "C2H4", "C2H2" };
        private static readonly string[] y_labels = { "0", "20", "40", "60", "80", "100" };
        /// <summary>
        /// Seven positions 16 apart give six intervals, one per gas label. The y axis instead pairs
        /// each of its six values with a label.
        /// </summary>
        private static readonly int[] x_axsis = { 0, 16, 32, 48, 64, 80, 96 };
        private static readonly int[] y_axsis = { 0, 20, 40, 60, 80, 100 };

        private IContainer components;
        private ObtenexButton btnLeft;
        private ObtenexButton btnRight;
        private ObtenexLabel labDisplayed;
        private ObtenexChart pChart;
        private ObtenexButton btnSelect;
        private ObtenexLegenda legenda;
        private ObtenexInfoPanel infoPanel;

        public ViewKeyGas()
        {
            {
                InitializeComponent();

                this.btnLeft.Text = this.btnRight.Text = string.Empty;
                this.btnLeft.ImageAlign = this.btnRight.ImageAlign = ObtenexFlatButton.Align.Center;
                this.btnLeft.Image = R.arrow_left;
                this.btnRight.Image = R.arrow_right;

                this.pChart.TypeChart = ObtenexChart.ChartType.Both;
                this.pChart.LabelsX = x_labels;
                this.pChart.LabelsY = y_labels;
                this.pChart.AxisX = x_axsis;
                this.pChart.AxisY = y_axsis;
                this.pChart.CenterLabelsX = true;
                
                this.pChart.ColumnOneColor = ColorResult;
                this.pChart.ColumnTwoColor = ColorDiagnosis;

                this.pChart.ResetAxies();

                this.infoPanel.HOffset = 10;
                this.infoPanel.VOffset = 10;
                this.infoPanel.ViewColumns = false;


                btnLeft.MouseDown += (o, e) => presenter.OnPrevDiagnosis();
                btnRight.MouseDown += (o, e) => presenter.OnNextDiagnosis();
                btnSelect.MouseDown += (o, e) => presenter.OnSelect();

                // Captured once, before any text change, so the handler can always return to the
                // designer geometry. Example: height 21 at Y 353 gives 21/2 = 10 in integer
                // division, so the two-line label spans Y 343 to 385.
                int displayedHeight = labDisplayed.Height;
                Point displayedLocation1 = new Point(labDisplayed.Location.X, labDisplayed.Location.Y);
                Point displayedLocation2 = new Point(labDisplayed.Location.X, labDisplayed.Location.Y - displayedHeight / 2);
                
                labDisplayed.TextChanged += (o, e) => titleTextChanged(labDisplayed, displayedHeight, displayedLocation1, displayedLocation2);
            }
        }

        //***********************************************
        
        private void titleTextChanged(Control label, int height, Point loc1, Point loc2)
        {
            using (var gr = this.CreateGraphics()) // must use explicit usage
            {
                // Text narrower than the label keeps one line at the original place. Otherwise the
                // label doubles its height and moves up by half a height, growing roughly around
                // its original centre.
                if (gr.MeasureString(label.Text, label.Font).Width < label.Width)
                {
                    label.Height = height;
                    label.Location = loc1;
                }
                else
                {
                    label.Height = height * 2;
                    label.Location = loc2;
                }
            }
        }
        //***********************************************

        public void SetAxiesTitle(string TitleX, string TitleY)
        {
            this.pChart.TitleX = TitleX;
            this.pChart.TitleY = TitleY;

            this.pChart.ResetAxies();
        }

        public void SetLegenda(string result, string diagnosis)
        {
            legenda.Items = new Dictionary<Color, string>() { { ColorResult, result }, { ColorDiagnosis, diagnosis } };
        }

        public void DrawChart(int[] result, int[] diagnosis)
        {
            this.pChart.ColumnOne = result;
            this.pChart.ColumnTwo = diagnosis;

            // Both columns are replaced before ResetChart, and Invalidate then requests a repaint
            // so the new bars appear.
            this.pChart.ResetChart();
            this.pChart.Invalidate();
        }

        public string DisplayedText
        {
            set { this.labDisplayed.Text = value; }
        }

        public string ButtonSelectText
        {
            set { this.btnSelect.Text = value; }
        }

        public IEnumerable<TextPairItem> InfoPanel
        {
            set { this.infoPanel.Items = value; }
        }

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
            this.btnLeft = new ObtenexButton();
            this.btnRight = new ObtenexButton();
            this.labDisplayed = new ObtenexLabel();
            this.pChart = new ObtenexChart();
            this.btnSelect = new ObtenexButton();
            this.legenda = new ObtenexLegenda();
            this.infoPanel = new ObtenexInfoPanel();
            this.SuspendLayout();
            // 
            // btnLeft
            // 
            this.btnLeft.Location = new Point(25, 338);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new Size(80, 50);
            this.btnLeft.TabIndex = 25;
            this.btnLeft.Text = "btnLeft";
            // 
            // btnRight
            // 
            this.btnRight.Location = new Point(325, 338);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new Size(80, 50);
            this.btnRight.TabIndex = 26;
            this.btnRight.Text = "btnRight";
            // 
            // labDisplayed
            // 
            this.labDisplayed.Location = new Point(112, 353);
            this.labDisplayed.Name = "labDisplayed";
            this.labDisplayed.Size = new Size(205, 21);
            this.labDisplayed.Text = "labDisplayed";
            this.labDisplayed.TextAlign = ContentAlignment.TopCenter;
            // 
            // pChart
            // 
            this.pChart.Location = new Point(25, 50);
            this.pChart.Name = "pChart";
            this.pChart.Size = new Size(380, 280);
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new Point(420, 338);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new Size(195, 50);
            this.btnSelect.TabIndex = 35;
            this.btnSelect.Text = "btnSelect";
            // 
            // legenda
            // 
            this.legenda.Location = new Point(420, 50);
            this.legenda.Name = "legenda";
            this.legenda.Size = new Size(195, 75);
            this.legenda.TabIndex = 53;
            // 
            // infoPanel
            // 
            this.infoPanel.Location = new Point(420, 135);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new Size(195, 195);
            this.infoPanel.TabIndex = 60;
            // 
            // ViewKeyGas
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.legenda);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.pChart);
            this.Controls.Add(this.labDisplayed);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.btnLeft);
            this.Name = "ViewKeyGas";
            this.Controls.SetChildIndex(this.btnLeft, 0);
            this.Controls.SetChildIndex(this.btnRight, 0);
            this.Controls.SetChildIndex(this.labDisplayed, 0);
            this.Controls.SetChildIndex(this.pChart, 0);
            this.Controls.SetChildIndex(this.btnSelect, 0);
            this.Controls.SetChildIndex(this.legenda, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.ResumeLayout(false);
        }
    }
}
