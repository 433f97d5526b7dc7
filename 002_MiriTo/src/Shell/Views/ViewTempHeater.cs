/*
 * Wizard page that lays out eleven settings in two columns, each as a caption label paired with a
 * value button, plus a Default button. The presenter pushes every caption through the matching
 * …Text property and every current value through the matching …Value property. All of these
 * properties are write-only, so the view holds no settings state of its own. Pressing a value
 * button or the Default button calls the matching presenter handler; the view itself never
 * interprets a value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
  [DesignTimeVisible(false)]
  class ViewTempHeater : ViewWizard<MiriTo.Shell.Presenters.TempHeaterPresenter>
  {
    private IContainer components;
    private ObtenexLabel labBoardFanMax;
    private ObtenexTypeButton tbBoardFanMax;
    private ObtenexLabel labBoardFanMin;
    private ObtenexTypeButton tbBoardFanMin;
    private ObtenexLabel labCellFanMax;
    private ObtenexTypeButton tbCellFanMax;
    private ObtenexLabel labCellFanMin;
    private ObtenexTypeButton tbCellFanMin;
    private ObtenexLabel labCellDelta;
    private ObtenexTypeButton tbCellDelta;
    private ObtenexLabel labSlopeDelta;
    private ObtenexTypeButton tbSlopeDelta;
    private ObtenexLabel labSlopeInit;
    private ObtenexTypeButton tbSlopeInit;
    private ObtenexLabel labCellStartIrHeat;
    private ObtenexTypeButton tbCellStartIrHeat;
    private ObtenexButton btnDefault;
    private ObtenexLabel labOilTooHot;
    private ObtenexTypeButton tbOilTooHot;
    private ObtenexLabel labCellStopIrHeat;
    private ObtenexTypeButton tbCellStopIrHeat;
    private ObtenexLabel labSlopeThreshold;
    private ObtenexTypeButton tbSlopeThreshold;


    public ViewTempHeater()
    {
      InitializeComponent();

      // Each value button is bound on MouseDown to its own handler, so a press reaches the
      // presenter at once. Handlers take no arguments, so the presenter knows which setting was
      // chosen only by which method is called.
      tbOilTooHot.MouseDown += (b, c) => presenter.OnOilTooHot();
      tbBoardFanMax.MouseDown += (b, c) => presenter.OnBoardFanMax();
      tbBoardFanMin.MouseDown += (b, c) => presenter.OnBoardFanMin();
      tbCellFanMax.MouseDown += (b, c) => presenter.OnCellFanMax();
      tbCellFanMin.MouseDown += (b, c) => presenter.OnCellFanMin();
      tbCellStopIrHeat.MouseDown += (b, c) => presenter.OnCellStopIrHeat();
      tbCellStartIrHeat.MouseDown += (b, c) => presenter.OnCellStartIrHeat();
      tbSlopeInit.MouseDown += (b, c) => presenter.OnSlopeInit();
      tbSlopeDelta.MouseDown += (b, c) => presenter.OnSlopeDelta();
      tbCellDelta.MouseDown += (b, c) => presenter.OnCellDelta();
      // This binding calls SlopeThreshold, the one handler here without the On prefix; renaming
      // either side must keep the two in step.
      tbSlopeThreshold.MouseDown += (b, c) => presenter.SlopeThreshold();
      // The Default button goes through the same press-to-presenter path as the value buttons; its
      // caption comes from DefaultText.
      btnDefault.MouseDown += (b, c) => presenter.OnDefault();
    }  // ViewTempHeater


    public string OilTooHotText
    {
      set
      {
        labOilTooHot.Text = value;
      }
    }  // OilTooHotText


    public string OilTooHotValue
    {
      set
      {
        tbOilTooHot.Text = value;
      }
    }  // OilTooHotValue


    /// <summary>
    /// The four Bitsy… properties write to the labBoardFan… and tbBoardFan… controls, so a search
    /// by control name will not find them.
    /// </summary>
    public string BitsyFanMaxText
    {
      set
      {
        labBoardFanMax.Text = value;
      }
    }  // BitsyFanMaxText


    public string BitsyFanMaxValue
    {
      set
      {
        tbBoardFanMax.Text = value;
      }
    }  // BitsyFanMaxValue


    public string BitsyFanMinText
    {
      set
      {
        labBoardFanMin.Text = value;
      }
    }  // BitsyFanMinText


    public string BitsyFanMinValue
    {
      set
      {
        tbBoardFanMin.Text = value;
      }
    }  // BitsyFanMinValue


    public string CellFanMaxText
    {
      set
      {
        labCellFanMax.Text = value;
      }
    }  // CellFanMaxText


    public string CellFanMaxValue
    {
      set
      {
        tbCellFanMax.Text = value;
      }
    }  // CellFanMaxValue


    public string CellFanMinText
    {
      set
      {
        labCellFanMin.Text = value;
      }
    }  // CellFanMinText


    public string CellFanMinValue
    {
      set
      {
        tbCellFanMin.Text = value;
      }
    }  // CellFanMinValue


    public string CellStopIrHeatText
    {
      set
      {
        labCellStopIrHeat.Text = value;
      }
    }  // CellStopIrHeatText


    public string CellStopIrHeatValue
    {
      set
      {
        tbCellStopIrHeat.Text = value;
      }
    }  // CellStopIrHeatValue


    public string CellStartIrHeatText
    {
      set
      {
        labCellStartIrHeat.Text = value;
      }
    }  // CellStartIrHeatText


    public string CellStartIrHeatValue
    {
      set
      {
        tbCellStartIrHeat.Text = value;
      }
    }  // CellStartIrHeatValue


    public string SlopeInitText
    {
      set
      {
        labSlopeInit.Text = value;
      }
    }  // SlopeInitText


    public string SlopeInitValue
    {
      set
      {
        tbSlopeInit.Text = value;
      }
    }  // SlopeInitValue


    public string SlopeDeltaText
    {
      set
      {
        labSlopeDelta.Text = value;
      }
    }  // SlopeDeltaText


    public string SlopeDeltaValue
    {
      set
      {
        tbSlopeDelta.Text = value;
      }
    }  // SlopeDeltaValue


    public string CellDeltaText
    {
      set
      {
        labCellDelta.Text = value;
      }
    }  // CellDeltaText


    public string CellDeltaValue
    {
      set
      {
        tbCellDelta.Text = value;
      }
    }  // CellDeltaValue


    public string SlopeThresholdText
    {
      set
      {
        labSlopeThreshold.Text = value;
      }
    }  // SlopeThresholdText


    public string SlopeThresholdValue
    {
      set
      {
        tbSlopeThreshold.Text = value;
      }
    }  // SlopeThresholdValue

    public string DefaultText
    {
      set
      {
        btnDefault.Text = value;
      }
    }  // DefaultText


    /// <summary>
    /// Disposes the components container only on explicit disposal and only when it exists, then
    /// lets the base class release the page itself.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }  // Dispose


    /// <summary>
    /// Left-column labels sit at x 25 with their buttons at x 205, and right-column labels sit at x
    /// 345 with their buttons at x 530. Rows are 56 px apart, from y 55 down to y 279. Each 22 px
    /// label is placed 11 px below its 45 px button so the two share a midline: for example, 111 +
    /// (45 − 22) / 2 ≈ 122.
    /// </summary>
    private void InitializeComponent()
    {
      this.labBoardFanMax = new ObtenexLabel();
      this.tbBoardFanMax = new ObtenexTypeButton();
      this.labBoardFanMin = new ObtenexLabel();
      this.tbBoardFanMin = new ObtenexTypeButton();
      this.labCellFanMax = new ObtenexLabel();
      this.tbCellFanMax = new ObtenexTypeButton();
      this.labCellFanMin = new ObtenexLabel();
      this.tbCellFanMin = new ObtenexTypeButton();
      this.labCellDelta = new ObtenexLabel();
      this.tbCellDelta = new ObtenexTypeButton();
      this.labSlopeDelta = new ObtenexLabel();
      this.tbSlopeDelta = new ObtenexTypeButton();
      this.labSlopeInit = new ObtenexLabel();
      this.tbSlopeInit = new ObtenexTypeButton();
      this.labCellStartIrHeat = new ObtenexLabel();
      this.tbCellStartIrHeat = new ObtenexTypeButton();
      this.btnDefault = new ObtenexButton();
      this.labOilTooHot = new ObtenexLabel();
      this.tbOilTooHot = new ObtenexTypeButton();
      this.labCellStopIrHeat = new ObtenexLabel();
      this.tbCellStopIrHeat = new ObtenexTypeButton();
      this.labSlopeThreshold = new ObtenexLabel();
      this.tbSlopeThreshold = new ObtenexTypeButton();
      this.SuspendLayout();
      //
      // labBoardFanMax
      //
      this.labBoardFanMax.Location = new Point(25, 122);
      this.labBoardFanMax.Name = "labBoardFanMax";
      this.labBoardFanMax.Size = new Size(170, 22);
      this.labBoardFanMax.Text = "labBoardFanMax";
      //
      // tbBoardFanMax
      //
      this.tbBoardFanMax.Location = new Point(205, 111);
      this.tbBoardFanMax.Name = "tbBoardFanMax";
      this.tbBoardFanMax.Size = new Size(80, 45);
      this.tbBoardFanMax.TabIndex = 7;
      this.tbBoardFanMax.Text = "tbBoardFanMax";
      //
      // labBoardFanMin
      //
      this.labBoardFanMin.Location = new Point(25, 178);
      this.labBoardFanMin.Name = "labBoardFanMin";
      this.labBoardFanMin.Size = new Size(170, 22);
      this.labBoardFanMin.Text = "labBoardFanMin";
      //
      // tbBoardFanMin
      //
      this.tbBoardFanMin.Location = new Point(205, 167);
      this.tbBoardFanMin.Name = "tbBoardFanMin";
      this.tbBoardFanMin.Size = new Size(80, 45);
      this.tbBoardFanMin.TabIndex = 9;
      this.tbBoardFanMin.Text = "tbBoardFanMin";
      //
      // labCellFanMax
      //
      this.labCellFanMax.Location = new Point(25, 234);
      this.labCellFanMax.Name = "labCellFanMax";
      this.labCellFanMax.Size = new Size(170, 22);
      this.labCellFanMax.Text = "labCellFanMax";
      //
      // tbCellFanMax
      //
      this.tbCellFanMax.Location = new Point(205, 223);
      this.tbCellFanMax.Name = "tbCellFanMax";
      this.tbCellFanMax.Size = new Size(80, 45);
      this.tbCellFanMax.TabIndex = 12;
      this.tbCellFanMax.Text = "tbCellFanMax";
      //
      // labCellFanMin
      //
      this.labCellFanMin.Location = new Point(25, 290);
      this.labCellFanMin.Name = "labCellFanMin";
      this.labCellFanMin.Size = new Size(170, 22);
      this.labCellFanMin.Text = "labCellFanMin";
      //
      // tbCellFanMin
      //
      this.tbCellFanMin.Location = new Point(205, 279);
      this.tbCellFanMin.Name = "tbCellFanMin";
      this.tbCellFanMin.Size = new Size(80, 45);
      this.tbCellFanMin.TabIndex = 15;
      this.tbCellFanMin.Text = "tbCellFanMin";
      //
      // labCellDelta
      //
      this.labCellDelta.Location = new Point(345, 290);
      this.labCellDelta.Name = "labCellDelta";
      this.labCellDelta.Size = new Size(170, 22);
      this.labCellDelta.Text = "labCellDelta";
      //
      // tbCellDelta
      //
      this.tbCellDelta.Location = new Point(530, 279);
      this.tbCellDelta.Name = "tbCellDelta";
      this.tbCellDelta.Size = new Size(80, 45);
      this.tbCellDelta.TabIndex = 24;
      this.tbCellDelta.Text = "tbCellDelta";
      //
      // labSlopeDelta
      //
      this.labSlopeDelta.Location = new Point(345, 234);
      this.labSlopeDelta.Name = "labSlopeDelta";
      this.labSlopeDelta.Size = new Size(170, 22);
      this.labSlopeDelta.Text = "labSlopeDelta";
      //
      // tbSlopeDelta
      //
      this.tbSlopeDelta.Location = new Point(530, 223);
      this.tbSlopeDelta.Name = "tbSlopeDelta";
      this.tbSlopeDelta.Size = new Size(80, 45);
      this.tbSlopeDelta.TabIndex = 23;
      this.tbSlopeDelta.Text = "tbSlopeDelta";
      //
      // labSlopeInit
      //
      this.labSlopeInit.Location = new Point(345, 178);
      this.labSlopeInit.Name = "labSlopeInit";
      this.labSlopeInit.Size = new Size(170, 22);
      this.labSlopeInit.Text = "labSlopeInit";
      //
      // tbSlopeInit
      //
      this.tbSlopeInit.Location = new Point(530, 167);
      this.tbSlopeInit.Name = "tbSlopeInit";
      this.tbSlopeInit.Size = new Size(80, 45);
      this.tbSlopeInit.TabIndex = 22;
      this.tbSlopeInit.Text = "tbSlopeInit";
      //
      // labCellStartIrHeat
      //
      this.labCellStartIrHeat.Location = new Point(345, 122);
      this.labCellStartIrHeat.Name = "labCellStartIrHeat";
      this.labCellStartIrHeat.Size = new Size(170, 22);
      this.labCellStartIrHeat.Text = "labCellStartIrHeat";
      //
      // tbCellStartIrHeat
      //
      this.tbCellStartIrHeat.Location = new Point(530, 111);
      this.tbCellStartIrHeat.Name = "tbCellStartIrHeat";
      this.tbCellStartIrHeat.Size = new Size(80, 45);
      this.tbCellStartIrHeat.TabIndex = 21;
      this.tbCellStartIrHeat.Text = "tbCellStartIrHeat";
      //
      // btnDefault
      //
      this.btnDefault.Location = new Point(395, 340);
      this.btnDefault.Name = "btnDefault";
      this.btnDefault.Size = new Size(220, 50);
      this.btnDefault.TabIndex = 38;
      this.btnDefault.Text = "btnDefault";
      //
      // labOilTooHot
      //
      this.labOilTooHot.Location = new Point(25, 66);
      this.labOilTooHot.Name = "labOilTooHot";
      this.labOilTooHot.Size = new Size(170, 22);
      this.labOilTooHot.Text = "labOilTooHot";
      //
      // tbOilTooHot
      //
      this.tbOilTooHot.Location = new Point(205, 55);
      this.tbOilTooHot.Name = "tbOilTooHot";
      this.tbOilTooHot.Size = new Size(80, 45);
      this.tbOilTooHot.TabIndex = 48;
      this.tbOilTooHot.Text = "tbOilTooHot";
      //
      // labCellStopIrHeat
      //
      this.labCellStopIrHeat.Location = new Point(345, 66);
      this.labCellStopIrHeat.Name = "labCellStopIrHeat";
      this.labCellStopIrHeat.Size = new Size(170, 22);
      this.labCellStopIrHeat.Text = "labCellStopIrHeat";
      //
      // tbCellStopIrHeat
      //
      this.tbCellStopIrHeat.Location = new Point(530, 55);
      this.tbCellStopIrHeat.Name = "tbCellStopIrHeat";
      this.tbCellStopIrHeat.Size = new Size(80, 45);
      this.tbCellStopIrHeat.TabIndex = 51;
      this.tbCellStopIrHeat.Text = "tbCellStopIrHeat";
      //
      // labSlopeThreshold
      //
      this.labSlopeThreshold.Location = new Point(25, 346);
      this.labSlopeThreshold.Name = "labSlopeThreshold";
      this.labSlopeThreshold.Size = new Size(170, 22);
      this.labSlopeThreshold.Text = "labSlopeThreshold";
      //
      // tbSlopeThreshold
      //
      this.tbSlopeThreshold.Location = new Point(205, 335);
      this.tbSlopeThreshold.Name = "tbSlopeThreshold";
      this.tbSlopeThreshold.Size = new Size(80, 45);
      this.tbSlopeThreshold.TabIndex = 62;
      this.tbSlopeThreshold.Text = "tbSlopeThreshold";
      //
      // ViewTempHeater
      //
      this.AutoScaleMode = AutoScaleMode.None;
      this.Controls.Add(this.labSlopeThreshold);
      this.Controls.Add(this.tbSlopeThreshold);
      this.Controls.Add(this.labCellStopIrHeat);
      this.Controls.Add(this.tbCellStopIrHeat);
      this.Controls.Add(this.labOilTooHot);
      this.Controls.Add(this.tbOilTooHot);
      this.Controls.Add(this.btnDefault);
      this.Controls.Add(this.labCellDelta);
      this.Controls.Add(this.tbCellDelta);
      this.Controls.Add(this.labSlopeDelta);
      this.Controls.Add(this.tbSlopeDelta);
      this.Controls.Add(this.labSlopeInit);
      this.Controls.Add(this.tbSlopeInit);
      this.Controls.Add(this.labCellStartIrHeat);
      this.Controls.Add(this.tbCellStartIrHeat);
      this.Controls.Add(this.labCellFanMin);
      this.Controls.Add(this.tbCellFanMin);
      this.Controls.Add(this.labCellFanMax);
      this.Controls.Add(this.tbCellFanMax);
      this.Controls.Add(this.labBoardFanMin);
      this.Controls.Add(this.tbBoardFanMin);
      this.Controls.Add(this.labBoardFanMax);
      this.Controls.Add(this.tbBoardFanMax);
      this.Name = "ViewTempHeater";
      this.ShowFanIcon = true;
      this.ShowIrIcon = true;
      this.ShowSyringeIcon = true;
      this.ResumeLayout(false);
    }  // InitializeComponent
  }  // ViewTempHeater

}  // MiriTo.Shell.Views
