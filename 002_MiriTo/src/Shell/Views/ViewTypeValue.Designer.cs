namespace MiriTo.Shell.Views
{
    partial class ViewTypeValue
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewTypeValue));
            this.labValueName = new MiriTo.UI.ObtenexLabel();
            this.btnChange = new MiriTo.UI.ObtenexTypeButton();
            this.obtenexInstruction = new MiriTo.UI.ObtenexInstruction();
            this.btnPlus = new MiriTo.UI.ObtenexButton();
            this.btnMinus = new MiriTo.UI.ObtenexButton();
            this.SuspendLayout();
            // 
            // labValueName
            // 
            this.labValueName.Location = new System.Drawing.Point(25, 190);
            this.labValueName.Name = "labValueName";
            this.labValueName.Size = new System.Drawing.Size(281, 50);
            this.labValueName.Text = "labValueName";
            this.labValueName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnChange
            // 
            this.btnChange.Location = new System.Drawing.Point(390, 185);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(100, 36);
            this.btnChange.TabIndex = 9;
            this.btnChange.Text = "btnChange";
            // 
            // obtenexInstruction
            // 
            this.obtenexInstruction.Location = new System.Drawing.Point(25, 70);
            this.obtenexInstruction.Name = "obtenexInstruction";
            this.obtenexInstruction.Size = new System.Drawing.Size(590, 100);
            this.obtenexInstruction.TabIndex = 11;
            // 
            // btnPlus
            // 
            this.btnPlus.Image = ((System.Drawing.Image)(resources.GetObject("btnPlus.Image")));
            this.btnPlus.ImageAlign = MiriTo.UI.ObtenexButton.Align.Center;
            this.btnPlus.Location = new System.Drawing.Point(500, 185);
            this.btnPlus.Name = "btnPlus";
            this.btnPlus.Size = new System.Drawing.Size(60, 36);
            this.btnPlus.TabIndex = 13;
            this.btnPlus.Text = "btnPlus";
            // 
            // btnMinus
            // 
            this.btnMinus.Image = ((System.Drawing.Image)(resources.GetObject("btnMinus.Image")));
            this.btnMinus.ImageAlign = MiriTo.UI.ObtenexButton.Align.Center;
            this.btnMinus.Location = new System.Drawing.Point(320, 185);
            this.btnMinus.Name = "btnMinus";
            this.btnMinus.Size = new System.Drawing.Size(60, 36);
            this.btnMinus.TabIndex = 14;
            this.btnMinus.Text = "btnMinus";
            // 
            // ViewTypeValue
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnMinus);
            this.Controls.Add(this.btnPlus);
            this.Controls.Add(this.obtenexInstruction);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.labValueName);
            this.Name = "ViewTypeValue";
            this.Controls.SetChildIndex(this.labValueName, 0);
            this.Controls.SetChildIndex(this.btnChange, 0);
            this.Controls.SetChildIndex(this.obtenexInstruction, 0);
            this.Controls.SetChildIndex(this.btnPlus, 0);
            this.Controls.SetChildIndex(this.btnMinus, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private MiriTo.UI.ObtenexLabel labValueName;
        private MiriTo.UI.ObtenexTypeButton btnChange;
        private MiriTo.UI.ObtenexInstruction obtenexInstruction;
        private MiriTo.UI.ObtenexButton btnPlus;
        private MiriTo.UI.ObtenexButton btnMinus;

    }
}
