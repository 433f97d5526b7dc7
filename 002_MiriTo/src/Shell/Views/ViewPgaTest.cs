/*
 * Runs a device test page that shows readings and passes button presses on to a PgaTestPresenter.
 * The constructor builds the controls, then hooks each of the nine command buttons' MouseDown to
 * one presenter method, so presses go straight to the presenter and no state is kept here. The
 * presenter writes back through write-only text properties that fill the caption labels and value
 * boxes. It reaches the command buttons themselves through read-only properties. Each value box
 * shows "- -" until a value is written.
 */
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;

using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.UI;

using MiriTo.Shell.Presenters;

#region 3.0

#endregion

namespace MiriTo.Shell.Views
{
	/// <summary>
	/// Device (PGA) test form.
	/// </summary>
	[DesignTimeVisible(false)]
	internal class ViewPgaTest : ViewWizard<PgaTestPresenter>
	{
		#region Declarations

		/// <summary>
		/// Stays null because InitializeComponent never creates a container, so Dispose skips it
		/// and only the base class cleans up.
		/// </summary>
		private IContainer components;
		private ObtenexButton btnStirrer;
		private ObtenexButton btnWashout;
		private ObtenexButton btnExhaust;
		private ObtenexButton btnFan;
		private ObtenexButton btnPump;
		private ObtenexButton btnFilterMotor;
		private ObtenexButton btnBuzzer;
		private ObtenexLabel labTempOil;
		/// <summary>
		/// Each reading pairs a caption label with an ObtenexTypeButton that holds its value, for
		/// example labTempOil with tbTempOil.
		/// </summary>
		private ObtenexTypeButton tbTempOil;
		private ObtenexTypeButton tbTempCell;
		private ObtenexLabel labTempCell;
		private ObtenexTypeButton tbHumAvg;
		private ObtenexLabel labHumAvg;
		private ObtenexTypeButton tbOilAvg;
		private ObtenexLabel labOilAvg;
		private ObtenexTypeButton tbTempADC;
		private ObtenexLabel labTempADC;
		private ObtenexButton btnIR;
		private ObtenexButton btnFastSGC;

		#endregion

