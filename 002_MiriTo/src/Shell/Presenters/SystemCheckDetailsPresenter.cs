/*
 * Shows the detailed system-check result as a three-column list. On start it reads the
 * concentrations from the shared AppData result and builds one row per gas, each with name,
 * abbreviation and value in ppm, then hands headers and rows to the list view.
 */
using System.Diagnostics.CodeAnalysis;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;

namespace MiriTo.Shell.Presenters
{
	internal class SystemCheckDetailsPresenter : ListResultPresenter
	{
		protected override bool VisibleNext
		{
			// This detail view has no Next step.
			get { return false; }
		}

		protected override string StatusText
		{
			get { return Res.TitleNewSystemCheckResultDetails; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_Result_Details"; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			ShowResult();
		}

		private void ShowResult()
		{
			// Concentrations come from the result already stored in AppData, and nothing is
			// measured here.
			var c = appData.resultData.conc;
			// The seven rows keep this fixed order, and each has three cells that match the three
			// headers set below. "F2" rounds to two decimals, so for example 12.345 shows as
			// "12.35", in the current culture's number format.
			string[][] list = new[]
			{
				new[] {Res.GasNameHydrogen, R.GasAbbrHydrogen, c.hydrogen.ToString("F2")},
				new[] {Res.GasNameCarbonDioxide, R.GasAbbrCarbonDioxide, c.carbon_dioxide.ToString("F2")},
				new[] {Res.GasNameCarbonMonoxide, R.GasAbbrCarbonMonoxide, c.carbon_monoxide.ToString("F2")},
				new[] {Res.GasNameEthylene, R.GasAbbrEthylene, c.ethylene.ToString("F2")},
				new[] {Res.GasNameEthane, R.GasAbbrEthane, c.ethane.ToString("F2")},
				new[] {Res.GasNameMethane, R.GasAbbrMethane, c.methane.ToString("F2")},
				new[] {Res.GasNameAcetylene, R.GasAbbrAcetylene, c.acetylene.ToString("F2")}
			};
			view.SetHeaders(Res.Name, Res.Symbol, R.Ppm);
			view.FillList(list);
		}

		/// <summary>
		/// Set when the presenter is created, from the AppData singleton.
		/// </summary>
		private readonly AppData appData = AppData.Instance;
	}
}
