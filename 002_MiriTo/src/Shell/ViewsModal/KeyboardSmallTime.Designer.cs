using System.Windows.Forms;
using System.Drawing;

namespace MiriTo.Shell.ViewsModal
{
	partial class KeyboardSmallTime
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private MiriTo.UI.ObtenexTextBox tbHour;
		private MiriTo.UI.ObtenexTextBox tbMin;
		private MiriTo.UI.ObtenexLabel labHour;
		private MiriTo.UI.ObtenexLabel labMin;
		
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
			this.tbHour = new MiriTo.UI.ObtenexTextBox();
			this.tbMin = new MiriTo.UI.ObtenexTextBox();
			this.labHour = new MiriTo.UI.ObtenexLabel();
			this.labMin = new MiriTo.UI.ObtenexLabel();
			this.SuspendLayout();
			// 
			// tbHour
			// 
			this.tbHour.Location = new System.Drawing.Point(100, 85);
			this.tbHour.Name = "tbHour";
			this.tbHour.Size = new System.Drawing.Size(100, 27);
			this.tbHour.TabIndex = 0;
			// 
			// tbMin
			// 
			this.tbMin.Location = new System.Drawing.Point(250, 85);
			this.tbMin.Name = "tbMin";
			this.tbMin.Size = new System.Drawing.Size(100, 27);
			this.tbMin.TabIndex = 1;
			// 
			// labHour
			// 
			this.labHour.Location = new System.Drawing.Point(100, 50);
			this.labHour.Name = "labHour";
			this.labHour.Size = new System.Drawing.Size(130, 21);
			this.labHour.Text = "labHour";
			// 
			// labMin
			// 
			this.labMin.Location = new System.Drawing.Point(250, 50);
			this.labMin.Name = "labMin";
			this.labMin.Size = new System.Drawing.Size(130, 21);
			this.labMin.Text = "labMin";
			// 
			// KeyboardSmallTime
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.labMin);
			this.Controls.Add(this.labHour);
			this.Controls.Add(this.tbMin);
			this.Controls.Add(this.tbHour);
			this.Name = "KeyboardSmallTime";
			this.Controls.SetChildIndex(this.tbHour, 0);
			this.Controls.SetChildIndex(this.tbMin, 0);
			this.Controls.SetChildIndex(this.labHour, 0);
			this.Controls.SetChildIndex(this.labMin, 0);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
