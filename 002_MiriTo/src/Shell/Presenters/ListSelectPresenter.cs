using System.Collections.Generic;
using MiriTo.Resources;
using MiriTo.Shell.Views;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
    /// <summary>
    /// Base for screens that pick one name of a list. A list that can be edited shows its details
    /// with Rename, Remove and Add new; the others hide them through VisibleEdit.
    /// </summary>
    internal abstract class ListSelectPresenter : PresenterWizard<ViewListSelect>
    {
        protected virtual bool VisibleEdit
        {
            get { return true; }
        }

        protected virtual string AddNewText
        {
            get { return Res.BtnAddNew; }
        }

        protected virtual string RenameText
        {
            get { return Res.BtnRename; }
        }

        protected virtual List<TextPairItem> Details
        {
            get { return new List<TextPairItem>(); }
        }

        public virtual void SelectedIndexChanged(int index) { }

        public virtual void AddNew() { }

        public virtual void Remove(string name) { }

        public virtual void Rename(string name) { }

        protected override void OnStart()
        {
            base.OnStart();
            // The view is shared by all list screens, so each one sets the buttons again.
            view.VisibleButtons(VisibleEdit);
            view.ButtonEditText = RenameText;
            view.ButtonRemoveText = Res.BtnRemove;
            view.ButtonAddNewText = AddNewText;
            view.Details = Details;
        }
    }
}
