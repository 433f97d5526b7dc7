namespace MiriTo.UI
{
  partial class ObtenexViewModal
  {
    private System.ComponentModel.IContainer components = null;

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
      this.SuspendLayout();
      // 
      // ObtenexViewModal
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Name = "ObtenexViewModal";
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);
    }
  }
}
