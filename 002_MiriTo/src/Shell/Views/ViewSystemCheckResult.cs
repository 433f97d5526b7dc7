/*
 * Wizard page that shows a result message in a large label, with an optional details button below
 * it. The presenter fills both controls through write-only properties, and pressing the button
 * hands control back to the presenter's OnDetails.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
  [DesignTimeVisible(false)]
  class ViewSystemCheckResult : ViewWizard<MiriTo.Shell.Presenters.SystemCheckResultPresenter>
  {
    private IContainer components;
    private ObtenexLabel labResult;
    private ObtenexButton btnDetails;


    public ViewSystemCheckResult()
    {
      InitializeComponent();

      // Starts hidden so the page shows only the result until the presenter sets
      // ButtonDetailsVisible to true.
      btnDetails.Visible = false;

      // Bound to MouseDown, so the presenter reacts as soon as the button is pressed.
      btnDetails.MouseDown += (b, c) => presenter.OnDetails();
    }  // ViewSystemCheckResult


    public string ResultText
    {
      set
      {
        labResult.Text = value;
      }
    }  // ResultText


    public string ButtonDetailsText
    {
      set
      {
        btnDetails.Text = value;
      }
    }  // ButtonDetailsText


    public bool ButtonDetailsVisible
    {
      set
      {
        btnDetails.Visible = value;
      }
    }  // ButtonDetailsVisible


    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }  // Dispose


    private void InitializeComponent()
    {
      this.labResult = new ObtenexLabel();
      this.btnDetails = new ObtenexButton();
      this.SuspendLayout();
      //
      // labResult
      //
      this.labResult.Location = new Point(25, 70);
      this.labResult.Name = "labResult";
      this.labResult.Size = new Size(590, 200);
      this.labResult.Text = "labResult";
      //
      // btnDetails
      //
      this.btnDetails.Location = new Point(25, 330);
      this.btnDetails.Name = "btnDetails";
      this.btnDetails.Size = new Size(150, 50);
      this.btnDetails.TabIndex = 8;
      this.btnDetails.Text = "btnDetails";
      //
      // ViewSystemCheckResult
      //
      this.AutoScaleMode = AutoScaleMode.None;
      this.Controls.Add(this.btnDetails);
      this.Controls.Add(this.labResult);
      this.Name = "ViewSystemCheckResult";
      this.Controls.SetChildIndex(this.labResult, 0);
      this.Controls.SetChildIndex(this.btnDetails, 0);
      this.ResumeLayout(false);
    }  // InitializeComponent

  }  // ViewSystemCheckResult

}  // MiriTo.Shell.Views
