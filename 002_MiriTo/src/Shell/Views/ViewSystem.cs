/*
 * Wizard menu page of four buttons, each forwarding a press straight to the matching
 * SystemPresenter handler and exposed through a read-only property.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;


namespace MiriTo.Shell.Views
{
	[DesignTimeVisible(false)]
	class ViewSystem : ViewWizard<SystemPresenter>
	{
        private IContainer components;
        private ObtenexButton btnUpgrade;
        private ObtenexButton btnAdvanced;
        private ObtenexButton btnAbout;
        private ObtenexButton btnLanguage;

        public ViewSystem()
        {
            InitializeComponent();

            // Actions start on MouseDown rather than Click, as soon as the button is pressed.
            // presenter is dereferenced only at that moment.
            btnLanguage.MouseDown += (b, c) => { presenter.OnChangeLanguage(); };
            btnAdvanced.MouseDown += (b, c) => { presenter.OnAdvanced(); };
            btnUpgrade.MouseDown  += (b, c) => { presenter.OnUpgrade(); };
            btnAbout.MouseDown    += (b, c) => { presenter.OnAbout(); };
        }

        public ObtenexButton ButtonLanguage
        {
            get { return btnLanguage; }
        }

        public ObtenexButton ButtonAdvanced
        {
            get { return btnAdvanced; }
        }

        public ObtenexButton ButtonUpgrade
        {
            get { return btnUpgrade; }
        }

        public ObtenexButton ButtonAbout
        {
            get { return btnAbout; }
        }

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out a 2×2 grid of 250×70 buttons at x=50/340 and y=80/180, and switches on the fan,
		/// IR and syringe icons of the base view.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnUpgrade = new MiriTo.UI.ObtenexButton();
            this.btnAdvanced = new MiriTo.UI.ObtenexButton();
            this.btnAbout = new MiriTo.UI.ObtenexButton();
            this.btnLanguage = new MiriTo.UI.ObtenexButton();
            this.SuspendLayout();
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Location = new System.Drawing.Point(50, 180);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(250, 70);
            this.btnUpgrade.TabIndex = 8;
            this.btnUpgrade.Text = "btnUpgrade";
            // 
            // btnAdvanced
            // 
            this.btnAdvanced.Location = new System.Drawing.Point(340, 80);
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.Size = new System.Drawing.Size(250, 70);
            this.btnAdvanced.TabIndex = 9;
            this.btnAdvanced.Text = "btnAdvanced";
            // 
            // btnAbout
            // 
            this.btnAbout.Location = new System.Drawing.Point(340, 180);
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(250, 70);
            this.btnAbout.TabIndex = 10;
            this.btnAbout.Text = "btnAbout";
            // 
            // btnLanguage
            // 
            this.btnLanguage.Location = new System.Drawing.Point(50, 80);
            this.btnLanguage.Name = "btnLanguage";
            this.btnLanguage.Size = new System.Drawing.Size(250, 70);
            this.btnLanguage.SmallText = "current language";
            this.btnLanguage.TabIndex = 11;
            this.btnLanguage.Text = "btnLanguage";
            // 
            // ViewSystem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnLanguage);
            this.Controls.Add(this.btnAbout);
            this.Controls.Add(this.btnAdvanced);
            this.Controls.Add(this.btnUpgrade);
            this.Name = "ViewSystem";
            this.ShowFanIcon = true;
            this.ShowIrIcon = true;
            this.ShowSyringeIcon = true;
            this.Controls.SetChildIndex(this.btnUpgrade, 0);
            this.Controls.SetChildIndex(this.btnAdvanced, 0);
            this.Controls.SetChildIndex(this.btnAbout, 0);
            this.Controls.SetChildIndex(this.btnLanguage, 0);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
