namespace MiriTo.Shell.Views
{
    partial class ViewDuvalsTriangle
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

        private void InitializeComponent()
        {
            this.pChart = new System.Windows.Forms.Panel();
            this.legenda = new MiriTo.UI.ObtenexLegenda();
            this.SuspendLayout();
            // 
            // pChart
            // 
            this.pChart.Location = new System.Drawing.Point(25, 50);
            this.pChart.Name = "pChart";
            this.pChart.Size = new System.Drawing.Size(321, 316);
            // 
            // legenda
            // 
            this.legenda.Location = new System.Drawing.Point(365, 50);
            this.legenda.Name = "legenda";
            this.legenda.Size = new System.Drawing.Size(250, 316);
            this.legenda.TabIndex = 21;
            // 
            // ViewDuvalsTriangle
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.legenda);
            this.Controls.Add(this.pChart);
            this.Name = "ViewDuvalsTriangle";
            this.Controls.SetChildIndex(this.pChart, 0);
            this.Controls.SetChildIndex(this.legenda, 0);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pChart;
        private MiriTo.UI.ObtenexLegenda legenda;
    }
}
