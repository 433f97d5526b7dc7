/*
 * Reuses the equipment type picker as a results filter, writing to the same shared asset value,
 * with Back enabled and Next hidden.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    class EquipTypeResultsPresenter : EquipTypePresenter
    {
        protected override string StatusText { get { return Res.TitleResultEquipType; } }
        protected override bool EnableBack { get { return true; } }
        protected override bool VisibleNext { get { return false; } }
        public override string CaptureName { get { return "ViewResults_Filter_EquipmentType"; } }
    }
}
