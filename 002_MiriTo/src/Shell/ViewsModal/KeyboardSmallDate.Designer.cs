namespace MiriTo.Shell.ViewsModal
{
    partial class KeyboardSmallDate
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
            this.labMonth = new MiriTo.UI.ObtenexLabel();
            this.labDay = new MiriTo.UI.ObtenexLabel();
            this.tbMonth = new MiriTo.UI.ObtenexTextBox();
            this.tbDay = new MiriTo.UI.ObtenexTextBox();
            this.labYear = new MiriTo.UI.ObtenexLabel();
            this.tbYear = new MiriTo.UI.ObtenexTextBox();
            this.SuspendLayout();
            // 
            // labMonth
            // 
            this.labMonth.Location = new System.Drawing.Point(210, 50);
            this.labMonth.Name = "labMonth";
            this.labMonth.Size = new System.Drawing.Size(110, 21);
            this.labMonth.Text = "labMonth";
            // 
            // labDay
            // 
            this.labDay.Location = new System.Drawing.Point(345, 50);
            this.labDay.Name = "labDay";
            this.labDay.Size = new System.Drawing.Size(110, 21);
            this.labDay.Text = "labDay";
            // 
            // tbMonth
            // 
            this.tbMonth.Location = new System.Drawing.Point(210, 85);
            this.tbMonth.Name = "tbMonth";
            this.tbMonth.Size = new System.Drawing.Size(80, 27);
            this.tbMonth.TabIndex = 1;
            // 
            // tbDay
            // 
            this.tbDay.Location = new System.Drawing.Point(345, 85);
            this.tbDay.Name = "tbDay";
            this.tbDay.Size = new System.Drawing.Size(80, 27);
            this.tbDay.TabIndex = 2;
            // 
            // labYear
            // 
            this.labYear.Location = new System.Drawing.Point(75, 50);
            this.labYear.Name = "labYear";
            this.labYear.Size = new System.Drawing.Size(110, 21);
            this.labYear.Text = "labYear";
            // 
            // tbYear
            // 
            this.tbYear.Location = new System.Drawing.Point(75, 85);
            this.tbYear.Name = "tbYear";
            this.tbYear.Size = new System.Drawing.Size(80, 27);
            this.tbYear.TabIndex = 0;
            // 
            // KeyboardSmallDate
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labYear);
            this.Controls.Add(this.tbYear);
            this.Controls.Add(this.labMonth);
            this.Controls.Add(this.labDay);
            this.Controls.Add(this.tbMonth);
            this.Controls.Add(this.tbDay);
            this.Name = "KeyboardSmallDate";
            this.Controls.SetChildIndex(this.tbDay, 0);
            this.Controls.SetChildIndex(this.tbMonth, 0);
            this.Controls.SetChildIndex(this.labDay, 0);
            this.Controls.SetChildIndex(this.labMonth, 0);
            this.Controls.SetChildIndex(this.tbYear, 0);
            this.Controls.SetChildIndex(this.labYear, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private MiriTo.UI.ObtenexLabel labMonth;
        private MiriTo.UI.ObtenexLabel labDay;
        private MiriTo.UI.ObtenexTextBox tbMonth;
        private MiriTo.UI.ObtenexTextBox tbDay;
        private MiriTo.UI.ObtenexLabel labYear;
        private MiriTo.UI.ObtenexTextBox tbYear;

    }
}
