/*
 * Runs the wizard step where the user chooses between showing all results and a filtered view,
 * using the ViewResults filter fetched from the store. OnStart labels the buttons, makes sure one
 * of the two choice buttons is pushed, and then calls OnRadioClick. OnRadioClick rebuilds the
 * visible state from the filter and from whichever button is pushed. Reset and change actions go
 * through the filter or through the running ViewResultsWizard, and Back clears the filter when
 * show-all is chosen. CaptureScreen sets fixed view states for screenshots and does not read the
 * filter.
 */
using System.Linq;
using System.Windows.Forms;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Workflows;
using MiriTo.UI;
using MiriTo.Shell.Views;
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.Helpers;

namespace MiriTo.Shell.Presenters
{
	internal class ResultsPresenter : PresenterWizard<ViewResults>
	{
		/// <summary>
		/// Fetched once per presenter instance, with the same ProbeFilter.ViewResults key that
		/// SelectRecordPresenter and SetItemsPresenter use.
		/// </summary>
		protected readonly ProbeFilter filter = Database.Instance.Store.FilterGet(ProbeFilter.ViewResults);

		public ResultsPresenter()
		{
		}

		protected override string TextNext
		{
			get { return Res.BtnViewFilters; }
		}

		protected override string StatusText
		{
			get { return Res.TitleFilterAsset; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			this.view.ButtonShowAll.Text = Res.BtnShowAll;
			this.view.ButtonFilter.Text = Res.BtnResultsFilter;
			this.view.ButtonChangeFilter.Text = Res.BtnAddResultsFilter;
			this.view.ButtonResetFilter.Text = Res.BtnResetResultsFilter;

			this.view.InfoPanel.UseMediumFont = true;
			this.view.InfoPanel.ViewColumns = true;
			this.view.InfoPanel.HOffset = 120;

			// Show-all becomes the default only when neither button is pushed, so a choice the
			// view already holds is kept.
			if (!this.view.ButtonShowAll.Pushed && !this.view.ButtonFilter.Pushed)
				this.view.ButtonShowAll.Pushed = true;

			// In screen-capture mode the filter-driven update is skipped, because CaptureScreen
			// sets every control itself.
			if (AppConf.ScreenCapture)
				return;

			OnRadioClick();
		}

		public override void Back()
		{
			// Leaving with show-all chosen clears every filter criterion, so the next screens see
			// no filter.
			if (this.view.ButtonShowAll.Pushed)
				this.filter.Reset();

			base.Back();
		}

		public void OnRadioClick()
		{
			// Every change of choice clears the applied flag before the controls are rebuilt.
			this.filter.IsApplied = false;
			this.view.ButtonChangeFilter.Visible =
				this.view.ButtonResetFilter.Visible =
					this.view.ButtonFilter.Pushed;

			// Reset stays disabled while the filter has no criteria, which is when ShowAll is
			// true.
			this.view.ButtonResetFilter.Enabled = !this.filter.ShowAll;
			this.view.ButtonNext.Visible = false;
			this.view.ViewFiltersText = string.Empty;
			if (this.view.ButtonShowAll.Pushed)
				this.view.InfoPanel.Visible = false;
			else
			{
				var items = this.filter.GetTextPairItems();
				this.view.InfoPanel.Visible = true;
				// The info panel shows at most six criteria. For example, nine items show the
				// first six, remains becomes 3, and the Next button appears with text about the
				// three hidden ones.
				this.view.InfoPanel.Items = items.Take(6);
				var remains = items.Count - 6;
				if (remains > 0)
				{
					this.view.ButtonNext.Visible = true;
					this.view.ViewFiltersText = string.Format(
						Res.TextViewAllFilters, remains, Res.BtnViewFilters);
				}
			}
		}

		public void OnResetFilter()
		{
			// The filter is cleared first so that OnRadioClick redraws from the emptied criteria.
			this.filter.Reset();
			OnRadioClick();
		}

		public void OnChangeFilter()
		{
			// Does nothing unless the running wizard is a ViewResultsWizard.
			var resultsWizard = UI.Wizard.Workflow.wizard as ViewResultsWizard;
			if (resultsWizard != null)
				resultsWizard.ChangeResultsFilter();
		}

		public override string CaptureName
		{
			get { return "ViewResults_Filter"; }
		}

		public override void CaptureScreen(string prefix, int n1)
		{
			// The show-all state is captured first, then the filtered state with fixed sample
			// criteria.
			this.view.ButtonShowAll.Pushed = true;
			this.view.ButtonFilter.Pushed = false;
			this.view.InfoPanel.Visible = false;
			this.view.ButtonChangeFilter.Visible = false;
			this.view.ButtonResetFilter.Visible = false;
			this.view.ButtonNext.Visible = false;
			this.view.ViewFiltersText = string.Empty;
			this.view.Refresh();
			ScreenCapture.Save(prefix, n1, CaptureName + "_ShowAll");
			// filtered
			this.view.ButtonShowAll.Pushed = false;
			this.view.ButtonFilter.Pushed = true;
			this.view.InfoPanel.Visible = true;
			this.view.ButtonChangeFilter.Visible = true;
			this.view.ButtonResetFilter.Visible = true;
			this.view.ButtonResetFilter.Enabled = true;
			this.view.ButtonNext.Visible = true;
			this.view.ViewFiltersText = string.Format(Res.TextViewAllFilters, 2, Res.BtnViewFilters);
			this.view.InfoPanel.Items = new[]{
				new TextPairItem(Res.TextType, "Transformer"),
				new TextPairItem(Res.TextEquipment, "equip_1"),
				new TextPairItem(Res.TextLocation, "loc_1"),
				new TextPairItem(Res.TextMeasType, "Oil"),
			};
			this.view.Refresh();
			ScreenCapture.Save(prefix, n1, CaptureName + "_Filtered");
		}
	}
}
