/*
 * Shows a peak concentration and a consumption factor on disabled buttons beside their labels,
 * plus View and Save rows whose presses call the inherited presenter's OnView and OnSave. The
 * presenter fills every text, and the enabled state of both action buttons, through write-only
 * properties.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
  [DesignTimeVisible(false)]
  internal class ViewHydrCalibrConsFactor : ViewWizard<HydrCalibrConsFactorPresenter>
  {
    private IContainer components;
    private ObtenexLabel labPeakConc;
    private ObtenexLabel labConsFactor;
    private ObtenexLabel labView;
    private ObtenexLabel labSave;
    private ObtenexButton btnView;
    private ObtenexButton btnSave;
    private ObtenexTypeButton btnPeakConc;
    private ObtenexTypeButton btnConsFactor;

    public ViewHydrCalibrConsFactor()
    {
      InitializeComponent();
      // These two are disabled right after layout, so they only display values, and their text is
      // set through PeakConcValue and ConsFactorValue.
      btnPeakConc.Enabled = false;
      btnConsFactor.Enabled = false;
      btnView.MouseDown += delegate
      {
        presenter.OnView();
      };
      btnSave.MouseDown += delegate
      {
        presenter.OnSave();
      };
    }

    public string PeakConcText { set { labPeakConc.Text = value; } }
    public string PeakConcValue { set { btnPeakConc.Text = value; } }
    public string ConsFactorText { set { labConsFactor.Text = value; } }
    public string ConsFactorValue { set { btnConsFactor.Text = value; } }
    public string ViewText { set { labView.Text = value; } }
    public string SaveText { set { labSave.Text = value; } }
    public string ButtonViewText { set { btnView.Text = value; } }
    public string ButtonSaveText { set { btnSave.Text = value; } }
    public bool ButtonViewEnabled { set { btnView.Enabled = value; } }
    public bool ButtonSaveEnabled { set { btnSave.Enabled = value; } }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Each value button sits 6 px below its label, since 60 + (48 - 36) / 2 = 66, which centres
    /// the 36-high button in the 48-high label row.
    /// </summary>
    private void InitializeComponent()
    {
      labPeakConc = new ObtenexLabel();
      labConsFactor = new ObtenexLabel();
      labView = new ObtenexLabel();
      labSave = new ObtenexLabel();
      btnView = new ObtenexButton();
      btnSave = new ObtenexButton();
      btnPeakConc = new ObtenexTypeButton();
      btnConsFactor = new ObtenexTypeButton();
      SuspendLayout();
      // 
      // labPeakConc
      // 
      labPeakConc.Location = new Point(25, 60);
      labPeakConc.Name = "labPeakConc";
      labPeakConc.Size = new Size(400, 48);
      labPeakConc.Text = "labPeakConc";
      // 
      // labConsFactor
      // 
      labConsFactor.Location = new Point(25, 130);
      labConsFactor.Name = "labConsFactor";
      labConsFactor.Size = new Size(400, 48);
      labConsFactor.Text = "labConsFactor";
      // 
      // labView
      // 
      labView.Location = new Point(25, 240);
      labView.Name = "labView";
      labView.Size = new Size(400, 50);
      labView.Text = "labView";
      // 
      // labSave
      // 
      labSave.Location = new Point(25, 310);
      labSave.Name = "labSave";
      labSave.Size = new Size(400, 50);
      labSave.Text = "labSave";
      // 
      // btnView
      // 
      btnView.Location = new Point(465, 240);
      btnView.Name = "btnView";
      btnView.Size = new Size(150, 50);
      btnView.TabIndex = 14;
      btnView.Text = "btnView";
      // 
      // btnSave
      // 
      btnSave.Location = new Point(465, 310);
      btnSave.Name = "btnSave";
      btnSave.Size = new Size(150, 50);
      btnSave.TabIndex = 15;
      btnSave.Text = "btnSave";
      // 
      // btnPeakConc
      // 
      btnPeakConc.Location = new Point(465, 66);
      btnPeakConc.Name = "btnPeakConc";
      btnPeakConc.Size = new Size(100, 36);
      btnPeakConc.TabIndex = 20;
      btnPeakConc.Text = "btnPeakConc";
      // 
      // btnConsFactor
      // 
      btnConsFactor.Location = new Point(465, 136);
      btnConsFactor.Name = "btnConsFactor";
      btnConsFactor.Size = new Size(100, 36);
      btnConsFactor.TabIndex = 21;
      btnConsFactor.Text = "btnConsFactor";
      // 
      // ViewHydrCalibrConsFactor
      // 
      AutoScaleMode = AutoScaleMode.None;
      Controls.Add(btnConsFactor);
      Controls.Add(btnPeakConc);
      Controls.Add(btnView);
      Controls.Add(btnSave);
      Controls.Add(labSave);
      Controls.Add(labConsFactor);
      Controls.Add(labPeakConc);
      Controls.Add(labView);
      Name = "ViewHydrCalibrConsFactor";
      Controls.SetChildIndex(labView, 0);
      Controls.SetChildIndex(labPeakConc, 0);
      Controls.SetChildIndex(labConsFactor, 0);
      Controls.SetChildIndex(labSave, 0);
      Controls.SetChildIndex(btnSave, 0);
      Controls.SetChildIndex(btnView, 0);
      Controls.SetChildIndex(btnPeakConc, 0);
      Controls.SetChildIndex(btnConsFactor, 0);
      ResumeLayout(false);
    }
  }
}
