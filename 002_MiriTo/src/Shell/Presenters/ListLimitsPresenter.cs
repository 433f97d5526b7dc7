/*
 * Shared base for the limit tables in a wizard. OnStart clears the info text and shows the change
 * and reset buttons only when EditEnabled. It then labels them, shows the extra button per
 * ExtraVisible, and calls SetHeaders before FillList. Derived pages supply those steps and the
 * button handlers.
 */
namespace MiriTo.Shell.Presenters
{
    using MiriTo.UI.Wizard;
    using Views;

    internal abstract class ListLimitsPresenter : PresenterWizard<ViewListLimits>
    {
        protected abstract bool EditEnabled { get; }

        protected override bool VisibleNext { get { return false; } }

        protected abstract bool ExtraVisible { get; }

        protected override void OnStart()
        {
            base.OnStart();
            view.InfoText = string.Empty;
            view.ButtonsVisible = EditEnabled;
            view.ButtonChangeText = MiriTo.Resources.Res.BtnChange;
            view.ButtonResetText = MiriTo.Resources.Res.BtnReset;
            view.ButtonResetAllText = MiriTo.Resources.Res.BtnResetAll;
            view.ButtonExtraVisible = ExtraVisible;
            SetHeaders();
            FillList();
        }

        protected abstract void SetHeaders();

        protected abstract void FillList();

        public abstract void OnChange();

        public abstract void OnReset();

        public abstract void OnResetAll();

        public virtual void OnExtra() { }

        public virtual void SelectedIndexChanged(int index) { }
    }
}
