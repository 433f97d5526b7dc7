namespace MiriTo.Shell.Views
{
    partial class ViewWizard<TPresenter>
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
            this.btnHome = new MiriTo.UI.ObtenexButton();
            this.btnNext = new MiriTo.UI.ObtenexButton();
            this.btnBack = new MiriTo.UI.ObtenexButton();
            this.statusLabel = new MiriTo.UI.ObtenexLabel();
            this.SuspendLayout();
            // 
            // btnHome
            // 
            this.btnHome.Location = new System.Drawing.Point(465, 415);
            this.btnHome.Name = "btnHome";
            this.btnHome.Size = new System.Drawing.Size(150, 50);
            this.btnHome.TabIndex = 5;
            this.btnHome.Text = "btnHome";
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(205, 415);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(150, 50);
            this.btnNext.TabIndex = 4;
            this.btnNext.Text = "btnNext";
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(25, 415);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(150, 50);
            this.btnBack.TabIndex = 3;
            this.btnBack.Text = "btnBack";
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(25, 8);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(590, 26);
            this.statusLabel.Text = "statusLabel";
            // 
            // ViewWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.btnHome);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnBack);
            this.Name = "ViewWizard";
            this.ResumeLayout(false);

        }

        #endregion

        private MiriTo.UI.ObtenexButton btnHome;
        private MiriTo.UI.ObtenexButton btnNext;
        private MiriTo.UI.ObtenexButton btnBack;
        private MiriTo.UI.ObtenexLabel statusLabel;

    }
}