		#region Constructor/Destructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public ViewPgaTest() : base()
		{
			// Must come first: the button fields are null until InitializeComponent creates them,
			// so subscribing before it would throw.
			InitializeComponent();

			// Events
			btnStirrer.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.OnStirrer(); };
			btnWashout.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.OnWashout(); };
			btnExhaust.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.OnExhaust(); };
			btnFan.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.OnFan(); };
			btnPump.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.OnPump(); };
			btnBuzzer.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.OnBuzzer(); };
			btnFilterMotor.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.OnFilterMotor(); };
			btnIR.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.OnIR(); };
			btnFastSGC.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.OnFastSGC(); };
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components is disposed only when disposing is true, but the base call below runs in
			// every case.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the stirrer button.
		/// </summary>
		public ObtenexButton BtnStirrer
		{
			// Returns the control itself rather than its text, so the caller can change any of its
			// properties directly.
			get { return btnStirrer; }
		}
		/// <summary>
		/// Gets the washout button.
		/// </summary>
		public ObtenexButton BtnWashout
		{
			get { return btnWashout; }
		}
		/// <summary>
		/// Gets the exhaust button.
		/// </summary>
		public ObtenexButton BtnExhaust
		{
			get { return btnExhaust; }
		}
		/// <summary>
		/// Gets the fan button.
		/// </summary>
		public ObtenexButton BtnFan
		{
			get { return btnFan; }
		}
		/// <summary>
		/// Gets the pump button.
		/// </summary>
		public ObtenexButton BtnPump
		{
			get { return btnPump; }
		}
		/// <summary>
		/// Gets the buzzer button.
		/// </summary>
		public ObtenexButton BtnBuzzer
		{
			get { return btnBuzzer; }
		}
		/// <summary>
		/// Gets the filter motor button.
		/// </summary>
		public ObtenexButton BtnFilterMotor
		{
			get { return btnFilterMotor; }
		}
		/// <summary>
		/// Gets the IR button.
		/// </summary>
		public ObtenexButton BtnIR
		{
			get { return btnIR; }
		}
		/// <summary>
		/// Gets the FastSGC button.
		/// </summary>
		public ObtenexButton BtnFastSGC
		{
			get { return btnFastSGC; }
		}

		/// <summary>
		/// Sets the content of the oil temperature label.
		/// </summary>
		public string TempOilText
		{
			// Write-only: the view keeps no copy of the text, so nothing here can read it back.
			set { labTempOil.Text = value; }
		}
		/// <summary>
		/// Sets the content of the cell temperature label.
		/// </summary>
		public string TempCellText
		{
			set { labTempCell.Text = value; }
		}
		/// <summary>
		/// Sets the content of the temperature ADC label.
		/// </summary>
		public string TempADCText
		{
			set { labTempADC.Text = value; }
		}
		/// <summary>
		/// Sets the content of the oil temperature button.
		/// </summary>
		public string TempOilValue
		{
			// Replaces the "- -" placeholder set in InitializeComponent.
			set { tbTempOil.Text = value; }
		}
		/// <summary>
		/// Sets the content of the cell temperature button.
		/// </summary>
		public string TempCellValue
		{
			set { tbTempCell.Text = value; }
		}
		/// <summary>
		/// Sets the content of the temperature ADC button.
		/// </summary>
		public string TempADCValue
		{
			set { tbTempADC.Text = value; }
		}

		/// <summary>
		/// Sets the content of the average oil label.
		/// </summary>
		public string OilAvgText
		{
			// The average captions and values sit in the right-hand column (x 325 and 535), beside
			// the temperature rows on the left (x 25 and 220).
			set { labOilAvg.Text = value; }
		}
		/// <summary>
		/// Sets the content of the humidity text label.
		/// </summary>
		public string HumAvgText
		{
			set { labHumAvg.Text = value; }
		}
		/// <summary>
		/// Sets the content of the average oil button.
		/// </summary>
		public string OilAvgValue
		{
			set { tbOilAvg.Text = value; }
		}
		/// <summary>
		/// Sets the content of the humidity text button.
		/// </summary>
		public string HumAvgValue
		{
			set { tbHumAvg.Text = value; }
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnStirrer = new ObtenexButton();
			this.btnWashout = new ObtenexButton();
			this.btnExhaust = new ObtenexButton();
			this.btnFan = new ObtenexButton();
			this.btnPump = new ObtenexButton();
			this.btnFilterMotor = new ObtenexButton();
			this.btnBuzzer = new ObtenexButton();
			this.labTempOil = new ObtenexLabel();
			this.tbTempOil = new ObtenexTypeButton();
			this.tbTempCell = new ObtenexTypeButton();
			this.labTempCell = new ObtenexLabel();
			this.tbHumAvg = new ObtenexTypeButton();
			this.labHumAvg = new ObtenexLabel();
			this.tbOilAvg = new ObtenexTypeButton();
			this.labOilAvg = new ObtenexLabel();
			this.tbTempADC = new ObtenexTypeButton();
			this.labTempADC = new ObtenexLabel();
			this.btnIR = new ObtenexButton();
			this.btnFastSGC = new ObtenexButton();
			this.SuspendLayout();
			// 
			// btnStirrer
			// 
			this.btnStirrer.Location = new Point(25, 200);
			this.btnStirrer.Name = "btnStirrer";
			this.btnStirrer.Size = new Size(150, 50);
			this.btnStirrer.TabIndex = 6;
			this.btnStirrer.Text = "btnStirrer";
			// 
			// btnWashout
			// 
			this.btnWashout.Location = new Point(205, 200);
			this.btnWashout.Name = "btnWashout";
			this.btnWashout.Size = new Size(150, 50);
			this.btnWashout.TabIndex = 7;
			this.btnWashout.Text = "btnWashout";
			// 
			// btnExhaust
			// 
			this.btnExhaust.Location = new Point(205, 270);
			this.btnExhaust.Name = "btnExhaust";
			this.btnExhaust.Size = new Size(150, 50);
			this.btnExhaust.TabIndex = 8;
			this.btnExhaust.Text = "btnExhaust";
			// 
			// btnFan
			// 
			this.btnFan.Location = new Point(25, 270);
			this.btnFan.Name = "btnFan";
			this.btnFan.Size = new Size(150, 50);
			this.btnFan.TabIndex = 9;
			this.btnFan.Text = "btnFan";
			// 
			// btnPump
			// 
			this.btnPump.Location = new Point(385, 200);
			this.btnPump.Name = "btnPump";
			this.btnPump.Size = new Size(150, 50);
			this.btnPump.TabIndex = 10;
			this.btnPump.Text = "btnPump";
			// 
			// btnFilterMotor
			// 
			this.btnFilterMotor.Location = new Point(385, 270);
			this.btnFilterMotor.Name = "btnFilterMotor";
			this.btnFilterMotor.Size = new Size(150, 50);
			this.btnFilterMotor.TabIndex = 11;
			this.btnFilterMotor.Text = "btnFilterMotor";
			// 
			// btnBuzzer
			// 
			this.btnBuzzer.Location = new Point(25, 335);
			this.btnBuzzer.Name = "btnBuzzer";
			this.btnBuzzer.Size = new Size(150, 50);
			this.btnBuzzer.TabIndex = 12;
			this.btnBuzzer.Text = "btnBuzzer";
			// 
			// labTempOil
			// 
			this.labTempOil.Location = new Point(25, 60);
			this.labTempOil.Name = "labTempOil";
			this.labTempOil.Size = new Size(180, 21);
			this.labTempOil.Text = "labTempOil";
			// 
			// tbTempOil
			// 
			this.tbTempOil.Location = new Point(220, 52);
			this.tbTempOil.Name = "tbTempOil";
			this.tbTempOil.Size = new Size(80, 36);
			this.tbTempOil.TabIndex = 14;
			this.tbTempOil.Text = "- -";
			// 
			// tbTempCell
			// 
			this.tbTempCell.Location = new Point(220, 102);
			this.tbTempCell.Name = "tbTempCell";
			this.tbTempCell.Size = new Size(80, 36);
			this.tbTempCell.TabIndex = 17;
			this.tbTempCell.Text = "- -";
			// 
			// labTempCell
			// 
			this.labTempCell.Location = new Point(25, 110);
			this.labTempCell.Name = "labTempCell";
			this.labTempCell.Size = new Size(180, 21);
			this.labTempCell.Text = "labTempCell";
			// 
			// tbHumAvg
			// 
			this.tbHumAvg.Location = new Point(535, 102);
			this.tbHumAvg.Name = "tbHumAvg";
			this.tbHumAvg.Size = new Size(80, 36);
			this.tbHumAvg.TabIndex = 23;
			this.tbHumAvg.Text = "- -";
			// 
			// labHumAvg
			// 
			this.labHumAvg.Location = new Point(325, 110);
			this.labHumAvg.Name = "labHumAvg";
			this.labHumAvg.Size = new Size(200, 21);
			this.labHumAvg.Text = "labHumAvg";
			// 
			// tbOilAvg
			// 
			this.tbOilAvg.Location = new Point(535, 52);
			this.tbOilAvg.Name = "tbOilAvg";
			this.tbOilAvg.Size = new Size(80, 36);
			this.tbOilAvg.TabIndex = 22;
			this.tbOilAvg.Text = "- -";
			// 
			// labOilAvg
			// 
			this.labOilAvg.Location = new Point(325, 60);
			this.labOilAvg.Name = "labOilAvg";
			this.labOilAvg.Size = new Size(200, 21);
			this.labOilAvg.Text = "labOilAvg";
			// 
			// tbTempADC
			// 
			this.tbTempADC.Location = new Point(220, 152);
			this.tbTempADC.Name = "tbTempADC";
			this.tbTempADC.Size = new Size(80, 36);
			this.tbTempADC.TabIndex = 29;
			this.tbTempADC.Text = "- -";
			// 
			// labTempADC
			// 
			this.labTempADC.Location = new Point(25, 160);
			this.labTempADC.Name = "labTempADC";
			this.labTempADC.Size = new Size(180, 21);
			this.labTempADC.Text = "labTempADC";
			// 
			// btnIR
			// 
			this.btnIR.Location = new Point(205, 335);
			this.btnIR.Name = "btnIR";
			this.btnIR.Size = new Size(150, 50);
			this.btnIR.TabIndex = 31;
			this.btnIR.Text = "btnIR";
			// 
			// btnFastSGC
			// 
			this.btnFastSGC.Location = new Point(385, 335);
			this.btnFastSGC.Name = "btnFastSGC";
			this.btnFastSGC.Size = new Size(150, 50);
			this.btnFastSGC.TabIndex = 37;
			this.btnFastSGC.Text = "btnFastSGC";
			// 
			// ViewPgaTest
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add(this.btnFastSGC);
			this.Controls.Add(this.btnIR);
			this.Controls.Add(this.tbTempADC);
			this.Controls.Add(this.labTempADC);
			this.Controls.Add(this.tbHumAvg);
			this.Controls.Add(this.labHumAvg);
			this.Controls.Add(this.tbOilAvg);
			this.Controls.Add(this.labOilAvg);
			this.Controls.Add(this.tbTempCell);
			this.Controls.Add(this.labTempCell);
			this.Controls.Add(this.tbTempOil);
			this.Controls.Add(this.labTempOil);
			this.Controls.Add(this.btnBuzzer);
			this.Controls.Add(this.btnFilterMotor);
			this.Controls.Add(this.btnPump);
			this.Controls.Add(this.btnFan);
			this.Controls.Add(this.btnExhaust);
			this.Controls.Add(this.btnWashout);
			this.Controls.Add(this.btnStirrer);
			this.Name = "ViewPgaTest";
			this.Controls.SetChildIndex(this.btnStirrer, 0);
			this.Controls.SetChildIndex(this.btnWashout, 0);
			this.Controls.SetChildIndex(this.btnExhaust, 0);
			this.Controls.SetChildIndex(this.btnFan, 0);
			this.Controls.SetChildIndex(this.btnPump, 0);
			this.Controls.SetChildIndex(this.btnFilterMotor, 0);
			this.Controls.SetChildIndex(this.btnBuzzer, 0);
			this.Controls.SetChildIndex(this.labTempOil, 0);
			this.Controls.SetChildIndex(this.tbTempOil, 0);
			this.Controls.SetChildIndex(this.labTempCell, 0);
			this.Controls.SetChildIndex(this.tbTempCell, 0);
			this.Controls.SetChildIndex(this.labOilAvg, 0);
			this.Controls.SetChildIndex(this.tbOilAvg, 0);
			this.Controls.SetChildIndex(this.labHumAvg, 0);
			this.Controls.SetChildIndex(this.tbHumAvg, 0);
			this.Controls.SetChildIndex(this.labTempADC, 0);
			this.Controls.SetChildIndex(this.tbTempADC, 0);
			this.Controls.SetChildIndex(this.btnIR, 0);
			this.Controls.SetChildIndex(this.btnFastSGC, 0);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
