/*
 * Wizard page that lets the user pick one of two printer models and print a test page. Presses on
 * the three controls are passed to the presenter, which drives the view back through the Pushed
 * flags and the text setters. The view holds no selection state of its own beyond the controls.
 */
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using System.Drawing;


namespace MiriTo.Shell.Views
{
	[System.ComponentModel.DesignTimeVisible(false)]
	class ViewPrinterSelect : MiriTo.Shell.Views.ViewWizard<PrinterSelectPresenter>
	{     

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private System.ComponentModel.IContainer components;

        private ObtenexRadioButton rbtnMPP5310;
        private ObtenexRadioButton rbtnMPP5800;
        private ObtenexButton btnTestPage;

		public ViewPrinterSelect()
            : base()
		{
            InitializeComponent();

            // Handlers must be attached after InitializeComponent, because the controls are null
            // until then. Each lambda reads presenter when the press happens, so presenter only
            // has to be set before the first MouseDown, not during construction.
            btnTestPage.MouseDown += (b, c) => presenter.OnTestPage();
            rbtnMPP5310.MouseDown += (b, c) => presenter.OnMPP5310();
            rbtnMPP5800.MouseDown += (b, c) => presenter.OnMPP5800();
        }

        public bool MPP5310Pushed
        {
            get { return rbtnMPP5310.Pushed; }
            set { rbtnMPP5310.Pushed = value; }
        }

        public bool MPP5800Pushed
        {
            get { return rbtnMPP5800.Pushed; }
            set { rbtnMPP5800.Pushed = value; }
        }

        public string ButtonTestPageText
        {
            set { btnTestPage.Text = value; }
        }

        public string ButtonMPP5310Text
        {
            set { rbtnMPP5310.Text = value; }
        }

        public string ButtonMPP5800Text
        {
            set { rbtnMPP5800.Text = value; }
        }
		
		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.rbtnMPP5310 = new MiriTo.UI.ObtenexRadioButton();
            this.rbtnMPP5800 = new MiriTo.UI.ObtenexRadioButton();
            this.btnTestPage = new MiriTo.UI.ObtenexButton();
            this.SuspendLayout();
            // 
            // rbtnMPP5310
            // 
            this.rbtnMPP5310.Location = new System.Drawing.Point(80, 120);
            this.rbtnMPP5310.Name = "rbtnMPP5310";
            this.rbtnMPP5310.Pushed = false;
            this.rbtnMPP5310.PushedBackColor = System.Drawing.Color.Red;
            this.rbtnMPP5310.Size = new System.Drawing.Size(200, 70);
            this.rbtnMPP5310.TabIndex = 6;
            this.rbtnMPP5310.Text = "rbtnMPP5310";
            // 
            // rbtnMPP5800
            // 
            this.rbtnMPP5800.Location = new System.Drawing.Point(360, 120);
            this.rbtnMPP5800.Name = "rbtnMPP5800";
            this.rbtnMPP5800.Pushed = false;
            this.rbtnMPP5800.PushedBackColor = System.Drawing.Color.Red;
            this.rbtnMPP5800.Size = new System.Drawing.Size(200, 70);
            this.rbtnMPP5800.TabIndex = 7;
            this.rbtnMPP5800.Text = "rbtnMPP5800";
            // 
            // btnTestPage
            // 
            this.btnTestPage.Location = new System.Drawing.Point(80, 230);
            this.btnTestPage.Name = "btnTestPage";
            this.btnTestPage.Size = new System.Drawing.Size(480, 70);
            this.btnTestPage.TabIndex = 8;
            this.btnTestPage.Text = "btnTestPage";
            // 
            // ViewPrinterSelect
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnTestPage);
            this.Controls.Add(this.rbtnMPP5800);
            this.Controls.Add(this.rbtnMPP5310);
            this.Name = "ViewPrinterSelect";
            this.Controls.SetChildIndex(this.rbtnMPP5310, 0);
            this.Controls.SetChildIndex(this.rbtnMPP5800, 0);
            this.Controls.SetChildIndex(this.btnTestPage, 0);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
