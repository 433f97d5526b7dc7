#pragma warning disable 1591

namespace MiriTo.Shell.Views
{
    partial class ViewSelfTestResults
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
            this.listResult = new MiriTo.UI.ObtenexListView();
            this.btnDelete = new MiriTo.UI.ObtenexButton();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView.Location = new System.Drawing.Point(25, 55);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(370, 324);
            this.listView.TabIndex = 6;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // listResult
            // 
            this.listResult.FullRowSelect = true;
            this.listResult.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listResult.Location = new System.Drawing.Point(405, 55);
            this.listResult.Name = "listResult";
            this.listResult.Size = new System.Drawing.Size(210, 260);
            this.listResult.TabIndex = 7;
            this.listResult.View = System.Windows.Forms.View.Details;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(405, 329);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(210, 50);
            this.btnDelete.TabIndex = 8;
            this.btnDelete.Text = "btnDelete";
            // 
            // ViewSelfTestResults
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.listResult);
            this.Controls.Add(this.listView);
            this.Name = "ViewSelfTestResults";
            this.ShowFanIcon = true;
            this.ShowIrIcon = true;
            this.ShowSyringeIcon = true;
            this.Controls.SetChildIndex(this.listView, 0);
            this.Controls.SetChildIndex(this.listResult, 0);
            this.Controls.SetChildIndex(this.btnDelete, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private MiriTo.UI.ObtenexListView listView;
        private MiriTo.UI.ObtenexListView listResult;
        private MiriTo.UI.ObtenexButton btnDelete;
    }
}
