/*
 * Result screen asking the user to retry the system check: it replaces the pass/fail text with the
 * retry message and takes a single capture.
 */
using System.Diagnostics.CodeAnalysis;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;

namespace MiriTo.Shell.Presenters
{
	internal class SystemCheckResultRetryPresenter : SystemCheckResultPresenter
	{
		protected override string ResultText
		{
			get { return Res.TextSystemCheckRetry; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_Result_Retry"; }
		}

		public override void CaptureScreen(string prefix, int n1)
		{
			// Unlike the parent, no text is swapped: one image is saved with whatever result text
			// the view holds.
			view.ButtonDetailsVisible = false;
			ScreenCapture.Save(prefix, n1, CaptureName);
		}
	}
}
