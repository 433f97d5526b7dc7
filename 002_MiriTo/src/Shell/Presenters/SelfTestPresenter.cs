/*
 * Shows the self-test menu, which has no Back or Next buttons. Each action sets AppData.measType
 * and then hands off to the running MainSelfTestFlow. System flush and leak test both call
 * SystemTest and differ here only by the measType set before the call. View history leaves
 * measType unchanged.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Views;
using MiriTo.Resources;
using MiriTo.Shell.Workflows;

namespace MiriTo.Shell.Presenters
{
	internal class SelfTestPresenter : PresenterWizard<ViewSelfTest>
	{
		readonly AppData appData = AppData.Instance;

		protected override bool VisibleBack
		{
			get { return false; }
		}

		protected override bool VisibleNext
		{
			get { return false; }
		}

		protected override string StatusText
		{
			get { return Res.TitleSelfTest; }
		}

		public override string CaptureName
		{
			get { return "IntegrityTests"; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			this.view.BtnSystemCheckText = Res.BtnSystemCheck;
			this.view.BtnSystemFlushText = Res.BtnSystemFlush;
			this.view.BtnLeakTestText = Res.BtnLeakTest;
			this.view.BtnViewHistoryText = Res.BtnViewHistory;
		}

		public void SystemCheck()
		{
			// The measurement type is set before the workflow call, so it is in place when the
			// flow starts.
			this.appData.measType = MeasType.SystemCheck;
			// If the running workflow is not a MainSelfTestFlow, nothing starts, but measType has
			// already been changed.
			var workflow = WorkflowService.workflow as MainSelfTestFlow;
			if (workflow != null)
				workflow.SystemCheck();
		}

		public void SystemFlush()
		{
			this.appData.measType = MeasType.SystemFlush;
			var workflow = WorkflowService.workflow as MainSelfTestFlow;
			if (workflow != null)
				workflow.SystemTest();
		}

		public void LeakTest()
		{
			this.appData.measType = MeasType.LeakTest;
			var workflow = WorkflowService.workflow as MainSelfTestFlow;
			if (workflow != null)
				workflow.SystemTest();
		}

		public void ViewHistory()
		{
			var workflow = WorkflowService.workflow as MainSelfTestFlow;
			if (workflow != null)
				workflow.ViewHistory();
		}
	}
}
