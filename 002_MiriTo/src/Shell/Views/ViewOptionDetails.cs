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
	/// Options details form.
	/// </summary>
	[DesignTimeVisible(false)]
	internal class ViewOptionDetails : ViewWizard<OptionDetailsPresenter>
	{
		#region Declarations

		private MeasType sample;

		private IContainer components;
		private ObtenexRadioButton btnOil;
		private ObtenexRadioButton btnGas;
		private ObtenexButton btnComment;
		private ObtenexLabel labGasCaution;
		private ObtenexButton btnExtrTemp;
		private ObtenexButton btnNormTemp;

		#endregion

		#region Constructor/Destructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public ViewOptionDetails() : base()
		{
			// The controls must exist before the handlers below are attached to them.
			InitializeComponent();

			// Events
			btnOil.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.SampleChanged(MeasType.Oil); };
			// Like the oil handler above, these call the presenter on MouseDown, so a choice takes
			// effect as soon as the screen is touched, not on release. The presenter is read when
			// the event fires, so it must be set before the first touch.
			btnGas.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.SampleChanged(MeasType.Gas); };
			btnExtrTemp.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.SetExtrTemp(); };
			btnNormTemp.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.SetNormTemp(); };
			btnComment.MouseDown += delegate(object sender, MouseEventArgs e) { presenter.AddComment(); };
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

		#region Public Properties

		/// <summary>
		/// Sets the content of the gas caution label.
		/// </summary>
		public string GasCautionText
		{
			// Write-only: callers cannot read back the text they set.
			set { labGasCaution.Text = value; }
		}

		/// <summary>
		/// Sets the visibilty of the gas caution label.
		/// </summary>
		public bool GasCautionVisible
		{
			set { labGasCaution.Visible = value; }
		}

		/// <summary>
		/// Sets the content of the oil button.
		/// </summary>
		public string ButtonOilText
		{
			set { btnOil.Text = value; }
		}

		/// <summary>
		/// Sets the content of the gas button.
		/// </summary>
		public string ButtonGasText
		{
			set { btnGas.Text = value; }
		}

		/// <summary>
		/// Sets the content of the comment button.
		/// </summary>
		public string ButtonCommentText
		{
			set { btnComment.Text = value; }
		}

		/// <summary>
		/// Sets the main content of the extreme temperature button.
		/// </summary>
		public string ButtonExtrText
		{
			set { btnExtrTemp.Text = value; }
		}

		/// <summary>
		/// Sets the small content of the extreme temperature button.
		/// </summary>
		public string ButtonExtrSmallText
		{
			set { btnExtrTemp.SmallText = value; }
		}

		/// <summary>
		/// Sets the main content of the normal temperature button.
		/// </summary>
		public string ButtonNormText
		{
			set { btnNormTemp.Text = value; }
		}

		/// <summary>
		/// Sets the small content of the normal temperature button.
		/// </summary>
		public string ButtonNormSmallText
		{
			set { btnNormTemp.SmallText = value; }
		}

		/// <summary>
		/// Sets the sample.
		/// </summary>
		public MeasType Sample
		{
			set
			{
				// The value is stored before any button changes. Only Oil and Gas push a button;
				// any other MeasType leaves both as they were. This setter never sets Pushed to
				// false itself.
				sample = value;

				switch (sample)
				{
					case MeasType.Oil:
						btnOil.Pushed = true;
						break;

					case MeasType.Gas:
						btnGas.Pushed = true;
						break;
				}
			}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.labGasCaution = new ObtenexLabel();
			this.btnOil = new ObtenexRadioButton();
			this.btnGas = new ObtenexRadioButton();
			this.btnComment = new ObtenexButton();
			this.btnExtrTemp = new ObtenexButton();
			this.btnNormTemp = new ObtenexButton();
			this.SuspendLayout();
			// 
			// labGasCaution
			// 
			this.labGasCaution.Location = new Point(50, 170);
			this.labGasCaution.Name = "labGasCaution";
			this.labGasCaution.Size = new Size(540, 42);
			this.labGasCaution.Text = "labGasCaution";
			// 
			// btnOil
			// 
			this.btnOil.Location = new Point(50, 80);
			this.btnOil.Name = "btnOil";
			this.btnOil.Pushed = false;
			this.btnOil.PushedBackColor = Color.Red;
			this.btnOil.Size = new Size(250, 70);
			this.btnOil.TabIndex = 6;
			this.btnOil.Text = "btnOil";
			// 
			// btnGas
			// 
			this.btnGas.Location = new Point(340, 80);
			this.btnGas.Name = "btnGas";
			this.btnGas.Pushed = false;
			this.btnGas.PushedBackColor = Color.Red;
			this.btnGas.Size = new Size(250, 70);
			this.btnGas.TabIndex = 7;
			this.btnGas.Text = "btnGas";
			// 
			// btnComment
			// 
			this.btnComment.Location = new Point(50, 300);
			this.btnComment.Name = "btnComment";
			this.btnComment.Size = new Size(540, 80);
			this.btnComment.TabIndex = 10;
			this.btnComment.Text = "btnComment";
			// 
			// btnExtrTemp
			// 
			this.btnExtrTemp.Location = new Point(50, 210);
			this.btnExtrTemp.Name = "btnExtrTemp";
			this.btnExtrTemp.Size = new Size(250, 70);
			this.btnExtrTemp.TabIndex = 16;
			this.btnExtrTemp.Text = "btnExtrTemp";
			// 
			// btnNormTemp
			// 
			this.btnNormTemp.Location = new Point(340, 210);
			this.btnNormTemp.Name = "btnNormTemp";
			this.btnNormTemp.Size = new Size(250, 70);
			this.btnNormTemp.TabIndex = 17;
			this.btnNormTemp.Text = "btnNormTemp";
			// 
			// ViewOptionDetails
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add(this.btnNormTemp);
			this.Controls.Add(this.btnExtrTemp);
			this.Controls.Add(this.labGasCaution);
			this.Controls.Add(this.btnOil);
			this.Controls.Add(this.btnGas);
			this.Controls.Add(this.btnComment);
			this.Name = "ViewOptionDetails";
			this.Controls.SetChildIndex(this.btnComment, 0);
			this.Controls.SetChildIndex(this.btnGas, 0);
			this.Controls.SetChildIndex(this.btnOil, 0);
			this.Controls.SetChildIndex(this.labGasCaution, 0);
			this.Controls.SetChildIndex(this.btnExtrTemp, 0);
			this.Controls.SetChildIndex(this.btnNormTemp, 0);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
