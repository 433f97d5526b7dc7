/*
 * Lists stored sample records page by page through the ProbePages singleton. From this list the
 * user can delete a record, view its errors, or go on to its results. OnStart refreshes the paging
 * from the filter set in the previous step, binds the view, and shows a status line with the
 * filter count. UpdateView recomputes button states and the page label after each page change or
 * deletion. Before Next or ShowErrors, UpdateAppData loads the selected record through
 * Database.SelectAppData so the following step works on that sample.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Workflows;
using MiriTo.UI;
using MiriTo.Resources;
using MiriTo.Shell.Views;
using MiriTo.Shell.Helpers;

namespace MiriTo.Shell.Presenters
{
	internal class SelectRecordPresenter : PresenterWizard<ViewSelectRecord>
	{
		readonly Database database = Database.Instance;
		readonly ProbePages pages = ProbePages.Instance;

		protected override string TextBack
		{
			get { return Res.BtnFilterResults; }
		}

		protected override string TextNext
		{
			get { return Res.BtnShowResults; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			this.view.ButtonRemove.Text = Res.BtnDelete;
			this.view.ButtonErrors.Text = Res.BtnViewErrors;
			this.view.ButtonPrevPage.Text = Res.BtnPagePrev;
			this.view.ButtonNextPage.Text = Res.BtnPageNext;

			if (AppConf.ScreenCapture)
				return;

			// Filter is updated in the wizard previous step
			this.pages.UpdateFilter();
			// Binding happens after UpdateFilter, so the view gets the pages as filtered by the
			// new criteria.
			this.view.Bind(this.pages, this.pages.SelectedIndex);
			var filter = this.database.Store.FilterGet(ProbeFilter.ViewResults);
			// With no criteria the status line says all samples are shown; otherwise it shows the
			// number of criteria in the filter.
			this.view.StatusText = filter.ShowAll ? 
				Res.TitleSamplesShowAll : string.Format(Res.TitleSamplesFilltered, filter.Count);
			UpdateView();
		}

		public void Remove()
		{
			// Only an explicit No cancels; any other dialog result goes on to delete.
			if (MsgBox.ShowModal(Res.MsgConfirmDeleteRecord, Res.BtnYes, Res.BtnNo)
				.Equals(DialogResult.No)) return;
			MsgBox.ShowPopUp(Res.MsgPleaseWait);
			// The wait popup stays open while the selected record is deleted and is closed once
			// Delete returns.
			this.pages.Delete(this.pages.SelectedIndex);
			MsgBox.ClosePopUp();
			// The view is refreshed because deleting can change the count, the page total and the
			// current page.
			UpdateView();
		}

		public void ShowErrors()
		{
			// The selected record is loaded before the wizard is asked to show its errors.
			UpdateAppData();
			var resultsWizard = UI.Wizard.Workflow.wizard as ViewResultsWizard;
			if (resultsWizard != null)
				resultsWizard.ShowErrors();
		}

		public override void Next()
		{
			UpdateAppData();
			base.Next();
		}

		public void SelectedIndexChanged(int index)
		{
			// this event is called in the Bind in Start when screen capturing, but cursor is in the screen
			if (AppConf.ScreenCapture)
				return;

			// The paging selection and the errors button are kept in step with the row the user
			// picks.
			this.pages.SelectedIndex = index;
			this.view.ButtonErrors.Enabled = pages.HasError(index);
		}

		public void PrevPage()
		{
			this.pages.Back();
			UpdateView();
		}

		public void NextPage()
		{
			this.pages.Next();
			UpdateView();
		}

		void UpdateView()
		{
			// The count check means HasError is never asked about an index when the list is empty.
			this.view.ButtonErrors.Enabled = this.pages.Count > 0 && this.pages.HasError(this.pages.SelectedIndex);
			this.view.ButtonRemove.Enabled = this.view.ButtonNext.Enabled = this.pages.Count > 0;
			// For example, with CurrentPage 0 and TotalPages 2, Previous is hidden, Next page is
			// shown, and the label reads "1 / 2".
			this.view.ButtonPrevPage.Visible = this.pages.CurrentPage > 0;
			this.view.ButtonNextPage.Visible = this.pages.CurrentPage + 1 < this.pages.TotalPages;
			// With no pages the label is left empty instead of showing "1 / 0".
			this.view.PagesInfo = this.pages.TotalPages == 0 ? 
				string.Empty : string.Format("{0} / {1}", this.pages.CurrentPage + 1, this.pages.TotalPages);
		}

		void UpdateAppData()
		{
			// The selected row index is turned into the record's primary key, which is what the
			// database lookup takes.
			var sampleId = this.pages.GetPrimaryKey(this.pages.SelectedIndex);
			this.database.SelectAppData(sampleId);
		}

		public override void CaptureScreen(string prefix, int n1)
		{
			// Fills fixed rows on page two of two and captures the show-all and filtered status
			// lines.
			this.view.ButtonErrors.Enabled = false;
			this.view.ButtonRemove.Enabled = true;
			this.view.ButtonPrevPage.Visible = true;
			this.view.ButtonNextPage.Visible = false;
			this.view.PagesInfo = "2 / 2";
			var items = new[]{
				new TextListItem(new []{ "equip_1", "Transformer", "loc_1", "2019-10-03 10:32" }),
				new TextListItem(new []{ "equip_2", "Transformer", "loc_2", "2019-10-03 11:45" }),
				new TextListItem(new []{ "equip_3", "Transformer", "loc_2", "2019-10-03 15:24" }, Color.Yellow)};
			this.view.Fill(items, 0);
			this.view.StatusText = Res.TitleSamplesShowAll;
			this.view.Refresh();
			ScreenCapture.Save(prefix, n1, "ViewResults_Records_ShowAll");

			// filtered
			this.view.StatusText = string.Format(Res.TitleSamplesFilltered, 3); // total = 3
			this.view.Refresh();
			ScreenCapture.Save(prefix, n1, "ViewResults_Records_Filtered");
		}
	}
}
