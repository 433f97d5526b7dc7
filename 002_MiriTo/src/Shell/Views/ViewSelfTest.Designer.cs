#pragma warning disable 1591

namespace MiriTo.Shell.Views
{
    partial class ViewSelfTest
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
            this.btnSystemCheck = new MiriTo.UI.ObtenexButton();
            this.btnSystemFlush = new MiriTo.UI.ObtenexButton();
            this.btnLeakTest = new MiriTo.UI.ObtenexButton();
            this.btnViewHistory = new MiriTo.UI.ObtenexButton();
            this.SuspendLayout();
            // 
            // btnSystemCheck
            // 
            this.btnSystemCheck.Location = new System.Drawing.Point(111, 60);
            this.btnSystemCheck.Name = "btnSystemCheck";
            this.btnSystemCheck.Size = new System.Drawing.Size(200, 150);
            this.btnSystemCheck.TabIndex = 6;
            this.btnSystemCheck.Text = "System Check";
            // 
            // btnSystemFlush
            // 
            this.btnSystemFlush.Location = new System.Drawing.Point(111, 230);
            this.btnSystemFlush.Name = "btnSystemFlush";
            this.btnSystemFlush.Size = new System.Drawing.Size(200, 150);
            this.btnSystemFlush.TabIndex = 7;
            this.btnSystemFlush.Text = "System Flush";
            // 
            // btnLeakTest
            // 
            this.btnLeakTest.Location = new System.Drawing.Point(342, 60);
            this.btnLeakTest.Name = "btnLeakTest";
            this.btnLeakTest.Size = new System.Drawing.Size(200, 150);
            this.btnLeakTest.TabIndex = 8;
            this.btnLeakTest.Text = "Leak Test";
            // 
            // btnViewHistory
            // 
            this.btnViewHistory.Location = new System.Drawing.Point(342, 230);
            this.btnViewHistory.Name = "btnViewHistory";
            this.btnViewHistory.Size = new System.Drawing.Size(200, 150);
            this.btnViewHistory.TabIndex = 9;
            this.btnViewHistory.Text = "View History";
            // 
            // ViewSelfTest
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnLeakTest);
            this.Controls.Add(this.btnSystemCheck);
            this.Controls.Add(this.btnSystemFlush);
            this.Controls.Add(this.btnViewHistory);
            this.Name = "ViewSelfTest";
            this.Controls.SetChildIndex(this.btnViewHistory, 0);
            this.Controls.SetChildIndex(this.btnSystemFlush, 0);
            this.Controls.SetChildIndex(this.btnSystemCheck, 0);
            this.Controls.SetChildIndex(this.btnLeakTest, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private MiriTo.UI.ObtenexButton btnSystemCheck;
        private MiriTo.UI.ObtenexButton btnSystemFlush;
        private MiriTo.UI.ObtenexButton btnLeakTest;
        private MiriTo.UI.ObtenexButton btnViewHistory;
    }
}
