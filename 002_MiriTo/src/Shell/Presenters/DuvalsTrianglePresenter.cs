/*
 * Shows the Duval triangle diagnosis step of the measurement wizard, with the Next button hidden.
 * OnStart builds a Duval object, builds a color-to-text legend for its seven diagnoses and gives
 * the view the entry to highlight. OnPaint forwards the view's paint events to that object, which
 * does the drawing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
    class DuvalsTrianglePresenter : PresenterWizard<ViewDuvalsTriangle>
    {
        Duval duval;

        protected override bool VisibleNext { get { return false; } }

        protected override string StatusText { get { return Res.TitleNewMeasResultDiagnosisDuval; } }
        public override string CaptureName { get { return "NewMeas_Record_DiagnosisTools_Duval"; } }

        protected override void OnStart()
        {
            duval = new Duval();
            base.OnStart();

            // Keys are colors, so two diagnoses sharing a color would make this initializer throw
            // ArgumentException.
            var results = new Dictionary<Color, string>
                          {
                              {duval.DiagnosisColor[Duval.Diagnosis.D1], Res.DuvalD1},
                              {duval.DiagnosisColor[Duval.Diagnosis.D2], Res.DuvalD2},
                              {duval.DiagnosisColor[Duval.Diagnosis.T1], Res.DuvalT1},
                              {duval.DiagnosisColor[Duval.Diagnosis.T2], Res.DuvalT2},
                              {duval.DiagnosisColor[Duval.Diagnosis.T3], Res.DuvalT3},
                              {duval.DiagnosisColor[Duval.Diagnosis.PD], Res.DuvalPD},
                              {duval.DiagnosisColor[Duval.Diagnosis.DT], Res.DuvalDT}
                          };

            // The highlighted entry is the diagnosis's numeric value minus one, read as a position
            // among the legend entries above.
            view.SetLegenda(results, (int)duval.GetDiagnosis() - 1, Res.TitleDiagnosis);
        }

        public void OnPaint(PaintEventArgs e)
        {
            // Requires OnStart to have run first; before that duval is null.
            duval.OnPaint(e);
        }
    }
}
