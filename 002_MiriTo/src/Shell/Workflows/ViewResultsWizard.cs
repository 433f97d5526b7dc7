/*
 * Runs the results-viewing wizard as a state machine in which each State maps to one presenter.
 * ShowView stops the current presenter, records the new state and starts that state's presenter.
 * Back and Next choose the following state from the current one, and presenters call the public
 * API methods to jump to filter or error screens. FirstView and LastView both open record
 * selection. Filter edits land in one ProbeFilter read from the store, and stepping back from a
 * single-field filter view copies the field's value from AppData into that filter.
 */
using System;
using NLog;
using MiriTo.UI.Wizard;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using MiriTo.UI.MVP;
using MiriTo.Infrastructure.Services;
using MiriTo.DAL.BusinessObjects;

namespace MiriTo.Shell.Workflows
{
    internal sealed class ViewResultsWizard : Wizard
    {
        /// <summary>
        /// ShowView and Back have a case for each of the 16 values. Next handles only FilterSelect,
        /// SelectRecord, ErrorCheck and ErrorCheckResolve and throws for the rest.
        /// </summary>
        enum State
        {
            FilterSelect,
            FilterAsset,
            FilterProbe,
            FilterEquipName,
            FilterEquipType,
            FilterDate,
            FilterMfr,
            FilterLocation,
            FilterSampPoint,
            FilterSerial,
            FilterMeasType,
            FilterOilType,
            SelectRecord,
            ErrorCheck,
            ErrorCheckResolve,
            ErrorCheckCaution
        }

        private static readonly Logger logger = LogManager.GetLogger("ViewResultsWizard");

        /// <summary>
        /// Only ShowView sets this, so it names the presenter it last started. Back and Next branch
        /// on it.
        /// </summary>
        private State state;

        /// <summary>
        /// Shared data whose asset, measType and oilType fields supply the values Back writes into
        /// the filter, and whose errorData chooses the first error screen.
        /// </summary>
        private readonly Common.BusinessObjects.AppData appData = Common.BusinessObjects.AppData.Instance;
        /// <summary>
        /// Read once when the wizard is created, under the ViewResults key. Every filter change
        /// made in this class writes to this instance.
        /// </summary>
        private readonly ProbeFilter filter = Database.Instance.Store.FilterGet(ProbeFilter.ViewResults);

        public ViewResultsWizard()
        {
            logger.Debug(logger.Name);
        }

        /// <summary>
        /// Entering the wizard from either end lands on record selection rather than on a filter
        /// view.
        /// </summary>
        public override void FirstView()
        {
            ShowView(State.SelectRecord);
        }
        public override void LastView()
        {
            ShowView(State.SelectRecord);
        }

        private void ShowView(State nextState)
        {
            // The running presenter is stopped before the state changes, so a new presenter never
            // starts alongside the old one.
            ViewManager.StopPresenter();

            state = nextState;
            switch (state)
            {
                case State.FilterSelect:
                    ViewManager.StartPresenter(new FilterResultsPresenter());
                    break;
                case State.FilterAsset:
                    ViewManager.StartPresenter(new SetFilterAssetItemsPresenter());
                    break;
                case State.FilterProbe:
                    ViewManager.StartPresenter(new SetFilterProbeItemsPresenter());
                    break;
                case State.FilterEquipName:
                    ViewManager.StartPresenter(new EquipmentResultPresenter());
                    break;
                case State.FilterEquipType:
                    ViewManager.StartPresenter(new EquipTypeResultsPresenter());
                    break;
                case State.FilterDate:
                    ViewManager.StartPresenter(new DateSpanPresenter());
                    break;
                case State.FilterMfr:
                    ViewManager.StartPresenter(new MfrNameResultPresenter());
                    break;
                case State.FilterLocation:
                    ViewManager.StartPresenter(new LocationResultPresenter());
                    break;
                case State.FilterSampPoint:
                    ViewManager.StartPresenter(new SampPointResultPresenter());
                    break;
                case State.FilterSerial:
                    ViewManager.StartPresenter(new SerialResultPresenter());
                    break;
                case State.FilterMeasType:
                    ViewManager.StartPresenter(new FilterMeasTypeListSelectPresenter());
                    break;
                case State.FilterOilType:
                    ViewManager.StartPresenter(new FilterOilTypeListSelectPresenter());
                    break;
                case State.SelectRecord:
                    ViewManager.StartPresenter(new SelectRecordPresenter());
                    break;
                case State.ErrorCheck:
                    ViewManager.StartPresenter(new ErrorCheckSavedPresenter());
                    break;
                case State.ErrorCheckResolve:
                    ViewManager.StartPresenter(new ErrorCheckResolveSavedPresenter());
                    break;
                case State.ErrorCheckCaution:
                    ViewManager.StartPresenter(new ErrorCheckCautionAmbientSavedPresenter());
                    break;
                default:
                    // Every State value has a case above, so only a value cast from outside the
                    // enum's range reaches this.
                    throw new System.Exception(string.Format("{0}.ShowView for {1} was not defined!", logger.Name, state));
            }
        }

