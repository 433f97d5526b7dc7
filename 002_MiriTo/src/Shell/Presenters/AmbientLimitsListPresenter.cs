/*
 * Lists the ambient limit sets for the current oil type, lets the user add, rename, remove or set
 * a default, and shows which oil types use the selected set. Selection moves ErrorLimits' current
 * entry. When the page stops, that set's Id is stored as the current oil type's LimitsId. Edit
 * only moves the wizard to its next page.
 */
using System.Linq;
using MiriTo.Common.BusinessObjects;
using static MiriTo.Common.BusinessObjects.AppConf;
using MiriTo.UI;
using MiriTo.UI.Wizard;
using MiriTo.Shell.Helpers;
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    internal class AmbientLimitsListPresenter : ListDataPresenter
    {
        private readonly ResultNormList types = CustomerNorms;
        private readonly AmbientLimitsList limits = ErrorLimits;

        protected override string StatusText { get { return "Ambient Contamination Limits > Oil type > " + types.Current.Name; } }
        protected override bool VisibleNext { get { return false; } }
        /// <summary>
        /// The extra button becomes "Set as default". FillList(-1) preselects the set already
        /// assigned to the oil type.
        /// </summary>
        protected override void OnStart() { base.OnStart(); view.ButtonExtraVisible = true; view.ButtonExtraText = "Set as default"; FillList(-1); }
        /// <summary>
        /// Leaving the page links the current oil type to whichever set is current at that moment.
        /// </summary>
        protected override void OnStop() { types.Current.LimitsId = limits.Current.Id; base.OnStop(); }

        private void FillList(int index)
        {
            // Falls back to row 0 when no set has the oil type's LimitsId.
            int i = 0;
            var current = limits.FirstOrDefault(x => x.Id == types.Current.LimitsId);
            if (current != null) i = limits.FindIndex(current);
            view.FillList(limits.Select(x => x.Name), index < 0 ? i : index);
        }

        public override void AddNew()
        {
            string name = KeyboardHelper.TypeText(Res.AddNewAmbientLimits);
            if (name == string.Empty) return;
            // The new set is created for the current oil type's OilType, and its returned index is
            // made current and selected.
            var index = limits.CreateNew(name, types.Current.OilType);
            limits.SetCurrent(index);
            FillList(index);
        }

        public override void Edit(string name)
        {
            Workflow.wizard.Next();
        }

        public override void Rename(string name)
        {
            string newName = KeyboardHelper.TypeText(Res.RenameAmbientLimits, name);
            if (newName == string.Empty) return;
            limits.Current.Name = newName;
            FillList(limits.FindIndex(limits.Current));
        }

        public override void Remove(string name)
        {
            // Both ids are read before removal, because removing the set changes what Current and
            // Default return.
            var currentId = limits.Current.Id;
            var id = limits.Default.Id;
            limits.RemoveAt(limits.FindIndex(limits.Current));
            // When the removed set was the default, the set named "Japan" (Japan region) or
            // "Standard" (other regions) becomes the new default, or -1 is passed when no set has
            // that name.
            if(currentId == id)
            {
                var limit = limits.FirstOrDefault(x => x.Name.Equals(AppConf.Region.IsJapan() ? "Japan" : "Standard"));
                limits.SetDefault(limit != null ? limits.FindIndex(limit) : -1);
                id = limits.Default.Id;
            }
            limits.SetCurrent(limits.FindIndex(limits.Default));
            FillList(limits.FindIndex(limits.Current));
            // Runs after the default is settled, so every oil type that pointed at the removed set
            // gets the new default's Id.
            foreach (var type in types.Where(type => type.LimitsId == currentId)) type.LimitsId = id;
            UpdateAssignedOilTypes();
        }

        public override void SelectedIndexChanged(int index)
        {
            limits.SetCurrent(index);
            view.ButtonEdit.Text = limits.Current.Readonly ? Res.BtnView : Res.BtnEdit;
            // Read-only sets can only be viewed, so rename and remove are disabled for them.
            view.ButtonRemove.Enabled = view.ButtonRename.Enabled = !limits.Current.Readonly;
            UpdateAssignedOilTypes();
        }

        protected override void UpdateView()
        {
        }

        public override void Extra()
        {
            // Makes the current set the default and assigns it to every oil type, overwriting each
            // type's earlier choice.
            limits.SetDefault(limits.FindIndex(limits.Current));
            foreach (var type in types) type.LimitsId = limits.Default.Id;
            UpdateAssignedOilTypes();
        }

        private void UpdateAssignedOilTypes()
        {
            var id = limits.Current.Id;
            // Collects the names of the oil types whose LimitsId is the selected set's Id, one
            // name per row.
            var data = types.Where(x => x.LimitsId == id).Select(x => new[] { x.Name });
            view.FillData(new[] { -2 }, data);
            view.SetFocusToView();
        }
    }
}
