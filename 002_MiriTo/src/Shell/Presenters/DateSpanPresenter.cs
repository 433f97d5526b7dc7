/*
 * Lets the user pick the start and end dates of the results filter using a date keypad. Each
 * chosen day is widened to whole local days and stored in UTC on the shared filter. In
 * screen-capture mode the labels are filled with sample dates instead.
 */
using System;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
	class DateSpanPresenter : PresenterWizard<ViewDateSpan>
	{
		/// <summary>
		/// The filter object comes from the store, so edits here change the filter that the results
		/// view uses.
		/// </summary>
		private readonly ProbeFilter filter = Database.Instance.Store.FilterGet(ProbeFilter.ViewResults);

		protected override bool VisibleNext
		{
			get { return false; }
		}

		protected override string StatusText
		{
			get { return Res.TitleResultDateSpan; }
		}

		public override string CaptureName
		{
			get { return "ViewResults_Filter_DateSpan"; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			if( AppConf.ScreenCapture )
				return;

			UpdateDateStart();
			UpdateDateEnd();
		}

		public void SetFromDate()
		{
			// DateTime.MinValue marks an unset start, so the keypad opens on today instead.
			// SetToDate treats DateTime.MaxValue the same way.
			var date = filter.DateStart.Equals(DateTime.MinValue)
						? DateTime.UtcNow
						: filter.DateStart;
			var v = new KeyboardHelper.Date(date.ToLocalTime());

			if( KeyboardHelper.TypeDate(ref v) )
			{
				// The start is local midnight, stored in UTC.
				var temp = new DateTime(v.Year, v.Month, v.Day, 0, 0, 0, DateTimeKind.Local);
				filter.DateStart = temp.ToUniversalTime();
				UpdateDateStart();
			}
		}

		public void SetToDate()
		{
			var date = filter.DateEnd.Equals(DateTime.MaxValue)
						? DateTime.UtcNow
						: filter.DateEnd;
			var v = new KeyboardHelper.Date(date.ToLocalTime());

			if( KeyboardHelper.TypeDate(ref v) )
			{
				// The end is 23:59:59 local time, so a span from one day to the same day covers
				// that whole day.
				var temp = new DateTime(v.Year, v.Month, v.Day, 23, 59, 59, DateTimeKind.Local);
				filter.DateEnd = temp.ToUniversalTime();
				UpdateDateEnd();
			}
		}

		private void UpdateDateStart()
		{
			view.FromDateText = Res.TextDateSpanStart + "\n" + DateTimeFormatter.ToDateText(filter.DateStart);
			view.FromDateValueText = DateTimeFormatter.ToDateText(filter.DateStart);
		}

		private void UpdateDateEnd()
		{
			view.ToDateText = Res.TextDateSpanEnd + "\n" + DateTimeFormatter.ToDateText(filter.DateEnd);
			view.ToDateValueText = DateTimeFormatter.ToDateText(filter.DateEnd);
		}

		public override void CaptureScreen(string prefix, int n1)
		{
			// Shows yesterday and today so captures do not depend on the stored filter.
			var date = DateTime.Now.AddDays(-1);
			view.FromDateText = Res.TextDateSpanStart + "\n" + DateTimeFormatter.ToDateText(date);
			view.FromDateValueText = DateTimeFormatter.ToDateText(date);

			date = DateTime.Now;
			view.ToDateText = Res.TextDateSpanEnd + "\n" + DateTimeFormatter.ToDateText(date);
			view.ToDateValueText = DateTimeFormatter.ToDateText(date);
			view.Refresh();

			ScreenCapture.Save(prefix, n1, CaptureName);
		}
	}
}