        /// <summary>
        /// Back moves up a tree. Asset field views return to FilterAsset, and measurement type, oil
        /// type and date return to FilterProbe. FilterAsset and FilterProbe return to FilterSelect,
        /// and FilterSelect and SelectRecord lead back to each other. Example: FilterMfr goes to
        /// FilterAsset, then FilterSelect, then SelectRecord.
        /// </summary>
        public override void Back()
        {
            logger.Debug(string.Format("Back|state {0}", state));
            switch (state)
            {
                case State.FilterSelect:    // go to select record
                    ShowView(State.SelectRecord);
                    break;
                case State.FilterAsset:     // from asset filter, return to select filter items
                case State.FilterProbe:     // from probe filter, return to selector filter items
                    ShowView(State.FilterSelect);
                    break;
                case State.SelectRecord:    // from select record, go to filter view
                    ShowView(State.FilterSelect);
                    break;
                case State.FilterEquipName:// from equip name field, return to asset items and restore filter value.
                    // The field is set from the value held in appData.asset before leaving. The
                    // other asset and probe field cases below follow the same pattern with their
                    // own fields.
                    filter.EquipName = appData.asset.Equipment;
                    ShowView(State.FilterAsset);
                    break;
                case State.FilterEquipType:// from equip type field, return to asset items and restore filter value.
                    filter.EquipType = appData.asset.EquipType;
                    ShowView(State.FilterAsset);
                    break;
                case State.FilterMfr:// from Mfr name field, return to asset items and restore filter value.
                    filter.MfrName = appData.asset.MfrName;
                    ShowView(State.FilterAsset);
                    break;
                case State.FilterLocation: // from location field, return to asset items and restore filter value.
                    filter.Location = appData.asset.Location;
                    ShowView(State.FilterAsset);
                    break;
                case State.FilterSampPoint: // from sampling point field, return to asset items and restore filter value.
                    filter.SampPoint = appData.asset.SamplingPoint;
                    ShowView(State.FilterAsset);
                    break;
                case State.FilterSerial: // from serial number field, return to asset items and restore filter value.
                    filter.Serial = appData.asset.Serial;
                    ShowView(State.FilterAsset);
                    break;
                case State.FilterMeasType: // from measurement type field, return to probe items and restore filter value.
                    filter.MeasType = appData.measType;
                    ShowView(State.FilterProbe);
                    break;
                case State.FilterOilType: // from oil type field, return to probe items and restore filter value.
                    filter.OilType = appData.oilType;
                    ShowView(State.FilterProbe);
                    break;
                // Unlike the other field views, nothing is copied into the filter when leaving the
                // date view.
                case State.FilterDate: // from filter date view, return to probe items
                    ShowView(State.FilterProbe);
                    break;

                // Back from either of these error screens skips straight to record selection and
                // does not step through the other error screens.
                case State.ErrorCheck: // user hits home in error view screen
                case State.ErrorCheckCaution: // hit home so go back to select record
                    ShowView(State.SelectRecord);
                    break;

                // step backwards in the error view
                case State.ErrorCheckResolve:
                    ShowView(State.ErrorCheck);
                    break;

                default:
                    throw new System.Exception(string.Format("{0}.Back for {1} was not defined!", logger.Name, state));
            }

        }
        /// <summary>
        /// Next moves forward from only four states. Every other state throws here, so those
        /// screens leave through Back, Home or an API method.
        /// </summary>
        public override void Next()
        {
            logger.Debug(string.Format("Next|state {0}", state));
            switch (state)
            {
                // from filter view, go to select record
                case State.FilterSelect:
                    ShowView(State.SelectRecord);
                    break;

                // from select record, go to wizard home
                case State.SelectRecord:
                    // Going forward from record selection is handed to the base Wizard through
                    // WizardNext instead of showing another state.
                    WizardNext();
                    break;

                case State.ErrorCheck:      // next from edit screen should get to the "your probe is bad screen"
                    ShowView(State.ErrorCheckResolve);
                    break;

                case State.ErrorCheckResolve:   // continue from info screen should get to ambient warning screen, if apply.
                    // Next from ErrorCheckCaution is not handled and throws, so the caution screen
                    // is left through Back or Home.
                    ShowView(State.ErrorCheckCaution);
                    break;

                default:
                    throw new System.Exception(string.Format("{0}.Next for {1} was not defined!", logger.Name, state));
            }
        }
        public override void Home()
        {
            logger.Debug(string.Format("Home|state {0}", state));
            // Home ignores the current state and always calls WizardHome.
            WizardHome();
        }


