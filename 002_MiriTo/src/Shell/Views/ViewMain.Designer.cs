namespace MiriTo.Shell.Views
{
  partial class ViewMain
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
      this.btnNewMeas = new MiriTo.UI.ObtenexButton();
      this.btnResults = new MiriTo.UI.ObtenexButton();
      this.btnSettings = new MiriTo.UI.ObtenexButton();
      this.btnSelfTest = new MiriTo.UI.ObtenexButton();
      this.btnPCSync = new MiriTo.UI.ObtenexButton();
      this.btnConfig = new MiriTo.UI.ObtenexButton();
      this.btnExit = new MiriTo.UI.ObtenexButton();
      this.labBeta = new MiriTo.UI.ObtenexLabel();
      this.SuspendLayout();
      // 
      // btnNewMeas
      // 
      this.btnNewMeas.Location = new System.Drawing.Point(44, 56);
      this.btnNewMeas.Name = "btnNewMeas";
      this.btnNewMeas.Size = new System.Drawing.Size(170, 170);
      this.btnNewMeas.TabIndex = 0;
      this.btnNewMeas.Text = "New Measurement";
      // 
      // btnResults
      // 
      this.btnResults.Location = new System.Drawing.Point(235, 56);
      this.btnResults.Name = "btnResults";
      this.btnResults.Size = new System.Drawing.Size(170, 170);
      this.btnResults.TabIndex = 1;
      this.btnResults.Text = "View Results";
      // 
      // btnSettings
      // 
      this.btnSettings.Location = new System.Drawing.Point(44, 251);
      this.btnSettings.Name = "btnSettings";
      this.btnSettings.Size = new System.Drawing.Size(170, 170);
      this.btnSettings.TabIndex = 2;
      this.btnSettings.Text = "Settings";
      // 
      // btnSelfTest
      // 
      this.btnSelfTest.Location = new System.Drawing.Point(427, 56);
      this.btnSelfTest.Name = "btnSelfTest";
      this.btnSelfTest.Size = new System.Drawing.Size(170, 170);
      this.btnSelfTest.TabIndex = 3;
      this.btnSelfTest.Text = "Self Test";
      // 
      // btnPCSync
      // 
      this.btnPCSync.Location = new System.Drawing.Point(235, 251);
      this.btnPCSync.Name = "btnPCSync";
      this.btnPCSync.Size = new System.Drawing.Size(170, 75);
      this.btnPCSync.TabIndex = 4;
      this.btnPCSync.Text = "PC Sync";
      // 
      // btnConfig
      // 
      this.btnConfig.Location = new System.Drawing.Point(427, 251);
      this.btnConfig.Name = "btnConfig";
      this.btnConfig.Size = new System.Drawing.Size(170, 170);
      this.btnConfig.TabIndex = 5;
      this.btnConfig.Text = "Config";
      // 
      // btnExit
      // 
      this.btnExit.Location = new System.Drawing.Point(235, 346);
      this.btnExit.Name = "btnExit";
      this.btnExit.Size = new System.Drawing.Size(170, 75);
      this.btnExit.TabIndex = 6;
      this.btnExit.Text = "Exit";
      // 
      // labBeta
      // 
      this.labBeta.Location = new System.Drawing.Point(2, 440);
      this.labBeta.Name = "labBeta";
      this.labBeta.Size = new System.Drawing.Size(636, 21);
      this.labBeta.Text = "labBeta";
      this.labBeta.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // ViewMain
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.labBeta);
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.btnConfig);
      this.Controls.Add(this.btnPCSync);
      this.Controls.Add(this.btnSelfTest);
      this.Controls.Add(this.btnSettings);
      this.Controls.Add(this.btnResults);
      this.Controls.Add(this.btnNewMeas);
      this.Name = "ViewMain";
      this.ShowBars = false;
      this.ResumeLayout(false);
    }

    private MiriTo.UI.ObtenexButton btnNewMeas;
    private MiriTo.UI.ObtenexButton btnResults;
    private MiriTo.UI.ObtenexButton btnSettings;
    private MiriTo.UI.ObtenexButton btnSelfTest;
    private MiriTo.UI.ObtenexButton btnPCSync;
    private MiriTo.UI.ObtenexButton btnConfig;
    private MiriTo.UI.ObtenexButton btnExit;
    private MiriTo.UI.ObtenexLabel labBeta;
  }
}
