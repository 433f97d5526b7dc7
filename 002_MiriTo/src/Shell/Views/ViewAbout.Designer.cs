namespace MiriTo.Shell.Views
{
    partial class ViewAbout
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.pictureBox = new MiriTo.UI.ObtenexPictureBox();
            this.labMiriTo = new MiriTo.UI.ObtenexLabel();
            this.listView = new MiriTo.UI.ObtenexListView();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(25, 55);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(32, 32);
            this.pictureBox.TabIndex = 6;
            this.pictureBox.Text = "Vendor Logo";
            // 
            // labMiriTo
            // 
            this.labMiriTo.Location = new System.Drawing.Point(86, 50);
            this.labMiriTo.Name = "labMiriTo";
            this.labMiriTo.Size = new System.Drawing.Size(530, 50);
            this.labMiriTo.Text = "labMiriTo";
            // 
            // listView
            // 
            this.listView.Location = new System.Drawing.Point(25, 110);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(590, 200);
            this.listView.TabIndex = 8;
            // 
            // ViewAbout
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.labMiriTo);
            this.Controls.Add(this.listView);
            this.Name = "ViewAbout";
            this.Controls.SetChildIndex(this.listView, 0);
            this.Controls.SetChildIndex(this.labMiriTo, 0);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            this.ResumeLayout(false);
        }

        #endregion

        private MiriTo.UI.ObtenexPictureBox pictureBox;
        private MiriTo.UI.ObtenexLabel labMiriTo;
        private MiriTo.UI.ObtenexListView listView;
    }
}
