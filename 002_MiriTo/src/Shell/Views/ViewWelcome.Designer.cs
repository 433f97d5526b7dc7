namespace MiriTo.Shell.Views
{
    partial class ViewWelcome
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
            this.labWait = new MiriTo.UI.ObtenexLabel();
            this.pictureBox = new MiriTo.UI.ObtenexPictureBox();
            this.SuspendLayout();
            // 
            // labWait
            // 
            this.labWait.Location = new System.Drawing.Point(148, 340);
            this.labWait.Name = "labWait";
            this.labWait.Size = new System.Drawing.Size(345, 50);
            this.labWait.Text = "labWait";
            this.labWait.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(170, 35);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(300, 300);
            this.pictureBox.TabIndex = 1;
            // 
            // ViewWelcome
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.labWait);
            this.Name = "ViewWelcome";
            this.ResumeLayout(false);

        }

        #endregion

        private MiriTo.UI.ObtenexLabel labWait;
        private MiriTo.UI.ObtenexPictureBox pictureBox;

    }
}
