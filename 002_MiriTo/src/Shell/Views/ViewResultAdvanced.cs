/*
 * Wizard page that offers four actions on a result: view, print, analysis and diagnosis. Each
 * button press goes straight to the matching presenter method. The presenter sets the button
 * captions and the saved-status label through the write-only text properties. A save button is
 * still laid out but is hidden at construction, so only the label reports saving.
 */
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using System.Drawing;


namespace MiriTo.Shell.Views
{
	[System.ComponentModel.DesignTimeVisible(false)]
	class ViewResultAdvanced : MiriTo.Shell.Views.ViewWizard<ResultAdvancedPresenter>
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

        private MiriTo.UI.ObtenexButton btnAnalysis;
        private MiriTo.UI.ObtenexButton btnDiagnosis;
        private MiriTo.UI.ObtenexButton btnPrint;
        private MiriTo.UI.ObtenexButton btnView;
        private MiriTo.UI.ObtenexButton btnSave;
        private MiriTo.UI.ObtenexLabel labSaved;

		public ViewResultAdvanced()
            : base()
		{
            InitializeComponent();

            btnView.MouseDown += (b, c) => presenter.OnView();
            btnPrint.MouseDown += (b, c) => presenter.OnPrint();
            btnAnalysis.MouseDown += (b, c) => presenter.OnAnalysis();
            btnDiagnosis.MouseDown += (b, c) => presenter.OnDiagnosis();
            // Hiding it here, after InitializeComponent, overrides the designer's default
            // visibility. It is also the only button in this view with no MouseDown handler.
            btnSave.Visible = false; // Replaced by automatic save
        }

        public string ButtonViewText
        {
            set { btnView.Text = value; }
        }

        public string ButtonPrintText
        {
            set { btnPrint.Text = value; }
        }

        public string ButtonAnalysisText
        {
            set { btnAnalysis.Text = value; }
        }

        public string ButtonDiagnosisText
        {
            set { btnDiagnosis.Text = value; }
        }

        public string AutoSavedText
        {
            set { labSaved.Text = value; }
        }

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnAnalysis = new MiriTo.UI.ObtenexButton();
            this.btnDiagnosis = new MiriTo.UI.ObtenexButton();
            this.btnPrint = new MiriTo.UI.ObtenexButton();
            this.btnView = new MiriTo.UI.ObtenexButton();
            this.btnSave = new MiriTo.UI.ObtenexButton();
            this.labSaved = new MiriTo.UI.ObtenexLabel();
            this.SuspendLayout();
            // 
            // btnAnalysis
            // 
            this.btnAnalysis.Location = new System.Drawing.Point(340, 80);
            this.btnAnalysis.Name = "btnAnalysis";
            this.btnAnalysis.Size = new System.Drawing.Size(250, 70);
            this.btnAnalysis.TabIndex = 6;
            this.btnAnalysis.Text = "btnAnalysis";
            // 
            // btnDiagnosis
            // 
            this.btnDiagnosis.Location = new System.Drawing.Point(340, 180);
            this.btnDiagnosis.Name = "btnDiagnosis";
            this.btnDiagnosis.Size = new System.Drawing.Size(250, 70);
            this.btnDiagnosis.TabIndex = 7;
            this.btnDiagnosis.Text = "btnDiagnosis";
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(50, 180);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(250, 70);
            this.btnPrint.TabIndex = 8;
            this.btnPrint.Text = "btnPrint";
            // 
            // btnView
            // 
            this.btnView.Location = new System.Drawing.Point(50, 80);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(250, 70);
            this.btnView.TabIndex = 9;
            this.btnView.Text = "btnView";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(50, 280);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(540, 70);
            this.btnSave.TabIndex = 10;
            this.btnSave.Text = "btnSave";
            // 
            // labSaved
            // 
            this.labSaved.Location = new System.Drawing.Point(50, 356);
            this.labSaved.Name = "labSaved";
            this.labSaved.Size = new System.Drawing.Size(540, 40);
            this.labSaved.Text = "labSaved";
            // 
            // ViewResultAdvanced
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labSaved);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnView);
            this.Controls.Add(this.btnAnalysis);
            this.Controls.Add(this.btnDiagnosis);
            this.Controls.Add(this.btnPrint);
            this.Name = "ViewResultAdvanced";
            this.Controls.SetChildIndex(this.btnPrint, 0);
            this.Controls.SetChildIndex(this.btnDiagnosis, 0);
            this.Controls.SetChildIndex(this.btnAnalysis, 0);
            this.Controls.SetChildIndex(this.btnView, 0);
            this.Controls.SetChildIndex(this.btnSave, 0);
            this.Controls.SetChildIndex(this.labSaved, 0);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
