/*
 * Base screen view, sized and coloured from ObtenexStyle, that paints a one-pixel frame and, while
 * ShowBars is true, two horizontal bars. It also carries a top-right status strip with fan, IR and
 * syringe icons plus a short text. The icon properties only toggle visibility, so UpdateIcons must
 * run afterwards to shift the icons and show or hide the text. The constructor starts with all
 * icons and the text hidden.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiriTo.UI
{
  [System.ComponentModel.DesignTimeVisible(false)]
  public class ObtenexView : MiriTo.UI.MVP.SmartPart
  {
    private System.ComponentModel.IContainer components = null;
    private ObtenexPictureBox icon1;
    private ObtenexPictureBox icon2;
    private ObtenexPictureBox icon3;
    private ObtenexLabel iconText;

    public bool ShowBars { get; set; }
    public bool ShowIrIcon { get { return icon2.Visible; } set { icon2.Visible = value;} }
    public bool ShowFanIcon { get { return icon1.Visible; } set { icon1.Visible = value;} }
    public bool ShowSyringeIcon { get { return icon3.Visible; } set { icon3.Visible = value;} }
    public string IconText { get { return iconText.Text; } set { iconText.Text = value;} }

    public ObtenexView()
    {
      InitializeComponent();

      this.SuspendLayout();
      this.AutoScaleMode = AutoScaleMode.None;
      this.Size = ObtenexStyle.Size;
      this.Font = ObtenexStyle.Font;
      this.BackColor = ObtenexStyle.BackColor;
      this.ForeColor = ObtenexStyle.ForeColor;
      ShowBars = true;
      iconText.Font = ObtenexStyle.MediumFont;
      // Clears the designer text so that UpdateIcons keeps the label hidden until a caller sets
      // some text.
      iconText.Text = String.Empty;
      this.ResumeLayout(false);
     
      icon1.Image = R.status_18x18_fan;
      icon2.Image = R.status_18x18_ir;
      icon3.Image = R.status_18x18_syringe;
      HideIcons();
      
      Paint+=ObtenexView_Paint;
    }

    void ObtenexView_Paint(object sender, PaintEventArgs e)
    {
      // Width-1 and Height-1 keep the right and bottom edges inside the control. At 640 by 480 the
      // frame ends at 639,479 and the lower bar lies at y=399.
      var w = Width-1;
      var h = Height-1;
      var p = ObtenexStyle.Pen(ObtenexStyle.ForeColor);
      e.Graphics.DrawRectangle(p, 0, 0, w, h);
      if (ShowBars)
      {
        // The bottom bar sits 80 pixels above the bottom edge and the top bar at y=35;
        // ObtenexViewModal uses the same positions.
        var down = h-80;
        e.Graphics.DrawLine(p, 0, 35, w, 35);
        e.Graphics.DrawLine(p, 0, down, w, down);
      }
    }

    /// <summary>
    /// The frame and bars depend on the size, so the whole view is repainted after a resize.
    /// </summary>
    protected override void OnResize(System.EventArgs e)
    {
      base.OnResize(e);
      Invalidate();
    }

    public static bool IsDesignTime
    {
      get
      {
        var assembly = typeof(int).Assembly;
        // Returns true when the loaded core library is signed with the suffix tested here.
        // The desktop framework that this program now runs on has that key too, so a designer is
        // also asked for.
        if (assembly != null && assembly.FullName.ToUpper().EndsWith("B77A5C561934E089")
            && System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
          return true;
        return false;
      }
    }

    public void UpdateIcons()
    {
      // While the syringe icon at 565 is shown, fan and IR stay at 515 and 540. Without it, both
      // move 75 pixels right, to 590 and 615.
      icon1.Left = icon3.Visible ? 515 : 590;
      icon2.Left = icon3.Visible ? 540 : 615;
      iconText.Visible = !String.IsNullOrEmpty(iconText.Text);
    }

    public void HideIcons()
    {
      icon2.Visible = icon1.Visible = icon3.Visible = iconText.Visible = false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.icon1 = new ObtenexPictureBox();
      this.icon2 = new ObtenexPictureBox();
      this.icon3 = new ObtenexPictureBox();
      this.iconText = new ObtenexLabel();
      this.SuspendLayout();
      // 
      // icon1
      // 
      this.icon1.Location = new System.Drawing.Point(515, 10);
      this.icon1.Name = "icon1";
      this.icon1.Size = new System.Drawing.Size(18, 18);
      this.icon1.TabIndex = 0;
      // 
      // icon2
      // 
      this.icon2.Location = new System.Drawing.Point(540, 10);
      this.icon2.Name = "icon2";
      this.icon2.Size = new System.Drawing.Size(18, 18);
      this.icon2.TabIndex = 1;
      // 
      // icon3
      // 
      this.icon3.Location = new System.Drawing.Point(565, 10);
      this.icon3.Name = "icon3";
      this.icon3.Size = new System.Drawing.Size(18, 18);
      this.icon3.TabIndex = 2;
      // 
      // iconText
      // 
      this.iconText.Location = new System.Drawing.Point(590, 11);
      this.iconText.Name = "iconText";
      this.iconText.Size = new System.Drawing.Size(45, 17);
      this.iconText.Text = "iconText";
      // 
      // ObtenexView
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.iconText);
      this.Controls.Add(this.icon3);
      this.Controls.Add(this.icon2);
      this.Controls.Add(this.icon1);
      this.Name = "ObtenexView";
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);
    }
  }
}
