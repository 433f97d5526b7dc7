/*
 * Offers three stacked buttons whose presses go to the presenter's OnSensor, OnUser and OnStart3.
 * The buttons themselves are exposed, so callers can change their text or state.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
  [DesignTimeVisible(false)]
  internal class ViewHydrSetup : ViewWizard<HyrdSetupPresenter>
  {
    private IContainer components;
    private ObtenexButton btnSensor;
    private ObtenexButton btnUser;
    private ObtenexButton btnStart3;

    public ViewHydrSetup()
    {
      InitializeComponent();
      btnUser.MouseDown += delegate
      {
        presenter.OnUser();
      };
      btnSensor.MouseDown += delegate
      {
        presenter.OnSensor();
      };
      btnStart3.MouseDown += delegate
      {
        presenter.OnStart3();
      };
    }

    public ObtenexButton ButtonUser { get { return btnUser; } }
    public ObtenexButton ButtonSensor { get { return btnSensor; } }
    public ObtenexButton ButtonStart3 { get { return btnStart3; } }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Dpi scaling from a 96 base enlarges this fixed layout with the screen, so at 144 DPI each
    /// 400x80 button becomes 600x120.
    /// </summary>
    private void InitializeComponent()
    {
      btnSensor = new ObtenexButton();
      btnUser = new ObtenexButton();
      btnStart3 = new ObtenexButton();
      SuspendLayout();
      // 
      // btnSensor
      // 
      btnSensor.Location = new Point(120, 80);
      btnSensor.Name = "btnSensor";
      btnSensor.Size = new Size(400, 80);
      btnSensor.TabIndex = 6;
      btnSensor.Text = "btnSensor";
      // 
      // btnUser
      // 
      btnUser.Location = new Point(120, 180);
      btnUser.Name = "btnUser";
      btnUser.Size = new Size(400, 80);
      btnUser.TabIndex = 7;
      btnUser.Text = "btnUser";
      // 
      // btnStart3
      // 
      btnStart3.Location = new Point(120, 280);
      btnStart3.Name = "btnStart3";
      btnStart3.Size = new Size(400, 80);
      btnStart3.TabIndex = 8;
      btnStart3.Text = "btnStart3";
      // 
      // ViewHydrSetup
      // 
      AutoScaleDimensions = new SizeF(96F, 96F);
      AutoScaleMode = AutoScaleMode.Dpi;
      Controls.Add(btnStart3);
      Controls.Add(btnSensor);
      Controls.Add(btnUser);
      Name = "ViewHydrSetup";
      Controls.SetChildIndex(btnUser, 0);
      Controls.SetChildIndex(btnSensor, 0);
      Controls.SetChildIndex(btnStart3, 0);
      ResumeLayout(false);
    }
  }
}
