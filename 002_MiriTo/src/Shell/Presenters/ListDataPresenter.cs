/*
 * Abstract base for list screens: subclasses supply the add, edit, rename, remove and selection
 * handlers plus UpdateView, while OnStart labels the four buttons, hides the extra button and then
 * calls UpdateView to fill the list.
 */
using MiriTo.Resources;
using MiriTo.Shell.Views;
using MiriTo.UI;
using MiriTo.UI.Wizard;

namespace MiriTo.Shell.Presenters
{
	internal abstract class ListDataPresenter : PresenterWizard<ViewListData>
	{
		public abstract void AddNew();
		public abstract void Edit(string name);
		public abstract void Rename(string name);
		public abstract void Remove(string name);
		public abstract void SelectedIndexChanged(int index);
		public virtual void Extra() { }
		protected abstract void UpdateView();

		protected override void OnStart()
		{
			base.OnStart();
			view.ButtonExtraVisible = false;
			view.ButtonEdit.Text = Res.BtnEdit;
			view.ButtonRename.Text = Res.BtnRename;
			view.ButtonRemove.Text = Res.BtnRemove;
			view.ButtonAddNew.Text = Res.BtnAddNew;
			UpdateView();
		}
	}
}
