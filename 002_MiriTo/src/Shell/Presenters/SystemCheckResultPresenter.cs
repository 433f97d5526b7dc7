/*
 * Shows the system-check outcome. On start it writes ResultText into the view, a virtual property
 * that subclasses override for retry messages. It shows the details button only when
 * DebugSelfTestDetails is set, and that button opens the details step through the
 * SystemCheckWizard. For screen capture it renders both the fail and the pass text in turn.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;
using MiriTo.UI.Wizard;

namespace MiriTo.Shell.Presenters
{
	internal class SystemCheckResultPresenter : PresenterWizard<ViewSystemCheckResult>
	{
		protected override bool EnableBack
		{
			get { return false; }
		}

		protected override string StatusText
		{
			get { return Res.TitleNewSystemCheckResult; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_Result"; }
		}

		protected virtual string ResultText
		{
			get
			{
				// Pass text unless AppData reports a system-check error, and the fail text goes
				// through TimeZoneHelper.ReplaceEmail first.
				if (!appData.IsSystemCheckError)
					return Res.TextSystemCheckPass;
				return TimeZoneHelper.ReplaceEmail(Res.TextSystemCheckFail);
			}
		}

		private readonly AppData appData = AppData.Instance;

		protected override void OnStart()
		{
			base.OnStart();
			view.ResultText = ResultText;
			view.ButtonDetailsText = Res.BtnViewDetails;
			view.ButtonDetailsVisible = AppConf.DebugSelfTestDetails;
		}

		public void OnDetails()
		{
			// Uses Workflow.wizard, not WorkflowService.workflow, and does nothing unless it is a
			// SystemCheckWizard.
			var wizard = Workflow.wizard as SystemCheckWizard;
			if (wizard != null)
				wizard.SystemCheckDetails();
		}

		public override void CaptureScreen(string prefix, int n1)
		{
			// The details button is hidden, and the view is refreshed before each Save so the
			// image shows the text just set. The fail image is taken first, so the view is left
			// showing the pass text.
			view.ButtonDetailsVisible = false;
			view.ResultText = TimeZoneHelper.ReplaceEmail(Res.TextSystemCheckFail);
			view.Refresh();
			ScreenCapture.Save(prefix, n1, CaptureName + "_Fail");
			view.ResultText = Res.TextSystemCheckPass;
			view.Refresh();
			ScreenCapture.Save(prefix, n1, CaptureName + "_Pass");
		}
	}
}
