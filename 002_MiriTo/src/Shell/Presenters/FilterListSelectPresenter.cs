using System;
using System.Linq;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    /// <summary>
    /// Results filter by measurement type, Oil or Gas, the types a saved result has. As the other
    /// filter fields, the choice goes to AppData and leaving with Back applies it (ViewResultsWizard).
    /// </summary>
    internal class FilterMeasTypeListSelectPresenter : ListSelectPresenter
    {
        private readonly AppData appData = AppData.Instance;
        private readonly MeasType[] types = { MeasType.Oil, MeasType.Gas };

        protected override string StatusText { get { return Res.TitleResultMeasType; } }
        protected override bool VisibleNext { get { return false; } }
        protected override bool VisibleEdit { get { return false; } }
        public override string CaptureName { get { return "ViewResults_Filter_MeasType"; } }

        protected override void OnStart()
        {
            base.OnStart();
            view.FillList(types.Select(x => x.GetTypeName()), Array.IndexOf(types, appData.measType));
        }

        public override void SelectedIndexChanged(int index)
        {
            appData.measType = types[index];
        }
    }

    /// <summary>
    /// Results filter by oil type, as the measurement type filter.
    /// </summary>
    internal class FilterOilTypeListSelectPresenter : ListSelectPresenter
    {
        private readonly AppData appData = AppData.Instance;
        private readonly OilType[] types = Enum.GetValues(typeof(OilType)).Cast<OilType>().Where(x => x != OilType.None).ToArray();

        protected override string StatusText { get { return Res.TitleResultOilType; } }
        protected override bool VisibleNext { get { return false; } }
        protected override bool VisibleEdit { get { return false; } }
        public override string CaptureName { get { return "ViewResults_Filter_OilType"; } }

        protected override void OnStart()
        {
            base.OnStart();
            view.FillList(types.Select(x => x.GetTypeName()), Array.IndexOf(types, appData.oilType));
        }

        public override void SelectedIndexChanged(int index)
        {
            appData.oilType = types[index];
        }
    }
}
