/*
 * Three-view wizard that steps through entering a hydrogen concentration, a factor page and a
 * results page. Back moves one view earlier, or leaves the wizard from the first view. Next from
 * the factor or results view hands control to the owning flow through WizardNext, so the results
 * view is reached only through the public ViewResults method. Home leaves only after the user
 * confirms cancelling, and that confirmation stays latched.
 */
using System;
using System.Windows.Forms;

using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using MiriTo.UI.MVP;
using MiriTo.UI.Wizard;

using NLog;

namespace MiriTo.Shell.Workflows
{
    internal sealed class HydrCalibrResultWizard : Wizard
    {
        private enum State
        {
            HydrConc,
            ConsFactor,
            ViewResults
        }

        private static readonly Logger logger = LogManager.GetLogger("HydrCalibrResultWizard");

        /// <summary>
        /// The current view. Back and Next both switch on it, so ShowView must be the only place
        /// that changes it.
        /// </summary>
        private State state;
        /// <summary>
        /// Latched to true by IsCancelConfirmed and never reset, so the prompt is shown at most
        /// until the first Yes.
        /// </summary>
        private bool canceled;

        public HydrCalibrResultWizard()
        {
            logger.Debug(logger.Name);
        }

        public override void FirstView()
        {
            ShowView(State.HydrConc);
        }

        public override void LastView()
        {
            throw new Exception(string.Format("{0}.LastView was not defined!", logger.Name));
        }

        /// <summary>
        /// Stops the running presenter before starting the one for nextState; a value with no case
        /// throws.
        /// </summary>
        private void ShowView(State nextState)
        {
            ViewManager.StopPresenter();

            state = nextState;
            switch (state)
            {
                case State.HydrConc:
                    ViewManager.StartPresenter(new TypeHydrConcPresenter());
                    break;
                case State.ConsFactor:
                    ViewManager.StartPresenter(new HydrCalibrConsFactorPresenter());
                    break;
                case State.ViewResults:
                    ViewManager.StartPresenter(new HydrCalibrResultsPresenter());
                    break;
                default:
                    throw new Exception(string.Format("{0}.ShowView for {1} was not defined!", logger.Name, state));

            }
        }

        /// <summary>
        /// Back walks the chain in reverse, for example ViewResults → ConsFactor → HydrConc, and
        /// then leaves the wizard through WizardBack.
        /// </summary>
        public override void Back()
        {
            logger.Debug(string.Format("Back state {0}", state));

            switch (state)
            {
                case State.HydrConc:
                    WizardBack();
                    break;

                case State.ConsFactor:
                    ShowView(State.HydrConc);
                    break;

                case State.ViewResults:
                    ShowView(State.ConsFactor);
                    break;

                default:
                    throw new Exception(string.Format("{0}.Back for {1} was not defined!", logger.Name, state));

            }
        }

        /// <summary>
        /// Only HydrConc advances within the wizard. Both later views pass control outward, so the
        /// owning flow decides what follows.
        /// </summary>
        public override void Next()
        {
            logger.Debug(string.Format("Next state {0}", state));

            switch (state)
            {
                case State.HydrConc:
                    ShowView(State.ConsFactor);
                    break;

                case State.ConsFactor:
                    WizardNext();
                    break;
                case State.ViewResults:
                    WizardNext();
                    break;
                default:
                    throw new Exception(string.Format("{0}.Next for {1} was not defined!", logger.Name, state));

            }
        }

        /// <summary>
        /// Returns without navigating when the user answers No; the prompt reappears on the next
        /// Home.
        /// </summary>
        public override void Home()
        {
            if (!IsCancelConfirmed)
            {
                return;
            }

            logger.Debug(string.Format("Home|state {0}", state));

            WizardHome();
        }

        #region private

        /// <summary>
        /// Asks once per Home or cancel attempt until Yes is chosen; after that it returns true
        /// with no dialog.
        /// </summary>
        private bool IsCancelConfirmed
        {
            get
            {
                if (!canceled)
                {
                    canceled = MsgBox.ShowModal(Res.MsgCancelProgress, Res.BtnYes, Res.BtnNo).Equals(DialogResult.Yes);
                }
                return canceled;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Entry point used from outside to jump to the results view from any current view. Back
        /// from there goes to ConsFactor, whatever view came before.
        /// </summary>
        public void ViewResults()
        {
            ShowView(State.ViewResults);
        }

        #endregion
    }
}
