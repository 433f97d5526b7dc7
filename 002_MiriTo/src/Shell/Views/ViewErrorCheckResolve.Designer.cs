namespace MiriTo.Shell.Views
{
	partial class ViewErrorCheckResolve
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
			this.listViewFirst = new MiriTo.UI.ObtenexListView();
			this.labFirstResponse = new MiriTo.UI.ObtenexLabel();
			this.listViewSecond = new MiriTo.UI.ObtenexListView();
			this.labSecondResponse = new MiriTo.UI.ObtenexLabel();
			this.SuspendLayout();
			// 
			// listViewFirst
			// 
			this.listViewFirst.Location = new System.Drawing.Point(25, 90);
			this.listViewFirst.Name = "listViewFirst";
			this.listViewFirst.Size = new System.Drawing.Size(590, 120);
			this.listViewFirst.TabIndex = 11;
			// 
			// labFirstResponse
			// 
			this.labFirstResponse.Location = new System.Drawing.Point(25, 55);
			this.labFirstResponse.Name = "labFirstResponse";
			this.labFirstResponse.Size = new System.Drawing.Size(590, 21);
			this.labFirstResponse.Text = "labFirstResponse";
			// 
			// listViewSecond
			// 
			this.listViewSecond.Location = new System.Drawing.Point(25, 270);
			this.listViewSecond.Name = "listViewSecond";
			this.listViewSecond.Size = new System.Drawing.Size(590, 120);
			this.listViewSecond.TabIndex = 14;
			// 
			// labSecondResponse
			// 
			this.labSecondResponse.Location = new System.Drawing.Point(25, 220);
			this.labSecondResponse.Name = "labSecondResponse";
			this.labSecondResponse.Size = new System.Drawing.Size(590, 42);
			this.labSecondResponse.Text = "labSecondResponse";
			// 
			// ViewErrorCheckResolve
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.listViewSecond);
			this.Controls.Add(this.labSecondResponse);
			this.Controls.Add(this.listViewFirst);
			this.Controls.Add(this.labFirstResponse);
			this.Name = "ViewErrorCheckResolve";
			this.Controls.SetChildIndex(this.labFirstResponse, 0);
			this.Controls.SetChildIndex(this.listViewFirst, 0);
			this.Controls.SetChildIndex(this.labSecondResponse, 0);
			this.Controls.SetChildIndex(this.listViewSecond, 0);
			this.ResumeLayout(false);
		}
		#endregion

		private MiriTo.UI.ObtenexListView listViewFirst;
		private MiriTo.UI.ObtenexLabel labFirstResponse;
		private MiriTo.UI.ObtenexListView listViewSecond;
		private MiriTo.UI.ObtenexLabel labSecondResponse;
	}
}
