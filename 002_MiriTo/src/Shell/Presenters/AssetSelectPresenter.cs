/*
 * Provides the screens that pick each name of a sample's asset: location, equipment, sampling
 * point, manufacturer, model and serial as steps 2 to 7 of the new-measurement sequence, and five
 * of them again as results filters. AssetSelectPresenter does the work: OnStart binds the view to
 * the subclass's Binder at the row of the current Value, and each selection copies the view's
 * selected text into Value. AddNew, Remove and Rename edit the binder's list. Subclasses supply
 * only texts, a binder and the property of AppData.Instance.asset they own. All screens share that
 * one asset, so a choice on one screen feeds the filters and Details of the following ones.
 */
using System.Collections.Generic;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Helpers;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
    #region NEW MEASUREMENT ASSET ITEMS
    internal class LocationSelectPresenter : AssetSelectPresenter
    {
        /// <summary>
        /// Passes step 2 and a total of 10 to the title format, next to the item title; the sibling
        /// screens pass 3 to 7 in the same way.
        /// </summary>
        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurementSample, 2, 10, Res.TitleLocation); } }
        public override string CaptureName { get { return "NewMeas_02_Location"; } }
        protected override string AddNewText { get { return Res.TextAddNewLocation; } }
        protected override string RenameText { get { return Res.TextRenameLocation; } }
        /// <summary>
        /// Used as it is, with no filter set first, unlike the equipment and model binders.
        /// </summary>
        protected override AssetItemBinder Binder { get { return AssetBinder.Location; } }
        protected override string Value
        {
            get { return appData.asset.Location; }
            set { appData.asset.Location = value; }
        }
    }

    internal class EquipmentSelectPresenter : AssetSelectPresenter
    {
        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurementSample, 3, 10, Res.TitleEquipment); } }
        public override string CaptureName { get { return "NewMeas_03_Equipment"; } }
        protected override string AddNewText { get { return Res.TextAddNewEquipment; } }
        protected override string RenameText { get { return Res.TextRenameEquipment; } }
        protected override AssetItemBinder Binder
        {
            // The getter runs on every use (OnStart, AddNew, Remove, Rename, UpdateView), so a
            // type changed on an earlier screen takes effect the next time this list is read.
            get
            {
                // Equipment names are kept per equipment type: the list of the asset's type.
                AssetBinder.Equipment.EquipType = appData.asset.EquipType;
                return AssetBinder.Equipment;
            }
        }
        protected override string Value
        {
            get { return appData.asset.Equipment; }
            set { appData.asset.Equipment = value; }
        }
    }

    internal class SampPointSelectPresenter : AssetSelectPresenter
    {
        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurementSample, 4, 10, Res.TitleSampPoint); } }
        public override string CaptureName { get { return "NewMeas_04_SamplingPoint"; } }
        protected override string AddNewText { get { return Res.TextAddNewSampPoint; } }
        protected override string RenameText { get { return Res.TextRenameSampPoint; } }
        protected override AssetItemBinder Binder { get { return AssetBinder.SampPoint; } }
        protected override string Value
        {
            get { return appData.asset.SamplingPoint; }
            set { appData.asset.SamplingPoint = value; }
        }
    }

    internal class MfrNameSelectPresenter : AssetSelectPresenter
    {
        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurementSample, 5, 10, Res.TitleMfrName); } }
        public override string CaptureName { get { return "NewMeas_05_MfrName"; } }
        protected override string AddNewText { get { return Res.TextAddNewMfrName; } }
        protected override string RenameText { get { return Res.TextRenameMfrName; } }
        protected override AssetItemBinder Binder { get { return AssetBinder.MfrName; } }
        protected override string Value
        {
            get { return appData.asset.MfrName; }
            set { appData.asset.MfrName = value; }
        }
    }

    internal class MfrModelSelectPresenter : AssetSelectPresenter
    {
        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurementSample, 6, 10, Res.TitleMfrModel); } }
        public override string CaptureName { get { return "NewMeas_06_MfrModel"; } }
        protected override string AddNewText { get { return Res.TextAddNewMfrModel; } }
        protected override string RenameText { get { return Res.TextRenameMfrModel; } }
        protected override AssetItemBinder Binder
        {
            // The manufacturer is read from the asset on each access, so the model list follows
            // whatever MfrName holds at that moment, even null or empty.
            get
            {
                // Models are kept per manufacturer: the list of the asset's manufacturer.
                AssetBinder.MfrModel.Name = appData.asset.MfrName;
                return AssetBinder.MfrModel;
            }
        }
        protected override string Value
        {
            get { return appData.asset.MfrModel; }
            set { appData.asset.MfrModel = value; }
        }
    }

    internal class SerialSelectPresenter : AssetSelectPresenter
    {
        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurementSample, 7, 10, Res.TitleSerial); } }
        public override string CaptureName { get { return "NewMeas_07_Serial"; } }
        protected override string AddNewText { get { return Res.TextAddNewSerial; } }
        protected override string RenameText { get { return Res.TextRenameSerial; } }
        protected override AssetItemBinder Binder { get { return AssetBinder.Serial; } }
        protected override string Value
        {
            get { return appData.asset.Serial; }
            set { appData.asset.Serial = value; }
        }
    }
    #endregion

    #region RESULTS FILTER ASSET ITEMS
    /// <summary>
    /// The selectors reused as results filters, as EquipTypeResultsPresenter does: the lists cannot
    /// be edited, Next is hidden, and leaving with Back applies the choice (ViewResultsWizard).
    /// </summary>
    internal class EquipmentResultPresenter : EquipmentSelectPresenter
    {
        /// <summary>
        /// A fixed title with no step numbers. Value is inherited, so a filter pick writes into
        /// appData.asset.Equipment just as the new-measurement screen does.
        /// </summary>
        protected override string StatusText { get { return Res.TitleResultEquipment; } }
        protected override bool VisibleNext { get { return false; } }
        protected override bool VisibleEdit { get { return false; } }
        public override string CaptureName { get { return "ViewResults_Filter_Equipment"; } }
    }

    internal class MfrNameResultPresenter : MfrNameSelectPresenter
    {
        protected override string StatusText { get { return Res.TitleResultMfrName; } }
        protected override bool VisibleNext { get { return false; } }
        protected override bool VisibleEdit { get { return false; } }
        public override string CaptureName { get { return "ViewResults_Filter_MfrName"; } }
    }

    internal class LocationResultPresenter : LocationSelectPresenter
    {
        protected override string StatusText { get { return Res.TitleResultLocation; } }
        protected override bool VisibleNext { get { return false; } }
        protected override bool VisibleEdit { get { return false; } }
        public override string CaptureName { get { return "ViewResults_Filter_Location"; } }
    }

    internal class SampPointResultPresenter : SampPointSelectPresenter
    {
        protected override string StatusText { get { return Res.TitleResultSampPoint; } }
        protected override bool VisibleNext { get { return false; } }
        protected override bool VisibleEdit { get { return false; } }
        public override string CaptureName { get { return "ViewResults_Filter_SamplingPoint"; } }
    }

    internal class SerialResultPresenter : SerialSelectPresenter
    {
        protected override string StatusText { get { return Res.TitleResultSerial; } }
        protected override bool VisibleNext { get { return false; } }
        protected override bool VisibleEdit { get { return false; } }
        public override string CaptureName { get { return "ViewResults_Filter_Serial"; } }
    }
    #endregion

    #region COMMON ASSET ITEMS
    /// <summary>
    /// Picks one name of an asset item list (AssetBinder) for the sample's asset. The highlighted
    /// name is the asset's item at once, as EquipTypePresenter does; Next needs one.
    /// </summary>
    internal abstract class AssetSelectPresenter : ListSelectPresenter
    {
        /// <summary>
        /// One instance shared by every screen here; each screen writes only its own property of
        /// asset and reads the others for Details and binder filters.
        /// </summary>
        protected readonly AppData appData = AppData.Instance;

        /// <summary>
        /// Read on each use and not cached, because the equipment and model overrides set the
        /// list's filter inside their getters.
        /// </summary>
        protected abstract AssetItemBinder Binder { get; }

        /// <summary>
        /// The asset's item that this screen picks.
        /// </summary>
        protected abstract string Value { get; set; }

        protected override bool EnableNext
        {
            // Covers both the null of an item never picked and an empty string.
            get { return !string.IsNullOrEmpty(Value); }
        }

        /// <summary>
        /// The asset's names as picked so far, this screen's item included.
        /// </summary>
        protected override List<TextPairItem> Details
        {
            get
            {
                // Built anew on each call, in the same order as the screens' steps. Items not yet
                // picked pass their current value, which may be null.
                var asset = appData.asset;
                return new List<TextPairItem>
                {
                    new TextPairItem(Res.TextLocation, asset.Location),
                    new TextPairItem(Res.TextEquipment, asset.Equipment),
                    new TextPairItem(Res.TextSampPoint, asset.SamplingPoint),
                    new TextPairItem(Res.TextMfrName, asset.MfrName),
                    new TextPairItem(Res.TextMfrModel, asset.MfrModel),
                    new TextPairItem(Res.TextSerial, asset.Serial)
                };
            }
        }

        protected override void OnStart()
        {
            // The base start runs before binding.
            base.OnStart();
            // Read into a local so that the filter-setting getter runs once for the Bind and
            // FindIndex pair.
            var binder = Binder;
            // The bound list selects the first name when the asset's item is not in it.
            view.Bind(binder, binder.FindIndex(Value));
            // Runs after Bind so that the Edit and Remove buttons reflect the Count of the list
            // that was just bound.
            UpdateView();
        }

        /// <summary>
        /// The shared list follows this screen's binder only while it is shown.
        /// </summary>
        protected override void OnStop()
        {
            // Index -1 asks for no selection.
            view.Bind(null, -1);
            base.OnStop();
        }

        /// <summary>
        /// The index argument is not used; the view's selected text is taken instead, so Next turns
        /// on as soon as a non-empty row is highlighted.
        /// </summary>
        public override void SelectedIndexChanged(int index)
        {
            Value = view.SelectedText;
            UpdateView();
        }

        public override void AddNew()
        {
            string name = KeyboardHelper.TypeText(AddNewText);
            // An empty typed name adds nothing and shows no message.
            if (name == string.Empty) return;
            // FindIndex gives a negative number for an absent name; any index from 0 up means the
            // name is already listed, and the list is left unchanged.
            if (Binder.FindIndex(name) >= 0)
            {
                MsgBox.ShowModal(string.Format(Res.MsgItemAlreadyExist, name), Res.BtnOK);
                return;
            }
            // The list selects the added row, which makes it the asset's item.
            Binder.Insert(name);
        }

        /// <summary>
        /// A name that a saved asset uses is not deleted.
        /// </summary>
        public override void Remove(string name)
        {
            // Delete returns false when it refuses the name; the list and the asset's item then
            // stay as they were.
            if (!Binder.Delete(name))
            {
                MsgBox.ShowModal(Res.MsgDeleteDisabled, Res.BtnOK);
                return;
            }
            // The list selects a neighbour of the deleted row; an empty list leaves no item.
            Value = view.SelectedText;
            // Refreshes the Edit and Remove buttons with the new Count: deleting the only name
            // leaves Count 0 and disables both.
            UpdateView();
        }

        public override void Rename(string name)
        {
            // The keyboard opens with the current name filled in.
            string newName = KeyboardHelper.TypeText(RenameText, name);
            if (newName == string.Empty) return;
            // Typing the name unchanged also lands here, since the old name is still in the list
            // and FindIndex finds it at an index of 0 or more.
            if (Binder.FindIndex(newName) >= 0)
            {
                MsgBox.ShowModal(string.Format(Res.MsgItemAlreadyExist, newName), Res.BtnOK);
                return;
            }
            // The list selects the renamed row in its new place.
            Binder.Update(name, newName);
        }

        private void UpdateView()
        {
            view.Details = Details;
            // One condition for both buttons: they are enabled only while the bound list holds at
            // least one name.
            view.ButtonEditEnabled = view.ButtonRemoveEnabled = Binder.Count > 0;
            // EnableNext comes from this class, while EnableBack and EnableHome come from the
            // base, so the results filters still get their own Next setting through VisibleNext.
            view.EnableButtons(EnableBack, EnableNext, EnableHome);
        }
    }
    #endregion
}
