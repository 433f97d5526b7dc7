/*
 * Sets up a three-column list with non-clickable headers and lets the presenter replace its
 * contents through FillList.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
  [DesignTimeVisible(false)]
  internal class ViewHydrCalibrResults : ViewWizard<HydrCalibrResultsPresenter>
  {
    private IContainer components;
    private ObtenexListView listView;

    public ViewHydrCalibrResults()
    {
      InitializeComponent();
      listView.BeginUpdate();
      listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      listView.Columns.Add("Sample number", 180, HorizontalAlignment.Left);
      listView.Columns.Add("Peak H2 (ppm)", 140, HorizontalAlignment.Left);
      // A width of -2 sizes this last column to fill the remaining space: the list is 590 wide,
      // and the first two columns take 180 and 140, so this column gets about 270.
      listView.Columns.Add("Consumption factor", -2, HorizontalAlignment.Left);
      listView.EndUpdate();
    }

    /// <summary>
    /// Passes data to listView.Fill unchanged, with no checks here.
    /// </summary>
    public void FillList(IEnumerable<string[]> data)
    {
      listView.Fill(data);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      listView = new ObtenexListView();
      SuspendLayout();
      // 
      // listView
      // 
      listView.Location = new Point(25, 55);
      listView.Name = "listView";
      listView.Size = new Size(590, 300);
      listView.TabIndex = 6;
      // 
      // ViewHydrCalibrResults
      // 
      AutoScaleMode = AutoScaleMode.None;
      Controls.Add(listView);
      Name = "ViewHydrCalibrResults";
      Controls.SetChildIndex(listView, 0);
      ResumeLayout(false);
    }
  }
}
