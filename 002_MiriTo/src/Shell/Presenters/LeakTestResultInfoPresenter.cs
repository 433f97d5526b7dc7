/*
 * Result screen for a leak test. The instruction line reports success or failure. On failure, when
 * detailed self-test output is enabled, three yes/no rows show whether a leak, a weak pump or a
 * blockage was found. CaptureScreen renders both outcomes for screenshots.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.UI;
using MiriTo.Shell.Helpers;

namespace MiriTo.Shell.Presenters
{
	class LeakTestResultInfoPresenter : InfoPresenter
	{
		protected override bool EnableBack
		{
			get { return false; }
		}
		protected override string StatusText
		{
			get
			{
				return Res.TitleNewLeakTestResult;
			}
		}
		public override string CaptureName
		{
			get { return "NewLeakTest_Result"; }
		}
		protected override string InstructionText
		{
			get
			{
				return AppData.Instance.leakData.result.Success
					? Res.TextLeakTestSuccess
					: Res.TextLeakTestFail;
			}
		}
		protected override IEnumerable<TextPairItem> Items
		{
			get
			{
				var res = AppData.Instance.leakData.result;

				// Null means no rows, so a successful test or disabled details shows only the
				// instruction text.
				return !res.Success && AppConf.DebugSelfTestDetails
					? new[]
					{
						new TextPairItem(Res.TextLeak, GetLeakText(res.Leak)),
						new TextPairItem(Res.TextWeakPump, GetLeakText(res.WeakPump)),
						new TextPairItem(Res.TextBlockage, GetLeakText(res.Blockage)),
					}
					: null;
			}
		}

		static string GetLeakText(bool res)
		{ return !res ? Res.BtnNo : Res.BtnYes; }

		/// <summary>
		/// Writes the texts straight into the view and refreshes it before each save, so both
		/// captures are taken whatever the actual result; the rows are cleared for both.
		/// </summary>
		public override void CaptureScreen(string prefix, int n1)
		{
			view.InstructionText = Res.TextLeakTestSuccess;
			view.Items = null;
			view.Refresh();
			ScreenCapture.Save(prefix, n1, CaptureName + "_Success");

			view.InstructionText = Res.TextLeakTestFail;
			view.Refresh();
			ScreenCapture.Save(prefix, n1, CaptureName + "_Fail");
		}
	}
}
