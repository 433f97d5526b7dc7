using System.Windows.Forms;
using System.Drawing;

namespace MiriTo.Shell.ViewsModal
{
	partial class KeyboardSmallNumeric
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private MiriTo.UI.ObtenexTextBox textBox;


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
			this.textBox = new MiriTo.UI.ObtenexTextBox();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.Location = new System.Drawing.Point(100, 85);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(280, 27);
			this.textBox.TabIndex = 0;
			// 
			// KeyboardSmallNumeric
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.textBox);
			this.Name = "KeyboardSmallNumeric";
			this.Size = new System.Drawing.Size(500, 400);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
