/*
 * Wizard page that shows two column-style info panels, one for ratio values and one for a
 * diagnosis, with a highlighted note beneath them. The presenter fills both panels by assigning
 * sequences of TextPairItem and sets the note text. The view has no input handlers.
 */
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using System.Drawing;

namespace MiriTo.Shell.Views
{
	[System.ComponentModel.DesignTimeVisible(false)]
	class ViewRogersRatios : MiriTo.Shell.Views.ViewWizard<RogersRatiosPresenter>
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

        private ObtenexLabel labDiagnosisMore;
        private ObtenexInfoPanel infoRatio;
        private ObtenexInfoPanel infoDiagnosis;

		public ViewRogersRatios()
            : base()
		{
            InitializeComponent();

            // Panel options are set after InitializeComponent because the panels are created
            // there. Both panels share the column layout, horizontal offset and medium font, but
            // only infoRatio gets a vertical offset.
            infoRatio.ViewColumns = true;
            infoRatio.HOffset = 180;
            infoRatio.VOffset = -2;
            infoRatio.UseMediumFont = true;

            infoDiagnosis.ViewColumns = true;
            infoDiagnosis.HOffset = 180;
            infoDiagnosis.UseMediumFont = true;

            // The note colour is set in code after the designer runs, so it overrides whatever the
            // label's designer defaults are.
            labDiagnosisMore.ForeColor = Color.Salmon;
        }

        public string DiagnosisMoreText
        {
            set { labDiagnosisMore.Text = value; }
        }

        public System.Collections.Generic.IEnumerable <TextPairItem> InfoRatio
        {
            set { infoRatio.Items = value; }
        }

        public System.Collections.Generic.IEnumerable <TextPairItem> InfoDiagnosis
        {
            set { infoDiagnosis.Items = value; }
        }

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labDiagnosisMore = new MiriTo.UI.ObtenexLabel();
            this.infoRatio = new MiriTo.UI.ObtenexInfoPanel();
            this.infoDiagnosis = new MiriTo.UI.ObtenexInfoPanel();
            this.SuspendLayout();
            // 
            // labDiagnosisMore
            // 
            this.labDiagnosisMore.Location = new System.Drawing.Point(25, 355);
            this.labDiagnosisMore.Name = "labDiagnosisMore";
            this.labDiagnosisMore.Size = new System.Drawing.Size(590, 40);
            this.labDiagnosisMore.Text = "labDiagnosisMore";
            // 
            // infoRatio
            // 
            this.infoRatio.Location = new System.Drawing.Point(25, 50);
            this.infoRatio.Name = "infoRatio";
            this.infoRatio.Size = new System.Drawing.Size(350, 160);
            this.infoRatio.TabIndex = 18;
            // 
            // infoDiagnosis
            // 
            this.infoDiagnosis.Location = new System.Drawing.Point(25, 220);
            this.infoDiagnosis.Name = "infoDiagnosis";
            this.infoDiagnosis.Size = new System.Drawing.Size(590, 130);
            this.infoDiagnosis.TabIndex = 19;
            // 
            // ViewRogersRatios
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.infoDiagnosis);
            this.Controls.Add(this.infoRatio);
            this.Controls.Add(this.labDiagnosisMore);
            this.Name = "ViewRogersRatios";
            this.Controls.SetChildIndex(this.labDiagnosisMore, 0);
            this.Controls.SetChildIndex(this.infoRatio, 0);
            this.Controls.SetChildIndex(this.infoDiagnosis, 0);
            this.ResumeLayout(false);

		}
		#endregion

    }
}
