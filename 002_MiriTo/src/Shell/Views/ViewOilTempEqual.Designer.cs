namespace MiriTo.Shell.Views
{
  partial class ViewOilTempEqual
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
      this.instr = new MiriTo.UI.ObtenexInstruction();
      this.progress = new MiriTo.UI.ObtenexProgressBar();
      this.current = new MiriTo.UI.ObtenexInstruction();
      this.SuspendLayout();
      // 
      // instr
      // 
      this.instr.Location = new System.Drawing.Point(25, 65);
      this.instr.Name = "instr";
      this.instr.Size = new System.Drawing.Size(590, 180);
      this.instr.TabIndex = 6;
      // 
      // progress
      // 
      this.progress.Location = new System.Drawing.Point(25, 320);
      this.progress.Maximum = 0;
      this.progress.Name = "progress";
      this.progress.Size = new System.Drawing.Size(590, 65);
      this.progress.TabIndex = 7;
      this.progress.Value = 0;
      // 
      // current
      // 
      this.current.Location = new System.Drawing.Point(25, 250);
      this.current.Name = "current";
      this.current.Size = new System.Drawing.Size(590, 60);
      this.current.TabIndex = 8;
      // 
      // ViewOilTempEqual
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.instr);
      this.Controls.Add(this.progress);
      this.Controls.Add(this.current);
      this.Name = "OilTempEqual";
      this.ShowFanIcon = true;
      this.ShowIrIcon = true;
      this.ShowSyringeIcon = true;
      this.Controls.SetChildIndex(this.current, 0);
      this.Controls.SetChildIndex(this.progress, 0);
      this.Controls.SetChildIndex(this.instr, 0);
      this.ResumeLayout(false);
    }

    private MiriTo.UI.ObtenexInstruction instr;
    private MiriTo.UI.ObtenexProgressBar progress;
    private MiriTo.UI.ObtenexInstruction current;
  }
}
