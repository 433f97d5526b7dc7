/*
 * Offers five diagnosis choices as buttons; each press goes straight to a matching presenter
 * handler, and the presenter sets every button caption through write-only text properties, so the
 * view keeps no state of its own.
 */
using MiriTo.Shell.Presenters;
using System.Windows.Forms;

namespace MiriTo.Shell.Views
{
    [System.ComponentModel.DesignTimeVisible(false)]
    partial class ViewDiagnosis : ViewWizard<DiagnosisPresenter>
    {
        public ViewDiagnosis() : base()
        {
            InitializeComponent();

            #region Events

            // Handlers run on MouseDown, so a press with any mouse button makes the choice before
            // release, and each reads the presenter field only when it fires, not at construction.
            this.btnKeyGas.MouseDown += (object b, MouseEventArgs c) => { this.presenter.OnKeyGas(); };
            this.btnRogersRatios.MouseDown += (object b, MouseEventArgs c) => { this.presenter.OnRogersRatios(); };
            this.btnDuvalsTriangle.MouseDown += (object b, MouseEventArgs c) => { this.presenter.OnDuvalsTriangle(); };
            this.btnETRADiagram.MouseDown += (object b, MouseEventArgs c) => { this.presenter.OnETRADiagram(); };
            this.btnETRAGasPattern.MouseDown += (object b, MouseEventArgs c) => { this.presenter.OnETRAGasPattern(); };
            #endregion

        }

        public string BtnKeyGasText
        {
            set { this.btnKeyGas.Text = value; }
        }

        public string BtnRogersRatiosText
        {
            set { this.btnRogersRatios.Text = value; }
        }

        public string BtnDuvalsTriangleText
        {
            set { this.btnDuvalsTriangle.Text = value; }
        }

        public string BtnETRADiagramText
        {
            set { this.btnETRADiagram.Text = value; }
        }

        public string BtnETRAGasPatternText
        {
            set { this.btnETRAGasPattern.Text = value; }
        }
    }
}
