namespace MiriTo.Shell.ViewsModal
{
    partial class KeyboardMoistSensor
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
        private void InitializeComponent()
        {
            this.labName = new MiriTo.UI.ObtenexLabel();
            this.tbName = new MiriTo.UI.ObtenexTextBox();
            this.tbKw = new MiriTo.UI.ObtenexTextBox();
            this.labKW = new MiriTo.UI.ObtenexLabel();
            this.tbZw = new MiriTo.UI.ObtenexTextBox();
            this.labZW = new MiriTo.UI.ObtenexLabel();
            this.SuspendLayout();
            // 
            // labName
            // 
            this.labName.Location = new System.Drawing.Point(20, 50);
            this.labName.Name = "labName";
            this.labName.Size = new System.Drawing.Size(220, 21);
            this.labName.Text = "Sensor name";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(20, 85);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(220, 27);
            this.tbName.TabIndex = 0;
            // 
            // tbKw
            // 
            this.tbKw.Location = new System.Drawing.Point(280, 85);
            this.tbKw.Name = "tbKw";
            this.tbKw.Size = new System.Drawing.Size(100, 27);
            this.tbKw.TabIndex = 1;
            // 
            // labKW
            // 
            this.labKW.Location = new System.Drawing.Point(280, 50);
            this.labKW.Name = "labKW";
            this.labKW.Size = new System.Drawing.Size(100, 21);
            this.labKW.Text = "kw_oil";
            // 
            // tbZw
            // 
            this.tbZw.Location = new System.Drawing.Point(420, 85);
            this.tbZw.Name = "tbZw";
            this.tbZw.Size = new System.Drawing.Size(100, 27);
            this.tbZw.TabIndex = 2;
            // 
            // labZW
            // 
            this.labZW.Location = new System.Drawing.Point(420, 50);
            this.labZW.Name = "labZW";
            this.labZW.Size = new System.Drawing.Size(100, 21);
            this.labZW.Text = "zw_oil";
            // 
            // KeyboardMoistSensor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tbZw);
            this.Controls.Add(this.labZW);
            this.Controls.Add(this.tbKw);
            this.Controls.Add(this.labKW);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.labName);
            this.Name = "KeyboardMoistForm";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);

        }

        #endregion

        private MiriTo.UI.ObtenexLabel labName;
        private MiriTo.UI.ObtenexTextBox tbName;
        private MiriTo.UI.ObtenexTextBox tbKw;
        private MiriTo.UI.ObtenexLabel labKW;
        private MiriTo.UI.ObtenexTextBox tbZw;
        private MiriTo.UI.ObtenexLabel labZW;
    }
}