        #region API - From Presenter

        public void ShowErrors()
        {
            // When non_ambient_error is true, the screens run ErrorCheck, then ErrorCheckResolve,
            // then ErrorCheckCaution. When it is false, the sequence starts directly at the
            // caution screen.
            ShowView(appData.errorData.non_ambient_error ? State.ErrorCheck : State.ErrorCheckCaution);
        }

        public void FilterAsset()
        {
            ShowView(State.FilterAsset);
        }
        public void FilterProbe()
        {
            ShowView(State.FilterProbe);
        }
        /// <summary>
        /// Shows the same screen as FilterAsset.
        /// </summary>
        public void ChangeResultsFilter()
        {
            ShowView(State.FilterAsset);
        }

        public void AddEquipNameFilter()
        {
            ShowView(State.FilterEquipName);
        }
        public void AddEquipTypeFilter()
        {
            ShowView(State.FilterEquipType);
        }
        public void AddLocationFilter()
        {
            ShowView(State.FilterLocation);
        }
        public void AddSampPointFilter()
        {
            ShowView(State.FilterSampPoint);
        }
        public void AddSerialFilter()
        {
            ShowView(State.FilterSerial);
        }
        public void AddMfrFilter()
        {
            ShowView(State.FilterMfr);
        }

        public void AddDateFilter()
        {
            ShowView(State.FilterDate);
        }

        public void AddMeasTypeFilter()
        {
            ShowView(State.FilterMeasType);
        }

        public void AddOilTypeFilter()
        {
            ShowView(State.FilterOilType);
        }

        public void AddCommentFilter()
        {
            string comment = KeyboardHelper.TypeText(Res.TitleTypeComment);
            // An empty result, such as a cancelled entry, leaves the filter's previous comment in
            // place.
            if (comment == string.Empty) return;
            filter.Comment = comment;
        }

        public void AddLastProbesFilter()
        {
            // Example: "5" sets LastProbes to 5. "0" or "-3" shows the wrong-value message, and a
            // number too large for Int32 throws OverflowException, which shows the same message.
            // In every rejected case LastProbes keeps its old value.
            string lastProbes = KeyboardHelper.TypeNumeric(Res.TextLastProbes);
            if (lastProbes == string.Empty) return;

            try
            {
                Int32 iLastProbes = Convert.ToInt32(lastProbes);
                if (iLastProbes <= 0)
                    MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
                else
                    filter.LastProbes = iLastProbes;
            }
            catch (System.FormatException)
            {
                // Text that Convert.ToInt32 cannot parse as an integer ends here.
                MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
            }
            catch (System.OverflowException)
            {
                MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
            }
        }

        #endregion

    }
}
