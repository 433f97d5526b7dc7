/*
 * Setup menu flow. It starts on the setup menu, and each public On method opens one setup page by
 * replacing the current wizard through OnClick. Back follows a small tree: number format and time
 * zone return to the local page, the gas-limits editor returns to the gas-limits selection, and
 * the other pages return to the menu. Next is used only to go from the gas-limits selection to its
 * editor; everything else completes the flow.
 */
using System;

using MiriTo.Shell.Presenters;
using MiriTo.UI.Wizard;

using NLog;

namespace MiriTo.Shell.Workflows
{
    internal class MainSetupFlow : Workflow
    {
        #region types

        private enum State
        {
            Start,
            Local,
            NumberFormat,
            Icons,
            TimeZone,
            BottleLid,
            GasLimitsSelect,
            GasLimitsEdit,
            OilTypeSelect
        }

        #endregion

        #region private

        /// <summary>
        /// The page currently open; PrevWizard and NextWizard both branch on it.
        /// </summary>
        private State state;

        #endregion

        #region public methods

        public override void Start()
        {
            CreateWizard(State.Start);
            wizard.FirstView();
        }

        #endregion
        
        #region protected methods

        /// <summary>
        /// For example, TimeZone goes back to Local, Local goes back to Start, and Start falls to
        /// the default and ends the flow.
        /// </summary>
        protected override void PrevWizard()
        {
            switch (state)
            {
                case State.Local:
                case State.Icons:
                case State.BottleLid:
                case State.GasLimitsSelect:
                case State.OilTypeSelect:
                    CreateWizard(State.Start);
                    wizard.FirstView();
                    break;
                case State.NumberFormat:
                    CreateWizard(State.Local);
                    wizard.FirstView();
                    break;
                case State.TimeZone:
                    CreateWizard(State.Local);
                    wizard.FirstView();
                    break;
                case State.GasLimitsEdit:
                    CreateWizard(State.GasLimitsSelect);
                    wizard.FirstView();
                    break;
                default:
                    FlowCompleted();
                    break;
            }
        }

        /// <summary>
        /// Only GasLimitsSelect continues forward. Next from any other page, the editor included,
        /// completes the flow.
        /// </summary>
        protected override void NextWizard()
        {
            switch (state)
            {
                case State.GasLimitsSelect:
                    // The selection is stored when its page stops, before the editor reads it.
                    RemoveWizard();
                    CreateWizard(State.GasLimitsEdit);
                    wizard.FirstView();
                    break;

                default:
                    FlowCompleted();
                    break;
            }
        }

        protected override void GoHome()
        {
            FlowCompleted();
        }
        
        #endregion

        #region private methods

        /// <summary>
        /// Records the state first, then adds the page for it; every State value has a case.
        /// </summary>
        private void CreateWizard(State nextState)
        {
            state = nextState;
            switch (state)
            {
                case State.Start:
                    AddWizard(new SetupPresenter());
                    break;
                case State.Local:
                    AddWizard(new SetupLocalPresenter());
                    break;
                case State.NumberFormat:
                    AddWizard(new SetupNumberFormatPresenter());
                    break;
                case State.TimeZone:
                    AddWizard(new TimeZoneSelectPresenter());
                    break;
                case State.BottleLid:
                    AddWizard(new MoistSensorSelectPresenter());
                    break;
                case State.GasLimitsSelect:
                    AddWizard(new GasLimitsSetupSelectPresenter());
                    break;
                case State.GasLimitsEdit:
                    AddWizard(new GasLimitsEditPresenter());
                    break;
                case State.OilTypeSelect:
                    AddWizard(new CustomerSetupOilTypePresenter());
                    break;
                case State.Icons:
                    AddWizard(new SetupIconsPresenter());
                    break;
            }
        }
        /// <summary>
        /// Removes the current wizard before creating the next one and opening its first view; the
        /// Prev path adds without removing.
        /// </summary>
        private void OnClick(State next)
        {
            RemoveWizard();
            CreateWizard(next);
            wizard.FirstView();
        }

        #endregion

        #region public

        /// <summary>
        /// Public entry points, each opening one setup page through OnClick.
        /// </summary>
        public void OnSetupLocal()
        {
            OnClick(State.Local);
        }

        public void OnSetupNumberFormat()
        {
            OnClick(State.NumberFormat);
        }

        public void OnChangeTimeZone()
        {
            OnClick(State.TimeZone);
        }

        public void OnBottleLid()
        {
            OnClick(State.BottleLid);
        }

        public void OnGasLimits()
        {
            OnClick(State.GasLimitsSelect);
        }

        public void OnOilType()
        {
            OnClick(State.OilTypeSelect);
        }

        public void OnSetupIcons()
        {
            OnClick(State.Icons);
        }

        #endregion
    }
}
