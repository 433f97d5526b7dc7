/*
 * Displays a polygon chart with a side legend and one switch button for a wizard step. The
 * presenter feeds it through DrawChart, DrawPoligons, SetLegenda and BtnSwitchText, and pressing
 * the button calls back into the presenter's OnSwitch.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
	[DesignTimeVisible(false)]
	internal partial class ViewETRADiagram : ViewWizard<Presenters.ETRADiagramPresenter>
	{
		public ViewETRADiagram()
		{
			InitializeComponent();
			legenda.UseMediumFont = true;
			// The lambda reads presenter when the button is pressed, not at construction, and it
			// fires on mouse press rather than on click.
			btnSwitch.MouseDown += (b, c) => { presenter.OnSwitch(); };
		}

		#region Properties
		public string BtnSwitchText
		{
			set { btnSwitch.Text = value; }
		}
		#endregion

		#region Methods
		public void DrawChart(string titleX, string titleY, int[] axisX, string[] labelsX, int[] axisY, string[] labelsY)
		{
			pChart.TitleX = titleX;
			pChart.TitleY = titleY;
			pChart.AxisX = axisX;
			pChart.AxisY = axisY;
			pChart.LabelsX = labelsX;
			pChart.LabelsY = labelsY;
			pChart.CenterLabelsX = false;
			// All axis values and labels are assigned before ResetAxies runs.
			pChart.ResetAxies();
		}

		public void DrawPoligons(List<Point[]> poligons, List<Color> colors, Point point)
		{
			pChart.Poligons = poligons;
			pChart.PoligonsColor = colors;
			pChart.PoligonPoint = point;
			pChart.TypeChart = ObtenexChart.ChartType.Triangle;
			pChart.ResetChart();
			pChart.Invalidate();
		}

		public void SetLegenda(Dictionary<Color, string> items, int index, string diagnosis)
		{
			legenda.Initialize(items, index, string.Empty, diagnosis);
		}
		#endregion
	}
}
