namespace MiriTo.Shell.Views
{
    partial class ViewEquipType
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
            this.btnTransformer = new MiriTo.UI.ObtenexRadioButton();
            this.btnCircuitBreaker = new MiriTo.UI.ObtenexRadioButton();
            this.btnTapCharger = new MiriTo.UI.ObtenexRadioButton();
            this.btnOther = new MiriTo.UI.ObtenexRadioButton();
            this.SuspendLayout();
            // 
            // btnTransformer
            // 
            this.btnTransformer.Location = new System.Drawing.Point(50, 120);
            this.btnTransformer.Name = "btnTransformer";
            this.btnTransformer.Pushed = false;
            this.btnTransformer.PushedBackColor = System.Drawing.Color.Red;
            this.btnTransformer.Size = new System.Drawing.Size(250, 70);
            this.btnTransformer.TabIndex = 6;
            this.btnTransformer.Text = "btnTransformer";
            // 
            // btnCircuitBreaker
            // 
            this.btnCircuitBreaker.Location = new System.Drawing.Point(340, 120);
            this.btnCircuitBreaker.Name = "btnCircuitBreaker";
            this.btnCircuitBreaker.Pushed = false;
            this.btnCircuitBreaker.PushedBackColor = System.Drawing.Color.Red;
            this.btnCircuitBreaker.Size = new System.Drawing.Size(250, 70);
            this.btnCircuitBreaker.TabIndex = 7;
            this.btnCircuitBreaker.Text = "btnCircuitBreaker";
            // 
            // btnTapCharger
            // 
            this.btnTapCharger.Location = new System.Drawing.Point(50, 220);
            this.btnTapCharger.Name = "btnTapCharger";
            this.btnTapCharger.Pushed = false;
            this.btnTapCharger.PushedBackColor = System.Drawing.Color.Red;
            this.btnTapCharger.Size = new System.Drawing.Size(250, 70);
            this.btnTapCharger.TabIndex = 8;
            this.btnTapCharger.Text = "btnTapCharger";
            // 
            // btnOther
            // 
            this.btnOther.Location = new System.Drawing.Point(340, 220);
            this.btnOther.Name = "btnOther";
            this.btnOther.Pushed = false;
            this.btnOther.PushedBackColor = System.Drawing.Color.Red;
            this.btnOther.Size = new System.Drawing.Size(250, 70);
            this.btnOther.TabIndex = 9;
            this.btnOther.Text = "btnOther";
            // 
            // ViewEquipType
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnOther);
            this.Controls.Add(this.btnCircuitBreaker);
            this.Controls.Add(this.btnTapCharger);
            this.Controls.Add(this.btnTransformer);
            this.Name = "ViewEquipType";
            this.Controls.SetChildIndex(this.btnTransformer, 0);
            this.Controls.SetChildIndex(this.btnTapCharger, 0);
            this.Controls.SetChildIndex(this.btnCircuitBreaker, 0);
            this.Controls.SetChildIndex(this.btnOther, 0);
            this.ResumeLayout(false);
        }

        private MiriTo.UI.ObtenexRadioButton btnTransformer;
        private MiriTo.UI.ObtenexRadioButton btnCircuitBreaker;
        private MiriTo.UI.ObtenexRadioButton btnTapCharger;
        private MiriTo.UI.ObtenexRadioButton btnOther;
    }
}
