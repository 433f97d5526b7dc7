namespace MiriTo.Shell.Views
{
	partial class ViewETRAGasPattern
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
			this.pGas = new MiriTo.UI.ObtenexChart();
			this.pPattern = new MiriTo.UI.ObtenexChart();
			this.labPattern = new MiriTo.UI.ObtenexLabel();
			this.btnRight = new MiriTo.UI.ObtenexButton();
			this.btnLeft = new MiriTo.UI.ObtenexButton();
			this.labGasMeasured = new MiriTo.UI.ObtenexLabel();
			this.labGasSelected = new MiriTo.UI.ObtenexLabel();
			this.labGasPattern = new MiriTo.UI.ObtenexLabel();
			this.SuspendLayout();
			// 
			// pGas
			// 
			this.pGas.Location = new System.Drawing.Point(25, 50);
			this.pGas.Name = "pGas";
			this.pGas.Size = new System.Drawing.Size(280, 280);
			// 
			// pPattern
			// 
			this.pPattern.Location = new System.Drawing.Point(335, 50);
			this.pPattern.Name = "pPattern";
			this.pPattern.Size = new System.Drawing.Size(280, 280);
			// 
			// labPattern
			// 
			this.labPattern.Location = new System.Drawing.Point(429, 353);
			this.labPattern.Name = "labPattern";
			this.labPattern.Size = new System.Drawing.Size(94, 21);
			this.labPattern.Text = "labPattern";
			this.labPattern.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// btnRight
			// 
			this.btnRight.Location = new System.Drawing.Point(535, 338);
			this.btnRight.Name = "btnRight";
			this.btnRight.Size = new System.Drawing.Size(80, 50);
			this.btnRight.TabIndex = 29;
			this.btnRight.Text = "btnRight";
			// 
			// btnLeft
			// 
			this.btnLeft.Location = new System.Drawing.Point(335, 338);
			this.btnLeft.Name = "btnLeft";
			this.btnLeft.Size = new System.Drawing.Size(80, 50);
			this.btnLeft.TabIndex = 28;
			this.btnLeft.Text = "btnLeft";
			// 
			// labGasMeasured
			// 
			this.labGasMeasured.Location = new System.Drawing.Point(25, 338);
			this.labGasMeasured.Name = "labGasMeasured";
			this.labGasMeasured.Size = new System.Drawing.Size(280, 21);
			this.labGasMeasured.Text = "labGasMeasured";
			// 
			// labGasSelected
			// 
			this.labGasSelected.Location = new System.Drawing.Point(25, 367);
			this.labGasSelected.Name = "labGasSelected";
			this.labGasSelected.Size = new System.Drawing.Size(170, 21);
			this.labGasSelected.Text = "labGasSelected";
			// 
			// labGasPattern
			// 
			this.labGasPattern.Location = new System.Drawing.Point(211, 367);
			this.labGasPattern.Name = "labGasPattern";
			this.labGasPattern.Size = new System.Drawing.Size(94, 21);
			this.labGasPattern.Text = "labGasPattern";
			// 
			// ViewETRAGasPattern
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.labGasPattern);
			this.Controls.Add(this.labGasSelected);
			this.Controls.Add(this.labGasMeasured);
			this.Controls.Add(this.labPattern);
			this.Controls.Add(this.btnRight);
			this.Controls.Add(this.btnLeft);
			this.Controls.Add(this.pGas);
			this.Controls.Add(this.pPattern);
			this.Name = "ViewETRAGasPattern";
			this.Controls.SetChildIndex(this.pPattern, 0);
			this.Controls.SetChildIndex(this.pGas, 0);
			this.Controls.SetChildIndex(this.btnLeft, 0);
			this.Controls.SetChildIndex(this.btnRight, 0);
			this.Controls.SetChildIndex(this.labPattern, 0);
			this.Controls.SetChildIndex(this.labGasMeasured, 0);
			this.Controls.SetChildIndex(this.labGasSelected, 0);
			this.Controls.SetChildIndex(this.labGasPattern, 0);
			this.ResumeLayout(false);
		}
		#endregion

		private MiriTo.UI.ObtenexChart pGas;
		private MiriTo.UI.ObtenexChart pPattern;
		private MiriTo.UI.ObtenexLabel labPattern;
		private MiriTo.UI.ObtenexButton btnRight;
		private MiriTo.UI.ObtenexButton btnLeft;
		private MiriTo.UI.ObtenexLabel labGasMeasured;
		private MiriTo.UI.ObtenexLabel labGasSelected;
		private MiriTo.UI.ObtenexLabel labGasPattern;
	}
}
