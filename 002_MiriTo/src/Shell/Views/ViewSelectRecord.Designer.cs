#pragma warning disable 1591

namespace MiriTo.Shell.Views
{
    partial class ViewSelectRecord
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
            this.listView = new MiriTo.UI.ObtenexListView();
            this.btnRemove = new MiriTo.UI.ObtenexButton();
            this.btnViewErrors = new MiriTo.UI.ObtenexButton();
            this.btnNextPage = new MiriTo.UI.ObtenexButton();
            this.btnPrevPage = new MiriTo.UI.ObtenexButton();
            this.pageLabel = new MiriTo.UI.ObtenexLabel();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView.Location = new System.Drawing.Point(25, 55);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(590, 260);
            this.listView.TabIndex = 5;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(25, 335);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(150, 50);
            this.btnRemove.TabIndex = 7;
            this.btnRemove.Text = "btnRemove";
            // 
            // btnViewErrors
            // 
            this.btnViewErrors.Location = new System.Drawing.Point(205, 335);
            this.btnViewErrors.Name = "btnViewErrors";
            this.btnViewErrors.Size = new System.Drawing.Size(150, 50);
            this.btnViewErrors.TabIndex = 8;
            this.btnViewErrors.Text = "btnViewErrors";
            // 
            // btnNextPage
            // 
            this.btnNextPage.Location = new System.Drawing.Point(515, 350);
            this.btnNextPage.Name = "btnNextPage";
            this.btnNextPage.Size = new System.Drawing.Size(100, 35);
            this.btnNextPage.TabIndex = 9;
            this.btnNextPage.Text = "btnNextPage";
            // 
            // btnPrevPage
            // 
            this.btnPrevPage.Location = new System.Drawing.Point(400, 350);
            this.btnPrevPage.Name = "btnPrevPage";
            this.btnPrevPage.Size = new System.Drawing.Size(100, 35);
            this.btnPrevPage.TabIndex = 10;
            this.btnPrevPage.Text = "btnPrevPage";
            // 
            // pageLabel
            // 
            this.pageLabel.Location = new System.Drawing.Point(415, 322);
            this.pageLabel.Name = "pageLabel";
            this.pageLabel.Size = new System.Drawing.Size(200, 22);
            this.pageLabel.Text = "pageLabel";
            this.pageLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ViewSelectRecord
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pageLabel);
            this.Controls.Add(this.btnPrevPage);
            this.Controls.Add(this.btnNextPage);
            this.Controls.Add(this.btnViewErrors);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.listView);
            this.Name = "ViewSelectRecord";
            this.Controls.SetChildIndex(this.listView, 0);
            this.Controls.SetChildIndex(this.btnRemove, 0);
            this.Controls.SetChildIndex(this.btnViewErrors, 0);
            this.Controls.SetChildIndex(this.btnNextPage, 0);
            this.Controls.SetChildIndex(this.btnPrevPage, 0);
            this.Controls.SetChildIndex(this.pageLabel, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private MiriTo.UI.ObtenexListView listView;
        private MiriTo.UI.ObtenexButton btnRemove;
        private MiriTo.UI.ObtenexButton btnViewErrors;
        private MiriTo.UI.ObtenexButton btnNextPage;
        private MiriTo.UI.ObtenexButton btnPrevPage;
        private MiriTo.UI.ObtenexLabel pageLabel;
    }
}
