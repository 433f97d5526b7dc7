/*
 * Reuses the Rogers-ratio screen in the view-results flow and changes only the status title and
 * the screenshot name.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	class RogersRatiosSavedPresenter : RogersRatiosPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleViewResultsRecordDiagnosisRoger; }
		}

		public override string CaptureName
		{
			get { return "ViewResults_Record_DiagnosisTools_Roger"; }
		}
	}
}
