/*
 * Walks the user through the measurement-detail screens in a fixed order, running one presenter
 * per step. ShowView stops the current presenter, records the new state and starts that state's
 * presenter, and Next and Back choose the target state from the current one. The forward path runs
 * from EquipType through Serial and Source, visits OilType only when appData.measType.IsOil(), and
 * ends at GasLimitsSelect, where Next leaves through WizardNext. GasLimitsEdit sits off that path
 * and is reached only through EditGasLimits. Destroy saves the details through AppData every time
 * the wizard is torn down.
 */
using System;
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using MiriTo.UI.MVP;
using MiriTo.UI.Wizard;
using Res = MiriTo.Resources.Res;

namespace MiriTo.Shell.Workflows
{
    internal sealed class MeasDetailsWizard : Wizard
    {
        /// <summary>
        /// The logger's name is also written into the exception messages and the constructor's
        /// debug line.
        /// </summary>
        private static readonly Logger logger = LogManager.GetLogger("MeasDetailsWizard");

        /// <summary>
        /// The declaration order matches the forward path of Next, but values are never compared,
        /// so only the switch statements decide the transitions.
        /// </summary>
        private enum State
        {
            EquipType,
            Location,
            EquipName,
            SamplingPoint,
            MfrName,
            MfrModel,
            Serial,
            Source,
            OilType,
            GasLimitsSelect,
            GasLimitsEdit
        };

        /// <summary>
        /// Set only in ShowView; Back and Next branch on it to pick the neighbouring step.
        /// </summary>
        private State state;

        private readonly AppData appData = AppData.Instance;

        public MeasDetailsWizard()
        {
            logger.Debug(logger.Name);
            // Clears the flag on entry; Destroy clears it again if it was raised while this wizard
            // was open.
            DiagnosisChangedFlag.Reset();
        }

        public override void FirstView()
        {
            ShowView(State.EquipType);
        }

        /// <summary>
        /// Re-entering at the end opens GasLimitsSelect, the last screen Next visits before it
        /// leaves the wizard.
        /// </summary>
        public override void LastView()
        {
            ShowView(State.GasLimitsSelect);
        }

        public override void Destroy()
        {
            base.Destroy();
            // Runs after base.Destroy on every exit path, whether through Back, Next or Home.
            AppData.Instance.SaveMeasDetails();
            if (DiagnosisChangedFlag.Modified) DiagnosisChangedFlag.Reset();
        }

        private void ShowView(State nextState)
        {
            // The outgoing presenter is stopped before state changes and the next presenter is
            // started.
            ViewManager.StopPresenter();

            state = nextState;
            switch (state)
            {
                case State.EquipName:
                    ViewManager.StartPresenter(new EquipmentSelectPresenter());
                    break;
                case State.EquipType:
                    ViewManager.StartPresenter(new EquipTypePresenter());
                    break;
                case State.Location:
                    ViewManager.StartPresenter(new LocationSelectPresenter());
                    break;
                case State.SamplingPoint:
                    ViewManager.StartPresenter(new SampPointSelectPresenter());
                    break;
                case State.MfrName:
                    ViewManager.StartPresenter(new MfrNameSelectPresenter());
                    break;
                case State.MfrModel:
                    ViewManager.StartPresenter(new MfrModelSelectPresenter());
                    break;
                case State.Serial:
                    ViewManager.StartPresenter(new SerialSelectPresenter());
                    break;
                case State.Source:
                    ViewManager.StartPresenter(new OptionDetailsPresenter());
                    break;
                case State.OilType:
                    ViewManager.StartPresenter(new CustomerOilTypePresenter());
                    break;
                case State.GasLimitsSelect:
                    ViewManager.StartPresenter(new GasLimitsMeasDetailsSelectPresenter());
                    break;
                case State.GasLimitsEdit:
                    ViewManager.StartPresenter(new GasLimitsEditPresenter());
                    break;
                default:
                    // Every State value has a case, so this is reached only by a value outside the
                    // enum.
                    throw new Exception(string.Format(@"{0}.ShowView for {1} was not defined!", logger.Name, state));
            }
        }

        public override void Back()
        {
            logger.Debug(string.Format(@"Back state {0}", state));
            switch (state)
            {
                case State.EquipType:
                    // The first step has no earlier screen, so Back hands control back through
                    // WizardBack.
                    WizardBack();
                    break;
                case State.Location:
                    ShowView(State.EquipType);
                    break;
                case State.EquipName:
                    ShowView(State.Location);
                    break;
                case State.SamplingPoint:
                    ShowView(State.EquipName);
                    break;
                case State.MfrName:
                    ShowView(State.SamplingPoint);
                    break;
                case State.MfrModel:
                    ShowView(State.MfrName);
                    break;
                case State.Serial:
                    ShowView(State.MfrModel);
                    break;
                case State.Source:
                    ShowView(State.Serial);
                    break;
                case State.OilType:
                    ShowView(State.Source);
                    break;
                case State.GasLimitsSelect:
                    // Mirrors the branch in Next: oil measurements return to OilType, and others
                    // skip back to Source because they never visited OilType.
                    if (appData.measType.IsOil())
                        ShowView(State.OilType);
                    else ShowView(State.Source);
                    break;
                case State.GasLimitsEdit:
                    // The edit screen sits off the main path, so Back returns to the selection
                    // screen it was opened from.
                    ShowView(State.GasLimitsSelect);
                    break;
                default:
                    throw new Exception(string.Format(@"{0}.Back for {1} was not defined!", logger.Name, state));
            }
        }

        public override void Next()
        {
            logger.Debug(string.Format(@"Next|state {0}", state));
            switch (state)
            {
                case State.EquipType:
                    ShowView(State.Location);
                    break;
                case State.Location:
                    ShowView(State.EquipName);
                    break;
                case State.EquipName:
                    ShowView(State.SamplingPoint);
                    break;
                case State.SamplingPoint:
                    ShowView(State.MfrName);
                    break;
                case State.MfrName:
                    ShowView(State.MfrModel);
                    break;
                case State.MfrModel:
                    ShowView(State.Serial);
                    break;
                case State.Serial:
                    ShowView(State.Source);
                    break;
                case State.Source:
                    // Only oil measurements get the OilType step; for example, a non-oil
                    // measurement goes from Source straight to GasLimitsSelect.
                    if (appData.measType.IsOil())
                        ShowView(State.OilType);
                    else ShowView(State.GasLimitsSelect);
                    break;
                case State.OilType:
                    ShowView(State.GasLimitsSelect);
                    break;
                case State.GasLimitsSelect:
                    // The limits-changed notice is raised before leaving, every time Next passes
                    // GasLimitsSelect, whether or not the limits were edited.
                    ErrorCheck.NotifyLimitsChanged();
                    WizardNext();
                    break;
                default:
                    throw new Exception(string.Format(@"{0}.Next for {1} was not defined!", logger.Name, state));
            }
        }

        public override void Home()
        {
            logger.Debug(string.Format(@"Home|state {0}", state));
            // Leaves through WizardHome from any step, without walking back through the earlier
            // screens.
            WizardHome();
        }

        public void EditGasLimits()
        {
            // This is the only path into GasLimitsEdit; neither Next nor Back leads there.
            ShowView(State.GasLimitsEdit);
        }
    }
}
