/*
 * Builds the gas analysis page from the AppData singleton. GasOutput formats each gas's text for
 * the configured gas format, and GasCondition classifies each gas against the caution and warning
 * limits. Each status is mapped to a row colour, and the list gets eight rows: seven gases plus
 * TDCG. The overall status then sets the result item. OnViewLimits passes control to the current
 * workflow's MeasResultWizard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.Resources;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
	/// <summary>
	/// Presenter for a guided task
	/// </summary>
	class AnalysisPresenter : PresenterWizard<ViewAnalysis>
	{
		protected override bool VisibleNext
		{
			get { return false; }
		}

		protected override string StatusText
		{
			get { return Res.TitleNewMeasResultAnalysis; }
		}

		public override string CaptureName { get { return "NewMeas_Result_Analysis"; } }

		protected override void OnStart()
		{
			base.OnStart(); 
			
			view.GasKeyText = Res.TextGasKey;
			view.NormalText = Res.Normal;
			view.CautionText = Res.LimitHigh;
			view.WarningText = Res.LimitHighHigh;
			view.ConditionText = Res.TextTransformerCondition;
			view.InfoText = Res.TextGasAnalysisInfo;
			view.ButtonLimitsText = Res.BtnViewLimits;
			// The format warning appears only for GasFormat.Factory; any other format leaves it
			// empty.
			view.PpmWarningText = AppConf.GasFormat.Equals(GasFormat.Factory) ? Res.GasFormatWarning : string.Empty;

			AppData data = AppData.Instance;

			// The last argument tells GasOutput whether the measurement type is a gas measurement.
			GasOutput res = new GasOutput( data.resultData,data.calcData, AppConf.GasFormat, data.measType.IsGas() );
			GasCondition cond = new GasCondition( data.resultData, data.caution, data.warning );

			// Normal maps to Color.Empty so normal rows keep their default colour. Every status
			// looked up below must be one of these three keys, or the indexer throws
			// KeyNotFoundException.
			Dictionary<GasCondition.Status, Color> colors = new Dictionary<GasCondition.Status, Color>();
			colors.Add( GasCondition.Status.Normal, Color.Empty );
			colors.Add( GasCondition.Status.Caution, Color.Yellow );
			colors.Add( GasCondition.Status.Warning, Color.Red );

			// Each row's text is name, symbol and value, in the same column order as SetHeaders.
			// TDCG has no symbol, so its middle column is empty.
			TextListItem[] items = new[] {
				new TextListItem(){ Text = new []{Res.GasNameHydrogen,R.GasAbbrHydrogen,res.Text.hydrogen}, Color = colors[cond.hydrogen]},
				new TextListItem(){ Text = new []{Res.GasNameCarbonDioxide,R.GasAbbrCarbonDioxide,res.Text.carbon_dioxide}, Color = colors[cond.carbon_dioxide]},
				new TextListItem(){ Text = new []{Res.GasNameCarbonMonoxide,R.GasAbbrCarbonMonoxide,res.Text.carbon_monoxide}, Color = colors[cond.carbon_monoxide]},
				new TextListItem(){ Text = new []{Res.GasNameEthylene,R.GasAbbrEthylene,res.Text.ethylene}, Color = colors[cond.ethylene]},
				new TextListItem(){ Text = new []{Res.GasNameEthane,R.GasAbbrEthane,res.Text.ethane}, Color = colors[cond.ethane]},
				new TextListItem(){ Text = new []{Res.GasNameMethane,R.GasAbbrMethane,res.Text.methane}, Color = colors[cond.methane]},
				new TextListItem(){ Text = new []{Res.GasNameAcetylene,R.GasAbbrAcetylene,res.Text.acetylene}, Color = colors[cond.acetylene]},
				new TextListItem(){ Text = new []{Res.GasNameTdcg,string.Empty,res.Text.tdcg}, Color = colors[cond.tdcg]}
			};

			view.SetHeaders( Res.Name, Res.Symbol, R.Ppm );
			view.FillList(items);

			// Normal uses the list's back colour instead of Color.Empty for the result item. A
			// status other than these three leaves the result unset.
			switch (cond.result)
			{
				case GasCondition.Status.Normal:
					view.SetResult(new TextItem(Res.Normal, view.ListViewBackColor));
					break;
				case GasCondition.Status.Caution:
					view.SetResult(new TextItem(Res.LimitHigh, colors[cond.result]));
					break;
				case GasCondition.Status.Warning:
					view.SetResult(new TextItem(Res.LimitHighHigh, colors[cond.result]));
					break;
			}
		}

		public void OnViewLimits()
		{
			// The as-cast gives null when the active wizard is not a MeasResultWizard, and then
			// nothing happens.
			MeasResultWizard wiz = UI.Wizard.Workflow.wizard as MeasResultWizard;
			if ( wiz != null )
				wiz.GasLimits();
		}
	}
}
