/*
 * Reuses the whole AnalysisPresenter page for a saved record, changing only the status title and
 * the capture name.
 */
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
	class AnalysisSavedPresenter : AnalysisPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleViewResultsRecordAnalysis; }
		}

		public override string CaptureName { get { return "ViewResults_Record_Analysis"; } }
	}
}
