namespace MiriTo.Shell.Views
{
    partial class ViewErrorCheck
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
            this.listView = new MiriTo.UI.ObtenexListView();
            this.labGas = new MiriTo.UI.ObtenexLabel();
            this.labHardware = new MiriTo.UI.ObtenexLabel();
            this.labGasCaution = new MiriTo.UI.ObtenexLabel();
            this.labHWCaution = new MiriTo.UI.ObtenexLabel();
            this.labGasWarning = new MiriTo.UI.ObtenexLabel();
            this.labHWWarning = new MiriTo.UI.ObtenexLabel();
            this.pGasCaution = new System.Windows.Forms.Panel();
            this.pHWCaution = new System.Windows.Forms.Panel();
            this.pHWWarning = new System.Windows.Forms.Panel();
            this.pGasWarning = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Location = new System.Drawing.Point(25, 55);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(590, 270);
            this.listView.TabIndex = 6;
            // 
            // labGas
            // 
            this.labGas.Location = new System.Drawing.Point(25, 340);
            this.labGas.Name = "labGas";
            this.labGas.Size = new System.Drawing.Size(150, 21);
            this.labGas.Text = "labGas";
            // 
            // labHardware
            // 
            this.labHardware.Location = new System.Drawing.Point(25, 370);
            this.labHardware.Name = "labHardware";
            this.labHardware.Size = new System.Drawing.Size(150, 21);
            this.labHardware.Text = "labHardware";
            // 
            // labGasCaution
            // 
            this.labGasCaution.Location = new System.Drawing.Point(240, 340);
            this.labGasCaution.Name = "labGasCaution";
            this.labGasCaution.Size = new System.Drawing.Size(155, 21);
            this.labGasCaution.Text = "labGasCaution";
            // 
            // labHWCaution
            // 
            this.labHWCaution.Location = new System.Drawing.Point(240, 370);
            this.labHWCaution.Name = "labHWCaution";
            this.labHWCaution.Size = new System.Drawing.Size(155, 21);
            this.labHWCaution.Text = "labHWCaution";
            // 
            // labGasWarning
            // 
            this.labGasWarning.Location = new System.Drawing.Point(460, 340);
            this.labGasWarning.Name = "labGasWarning";
            this.labGasWarning.Size = new System.Drawing.Size(155, 21);
            this.labGasWarning.Text = "labGasWarning";
            // 
            // labHWWarning
            // 
            this.labHWWarning.Location = new System.Drawing.Point(460, 370);
            this.labHWWarning.Name = "labHWWarning";
            this.labHWWarning.Size = new System.Drawing.Size(155, 21);
            this.labHWWarning.Text = "labHWWarning";
            // 
            // pGasCaution
            // 
            this.pGasCaution.Location = new System.Drawing.Point(205, 340);
            this.pGasCaution.Name = "pGasCaution";
            this.pGasCaution.Size = new System.Drawing.Size(21, 21);
            // 
            // pHWCaution
            // 
            this.pHWCaution.Location = new System.Drawing.Point(205, 370);
            this.pHWCaution.Name = "pHWCaution";
            this.pHWCaution.Size = new System.Drawing.Size(21, 21);
            // 
            // pHWWarning
            // 
            this.pHWWarning.Location = new System.Drawing.Point(425, 370);
            this.pHWWarning.Name = "pHWWarning";
            this.pHWWarning.Size = new System.Drawing.Size(21, 21);
            // 
            // pGasWarning
            // 
            this.pGasWarning.Location = new System.Drawing.Point(425, 340);
            this.pGasWarning.Name = "pGasWarning";
            this.pGasWarning.Size = new System.Drawing.Size(21, 21);
            // 
            // ViewErrorCheck
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pHWWarning);
            this.Controls.Add(this.pGasWarning);
            this.Controls.Add(this.pHWCaution);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.labHardware);
            this.Controls.Add(this.labGas);
            this.Controls.Add(this.labHWWarning);
            this.Controls.Add(this.pGasCaution);
            this.Controls.Add(this.labGasWarning);
            this.Controls.Add(this.labGasCaution);
            this.Controls.Add(this.labHWCaution);
            this.Name = "ViewErrorCheck";
            this.Controls.SetChildIndex(this.labHWCaution, 0);
            this.Controls.SetChildIndex(this.labGasCaution, 0);
            this.Controls.SetChildIndex(this.labGasWarning, 0);
            this.Controls.SetChildIndex(this.pGasCaution, 0);
            this.Controls.SetChildIndex(this.labHWWarning, 0);
            this.Controls.SetChildIndex(this.labGas, 0);
            this.Controls.SetChildIndex(this.labHardware, 0);
            this.Controls.SetChildIndex(this.listView, 0);
            this.Controls.SetChildIndex(this.pHWCaution, 0);
            this.Controls.SetChildIndex(this.pGasWarning, 0);
            this.Controls.SetChildIndex(this.pHWWarning, 0);
            this.ResumeLayout(false);
        }

        private MiriTo.UI.ObtenexListView listView;
        private MiriTo.UI.ObtenexLabel labGas;
        private MiriTo.UI.ObtenexLabel labHardware;
        private MiriTo.UI.ObtenexLabel labGasCaution;
        private MiriTo.UI.ObtenexLabel labHWCaution;
        private MiriTo.UI.ObtenexLabel labGasWarning;
        private MiriTo.UI.ObtenexLabel labHWWarning;
        private System.Windows.Forms.Panel pGasCaution;
        private System.Windows.Forms.Panel pHWCaution;
        private System.Windows.Forms.Panel pHWWarning;
        private System.Windows.Forms.Panel pGasWarning;
    }
}
