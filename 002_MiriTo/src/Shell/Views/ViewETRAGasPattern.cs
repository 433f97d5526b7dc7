/*
 * Shows two matching concentration charts side by side: measured gas on the left and a diagnosis
 * pattern on the right. Arrow buttons step the presenter to the previous or next diagnosis. The
 * constructor fixes both charts' axes and colours once, so the Draw methods only swap the plotted
 * data and the label texts.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
	[DesignTimeVisible(false)]
	internal partial class ViewETRAGasPattern : ViewWizard<Presenters.ETRAGasPatternPresenter>
	{
		static readonly Color ColorGas = Color.Orange;
		static readonly Color ColorPattern = Color.SeaGreen;
		static readonly Color ColorSubPattern = Color.Tomato;
		static readonly string[] x_labels = { "H2", "CH4", "C2H6", "C2H4", "C2H2" };
		/// <summary>
		/// Tick labels map the 0 to 100 axis onto a 0 to 1 scale; for example, label 0.5 sits at
		/// tick 50. Each axis array has five entries, matching its five labels.
		/// </summary>
		static readonly string[] y_labels = { "0", "0.25","0.5", "0.75", "1.0"};
		static readonly int[] x_axsis = { 0, 25, 50, 75, 100};
		static readonly int[] y_axsis = { 0, 25, 50, 75, 100 };
		public ViewETRAGasPattern()
		{
			InitializeComponent();
			pGas.TypeChart = pPattern.TypeChart = ObtenexChart.ChartType.AbsoluteDb;
			pGas.AxisX = pPattern.AxisX = x_axsis;
			pGas.AxisY = pPattern.AxisY = y_axsis;
			pGas.LabelsX = pPattern.LabelsX = x_labels;
			pGas.LabelsY = pPattern.LabelsY = y_labels;
			pGas.CenterLabelsX = pPattern.CenterLabelsX = false;
			pGas.LineColor = ColorGas;
			pPattern.LineColor = ColorPattern;
			pPattern.SubLineColor = ColorSubPattern;
			pGas.ResetAxies();
			pPattern.ResetAxies();
			btnLeft.Text = btnRight.Text = string.Empty;
			btnLeft.ImageAlign = btnRight.ImageAlign = ObtenexFlatButton.Align.Image;
			btnLeft.Image = Resources.R.arrow_left;
			btnRight.Image = Resources.R.arrow_right;
			btnLeft.MouseDown += (o, e) => presenter.OnPrevDiagnosis();
			btnRight.MouseDown += (o, e) => presenter.OnNextDiagnosis();
		}

		#region Properties
		public string GasMeasuredText
		{
			set { labGasMeasured.Text = value; }
		}

		public string GasSelectedText
		{
			set { labGasSelected.Text = value; }
		}

		public string GasPatternText
		{
			set { labGasPattern.Text = value; }
		}

		public string GasCurrentPatternText
		{
			set { labPattern.Text = value; }
		}
		#endregion

		#region Methods
		public void DrawMeasuredGas(int[] conc)
		{
			pGas.Line = conc;
			// Clearing SubLine keeps the measured chart to a single line. Only the pattern chart
			// gets sub points, drawn in ColorSubPattern.
			pGas.SubLine = null;
			pGas.ResetChart();
			pGas.Invalidate();
		}

		public void DrawPatternGas(int[] conc, Point[] sub)
		{
			pPattern.Line = conc;
			pPattern.SubLine = sub;
			pPattern.ResetChart();
			pPattern.Invalidate();
		}

		#endregion
	}
}
