/*
 * Advanced wizard page of seven buttons, each relaying a MouseDown to one SystemAdvancedPresenter
 * method and exposed through a read-only property. The handler called and the property name come
 * from each lambda and getter, not from the field name. btnPrinterSelect calls OnTempControl, and
 * btnUnitSerial calls OnAmbientLimits and is returned by ButtonAmbientLimits.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;


namespace MiriTo.Shell.Views
{
	[DesignTimeVisible(false)]
	class ViewSystemAdvanced : ViewWizard<SystemAdvancedPresenter>
	{
        private IContainer components;
        private ObtenexButton btnHydrCalibr;
        private ObtenexButton btnPrinterSelect;
        private ObtenexButton btnAppConf;
        private ObtenexButton btnUnitSerial;
        private ObtenexButton btnScreenshots;
        private ObtenexButton btnPgaTest;
        private ObtenexButton btnHost;

        public ViewSystemAdvanced()
        {
            InitializeComponent();
            // Each handler runs on MouseDown and reads presenter only then, so these subscriptions
            // must come after InitializeComponent has created the buttons.
            btnHydrCalibr.MouseDown   += (b, c) => { presenter.OnHydrCalibr(); };
            btnPrinterSelect.MouseDown += (b, c) => { presenter.OnTempControl(); };
            btnAppConf.MouseDown  += (b, c) => { presenter.OnAppConf(); };
            btnPgaTest.MouseDown    += (b, c) => { presenter.OnPgaTest(); };
            btnUnitSerial.MouseDown += (b, c) => { presenter.OnAmbientLimits(); };
            btnScreenshots.MouseDown += (b, c) => { presenter.Screenshots(); };
            btnHost.MouseDown += (b, c) => { presenter.OnHost(); };
        }

        public ObtenexButton ButtonHydrCalibr
        {
            get { return btnHydrCalibr; }
        }

        public ObtenexButton ButtonPrinterSelect
        {
            get { return btnPrinterSelect; }
        }

        public ObtenexButton ButtonAppConf
        {
            get { return btnAppConf; }
        }

        public ObtenexButton ButtonPgaTest
        {
            get { return btnPgaTest; }
        }

        public ObtenexButton ButtonAmbientLimits
        {
            get { return btnUnitSerial; }
        }

        public ObtenexButton ButtonScreenshots
        {
            get { return btnScreenshots; }
        }

        public ObtenexButton ButtonHost
        {
            get { return btnHost; }
        }

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Places 250×60 buttons in two columns at x=50 and x=340, with rows at y=80, 160, 240 and
		/// 320; only btnHost takes the fourth row. TabIndex does not follow layout, for example
		/// btnUnitSerial is 3 and btnAppConf is 4. The SetChildIndex calls leave btnHost frontmost.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnHydrCalibr = new MiriTo.UI.ObtenexButton();
            this.btnPrinterSelect = new MiriTo.UI.ObtenexButton();
            this.btnAppConf = new MiriTo.UI.ObtenexButton();
            this.btnUnitSerial = new MiriTo.UI.ObtenexButton();
            this.btnScreenshots = new MiriTo.UI.ObtenexButton();
            this.btnPgaTest = new MiriTo.UI.ObtenexButton();
            this.btnHost = new MiriTo.UI.ObtenexButton();
            this.SuspendLayout();
            // 
            // btnHydrCalibr
            // 
            this.btnHydrCalibr.Location = new System.Drawing.Point(50, 80);
            this.btnHydrCalibr.Name = "btnHydrCalibr";
            this.btnHydrCalibr.Size = new System.Drawing.Size(250, 60);
            this.btnHydrCalibr.TabIndex = 1;
            this.btnHydrCalibr.Text = "btnHydrCalibr";
            // 
            // btnPrinterSelect
            // 
            this.btnPrinterSelect.Location = new System.Drawing.Point(50, 160);
            this.btnPrinterSelect.Name = "btnPrinterSelect";
            this.btnPrinterSelect.Size = new System.Drawing.Size(250, 60);
            this.btnPrinterSelect.TabIndex = 2;
            this.btnPrinterSelect.Text = "btnPrinterSelect";
            // 
            // btnAppConf
            // 
            this.btnAppConf.Location = new System.Drawing.Point(340, 80);
            this.btnAppConf.Name = "btnAppConf";
            this.btnAppConf.Size = new System.Drawing.Size(250, 60);
            this.btnAppConf.TabIndex = 4;
            this.btnAppConf.Text = "btnAppConf";
            // 
            // btnUnitSerial
            // 
            this.btnUnitSerial.Location = new System.Drawing.Point(50, 240);
            this.btnUnitSerial.Name = "btnUnitSerial";
            this.btnUnitSerial.Size = new System.Drawing.Size(250, 60);
            this.btnUnitSerial.TabIndex = 3;
            this.btnUnitSerial.Text = "btnUnitSerial";
            // 
            // btnScreenshots
            // 
            this.btnScreenshots.Location = new System.Drawing.Point(340, 240);
            this.btnScreenshots.Name = "btnScreenshots";
            this.btnScreenshots.Size = new System.Drawing.Size(250, 60);
            this.btnScreenshots.TabIndex = 5;
            this.btnScreenshots.Text = "btnScreenshots";
            // 
            // btnPgaTest
            // 
            this.btnPgaTest.Location = new System.Drawing.Point(340, 160);
            this.btnPgaTest.Name = "btnPgaTest";
            this.btnPgaTest.Size = new System.Drawing.Size(250, 60);
            this.btnPgaTest.TabIndex = 6;
            this.btnPgaTest.Text = "btnPgaTest";
            // 
            // btnHost
            // 
            this.btnHost.Location = new System.Drawing.Point(50, 320);
            this.btnHost.Name = "btnHost";
            this.btnHost.Size = new System.Drawing.Size(250, 60);
            this.btnHost.TabIndex = 13;
            this.btnHost.Text = "btnHost";
            // 
            // ViewSystemAdvanced
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnHost);
            this.Controls.Add(this.btnPgaTest);
            this.Controls.Add(this.btnScreenshots);
            this.Controls.Add(this.btnUnitSerial);
            this.Controls.Add(this.btnAppConf);
            this.Controls.Add(this.btnHydrCalibr);
            this.Controls.Add(this.btnPrinterSelect);
            this.Name = "ViewSystemAdvanced";
            this.ShowFanIcon = true;
            this.ShowIrIcon = true;
            this.ShowSyringeIcon = true;
            this.Controls.SetChildIndex(this.btnPrinterSelect, 0);
            this.Controls.SetChildIndex(this.btnHydrCalibr, 0);
            this.Controls.SetChildIndex(this.btnAppConf, 0);
            this.Controls.SetChildIndex(this.btnUnitSerial, 0);
            this.Controls.SetChildIndex(this.btnScreenshots, 0);
            this.Controls.SetChildIndex(this.btnPgaTest, 0);
            this.Controls.SetChildIndex(this.btnHost, 0);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
