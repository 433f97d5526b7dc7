using System.Collections.Generic;
using MiriTo.Shell.Presenters;
using System.Windows.Forms;
using System.Drawing;

namespace MiriTo.Shell.Views
{
    [System.ComponentModel.DesignTimeVisible(false)]
    partial class ViewDuvalsTriangle : ViewWizard<DuvalsTrianglePresenter>
    {
        public ViewDuvalsTriangle()
        {
            InitializeComponent();

            legenda.UseMediumFont = true;
            
            #region Binds

            // The chart panel draws nothing itself; every Paint is passed to the presenter, with the
            // whole panel as its rectangle, so a partial repaint sizes the triangle as a full one.
            this.pChart.Paint += (object o, PaintEventArgs e) => { this.presenter.OnPaint(new PaintEventArgs(e.Graphics, this.pChart.ClientRectangle)); };

            #endregion
        }

        public void SetLegenda(Dictionary<Color, string> items, int index, string diagnosis)
        {
            // The third legend argument is always empty here.
            this.legenda.Initialize(items, index, string.Empty, diagnosis);
        }
    }
}
