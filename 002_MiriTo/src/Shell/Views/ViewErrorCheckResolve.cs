/*
 * Presents two headerless two-column lists, each under its own response label, and lets the
 * presenter fill both lists and set both labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MiriTo.Shell.Views
{
	[DesignTimeVisible(false)]
	internal partial class ViewErrorCheckResolve : ViewWizard<Presenters.ErrorCheckResolvePresenter>
	{
		public ViewErrorCheckResolve()
		{
			InitializeComponent();
			// BeginUpdate and EndUpdate hold back repainting while the columns are set up. The
			// first column is 60 pixels wide, and a width of -2 asks WinForms to size the last
			// column to the remaining width.
			listViewFirst.BeginUpdate();
			listViewFirst.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			listViewFirst.Columns.Add(String.Empty, 60, System.Windows.Forms.HorizontalAlignment.Left);
			listViewFirst.Columns.Add(String.Empty, -2, System.Windows.Forms.HorizontalAlignment.Left);
			listViewFirst.EndUpdate();
			listViewSecond.BeginUpdate();
			listViewSecond.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			listViewSecond.Columns.Add(String.Empty, 60, System.Windows.Forms.HorizontalAlignment.Left);
			listViewSecond.Columns.Add(String.Empty, -2, System.Windows.Forms.HorizontalAlignment.Left);
			listViewSecond.EndUpdate();
		}

		#region Properties
		public string FirstResponseText
		{
			set { labFirstResponse.Text = value; }
		}

		public string SecondResponseText
		{
			set { labSecondResponse.Text = value; }
		}
		#endregion

		#region Methods
		public void FillList(IEnumerable<string[]> first, IEnumerable<string[]> second)
		{
			listViewFirst.Fill(first);
			listViewSecond.Fill(second);
			// Autosizing runs after Fill, so it works on the rows just added.
			listViewFirst.AutoSizeAllColumns();
			listViewSecond.AutoSizeAllColumns();
		}
		#endregion
	}
}
