using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Point = System.Drawing.Point;

using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.UI;

using MiriTo.Shell.Presenters;

#region 3.0

#endregion

namespace MiriTo.Shell.Views
{
	/// <summary>
	/// PC Sync wizard.
	/// </summary>
	[DesignTimeVisible(false)]
	internal class ViewPCSync : ViewWizard<PCSyncPresenter>
	{
		#region Declarations

		private IContainer components;
		private ObtenexLabel labStatus;
		private ObtenexLabel labInfo;

		#endregion

		#region Constructor/Destructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public ViewPCSync() : base()
		{
			// No handlers are attached; the page only shows what the presenter passes to UpdateUI.
			InitializeComponent();
		}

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

		#endregion

		#region Public Methods

		/// <summary>
		/// Updates the user interface.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="info">The info.</param>
		public void UpdateUI(string connection, string info)
		{
			// Both labels are replaced on every call, so a caller changing only one must pass the
			// other's current text again. labInfo is about twice as tall as labStatus (100 against
			// 47 pixels) to fit the longer message.
			labStatus.Text = connection;
			labInfo.Text = info;
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.labStatus = new ObtenexLabel();
			this.labInfo = new ObtenexLabel();
			this.SuspendLayout();
			// 
			// labStatus
			// 
			this.labStatus.Location = new Point(60, 80);
			this.labStatus.Name = "labStatus";
			this.labStatus.Size = new Size(555, 47);
			this.labStatus.Text = "labStatus";
			// 
			// labInfo
			// 
			this.labInfo.Location = new Point(60, 150);
			this.labInfo.Name = "labInfo";
			this.labInfo.Size = new Size(555, 100);
			this.labInfo.Text = "labInfo";
			// 
			// ViewPCSync
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add(this.labInfo);
			this.Controls.Add(this.labStatus);
			this.Name = "ViewPCSync";
			this.Controls.SetChildIndex(this.labStatus, 0);
			this.Controls.SetChildIndex(this.labInfo, 0);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
