namespace MiriTo.Shell.Views
{
    partial class ViewHydrCalibr
    {
        private System.ComponentModel.IContainer components;
        private MiriTo.UI.ObtenexRadioButton rbtnOil;
        private MiriTo.UI.ObtenexRadioButton rbtnGas;
        private MiriTo.UI.ObtenexRadioButton rbtnSystemCheck;
        private MiriTo.UI.ObtenexButton btnStart;
        private MiriTo.UI.ObtenexButton btnReset;
        private MiriTo.UI.ObtenexLabel labStart;
        private MiriTo.UI.ObtenexLabel labReset;

        public MiriTo.UI.ObtenexRadioButton ButtonOil
        {
            get { return rbtnOil; }
        }

        public MiriTo.UI.ObtenexRadioButton ButtonGas
        {
            get { return rbtnGas; }
        }

        public MiriTo.UI.ObtenexRadioButton ButtonSystemCheck
        {
            get { return rbtnSystemCheck; }
        }

        public string StartText
        {
            set
            {
                labStart.Text = value;
            }
        }

        public string ResetText
        {
            set
            {
                labReset.Text = value;
            }
        }

        public string ButtonStartText
        {
            set
            {
                btnStart.Text = value;
            }
        }

        public string ButtonResetText
        {
            set
            {
                btnReset.Text = value;
            }
        }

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
            this.rbtnOil = new MiriTo.UI.ObtenexRadioButton();
            this.rbtnGas = new MiriTo.UI.ObtenexRadioButton();
            this.rbtnSystemCheck = new MiriTo.UI.ObtenexRadioButton();
            this.btnStart = new MiriTo.UI.ObtenexButton();
            this.btnReset = new MiriTo.UI.ObtenexButton();
            this.labStart = new MiriTo.UI.ObtenexLabel();
            this.labReset = new MiriTo.UI.ObtenexLabel();
            this.SuspendLayout();
            // 
            // rbtnOil
            // 
            this.rbtnOil.Location = new System.Drawing.Point(25, 70);
            this.rbtnOil.Name = "rbtnOil";
            this.rbtnOil.Pushed = false;
            this.rbtnOil.PushedBackColor = System.Drawing.Color.Red;
            this.rbtnOil.Size = new System.Drawing.Size(180, 70);
            this.rbtnOil.TabIndex = 6;
            this.rbtnOil.Text = "rbtnOil";
            this.rbtnOil.Click += new System.EventHandler(this.rbtnOil_Click);
            // 
            // rbtnGas
            // 
            this.rbtnGas.Location = new System.Drawing.Point(230, 70);
            this.rbtnGas.Name = "rbtnGas";
            this.rbtnGas.Pushed = false;
            this.rbtnGas.PushedBackColor = System.Drawing.Color.Red;
            this.rbtnGas.Size = new System.Drawing.Size(180, 70);
            this.rbtnGas.TabIndex = 7;
            this.rbtnGas.Text = "rbtnGas";
            // 
            // rbtnSystemCheck
            // 
            this.rbtnSystemCheck.Location = new System.Drawing.Point(435, 70);
            this.rbtnSystemCheck.Name = "rbtnSystemCheck";
            this.rbtnSystemCheck.Pushed = false;
            this.rbtnSystemCheck.PushedBackColor = System.Drawing.Color.Red;
            this.rbtnSystemCheck.Size = new System.Drawing.Size(180, 70);
            this.rbtnSystemCheck.TabIndex = 8;
            this.rbtnSystemCheck.Text = "rbtnSysCheck";
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(465, 180);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(150, 50);
            this.btnStart.TabIndex = 9;
            this.btnStart.Text = "btnStart";
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(465, 280);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(150, 50);
            this.btnReset.TabIndex = 10;
            this.btnReset.Text = "btnReset";
            // 
            // labStart
            // 
            this.labStart.Location = new System.Drawing.Point(25, 180);
            this.labStart.Name = "labStart";
            this.labStart.Size = new System.Drawing.Size(370, 50);
            this.labStart.Text = "labStart";
            // 
            // labReset
            // 
            this.labReset.Location = new System.Drawing.Point(25, 280);
            this.labReset.Name = "labReset";
            this.labReset.Size = new System.Drawing.Size(370, 50);
            this.labReset.Text = "labReset";
            // 
            // ViewHydrCalibr
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.rbtnGas);
            this.Controls.Add(this.rbtnSystemCheck);
            this.Controls.Add(this.rbtnOil);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.labReset);
            this.Controls.Add(this.labStart);
            this.Controls.Add(this.btnReset);
            this.Name = "ViewHydrCalibr";
            this.Controls.SetChildIndex(this.btnReset, 0);
            this.Controls.SetChildIndex(this.labStart, 0);
            this.Controls.SetChildIndex(this.labReset, 0);
            this.Controls.SetChildIndex(this.btnStart, 0);
            this.Controls.SetChildIndex(this.rbtnOil, 0);
            this.Controls.SetChildIndex(this.rbtnSystemCheck, 0);
            this.Controls.SetChildIndex(this.rbtnGas, 0);
            this.ResumeLayout(false);
        }
    }
}
