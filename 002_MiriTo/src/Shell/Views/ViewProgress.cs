/*
 * Wizard page that shows an instruction block above a progress bar while a task runs. It has no
 * input handlers: the presenter pushes state in through the setters and can read back Value and
 * Maximum.
 */
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using System.Drawing;

namespace MiriTo.Shell.Views
{
	[System.ComponentModel.DesignTimeVisible(false)]
	class ViewProgress : MiriTo.Shell.Views.ViewWizard<ProgressPresenter>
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

        private ObtenexProgressBar progressBar;
        private ObtenexInstruction obtenexInstruction;

		public ViewProgress()
            : base()
		{
            InitializeComponent();
        }

        public string InstructionTitle
        {
            set { obtenexInstruction.Title = value; }
        }

        public string InstructionText
        {
            set { obtenexInstruction.Instruction = value; }
        }

        public string TimeRemainingText
        {
            // The remaining-time text is drawn by the progress bar control itself, not by a
            // separate label.
            set { progressBar.TimeRemainingText = value; }
        }
        
        public int ProgressBarValue
        {
            get { return progressBar.Value; }
            set { progressBar.Value = value; }
        }

        /// <summary>
        /// The designer starts both Maximum and Value at 0, so the presenter has to set a real
        /// Maximum before progress values mean anything.
        /// </summary>
        public int ProgressBarMaximum
        {
            get { return progressBar.Maximum; }
            set { progressBar.Maximum = value; }
        }

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.progressBar = new MiriTo.UI.ObtenexProgressBar();
            this.obtenexInstruction = new MiriTo.UI.ObtenexInstruction();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.BackColor = System.Drawing.Color.SteelBlue;
            this.progressBar.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.progressBar.Location = new System.Drawing.Point(25, 312);
            this.progressBar.Maximum = 0;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(590, 65);
            this.progressBar.TabIndex = 7;
            this.progressBar.Value = 0;
            // 
            // obtenexInstruction
            // 
            this.obtenexInstruction.Location = new System.Drawing.Point(25, 70);
            this.obtenexInstruction.Name = "obtenexInstruction";
            this.obtenexInstruction.Size = new System.Drawing.Size(590, 220);
            this.obtenexInstruction.TabIndex = 8;
            // 
            // ViewProgress
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.obtenexInstruction);
            this.Controls.Add(this.progressBar);
            this.Name = "ViewProgress";
            this.Controls.SetChildIndex(this.progressBar, 0);
            this.Controls.SetChildIndex(this.obtenexInstruction, 0);
            this.ResumeLayout(false);

		}
		#endregion

    }
}
