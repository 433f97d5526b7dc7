namespace MiriTo.Shell.Views
{
	partial class ViewETRADiagram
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
			this.pChart = new MiriTo.UI.ObtenexChart();
			this.btnSwitch = new MiriTo.UI.ObtenexButton();
			this.legenda = new MiriTo.UI.ObtenexLegenda();
			this.SuspendLayout();
			// 
			// pChart
			// 
			this.pChart.Location = new System.Drawing.Point(25, 50);
			this.pChart.Name = "pChart";
			this.pChart.Size = new System.Drawing.Size(330, 280);
			// 
			// btnSwitch
			// 
			this.btnSwitch.Location = new System.Drawing.Point(25, 340);
			this.btnSwitch.Name = "btnSwitch";
			this.btnSwitch.Size = new System.Drawing.Size(330, 50);
			this.btnSwitch.TabIndex = 36;
			this.btnSwitch.Text = "btnSwitch";
			// 
			// legenda
			// 
			this.legenda.Location = new System.Drawing.Point(375, 50);
			this.legenda.Name = "legenda";
			this.legenda.Size = new System.Drawing.Size(250, 340);
			this.legenda.TabIndex = 52;
			// 
			// ViewETRADiagram
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.legenda);
			this.Controls.Add(this.btnSwitch);
			this.Controls.Add(this.pChart);
			this.Name = "ViewETRADiagram";
			this.Controls.SetChildIndex(this.pChart, 0);
			this.Controls.SetChildIndex(this.btnSwitch, 0);
			this.Controls.SetChildIndex(this.legenda, 0);
			this.ResumeLayout(false);
		}
		#endregion

		private MiriTo.UI.ObtenexChart pChart;
		private MiriTo.UI.ObtenexButton btnSwitch;
		private MiriTo.UI.ObtenexLegenda legenda;
	}
}
