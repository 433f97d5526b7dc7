/*
 * Base for wizard pages: it owns the Back, Next and Home buttons and a status line, and forwards
 * each button press to the page's presenter. A presenter is attached after construction through
 * AssignPresenter. From then on the presenter drives the page by enabling, hiding and relabelling
 * the three buttons and setting the status text. Derived pages such as the typed-value step use
 * the protected presenter field for their own controls.
 */
using MiriTo.UI;
using MiriTo.UI.MVP.Interfaces;
using MiriTo.UI.Wizard.Interfaces;

#region Using directives

using System.ComponentModel;
using NLog;

#endregion

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal partial class ViewWizard<TPresenter> : ObtenexView, IView, IViewWizard
        where TPresenter : class, IPresenterWizard
    {
        /// <summary>
        /// This stays null until AssignPresenter runs, and the button handlers dereference it on
        /// each press.
        /// </summary>
        protected TPresenter presenter;

        /// <summary>
        /// ctor
        /// </summary>
        public ViewWizard()
        {
            InitializeComponent();

            btnBack.MouseDown += (b, c) => presenter.Back();
            btnNext.MouseDown += (b, c) => presenter.Next();
            btnHome.MouseDown += (b, c) => presenter.Home();
        }

        #region Implementation: IViewWizard

        public void AssignPresenter(object p)
        {
            HideIcons();
            // The as cast yields null for an object that is not a TPresenter, which leaves the
            // page without a presenter; the log line below records which of the two cases
            // happened.
            presenter = p as TPresenter;

            if (presenter != null)
            {
                LogManager.GetLogger("ViewWizard").Debug("AssignPresenter|{0} <-> {1}", GetType().Name, presenter.GetType().Name);
            }
            else
            {
                LogManager.GetLogger("ViewWizard").Debug("AssignPresenter|{0} <-> null", GetType().Name);
            }
        }

        public void EnableButtons(bool back, bool next, bool home)
        {
            btnBack.Enabled = back;
            btnNext.Enabled = next;
            btnHome.Enabled = home;
        }

        public void VisibleButtons(bool back, bool next, bool home)
        {
            btnBack.Visible = back;
            btnNext.Visible = next;
            btnHome.Visible = home;
        }

        public void SetButtonsText(string back, string next, string home)
        {
            btnBack.Text = back;
            btnNext.Text = next;
            btnHome.Text = home;
        }

        /// <summary>
        /// This does the same as the StatusText setter.
        /// </summary>
        public void SetStatusText(string text)
        {
            statusLabel.Text = text;
        }

        public string StatusText { set { statusLabel.Text = value; } }

        public ObtenexButton ButtonBack { get { return btnBack; } }

        public ObtenexButton ButtonNext { get { return btnNext; } }

        public ObtenexButton ButtonHome { get { return btnHome; } }

        #endregion Implementation: IViewWizard
    }
}
