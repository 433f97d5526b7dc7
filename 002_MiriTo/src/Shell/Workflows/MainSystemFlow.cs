/*
 * System menu flow and its submenus. It starts on the system presenter, and the public On methods
 * jump straight to a page through OnClick, which replaces the current wizard. PrevWizard walks up
 * a fixed parent tree, for example FastSGC → PgaTest → Advanced → Start. NextWizard follows a few
 * forward chains: Start to Advanced, hydrogen sample to result to sensor setup, manual align to H2
 * setup, and ambient-limits oil type to list to editor. For FastSGC, TempControl and every state
 * NextWizard does not list, Next does nothing and the current wizard stays.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.Presenters;
using MiriTo.UI.Wizard;

using NLog;

namespace MiriTo.Shell.Workflows
{
    internal sealed class MainSystemFlow : Workflow
    {
        #region types

        /// <summary>
        /// PrevWizard gives each value its parent. For example, H2SetupUser → H2Setup → Advanced →
        /// Start, and from Start the flow completes.
        /// </summary>
        private enum State
        {
            Start,
            About,
            Host,
            Advanced,
            AppConf,
            FactoryNorm,
            CustomerNorm,
            PgaTest,
            HydrMeasSample,
            HydrResult,
            Language,
            H2Setup,
            H2SetupUser,
            H2SetupSensor,
            H2ManualAlign,
            FastSGC,
            TempControl,
            AmbientLimits_OilType,
            AmbientLimits_LimitsList,
            AmbientLimits_LimitsEdit,
        }

        #endregion

        #region private

        /// <summary>
        /// The page whose wizard was added last; PrevWizard and NextWizard branch on it.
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
        /// Back from Start, or from any state not listed here, completes the flow.
        /// </summary>
        protected override void PrevWizard()
        {
            switch (state)
            {
                case State.About:
                case State.Host:
                case State.Advanced:
                case State.Language:
                    CreateWizard(State.Start);
                    wizard.FirstView();
                    break;
                case State.AppConf:
                case State.PgaTest:
                case State.H2Setup:
                case State.TempControl:
                case State.AmbientLimits_OilType:
                    CreateWizard(State.Advanced);
                    wizard.FirstView();
                    break;

                case State.FactoryNorm:
                case State.CustomerNorm:
                    CreateWizard(State.AppConf);
                    wizard.FirstView();
                    break;

                case State.H2SetupUser:
                case State.H2SetupSensor:
                    CreateWizard(State.H2Setup);
                    wizard.FirstView();
                    break;

                // Both hydrogen measurement steps go back to the sensor setup page, not to the
                // page that opened them.
                case State.HydrMeasSample:
                case State.HydrResult:
                    CreateWizard(State.H2SetupSensor);
                    wizard.FirstView();
                    break;

                case State.H2ManualAlign:
                    CreateWizard(State.H2Setup);
                    wizard.FirstView();
                    break;

                case State.FastSGC:
                    CreateWizard(State.PgaTest);
                    wizard.FirstView();
                    break;

                case State.AmbientLimits_LimitsList:
                    CreateWizard(State.AmbientLimits_OilType);
                    wizard.FirstView();
                    break;

                case State.AmbientLimits_LimitsEdit:
                    CreateWizard(State.AmbientLimits_LimitsList);
                    wizard.FirstView();
                    break;
                    
                default:
                    FlowCompleted();
                    break;
            }
        }

        /// <summary>
        /// Unlike the other flows, the default case here does nothing instead of completing the
        /// flow.
        /// </summary>
        protected override void NextWizard()
        {
            switch (state)
            {
                case State.Start:
                    CreateWizard(State.Advanced);
                    wizard.FirstView();
                    break;
                
                // The result is shown only when the measurement succeeded and the system check
                // reported no error; otherwise the flow returns to the sensor setup page.
                case State.HydrMeasSample:
                    if (AppData.Instance.IsMeasSucceed && !AppData.Instance.IsSystemCheckError)
                    {
                        CreateWizard(State.HydrResult);
                        wizard.FirstView();
                    }
                    else
                    {
                        CreateWizard(State.H2SetupSensor);
                        wizard.FirstView();
                    }
                    break;

                case State.H2ManualAlign:
                    CreateWizard(State.H2Setup);
                    wizard.FirstView();
                    break;

                case State.HydrResult:
                    CreateWizard(State.H2SetupSensor);
                    wizard.FirstView();
                    break;

                case State.AmbientLimits_OilType:
                    CreateWizard(State.AmbientLimits_LimitsList);
                    wizard.FirstView();
                    break;

                case State.AmbientLimits_LimitsList:
                    CreateWizard(State.AmbientLimits_LimitsEdit);
                    wizard.FirstView();
                    break;

                // No wizard is created or completed here, so the flow stays on the current page.
                case State.FastSGC:
                case State.TempControl:
                default:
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
        /// Records the state before adding the matching wizard or presenter; every State value has
        /// a case.
        /// </summary>
        private void CreateWizard(State nextState)
        {
            state = nextState;
            switch (state)
            {
                case State.Start:
                    AddWizard(new SystemPresenter());
                    break;
                case State.About:
                    AddWizard(new AboutPresenter());
                    break;
                case State.Host:
                    AddWizard(new HostPresenter());
                    break;
                case State.Advanced:
                    AddWizard(new SystemAdvancedPresenter());
                    break;
                case State.AppConf:
                    AddWizard(new AppConfPresenter());
                    break;
                case State.FactoryNorm:
                    AddWizard(new FactoryConfigOilTypePresenter());
                    break;
                case State.CustomerNorm:
                    AddWizard(new CustomerConfigOilTypePresenter());
                    break;
                case State.PgaTest:
                    AddWizard(new PgaTestPresenter());
                    break;
                case State.HydrMeasSample:
                    // The wizard type depends on the shared measType: MeasSampleWizard when
                    // IsOilOrGas is true, SystemCheckWizard otherwise. Both branches are cast to
                    // Wizard so the conditional expression has a single type.
                    AddWizard(AppData.Instance.measType.IsOilOrGas() ? (Wizard)new MeasSampleWizard() : (Wizard)new SystemCheckWizard());
                    break;
                // Reuses the system check wizard; Next from this state returns to H2Setup.
                case State.H2ManualAlign:
                    AddWizard(new SystemCheckWizard());
                    break;
                case State.HydrResult:
                    AddWizard(new HydrCalibrResultWizard());
                    break;
                case State.Language:
                    AddWizard(new LanguageSelectPresenter());
                    break;
                case State.H2Setup:
                    AddWizard(new HyrdSetupPresenter());
                    break;
                case State.H2SetupUser:
                    AddWizard(new HyrdSetupUserPresenter());
                    break;
                case State.H2SetupSensor:
                    AddWizard(new HyrdSetupSensorPresenter());
                    break;
                case State.FastSGC:
                    AddWizard(new FastSGCWizard());
                    break;
                case State.TempControl:
                    AddWizard(new TempHeaterPresenter());
                    break;
                case State.AmbientLimits_OilType:
                    AddWizard(new AmbientLimitsOilTypePresenter());
                    break;
                case State.AmbientLimits_LimitsList:
                    AddWizard(new AmbientLimitsListPresenter());
                    break;
                case State.AmbientLimits_LimitsEdit:
                    AddWizard(new AmbientLimitsEditPresenter());
                    break;
            }
        }
        /// <summary>
        /// Removes the current wizard before creating and opening the next; the Prev and Next paths
        /// add without removing.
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
        /// Public entry points, each opening one page through OnClick.
        /// </summary>
        public void OnChangeLanguage()
        {
            OnClick(State.Language);
        }

        public void OnAdvanced()
        {
            OnClick(State.Advanced);
        }

        /// <summary>
        /// Opens the sample step directly; Back from it leads to H2SetupSensor, not to the page
        /// that called it.
        /// </summary>
        public void OnH2FactoryStart()
        {
            OnClick(State.HydrMeasSample);
        }

        public void OnAppConf()
        {
            OnClick(State.AppConf);
        }

        public void OnFactoryGasNorm()
        {
            OnClick(State.FactoryNorm);
        }
        public void OnCustomerGasNorm()
        {
            OnClick(State.CustomerNorm);
        }

        public void OnPgaTest()
        {
            OnClick(State.PgaTest);
        }

        public void OnAbout()
        {
            OnClick(State.About);
        }

        public void OnHost()
        {
            OnClick(State.Host);
        }

        public void OnH2Setup()
        {
            OnClick(State.H2Setup);
        }

        public void OnH2SetupSensor()
        {
            OnClick(State.H2SetupSensor);
        }

        public void OnH2SetupUser()
        {
            OnClick(State.H2SetupUser);
        }

        public void OnH2ManualAlign()
        {
            OnClick(State.H2ManualAlign);
        }

        public void OnFastSGC()
        {
            OnClick(State.FastSGC);
        }

        public void OnTempControl()
        {
            OnClick(State.TempControl);
        }
        public void OnAmbientLimits()
        {
            OnClick(State.AmbientLimits_OilType);
        }

        #endregion
    }
}
