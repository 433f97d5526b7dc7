/*
 * Setup page for a hydrogen user-experience mode. Four push-style radio buttons each report their
 * mode to the presenter on mouse down. The presenter sends the mode, captions and flush-time text
 * back through the setter methods. Two mode buttons and the flush-time row are hidden at
 * construction, so only Disabled and Manual can be picked here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal class ViewHyrdSetupUser : ViewWizard<HyrdSetupUserPresenter>
    {
        private IContainer components;
        private ObtenexRadioButton rbtnDisabled;
        private ObtenexRadioButton rbtnManual;
        private ObtenexRadioButton rbtnUser;
        private ObtenexRadioButton rbtnSGC;
        private ObtenexLabel labInfo;
        private ObtenexTypeButton btnFlushTime;
        private ObtenexLabel labFlushTime;

        public ViewHyrdSetupUser()
        {
            InitializeComponent();
            
            // Handlers fire on MouseDown, not Click, so the presenter hears the choice as soon as
            // the button is pressed. Each lambda reads presenter at call time, so it only has to
            // be set before the first press.
            rbtnDisabled.MouseDown += (b,c) => presenter.OnH2UserExperienceChanged(H2UserExperience.Disabled);
            rbtnManual.MouseDown += (b,c) => presenter.OnH2UserExperienceChanged(H2UserExperience.Manual);
            rbtnUser.MouseDown += (b,c) => presenter.OnH2UserExperienceChanged(H2UserExperience.User);
            rbtnSGC.MouseDown += (b,c) => presenter.OnH2UserExperienceChanged(H2UserExperience.Auto);

            btnFlushTime.MouseDown += (b, c) => presenter.OnFlushTimeClick();

            // not supported for pipe
            this.rbtnUser.Visible = false;
            this.rbtnSGC.Visible = false;

            // The flush-time label and button stay hidden although btnFlushTime's handler is
            // wired, so OnFlushTimeClick cannot be reached from this page while they are hidden.
            this.labFlushTime.Visible = false;
            this.btnFlushTime.Visible = false;
        }      


        //*********************************************
        public void SetH2UserExperience(H2UserExperience userExperience)
        {
            // Auto maps to rbtnSGC. Only the matching button gets Pushed set, and the switch does
            // not clear the others itself. A value outside these four cases changes nothing.
            switch(userExperience)
            {
                case H2UserExperience.Disabled: rbtnDisabled.Pushed = true; break;
                case H2UserExperience.Manual:   rbtnManual.Pushed = true; break;
                case H2UserExperience.User:     rbtnUser.Pushed = true; break;
                case H2UserExperience.Auto:     rbtnSGC.Pushed = true; break;
            }
        }

        public void SetDescriptionText(string text)
        {
            labInfo.Text = text;
        }

        public void SetFlushTimeTitle(string text)
        {
            labFlushTime.Text = text;
        }

        public void SetFlushTimeValue(string text)
        {
            btnFlushTime.Text = text;
        }

        public void SetBtnDisabledText(string text)
        {
            rbtnDisabled.Text = text;
        }
        public void SetBtnManualText(string text)
        {
            rbtnManual.Text = text;
        }
        public void SetBtnUserText(string text)
        {
            rbtnUser.Text = text;
        }
        public void SetBtnSGCText(string text)
        {
            rbtnSGC.Text = text;
        }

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
            this.rbtnDisabled = new ObtenexRadioButton();
            this.rbtnManual = new ObtenexRadioButton();
            this.rbtnUser = new ObtenexRadioButton();
            this.rbtnSGC = new ObtenexRadioButton();
            this.labInfo = new ObtenexLabel();
            this.btnFlushTime = new ObtenexTypeButton();
            this.labFlushTime = new ObtenexLabel();
            this.SuspendLayout();
            // 
            // rbtnDisabled
            // 
            this.rbtnDisabled.Location = new Point(25, 60);
            this.rbtnDisabled.Name = "rbtnDisabled";
            this.rbtnDisabled.Pushed = false;
            this.rbtnDisabled.PushedBackColor = Color.Red;
            this.rbtnDisabled.Size = new Size(270, 70);
            this.rbtnDisabled.TabIndex = 7;
            this.rbtnDisabled.Text = "rbtnDisabled";
            // 
            // rbtnManual
            // 
            this.rbtnManual.Location = new Point(345, 64);
            this.rbtnManual.Name = "rbtnManual";
            this.rbtnManual.Pushed = false;
            this.rbtnManual.PushedBackColor = Color.Red;
            this.rbtnManual.Size = new Size(270, 70);
            this.rbtnManual.TabIndex = 8;
            this.rbtnManual.Text = "rbtnManual";
            // 
            // rbtnUser
            // 
            this.rbtnUser.Location = new Point(25, 150);
            this.rbtnUser.Name = "rbtnUser";
            this.rbtnUser.Pushed = false;
            this.rbtnUser.PushedBackColor = Color.Red;
            this.rbtnUser.Size = new Size(270, 70);
            this.rbtnUser.TabIndex = 9;
            this.rbtnUser.Text = "rbtnUser";
            // 
            // rbtnSGC
            // 
            this.rbtnSGC.Location = new Point(345, 150);
            this.rbtnSGC.Name = "rbtnSGC";
            this.rbtnSGC.Pushed = false;
            this.rbtnSGC.PushedBackColor = Color.Red;
            this.rbtnSGC.Size = new Size(270, 70);
            this.rbtnSGC.TabIndex = 10;
            this.rbtnSGC.Text = "rbtnSGC";
            // 
            // labInfo
            // 
            this.labInfo.Location = new Point(25, 240);
            this.labInfo.Name = "labInfo";
            this.labInfo.Size = new Size(590, 90);
            this.labInfo.Text = "selected option described here";
            // 
            // btnFlushTime
            // 
            this.btnFlushTime.Location = new Point(345, 344);
            this.btnFlushTime.Name = "btnFlushTime";
            this.btnFlushTime.Size = new Size(80, 40);
            this.btnFlushTime.TabIndex = 13;
            this.btnFlushTime.Text = "5";
            // 
            // labFlushTime
            // 
            this.labFlushTime.Location = new Point(25, 354);
            this.labFlushTime.Name = "labFlushTime";
            this.labFlushTime.Size = new Size(300, 20);
            this.labFlushTime.Text = "Type flush time (5-20 s)";
            // 
            // ViewHyrdSetupUser
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.labFlushTime);
            this.Controls.Add(this.btnFlushTime);
            this.Controls.Add(this.labInfo);
            this.Controls.Add(this.rbtnSGC);
            this.Controls.Add(this.rbtnUser);
            this.Controls.Add(this.rbtnManual);
            this.Controls.Add(this.rbtnDisabled);
            this.Name = "ViewHyrdSetupUser";
            this.Controls.SetChildIndex(this.rbtnDisabled, 0);
            this.Controls.SetChildIndex(this.rbtnManual, 0);
            this.Controls.SetChildIndex(this.rbtnUser, 0);
            this.Controls.SetChildIndex(this.rbtnSGC, 0);
            this.Controls.SetChildIndex(this.labInfo, 0);
            this.Controls.SetChildIndex(this.btnFlushTime, 0);
            this.Controls.SetChildIndex(this.labFlushTime, 0);
            this.ResumeLayout(false);
        }
    }
}
