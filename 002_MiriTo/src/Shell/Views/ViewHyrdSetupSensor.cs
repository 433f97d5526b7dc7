/*
 * Lays out nine buttons in a three-by-three grid and routes each press to its own presenter
 * method, with one handler per button. The handlers are wired on MouseDown, so they fire on press
 * rather than on release. Each button is also exposed as a property, so code holding the view can
 * set its text or state directly.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
  [DesignTimeVisible(false)]
  internal class ViewHyrdSetupSensor : ViewWizard<HyrdSetupSensorPresenter>
  {
    private IContainer components;
    private ObtenexButton btnCalibrSGCFfactory;
    private ObtenexButton btnCalibrConsFactory;
    private ObtenexButton btnReset;
    private ObtenexButton btnGas;
    private ObtenexButton btnConsFactory;
    private ObtenexButton btnSGCFfactory;
    private ObtenexButton btnSensActive;
    private ObtenexButton btnConsActive;
    private ObtenexButton btnSGCFactive;

    public ViewHyrdSetupSensor()
    {
      InitializeComponent();
      btnCalibrSGCFfactory.MouseDown += delegate
      {
        presenter.OnCalibrSGCFfactory();
      };
      btnSGCFfactory.MouseDown += delegate
      {
        presenter.OnSGCFfactory();
      };
      btnSGCFactive.MouseDown += delegate
      {
        presenter.OnSGCFactive();
      };
      btnCalibrConsFactory.MouseDown += delegate
      {
        presenter.OnCalibrConsFactory();
      };
      btnConsFactory.MouseDown += delegate
      {
        presenter.OnConsFactory();
      };
      btnConsActive.MouseDown += delegate
      {
        presenter.OnConsActive();
      };
      btnReset.MouseDown += delegate
      {
        presenter.OnReset();
      };
      btnGas.MouseDown += delegate
      {
        presenter.OnGas();
      };
      btnSensActive.MouseDown += delegate
      {
        presenter.OnSensActive();
      };
    }

    public ObtenexButton ButtonCalibrSGCFfactory { get { return btnCalibrSGCFfactory; } }
    public ObtenexButton ButtonSGCFfactory { get { return btnSGCFfactory; } }
    public ObtenexButton ButtonSGCFactive { get { return btnSGCFactive; } }
    public ObtenexButton ButtonCalibrConsFactory { get { return btnCalibrConsFactory; } }
    public ObtenexButton ButtonConsFactory { get { return btnConsFactory; } }
    public ObtenexButton ButtonConsActive { get { return btnConsActive; } }
    public ObtenexButton ButtonReset { get { return btnReset; } }
    public ObtenexButton ButtonGas { get { return btnGas; } }
    public ObtenexButton ButtonSensActive { get { return btnSensActive; } }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Columns sit at x 25, 230 and 435, so the 180-wide buttons leave 25 px gaps (25 + 180 + 25 =
    /// 230), and rows sit at y 68, 205 and 300. Tab indexes 6 to 14 run left to right across each
    /// row, top row first. Each SetChildIndex call moves its control to index 0, so the last one,
    /// btnSensActive, ends up in front.
    /// </summary>
    private void InitializeComponent()
    {
      btnCalibrSGCFfactory = new ObtenexButton();
      btnCalibrConsFactory = new ObtenexButton();
      btnReset = new ObtenexButton();
      btnGas = new ObtenexButton();
      btnConsFactory = new ObtenexButton();
      btnSGCFfactory = new ObtenexButton();
      btnSensActive = new ObtenexButton();
      btnConsActive = new ObtenexButton();
      btnSGCFactive = new ObtenexButton();
      SuspendLayout();
      // 
      // btnCalibrSGCFfactory
      // 
      btnCalibrSGCFfactory.Location = new Point(25, 68);
      btnCalibrSGCFfactory.Name = "btnCalibrSGCFfactory";
      btnCalibrSGCFfactory.Size = new Size(180, 70);
      btnCalibrSGCFfactory.TabIndex = 6;
      btnCalibrSGCFfactory.Text = "btnCalibrSGCFfactory";
      // 
      // btnCalibrConsFactory
      // 
      btnCalibrConsFactory.Location = new Point(230, 68);
      btnCalibrConsFactory.Name = "btnCalibrConsFactory";
      btnCalibrConsFactory.Size = new Size(180, 70);
      btnCalibrConsFactory.TabIndex = 7;
      btnCalibrConsFactory.Text = "btnCalibrConsFactory";
      // 
      // btnReset
      // 
      btnReset.Location = new Point(435, 68);
      btnReset.Name = "btnReset";
      btnReset.Size = new Size(180, 70);
      btnReset.TabIndex = 8;
      btnReset.Text = "btnReset";
      // 
      // btnGas
      // 
      btnGas.Location = new Point(435, 205);
      btnGas.Name = "btnGas";
      btnGas.Size = new Size(180, 70);
      btnGas.TabIndex = 11;
      btnGas.Text = "btnGas";
      // 
      // btnConsFactory
      // 
      btnConsFactory.Location = new Point(230, 205);
      btnConsFactory.Name = "btnConsFactory";
      btnConsFactory.Size = new Size(180, 70);
      btnConsFactory.TabIndex = 10;
      btnConsFactory.Text = "btnConsFactory";
      // 
      // btnSGCFfactory
      // 
      btnSGCFfactory.Location = new Point(25, 205);
      btnSGCFfactory.Name = "btnSGCFfactory";
      btnSGCFfactory.Size = new Size(180, 70);
      btnSGCFfactory.TabIndex = 9;
      btnSGCFfactory.Text = "btnSGCFfactory";
      // 
      // btnSensActive
      // 
      btnSensActive.Location = new Point(435, 300);
      btnSensActive.Name = "btnSensActive";
      btnSensActive.Size = new Size(180, 70);
      btnSensActive.TabIndex = 14;
      btnSensActive.Text = "btnSensActive";
      // 
      // btnConsActive
      // 
      btnConsActive.Location = new Point(230, 300);
      btnConsActive.Name = "btnConsActive";
      btnConsActive.Size = new Size(180, 70);
      btnConsActive.TabIndex = 13;
      btnConsActive.Text = "btnConsActive";
      // 
      // btnSGCFactive
      // 
      btnSGCFactive.Location = new Point(25, 300);
      btnSGCFactive.Name = "btnSGCFactive";
      btnSGCFactive.Size = new Size(180, 70);
      btnSGCFactive.TabIndex = 12;
      btnSGCFactive.Text = "btnSGCFactive";
      // 
      // ViewHyrdSetupSensor
      // 
      AutoScaleDimensions = new SizeF(96F, 96F);
      AutoScaleMode = AutoScaleMode.Dpi;
      Controls.Add(btnSensActive);
      Controls.Add(btnConsActive);
      Controls.Add(btnSGCFactive);
      Controls.Add(btnGas);
      Controls.Add(btnConsFactory);
      Controls.Add(btnSGCFfactory);
      Controls.Add(btnReset);
      Controls.Add(btnCalibrConsFactory);
      Controls.Add(btnCalibrSGCFfactory);
      Name = "ViewHyrdSetupSensor";
      Controls.SetChildIndex(btnCalibrSGCFfactory, 0);
      Controls.SetChildIndex(btnCalibrConsFactory, 0);
      Controls.SetChildIndex(btnReset, 0);
      Controls.SetChildIndex(btnSGCFfactory, 0);
      Controls.SetChildIndex(btnConsFactory, 0);
      Controls.SetChildIndex(btnGas, 0);
      Controls.SetChildIndex(btnSGCFactive, 0);
      Controls.SetChildIndex(btnConsActive, 0);
      Controls.SetChildIndex(btnSensActive, 0);
      ResumeLayout(false);
    }
  }
}
