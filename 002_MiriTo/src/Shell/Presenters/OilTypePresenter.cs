/*
 * Lets the user view and edit named oil types, each holding a gain and an offset per gas, taken
 * from either the factory or the customer norm list. The abstract base fills the type list and
 * shows eight gas rows for the selected type, and it handles add, rename, remove and edit through
 * keyboard dialogs. Leaving the screen commits the selected type as current. The subclasses only
 * choose the norm list, the factory flag, the title, which navigation buttons show, the capture
 * name and the number of decimals.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;

using MiriTo.Common.BusinessObjects;

using MiriTo.Resources;

using MiriTo.DAL.BusinessObjects;

namespace MiriTo.Shell.Presenters
{
    #region CONFIG FACTORY TYPES
    /// <summary>
    /// The factory variant works on FactoryNorms, shows two decimals, hides Next and Home, and
    /// never writes the oil type into AppData.
    /// </summary>
    internal class FactoryConfigOilTypePresenter : OilTypePresenter
    {
        protected override string StatusText
        {
            get { return string.Format("{0} > {1}", R.TitleAppConf, Res.TitleFactoryOilType); }
        }
        protected override bool VisibleNext
        {
            get { return false; }
        }
        protected override bool VisibleHome
        {
            get { return false; }

        }
        protected override bool isFactory
        {
            get { return true; }
        }
        protected override AppConf.ResultNormList norms
        {
            get { return AppConf.FactoryNorms; }
        }
        protected override string Format(float gas)
        {
            return gas.ToString("F2");
        }
    }
    #endregion
    #region CONFIG CUSTOMER TYPES
    /// <summary>
    /// Customer list reached from configuration: Next and Home are hidden, and everything else
    /// comes from CustomerOilTypePresenter.
    /// </summary>
    internal class CustomerConfigOilTypePresenter : CustomerOilTypePresenter
    {
        protected override string StatusText
        {
            get { return string.Format("{0} > {1}", R.TitleAppConf, Res.TitleCustomerOilType); }
        }
        protected override bool VisibleNext
        {
            get { return false; }
        }
        protected override bool VisibleHome
        {
            get { return false; }
        }
    }
    #endregion
    #region SETUP CUSTOMER TYPES
    /// <summary>
    /// Customer list reached from setup: only Next is hidden, and it has its own capture name.
    /// </summary>
    internal class CustomerSetupOilTypePresenter : CustomerOilTypePresenter
    {
        protected override string StatusText
        {
            get { return string.Format("{0} > {1}", Res.TitleSetup, Res.TitleOilType); }
        }
        protected override bool VisibleNext
        {
            get { return false; }
        }
        public override string CaptureName { get { return "Setup_OilType"; } }
    }
    #endregion
    #region COMMON CUSTOMER TYPES
    /// <summary>
    /// The shared customer behaviour: CustomerNorms, no factory restrictions, and a title built by
    /// passing 9 and 10 into TitleNewMeasurementSample.
    /// </summary>
    internal class CustomerOilTypePresenter : OilTypePresenter
    {
        protected override string StatusText
        {
            get { return string.Format(Res.TitleNewMeasurementSample, 9, 10, Res.TitleOilType); }
        }
        public override string CaptureName { get { return "NewMeas_09_OilTypes"; } }
        protected override bool isFactory
        {
            get { return false; }
        }
        protected override AppConf.ResultNormList norms
        {
            get { return AppConf.CustomerNorms; }
        }
    }
    #endregion
    #region COMMON TYPES
    internal abstract class OilTypePresenter : PresenterWizard<ViewOilType>
    {
        /// <summary>
        /// Shared application data; OnStop writes the chosen oil type into it for customer lists.
        /// </summary>
        private readonly AppData appData = AppData.Instance;

        protected abstract bool isFactory { get; }
        protected abstract AppConf.ResultNormList norms { get; }

        protected override void OnStart()
        {
            base.OnStart();

            view.ButtonEditText = Res.BtnEdit;
            view.ButtonRenameText = Res.BtnRename;
            view.ButtonRemoveText = Res.BtnRemove;
            view.ButtonAddNewText = Res.BtnAddNew;

            SetHeaders();
            FillTypes();
        }
        protected override void OnStop()
        {
            // The highlighted index becomes current. For customer lists only, that norm's OilType
            // is also copied into AppData.
            int index = view.SelectedTypeIndex;
            AppConf.ResultNorm norm = norms.ElementAt(index);
            norms.SetCurrent(index);

            if (!isFactory)
                appData.oilType = norm.OilType;

            base.OnStop();
        }

        private void SetHeaders()
        {
            view.SetHeaders(Res.Gas, Res.Abbr, Res.Gain, Res.Offset);
        }
        private void FillTypes()
        {
            List<string> typeList = norms.Select(x => x.Name).ToList();
            view.FillListType(typeList);

            // Falls back to the first type when the current one is not in the list (-1).
            int index = norms.FindIndex(norms.Current);
            view.SelectedTypeIndex = index >= 0 ? index : 0;
        }
        private void FillValues(int index)
        {
            AppConf.ResultNorm norm = norms.ElementAt(index);

            var valueList = new List<string[]>();
            // The row order here is the idxValue that Edit later passes to Gain.Get and Change for
            // the same row.
            valueList.Add(new string[] { Res.GasNameHydrogen, R.GasAbbrHydrogen, Format(norm.Gain.Hydrogen), Format(norm.Offset.Hydrogen) });
            valueList.Add(new string[] { Res.GasNameWater, R.GasAbbrWater, Format(norm.Gain.Water), Format(norm.Offset.Water) });
            valueList.Add(new string[] { Res.GasNameCarbonDioxide, R.GasAbbrCarbonDioxide, Format(norm.Gain.CarbonDioxide), Format(norm.Offset.CarbonDioxide) });
            valueList.Add(new string[] { Res.GasNameCarbonMonoxide, R.GasAbbrCarbonMonoxide, Format(norm.Gain.CarbonMonoxide), Format(norm.Offset.CarbonMonoxide) });
            valueList.Add(new string[] { Res.GasNameEthylene, R.GasAbbrEthylene, Format(norm.Gain.Ethylene), Format(norm.Offset.Ethylene) });
            valueList.Add(new string[] { Res.GasNameEthane, R.GasAbbrEthane, Format(norm.Gain.Ethane), Format(norm.Offset.Ethane) });
            valueList.Add(new string[] { Res.GasNameMethane, R.GasAbbrMethane, Format(norm.Gain.Methane), Format(norm.Offset.Methane) });
            valueList.Add(new string[] { Res.GasNameAcetylene, R.GasAbbrAcetylene, Format(norm.Gain.Acetylene), Format(norm.Offset.Acetylene) });
            view.FillListValue(valueList);
        }
        protected virtual string Format(float gas)
        {
            // One decimal by default, so 12.34 shows as "12.3"; the factory override shows
            // "12.34".
            return gas.ToString("F1");
        }

        public void AddNew()
        {
            // An empty result, including a cancelled dialog, adds nothing.
            string typeName = KeyboardHelper.TypeText(Res.AddNewOilType);
            if (!string.IsNullOrEmpty(typeName))
            {
                // New types are always OtherOil, which makes them removable once they sit beyond
                // index 3.
                norms.CreateNew(typeName, OilType.OtherOil);
                view.AddType(typeName);
            }
        }
        public void Remove(int index)
        {
            norms.RemoveAt(index);
            // The current index stays the same, so the following type becomes current. If the last
            // one was removed, the new last becomes current: with 6 types, removing index 5 leaves
            // index 4 current.
            norms.SetCurrent(index == norms.Count ? index - 1 : index);
            view.RemoveType(index);
        }
        public void Rename(int index)
        {
            AppConf.ResultNorm norm = norms.ElementAt(index);

            string sample = KeyboardHelper.TypeText(Res.RenameOilType, norm.Name);
            // An empty name or an unchanged name leaves the type untouched.
            if (!string.IsNullOrEmpty(sample) && norm.Name != sample)
            {
                norm.Name = sample;
                view.RenameType(index, sample);
            }
        }
        public void Edit(int idxType, int idxValue)
        {
            AppConf.ResultNorm norm = norms.ElementAt(idxType);

            // A null result means the dialog was cancelled, and neither value changes.
            Pair<float, float> xy = KeyboardHelper.TypeGasNorm(norm.Gain.Get(idxValue), norm.Offset.Get(idxValue));
            if (xy != null)
            {
                norm.Gain.Change(idxValue, xy.X);
                norm.Offset.Change(idxValue, xy.Y);

                // The shown values are read back from the norm, so the display uses the stored
                // numbers at the list's precision.
                view.ChangeItem(Format(norm.Gain.Get(idxValue)), Format(norm.Offset.Get(idxValue)));
            }
        }
        public void SelectedTypeIndexChanged(int index)
        {
            OilType oilType = norms.ElementAt(index).OilType;

            // Factory lists allow editing only. Customer lists always allow adding, allow editing
            // except for MineralOil, and allow removing only OtherOil types past the first four
            // entries (an OtherOil at index 3 cannot be removed, one at index 4 can).
            if (isFactory)
            {
                view.AddNewEnabled = false;
                view.EditEnabled = true;
                view.RemoveEnabled = false;
            }
            else
            {
                view.AddNewEnabled = true;
                view.EditEnabled = oilType != OilType.MineralOil;
                view.RemoveEnabled = oilType == OilType.OtherOil && index > 3;
            }
            FillValues(index);
        }

        /// <summary>
        /// Calls the change handler directly before setting the index, so the buttons and gas
        /// values match each shot. Index 3 is used for the second shot, so at least four types must
        /// exist.
        /// </summary>
        public override void CaptureScreen(string prefix, int n1)
        {
            SelectedTypeIndexChanged(0);
            view.SelectedTypeIndex = 0;
            view.Refresh();
            ScreenCapture.Save(prefix, n1, CaptureName);

            SelectedTypeIndexChanged(3);
            view.SelectedTypeIndex = 3;
            view.Refresh();
            ScreenCapture.Save(prefix, n1, CaptureName + "_UserType");
        }
    }
    #endregion
}
