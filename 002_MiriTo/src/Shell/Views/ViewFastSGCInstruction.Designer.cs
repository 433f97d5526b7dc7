namespace MiriTo.Shell.Views
{
	partial class ViewFastSGCInstruction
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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewFastSGCInstruction));
			this.obtenexInstruction = new MiriTo.UI.ObtenexInstruction();
			this.btnLogPath = new MiriTo.UI.ObtenexButton();
			this.btnTotal = new MiriTo.UI.ObtenexTypeButton();
			this.btnMinus = new MiriTo.UI.ObtenexButton();
			this.btnPlus = new MiriTo.UI.ObtenexButton();
			this.labTotal = new MiriTo.UI.ObtenexLabel();
			this.labLogPath = new MiriTo.UI.ObtenexLabel();
			this.SuspendLayout();
			// 
			// obtenexInstruction
			// 
			this.obtenexInstruction.Location = new System.Drawing.Point(25, 60);
			this.obtenexInstruction.Name = "obtenexInstruction";
			this.obtenexInstruction.Size = new System.Drawing.Size(590, 215);
			this.obtenexInstruction.TabIndex = 6;
			// 
			// btnLogPath
			// 
			this.btnLogPath.Location = new System.Drawing.Point(25, 330);
			this.btnLogPath.Name = "btnLogPath";
			this.btnLogPath.Size = new System.Drawing.Size(330, 50);
			this.btnLogPath.TabIndex = 7;
			this.btnLogPath.Text = "btnLogPath";
			// 
			// btnTotal
			// 
			this.btnTotal.Location = new System.Drawing.Point(446, 330);
			this.btnTotal.Name = "btnTotal";
			this.btnTotal.Size = new System.Drawing.Size(113, 50);
			this.btnTotal.TabIndex = 8;
			this.btnTotal.Text = "btnTotal";
			// 
			// btnMinus
			// 
			this.btnMinus.Image = ((System.Drawing.Image)(resources.GetObject("btnMinus.Image")));
			this.btnMinus.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Image;
			this.btnMinus.Location = new System.Drawing.Point(390, 330);
			this.btnMinus.Name = "btnMinus";
			this.btnMinus.Size = new System.Drawing.Size(50, 50);
			this.btnMinus.TabIndex = 9;
			// 
			// btnPlus
			// 
			this.btnPlus.Image = ((System.Drawing.Image)(resources.GetObject("btnPlus.Image")));
			this.btnPlus.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Image;
			this.btnPlus.Location = new System.Drawing.Point(565, 330);
			this.btnPlus.Name = "btnPlus";
			this.btnPlus.Size = new System.Drawing.Size(50, 50);
			this.btnPlus.TabIndex = 10;
			// 
			// labTotal
			// 
			this.labTotal.Location = new System.Drawing.Point(390, 290);
			this.labTotal.Name = "labTotal";
			this.labTotal.Size = new System.Drawing.Size(225, 37);
			this.labTotal.Text = "labTotal";
			// 
			// labLogPath
			// 
			this.labLogPath.Location = new System.Drawing.Point(25, 290);
			this.labLogPath.Name = "labLogPath";
			this.labLogPath.Size = new System.Drawing.Size(330, 37);
			this.labLogPath.Text = "labLogPath";
			// 
			// ViewFastSGCInstruction
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.labLogPath);
			this.Controls.Add(this.labTotal);
			this.Controls.Add(this.btnPlus);
			this.Controls.Add(this.obtenexInstruction);
			this.Controls.Add(this.btnLogPath);
			this.Controls.Add(this.btnTotal);
			this.Controls.Add(this.btnMinus);
			this.Name = "ViewFastSGCInstruction";
			this.Controls.SetChildIndex(this.btnMinus, 0);
			this.Controls.SetChildIndex(this.btnTotal, 0);
			this.Controls.SetChildIndex(this.btnLogPath, 0);
			this.Controls.SetChildIndex(this.obtenexInstruction, 0);
			this.Controls.SetChildIndex(this.btnPlus, 0);
			this.Controls.SetChildIndex(this.labTotal, 0);
			this.Controls.SetChildIndex(this.labLogPath, 0);
			this.ResumeLayout(false);
		}
		#endregion

		private MiriTo.UI.ObtenexInstruction obtenexInstruction;
		private MiriTo.UI.ObtenexButton btnLogPath;
		private MiriTo.UI.ObtenexTypeButton btnTotal;
		private MiriTo.UI.ObtenexButton btnMinus;
		private MiriTo.UI.ObtenexButton btnPlus;
		private MiriTo.UI.ObtenexLabel labTotal;
		private MiriTo.UI.ObtenexLabel labLogPath;
	}
}
