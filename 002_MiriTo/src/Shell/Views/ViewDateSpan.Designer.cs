namespace MiriTo.Shell.Views
{
    partial class ViewDateSpan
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
            this.labFromDate = new MiriTo.UI.ObtenexLabel();
            this.labToDate = new MiriTo.UI.ObtenexLabel();
            this.btnFromDate = new MiriTo.UI.ObtenexTypeButton();
            this.btnToDate = new MiriTo.UI.ObtenexTypeButton();
            this.SuspendLayout();
            // 
            // labFromDate
            // 
            this.labFromDate.Location = new System.Drawing.Point(25, 100);
            this.labFromDate.Name = "labFromDate";
            this.labFromDate.Size = new System.Drawing.Size(280, 75);
            this.labFromDate.Text = "labFromDate";
            // 
            // labToDate
            // 
            this.labToDate.Location = new System.Drawing.Point(25, 200);
            this.labToDate.Name = "labToDate";
            this.labToDate.Size = new System.Drawing.Size(280, 75);
            this.labToDate.Text = "labToDate";
            // 
            // btnFromDate
            // 
            this.btnFromDate.Location = new System.Drawing.Point(340, 100);
            this.btnFromDate.Name = "btnFromDate";
            this.btnFromDate.Size = new System.Drawing.Size(150, 50);
            this.btnFromDate.TabIndex = 8;
            this.btnFromDate.Text = "btnFromDate";
            // 
            // btnToDate
            // 
            this.btnToDate.Location = new System.Drawing.Point(340, 200);
            this.btnToDate.Name = "btnToDate";
            this.btnToDate.Size = new System.Drawing.Size(150, 50);
            this.btnToDate.TabIndex = 9;
            this.btnToDate.Text = "btnToDate";
            // 
            // ViewDateSpan
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnToDate);
            this.Controls.Add(this.btnFromDate);
            this.Controls.Add(this.labToDate);
            this.Controls.Add(this.labFromDate);
            this.Name = "ViewDateSpan";
            this.Controls.SetChildIndex(this.labFromDate, 0);
            this.Controls.SetChildIndex(this.labToDate, 0);
            this.Controls.SetChildIndex(this.btnFromDate, 0);
            this.Controls.SetChildIndex(this.btnToDate, 0);
            this.ResumeLayout(false);
        }

        private MiriTo.UI.ObtenexLabel labFromDate;
        private MiriTo.UI.ObtenexLabel labToDate;
        private MiriTo.UI.ObtenexTypeButton btnFromDate;
        private MiriTo.UI.ObtenexTypeButton btnToDate;
    }
}
