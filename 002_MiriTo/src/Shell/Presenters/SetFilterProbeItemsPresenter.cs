using System;

using MiriTo.Resources;
using MiriTo.UI;
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.Workflows;

namespace MiriTo.Shell.Presenters
{
    class SetFilterProbeItemsPresenter : SetItemsPresenter
    {
        protected override bool VisibleNext
        {
            get
            {
                return false;
            }
        }

        protected override bool VisibleHome
        {
            get
            {
                return false;
            }
        }

        protected override string StatusText
        {
            get
            {
                return Res.TitleFilterProbe;
            }
        }

        public override string CaptureName
        {
            get
            {
                return "ViewResults_Filter_SetSampleFilter";
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            view.HideAll();

            if (AppConf.ScreenCapture)
                return;

            UpdateUI(-1);
        }

        private void UpdateUI(int index)
        {
            if (index == 0 || index < 0)
            {
                view.SetItem(0,
                    String.Format("{0} {1}", Res.TextMeasType, GetText(filter.MeasType)),
                    GetResetEnable(filter.MeasType)
                );
            }
            if (index == 1 || index < 0)
            {
                view.SetItem(1,
                    String.Format("{0} {1}", Res.TextOilType, GetText(filter.OilType)),
                    GetResetEnable(filter.OilType)
                );
            }
            if (index == 2 || index < 0)
            {
                view.SetItem(2,
                    String.Format("{0} {1}", Res.TextComment, GetText(filter.Comment)),
                    GetResetEnable(filter.Comment)
                );
            }
            if (index == 3 || index < 0)
            {
                view.SetItem(3,
                    String.Format("{0} {1}", Res.TextLastProbes, GetText(filter.LastProbes)),
                    GetResetEnable(filter.LastProbes)
                );
            }
            if (index == 4 || index < 0)
            {
                view.SetItem(4,
                    String.Format("{0} {1}", Res.TextDate, GetText(filter.DateStart, filter.DateEnd)),
                    GetResetEnable(filter.DateStart, filter.DateEnd)
                );
            }
        }

        public override void OnSet0()
        {
            ViewResultsWizard wiz = MiriTo.UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
                wiz.AddMeasTypeFilter();
        }
        public override void OnReset0()
        {
            filter.MeasType = MeasType.None;
            UpdateUI(0);
        }

        public override void OnSet1()
        {
            ViewResultsWizard wiz = MiriTo.UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
                wiz.AddOilTypeFilter();
        }
        public override void OnReset1()
        {
            filter.OilType = OilType.None;
            UpdateUI(1);
        }

        public override void OnSet2()
        {
            ViewResultsWizard wiz = MiriTo.UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
                wiz.AddCommentFilter();
            UpdateUI(2);
        }
        public override void OnReset2()
        {
            filter.Comment = null;
            UpdateUI(2);
        }

        public override void OnSet3()
        {
            ViewResultsWizard wiz = MiriTo.UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
                wiz.AddLastProbesFilter();
            UpdateUI(3);
        }
        public override void OnReset3()
        {
            filter.LastProbes = -1;
            UpdateUI(3);
        }

        public override void OnSet4()
        {
            ViewResultsWizard wiz = MiriTo.UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
                wiz.AddDateFilter();
        }
        public override void OnReset4()
        {
            filter.DateStart = DateTime.MinValue;
            filter.DateEnd = DateTime.MaxValue;
            UpdateUI(4);
        }

    #if true
        public override void CaptureScreen(string prefix, int n1)
        {
            view.SetItem(0, String.Format("{0} {1}", Res.TextMeasType, "Oil"), true);
            view.SetItem(1, String.Format("{0} {1}", Res.TextOilType, "MineralOil"), true);
            view.SetItem(2, String.Format("{0} {1}", Res.TextComment, Res.TextFilterAll), false);
            view.SetItem(3, String.Format("{0} {1}", Res.TextLastProbes, "10"), true);
            view.SetItem(4, String.Format("{0} {1}", Res.TextDate, Res.TextFilterAll), false);
            this.view.Refresh();

            base.CaptureScreen(prefix, n1);
        }
    #endif
    }
}
