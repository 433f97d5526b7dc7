/*
 * Shared base for wizard steps that edit one numeric value. OnStart fills the view from the
 * abstract texts, resets valueTyped and hides the plus/minus buttons. TypeValue opens the numeric
 * keyboard and hands the reply to the subclass's ApplyValue.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
using MiriTo.UI;


namespace MiriTo.Shell.Presenters
{
    internal abstract class TypeValuePresenter : PresenterWizard<ViewTypeValue>
    {
        /// <summary>
        /// Set only after ApplyValue accepts a typed value, and reset on every start. Subclasses
        /// read it to tell whether the user entered a value during this visit.
        /// </summary>
        protected bool valueTyped;

        protected abstract string InstructionTitle { get; }
        protected abstract string InstructionText { get; }
        protected abstract string ValueNameText { get; }
        protected abstract string ValueText { get; }

        protected override void OnStart()
        {
            base.OnStart();
            view.InstructionTitle = InstructionTitle;
            view.InstructionText = InstructionText;
            view.ValueNameText = ValueNameText;
            view.Value = ValueText;
            valueTyped = false;
            view.HidePlusMinus();
        }

        public void TypeValue()
        {
            // A null or empty reply counts as cancel. The view text and valueTyped change only
            // when ApplyValue returns true.
            string val = KeyboardHelper.TypeNumeric(ValueNameText, view.Value);
 
            if (!string.IsNullOrEmpty(val))
            {
                if (ApplyValue(val))
                {
                    view.Value = val;
                    valueTyped = true;
                }
            }
        }

        public virtual void OnClickMinus() { }
        public virtual void OnClickPlus() { }

        protected abstract bool ApplyValue(string text);
    }
}
