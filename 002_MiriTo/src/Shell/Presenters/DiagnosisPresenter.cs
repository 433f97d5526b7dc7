/*
 * Shows five diagnosis-tool buttons and forwards each press to the active MeasResultWizard.
 * DiagnosisSavedPresenter reuses this unchanged and only swaps the title and capture name for
 * saved records.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;
using MiriTo.UI.Wizard;
using ViewDiagnosis = MiriTo.Shell.Views.ViewDiagnosis;

namespace MiriTo.Shell.Presenters
{
	class DiagnosisPresenter : PresenterWizard<ViewDiagnosis>
	{
		protected override bool VisibleNext
		{
			get { return false; }
		}

		protected override string StatusText
		{
			get { return Res.TitleNewMeasResultDiagnosis; }
		}

		public override string CaptureName
		{
			get { return "NewMeas_Result_DiagnosisTools"; }
		}

		protected override void OnStart()
		{
			base.OnStart();

			view.BtnKeyGasText = Res.BtnDiagKeyGas;
			view.BtnRogersRatiosText = Res.BtnDiagRogersRatios;
			view.BtnDuvalsTriangleText = Res.BtnDiagDuvalsTriangle;
			view.BtnETRADiagramText = Res.BtnDiagETRADiagram;
			view.BtnETRAGasPatternText = Res.BtnDiagETRAGasPattern;
		}

		public void OnKeyGas()
		{
			// Each handler does nothing when the active wizard is not a MeasResultWizard.
			var flowKeyGas = Workflow.wizard as MeasResultWizard;
			if( flowKeyGas != null ) flowKeyGas.KeyGas();
		}

		public void OnRogersRatios()
		{
			var flow = Workflow.wizard as MeasResultWizard;
			if( flow != null ) flow.RogersRatios();
		}

		public void OnDuvalsTriangle()
		{
			var flow = Workflow.wizard as MeasResultWizard;
			if( flow != null ) flow.DuvalsTriangle();
		}

		public void OnETRADiagram()
		{
			var flow = Workflow.wizard as MeasResultWizard;
			if( flow != null ) flow.ETRADiagram();
		}

		public void OnETRAGasPattern()
		{
			var flow = Workflow.wizard as MeasResultWizard;
			if( flow != null ) flow.ETRAGasPattern();
		}
	}

	/// <summary>
	/// Behaviour is identical to the base class. Only the status title and the screen-capture file
	/// name differ.
	/// </summary>
	class DiagnosisSavedPresenter : DiagnosisPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleViewResultsRecordDiagnosis; }
		}

		public override string CaptureName
		{
			get { return "ViewResults_Record_DiagnosisTools"; }
		}
	}
}
