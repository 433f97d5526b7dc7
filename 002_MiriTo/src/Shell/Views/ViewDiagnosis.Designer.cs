namespace MiriTo.Shell.Views
{
    partial class ViewDiagnosis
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
            this.btnKeyGas = new MiriTo.UI.ObtenexButton();
            this.btnRogersRatios = new MiriTo.UI.ObtenexButton();
            this.btnDuvalsTriangle = new MiriTo.UI.ObtenexButton();
            this.btnETRADiagram = new MiriTo.UI.ObtenexButton();
            this.btnETRAGasPattern = new MiriTo.UI.ObtenexButton();
            this.SuspendLayout();
            // 
            // btnKeyGas
            // 
            this.btnKeyGas.Location = new System.Drawing.Point(50, 80);
            this.btnKeyGas.Name = "btnKeyGas";
            this.btnKeyGas.Size = new System.Drawing.Size(250, 70);
            this.btnKeyGas.TabIndex = 6;
            this.btnKeyGas.Text = "btnKeyGas";
            // 
            // btnRogersRatios
            // 
            this.btnRogersRatios.Location = new System.Drawing.Point(50, 180);
            this.btnRogersRatios.Name = "btnRogersRatios";
            this.btnRogersRatios.Size = new System.Drawing.Size(250, 70);
            this.btnRogersRatios.TabIndex = 7;
            this.btnRogersRatios.Text = "btnRogersRatios";
            // 
            // btnDuvalsTriangle
            // 
            this.btnDuvalsTriangle.Location = new System.Drawing.Point(50, 280);
            this.btnDuvalsTriangle.Name = "btnDuvalsTriangle";
            this.btnDuvalsTriangle.Size = new System.Drawing.Size(250, 70);
            this.btnDuvalsTriangle.TabIndex = 8;
            this.btnDuvalsTriangle.Text = "btnDuvalsTriangle";
            // 
            // btnETRADiagram
            // 
            this.btnETRADiagram.Location = new System.Drawing.Point(340, 80);
            this.btnETRADiagram.Name = "btnETRADiagram";
            this.btnETRADiagram.Size = new System.Drawing.Size(250, 70);
            this.btnETRADiagram.TabIndex = 9;
            this.btnETRADiagram.Text = "btnETRADiagram";
            // 
            // btnETRAGasPattern
            // 
            this.btnETRAGasPattern.Location = new System.Drawing.Point(340, 180);
            this.btnETRAGasPattern.Name = "btnETRAGasPattern";
            this.btnETRAGasPattern.Size = new System.Drawing.Size(250, 70);
            this.btnETRAGasPattern.TabIndex = 10;
            this.btnETRAGasPattern.Text = "btnETRAGasPattern";
            // 
            // ViewDiagnosis
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnETRAGasPattern);
            this.Controls.Add(this.btnETRADiagram);
            this.Controls.Add(this.btnKeyGas);
            this.Controls.Add(this.btnRogersRatios);
            this.Controls.Add(this.btnDuvalsTriangle);
            this.Name = "ViewDiagnosis";
            this.Controls.SetChildIndex(this.btnDuvalsTriangle, 0);
            this.Controls.SetChildIndex(this.btnRogersRatios, 0);
            this.Controls.SetChildIndex(this.btnKeyGas, 0);
            this.Controls.SetChildIndex(this.btnETRADiagram, 0);
            this.Controls.SetChildIndex(this.btnETRAGasPattern, 0);
            this.ResumeLayout(false);
        }

        private MiriTo.UI.ObtenexButton btnKeyGas;
        private MiriTo.UI.ObtenexButton btnRogersRatios;
        private MiriTo.UI.ObtenexButton btnDuvalsTriangle;
        private MiriTo.UI.ObtenexButton btnETRADiagram;
        private MiriTo.UI.ObtenexButton btnETRAGasPattern;
    }
}
