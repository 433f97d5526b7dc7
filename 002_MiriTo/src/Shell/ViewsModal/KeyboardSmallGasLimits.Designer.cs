using System.Windows.Forms;
using System.Drawing;

namespace MiriTo.Shell.ViewsModal
{
	partial class KeyboardSmallGasLimits
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private MiriTo.UI.ObtenexLabel labCaution;
		private MiriTo.UI.ObtenexTextBox tbCaution;
		private MiriTo.UI.ObtenexLabel labWarning;
		private MiriTo.UI.ObtenexTextBox tbWarning;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labCaution = new MiriTo.UI.ObtenexLabel();
            this.tbCaution = new MiriTo.UI.ObtenexTextBox();
            this.labWarning = new MiriTo.UI.ObtenexLabel();
            this.tbWarning = new MiriTo.UI.ObtenexTextBox();
            this.SuspendLayout();
            // 
            // labCaution
            // 
            this.labCaution.Location = new System.Drawing.Point(100, 50);
            this.labCaution.Name = "labCaution";
            this.labCaution.Size = new System.Drawing.Size(110, 21);
            this.labCaution.Text = "labCaution";
            // 
            // tbCaution
            // 
            this.tbCaution.Location = new System.Drawing.Point(100, 85);
            this.tbCaution.Name = "tbCaution";
            this.tbCaution.Size = new System.Drawing.Size(80, 27);
            this.tbCaution.TabIndex = 0;
            // 
            // labWarning
            // 
            this.labWarning.Location = new System.Drawing.Point(295, 50);
            this.labWarning.Name = "labWarning";
            this.labWarning.Size = new System.Drawing.Size(110, 21);
            this.labWarning.Text = "labWarning";
            // 
            // tbWarning
            // 
            this.tbWarning.Location = new System.Drawing.Point(295, 85);
            this.tbWarning.Name = "tbWarning";
            this.tbWarning.Size = new System.Drawing.Size(80, 27);
            this.tbWarning.TabIndex = 1;
            // 
            // KeyboardSmallGasLimits
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labCaution);
            this.Controls.Add(this.tbCaution);
            this.Controls.Add(this.labWarning);
            this.Controls.Add(this.tbWarning);
            this.Name = "KeyboardSmallGasLimits";
            this.Controls.SetChildIndex(this.tbWarning, 0);
            this.Controls.SetChildIndex(this.labWarning, 0);
            this.Controls.SetChildIndex(this.tbCaution, 0);
            this.Controls.SetChildIndex(this.labCaution, 0);
            this.ResumeLayout(false);

		}

		#endregion
	}
}
