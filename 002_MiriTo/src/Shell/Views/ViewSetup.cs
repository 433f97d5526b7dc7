/*
 * Shows a wizard page with six buttons in a grid of three rows and two columns. Pressing a button
 * calls the presenter's OnClick method named for its position as row then column; for example,
 * btnBottleLid at the top of the right column calls OnClick1x2. The Button properties return the
 * same buttons under those grid names, so outside code can reach a button by its position.
 */
using System.Windows.Forms;

using MiriTo.UI;

namespace MiriTo.Shell.Views
{
	[System.ComponentModel.DesignTimeVisibleAttribute(false)]
	class ViewSetup : ViewWizard<Presenters.SetupPresenter>
	{
		#region Constructor
		public ViewSetup()
		{
			InitializeComponent();
			// Left column at x 25, rows going down: time (1x1), date (2x1), time zone (3x1).
			btnTime.MouseDown += (o, e) => presenter.OnClick1x1();
			btnDate.MouseDown += (o, e) => presenter.OnClick2x1();
			btnTimeZone.MouseDown += (o, e) => presenter.OnClick3x1();
			// Right column at x 365: bottle lid (1x2), gas limits (2x2), screen calibration (3x2).
			btnBottleLid.MouseDown += (o, e) => presenter.OnClick1x2();
			btnGasLimits.MouseDown += (o, e) => presenter.OnClick2x2();
			btnScreenCalibr.MouseDown += (o, e) => presenter.OnClick3x2();
		}
		#endregion
		#region Public Methods (Properties)
		/// <summary>
		/// Each property returns the same designer-created button as the matching handler above,
		/// for example Button1x1 returns btnTime.
		/// </summary>
		public ObtenexButton Button1x1 { get { return this.btnTime; } }
		public ObtenexButton Button2x1 { get { return this.btnDate; } }
		public ObtenexButton Button3x1 { get { return this.btnTimeZone; } }
		public ObtenexButton Button1x2 { get { return this.btnBottleLid; } }
		public ObtenexButton Button2x2 { get { return this.btnGasLimits; } }
		public ObtenexButton Button3x2 { get { return this.btnScreenCalibr; } }
		#endregion
		#region Private Methods
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.btnTime = new MiriTo.UI.ObtenexButton();
			this.btnDate = new MiriTo.UI.ObtenexButton();
			this.btnScreenCalibr = new MiriTo.UI.ObtenexButton();
			this.btnTimeZone = new MiriTo.UI.ObtenexButton();
			this.btnGasLimits = new MiriTo.UI.ObtenexButton();
			this.btnBottleLid = new MiriTo.UI.ObtenexButton();
			this.SuspendLayout();
			// 
			// btnTime
			// 
			this.btnTime.Location = new System.Drawing.Point(25, 70);
			this.btnTime.Name = "btnTime";
			this.btnTime.Size = new System.Drawing.Size(250, 70);
			this.btnTime.SmallText = "current time";
			this.btnTime.TabIndex = 6;
			this.btnTime.Text = "btnTime";
			// 
			// btnDate
			// 
			this.btnDate.Location = new System.Drawing.Point(25, 170);
			this.btnDate.Name = "btnDate";
			this.btnDate.Size = new System.Drawing.Size(250, 70);
			this.btnDate.SmallText = "current date";
			this.btnDate.TabIndex = 7;
			this.btnDate.Text = "btnDate";
			// 
			// btnScreenCalibr
			// 
			this.btnScreenCalibr.Location = new System.Drawing.Point(365, 270);
			this.btnScreenCalibr.Name = "btnScreenCalibr";
			this.btnScreenCalibr.Size = new System.Drawing.Size(250, 70);
			this.btnScreenCalibr.SmallText = "screen calibration";
			this.btnScreenCalibr.TabIndex = 9;
			this.btnScreenCalibr.Text = "btnScreenCalibr";
			// 
			// btnTimeZone
			// 
			this.btnTimeZone.Location = new System.Drawing.Point(25, 270);
			this.btnTimeZone.Name = "btnTimeZone";
			this.btnTimeZone.Size = new System.Drawing.Size(250, 70);
			this.btnTimeZone.SmallText = "current timezone";
			this.btnTimeZone.TabIndex = 11;
			this.btnTimeZone.Text = "btnTimeZone";
			// 
			// btnGasLimits
			// 
			this.btnGasLimits.Location = new System.Drawing.Point(365, 170);
			this.btnGasLimits.Name = "btnGasLimits";
			this.btnGasLimits.Size = new System.Drawing.Size(250, 70);
			this.btnGasLimits.TabIndex = 13;
			this.btnGasLimits.Text = "btnGasLimits";
			// 
			// btnBottleLid
			// 
			this.btnBottleLid.Location = new System.Drawing.Point(365, 70);
			this.btnBottleLid.Name = "btnBottleLid";
			this.btnBottleLid.Size = new System.Drawing.Size(250, 70);
			this.btnBottleLid.TabIndex = 12;
			this.btnBottleLid.Text = "btnBottleLid";
			// 
			// ViewSetup
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.btnGasLimits);
			this.Controls.Add(this.btnBottleLid);
			this.Controls.Add(this.btnTimeZone);
			this.Controls.Add(this.btnTime);
			this.Controls.Add(this.btnDate);
			this.Controls.Add(this.btnScreenCalibr);
			this.Name = "ViewSettings";
			this.Controls.SetChildIndex(this.btnScreenCalibr, 0);
			this.Controls.SetChildIndex(this.btnDate, 0);
			this.Controls.SetChildIndex(this.btnTime, 0);
			this.Controls.SetChildIndex(this.btnTimeZone, 0);
			this.Controls.SetChildIndex(this.btnBottleLid, 0);
			this.Controls.SetChildIndex(this.btnGasLimits, 0);
			this.ResumeLayout(false);
		}
		#endregion
		private System.ComponentModel.IContainer components = null;
		private MiriTo.UI.ObtenexButton btnTime;
		private MiriTo.UI.ObtenexButton btnDate;
		private MiriTo.UI.ObtenexButton btnScreenCalibr;
		private MiriTo.UI.ObtenexButton btnTimeZone;
		private MiriTo.UI.ObtenexButton btnGasLimits;
		private MiriTo.UI.ObtenexButton btnBottleLid;
	}
}
