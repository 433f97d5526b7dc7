/*
 * Shows the Rogers-ratio diagnosis on a wizard step that has no Next button. OnStart creates a
 * Roger object with no arguments and computes the three-ratio case and the four-ratio code once.
 * It then fills two tables: the five gas ratios under a header row, and the case and code each
 * followed by its diagnosis text. A separate block of additional diagnosis text is shown below
 * them.
 */
using MiriTo.DAL.BusinessObjects;
using MiriTo.Shell.BusinessObjects;
using MiriTo.UI;
using MiriTo.Resources;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
	internal class RogersRatiosPresenter : PresenterWizard<ViewRogersRatios>
	{
		protected override bool VisibleNext
		{
			get { return false; }
		}

		protected override string StatusText
		{
			get { return Res.TitleNewMeasResultDiagnosisRoger; }
		}

		public override string CaptureName
		{
			get { return "NewMeas_Record_DiagnosisTools_Roger"; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			Roger roger = new Roger();
			// The case and code are computed once and passed to both the label lookup and the
			// diagnosis lookup, so the shown label always matches its diagnosis.
			var case3 = roger.CalcRogers3Case();
			var code4 = roger.CalcRogers4Code();
			// The first pair is the column header row. Each ratio is formatted with F2, so 1.234
			// shows as "1.23".
			this.view.InfoRatio = new[]{
				new TextPairItem(Res.RogerColumnRatio, Res.RogerColumnValue),
				new TextPairItem(roger.RatioName[Common.BusinessObjects.RogersRatio.CH4_H2], roger.RatioValue[Common.BusinessObjects.RogersRatio.CH4_H2].ToString("F2")),
				new TextPairItem(roger.RatioName[Common.BusinessObjects.RogersRatio.C2H2_C2H4], roger.RatioValue[Common.BusinessObjects.RogersRatio.C2H2_C2H4].ToString("F2")),
				new TextPairItem(roger.RatioName[Common.BusinessObjects.RogersRatio.C2H4_C2H6], roger.RatioValue[Common.BusinessObjects.RogersRatio.C2H4_C2H6].ToString("F2")),
				new TextPairItem(roger.RatioName[Common.BusinessObjects.RogersRatio.C2H6_CH4], roger.RatioValue[Common.BusinessObjects.RogersRatio.C2H6_CH4].ToString("F2")),
				new TextPairItem(roger.RatioName[Common.BusinessObjects.RogersRatio.CO2_CO], roger.RatioValue[Common.BusinessObjects.RogersRatio.CO2_CO].ToString("F2")),
			};
			this.view.InfoDiagnosis = new[]{
				new TextPairItem(Res.Roger3Case, roger.GetRoger3Case(case3)),
				new TextPairItem(Res.RogerDiagnosis, roger.GetRogers3Diagnosis(case3)),
				new TextPairItem(Res.Roger4Code, roger.GetRoger4Code(code4)),
				new TextPairItem(Res.RogerDiagnosis, roger.GetRogers4Diagnosis(code4)),
			};
			this.view.DiagnosisMoreText = roger.GetAdditionalDiagnosis();
		}
	}
}
