/*
 * Shows the key-gas diagnosis chart. OnStart turns the six stored gas concentrations into
 * whole-number percentages of their total and draws them beside the reference profile of the
 * current diagnosis. The previous and next handlers step through the five diagnoses along a fixed
 * ring and redraw, while OnSelect writes the shown diagnosis back to the result data and sets the
 * changed flag. All display text comes from lookup tables keyed by diagnosis, and UpdateChart
 * rebuilds the info panel, chart and caption.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Views;
using MiriTo.UI;
using MiriTo.UI.Wizard;

namespace MiriTo.Shell.Presenters
{
	internal class KeyGasPresenter : PresenterWizard<ViewKeyGas>
	{
		/// <summary>
		/// Measured shares in OnStart's order: carbon monoxide, hydrogen, methane, ethane,
		/// ethylene, acetylene.
		/// </summary>
		private readonly int[] RelatResult = new int[6];
		/// <summary>
		/// Diagnosis currently displayed; it differs from the stored one until OnSelect saves it.
		/// </summary>
		private DiagnosisKeyGas diagnosis;
		private string gasTitle;
		private string selTitle;
		private string selText;
		/// <summary>
		/// Reference percentages per diagnosis in the same six-gas order as RelatResult; None draws
		/// all zeros.
		/// </summary>
		private readonly Dictionary<DiagnosisKeyGas, int[]> RelatDiagnosis =
			new Dictionary<DiagnosisKeyGas, int[]>()
			{
				{ DiagnosisKeyGas.None, new int[] {0, 0, 0, 0, 0, 0} },
				{ DiagnosisKeyGas.OverheatedOil, new int[] {0, 2, 16, 19, 63, 0} },
				{ DiagnosisKeyGas.OverheatedCellulose, new int[] {92, 0, 0, 0, 0, 0} },
				{ DiagnosisKeyGas.CoronaOil, new int[] {0, 85, 13, 1, 1, 0} },
				{ DiagnosisKeyGas.ArcingOil, new int[] {0, 60, 5, 2, 3, 30} },
			};
		/// <summary>
		/// LeftShift and RightShift form a ring, None, OverheatedOil, OverheatedCellulose,
		/// CoronaOil, ArcingOil and back to None, each map the inverse of the other, so any
		/// diagnosis can be reached both ways.
		/// </summary>
		private readonly Dictionary<DiagnosisKeyGas, DiagnosisKeyGas> LeftShift =
			new Dictionary<DiagnosisKeyGas, DiagnosisKeyGas>()
			{
				{ DiagnosisKeyGas.None, DiagnosisKeyGas.ArcingOil },
				{ DiagnosisKeyGas.OverheatedOil, DiagnosisKeyGas.None },
				{ DiagnosisKeyGas.OverheatedCellulose, DiagnosisKeyGas.OverheatedOil },
				{ DiagnosisKeyGas.CoronaOil, DiagnosisKeyGas.OverheatedCellulose },
				{ DiagnosisKeyGas.ArcingOil, DiagnosisKeyGas.CoronaOil },
			};
		private readonly Dictionary<DiagnosisKeyGas, DiagnosisKeyGas> RightShift =
			new Dictionary<DiagnosisKeyGas, DiagnosisKeyGas>()
			{
				{ DiagnosisKeyGas.None, DiagnosisKeyGas.OverheatedOil },
				{ DiagnosisKeyGas.OverheatedOil, DiagnosisKeyGas.OverheatedCellulose },
				{ DiagnosisKeyGas.OverheatedCellulose, DiagnosisKeyGas.CoronaOil },
				{ DiagnosisKeyGas.CoronaOil, DiagnosisKeyGas.ArcingOil },
				{ DiagnosisKeyGas.ArcingOil, DiagnosisKeyGas.None },
			};
		private readonly Dictionary<DiagnosisKeyGas, string> PrincipalGas =
			new Dictionary<DiagnosisKeyGas, string>()
			{
				{ DiagnosisKeyGas.None, Res.KeyGasNone },
				{ DiagnosisKeyGas.OverheatedOil, Res.GasNameEthylene},
				{ DiagnosisKeyGas.OverheatedCellulose, Res.GasNameCarbonMonoxide },
				{ DiagnosisKeyGas.CoronaOil, Res.GasNameHydrogen },
				{ DiagnosisKeyGas.ArcingOil, Res.GasNameAcetylene }
			};
		private readonly Dictionary<DiagnosisKeyGas, string> PrincipalGasFormula =
			new Dictionary<DiagnosisKeyGas, string>()
			{
				{ DiagnosisKeyGas.None, string.Empty },
				{ DiagnosisKeyGas.OverheatedOil, R.GasAbbrEthylene },
				{ DiagnosisKeyGas.OverheatedCellulose, R.GasAbbrCarbonMonoxide},
				{ DiagnosisKeyGas.CoronaOil, R.GasAbbrHydrogen },
				{ DiagnosisKeyGas.ArcingOil, R.GasAbbrAcetylene }
			};
		private readonly Dictionary<DiagnosisKeyGas, string> DiagnosisName =
			new Dictionary<DiagnosisKeyGas, string>()
			{
				{ DiagnosisKeyGas.None, Res.KeyGasNone},
				{ DiagnosisKeyGas.OverheatedOil, Res.KeyGasOverheatedOil },
				{ DiagnosisKeyGas.OverheatedCellulose, Res.KeyGasOverheatedCellulose },
				{ DiagnosisKeyGas.CoronaOil, Res.KeyGasCoronaOil },
				{ DiagnosisKeyGas.ArcingOil, Res.KeyGasArcingOil },
			};

		protected override bool VisibleNext { get { return false; } }

		protected override string StatusText
		{
			get { return Res.TitleNewMeasResultDiagnosisKeyGas; }
		}

		public override string CaptureName { get { return "NewMeas_Record_DiagnosisTools_KeyGas"; } }

		protected override void OnStart()
		{
			base.OnStart();
			// Starts from the stored key_gas, so the selected-diagnosis text matches the saved
			// value.
			diagnosis = AppData.Instance.resultData.key_gas;
			gasTitle = Res.TextPrincipalGas;
			selTitle = Res.TextKeyGasSelected;
			selText = DiagnosisName[diagnosis];
			view.ButtonSelectText = Res.BtnSelect;
			view.SetLegenda(Res.TextKeyGasResult, Res.TextKeyGasDiagnosis);
			view.SetAxiesTitle(Res.KeyGasTitleX, Res.KeyGasTitleY);
			var conc = AppData.Instance.resultData.conc;
			var data = new float[]
			{
				conc.carbon_monoxide,
				conc.hydrogen,
				conc.methane,
				conc.ethane,
				conc.ethylene,
				conc.acetylene,
			};
			// If every concentration is zero, sum is 0 and every share is shown as zero.
			float sum = data.Sum();
			for (int i = 0; i < data.Length; i++)
			{
				// The int cast truncates, so shares may total under 100: concentrations 1, 1 and 1
				// (total 3) give 33 each, 99 altogether.
				data[i] = sum > 0f ? 100f * data[i] / sum : 0f;
				RelatResult[i] = (int)data[i];
			}
			UpdateChart();
		}

		private void UpdateChart()
		{
			// None shows only its name; other diagnoses show name and formula, such as "Name
			// (formula)".
			string principal = diagnosis == DiagnosisKeyGas.None
				? PrincipalGas[diagnosis]
				: string.Format("{0} ({1})", PrincipalGas[diagnosis], PrincipalGasFormula[diagnosis]);
			view.InfoPanel = new TextPairItem[]
			{
				new TextPairItem(
					new TextItem(gasTitle, System.Drawing.Color.Gainsboro),
					new TextItem(principal)
				),
				new TextPairItem(
					new TextItem(selTitle, System.Drawing.Color.Gainsboro),
					new TextItem(selText)
				),
			};
			// Draws the measured shares against the reference profile of the diagnosis now shown.
			view.DrawChart(RelatResult, RelatDiagnosis[diagnosis]);
			view.DisplayedText = DiagnosisName[diagnosis];
			((Control)view).Refresh();
		}

		public void OnPrevDiagnosis()
		{
			// Browsing only changes the displayed diagnosis; selText and the stored result stay as
			// they were until OnSelect.
			diagnosis = LeftShift[diagnosis];
			UpdateChart();
		}

		public void OnNextDiagnosis()
		{
			diagnosis = RightShift[diagnosis];
			UpdateChart();
		}

		public void OnSelect()
		{
			// The flag is set before the result changes; the diagnosis now shown becomes the
			// stored one and the selected text.
			DiagnosisChangedFlag.Set();
			AppData.Instance.resultData.key_gas = diagnosis;
			selText = DiagnosisName[diagnosis];
			UpdateChart();
		}
	}

	/// <summary>
	/// Same chart when viewing a saved record; only the status text and capture name change.
	/// </summary>
	internal class KeyGasSavedPresenter : KeyGasPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleViewResultsRecordDiagnosisKeyGas; }
		}

		public override string CaptureName { get { return "ViewResults_Record_DiagnosisTools_KeyGas"; } }
	}
}
