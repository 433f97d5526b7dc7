/*
 * Lists every oil type by name and shows in the info text which ambient limit set applies to the
 * selected type. The page is read-only, and "Change limits" advances the wizard to pick a set.
 */
using System.Collections.Generic;
using System.Linq;
using static MiriTo.Common.BusinessObjects.AppConf;
using MiriTo.UI;
using MiriTo.UI.Wizard;
using MiriTo.Shell.Helpers;
using MiriTo.Resources;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Shell.Presenters
{
    internal class AmbientLimitsOilTypePresenter : ListLimitsPresenter
    {
        private readonly ResultNormList types = CustomerNorms;
        private readonly AmbientLimitsList limits = ErrorLimits;
        
        protected override string StatusText { get { return "Ambient Contamination Limits > For Oil Type"; } }
        /// <summary>
        /// False, so the base OnStart hides the change and reset buttons.
        /// </summary>
        protected override bool EditEnabled { get { return false; } }
        protected override bool ExtraVisible { get { return true; } }

        protected override void OnStart()
        {
            base.OnStart();
            view.ButtonExtraText = "Change limits";
        }

        protected override void SetHeaders()
        {
            view.HideHeaders();
        }

        protected override void FillList()
        {
            // Pads each name with three empty strings to fill the same four-column rows the other
            // limit tables use.
            var data = new List<string[]>(types.Select(x => new[] { x.Name, string.Empty, string.Empty, string.Empty }));
            view.FillList(data, types.FindIndex(types.Current));
        }

        public override void OnExtra()
        {
            Workflow.wizard.Next();
        }

        public override void SelectedIndexChanged(int index)
        {
            types.SetCurrent(index);
            // Falls back to ErrorLimits' current set when GetFor finds nothing for the type's
            // OilType.
            var limit = limits.GetFor(types.Current.OilType) ?? limits.Current;
            view.InfoText = string.Format("Selected limits:\n{0}", limit.Name);
        }

        public override void OnChange()
        {
        }

        public override void OnReset()
        {
        }

        public override void OnResetAll()
        {
        }
    }
}
