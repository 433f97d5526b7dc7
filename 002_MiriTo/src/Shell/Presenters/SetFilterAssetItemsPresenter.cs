using System;

using MiriTo.Resources;
using MiriTo.UI;
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.Workflows;

namespace MiriTo.Shell.Presenters
{
    class SetFilterAssetItemsPresenter : SetItemsPresenter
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
                return Res.TitleFilterAsset;
            }
        }

        public override string CaptureName
        {
            get
            {
                return "ViewResults_Filter_SetAssetFilter";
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
                    String.Format("{0} {1}", Res.TextType, GetText(filter.EquipType)),
                    GetResetEnable(filter.EquipType)
                );
            }
            if (index == 1 || index < 0)
            {
                view.SetItem(1,
                    String.Format("{0} {1}", Res.TextEquipment, GetText(filter.EquipName)),
                    GetResetEnable(filter.EquipName)
                );
            }
            if (index == 2 || index < 0)
            {
                view.SetItem(2,
                    String.Format("{0} {1}", Res.TextMfrName, GetText(filter.MfrName)),
                    GetResetEnable(filter.MfrName)
                );
            }
            if (index == 3 || index < 0)
            {
                view.SetItem(3,
                    String.Format("{0} {1}", Res.TextLocation, GetText(filter.Location)),
                    GetResetEnable(filter.Location)
                );
            }
            if (index == 4 || index < 0)
            {
                view.SetItem(4,
                    String.Format("{0} {1}", Res.TextSampPoint, GetText(filter.SampPoint)),
                    GetResetEnable(filter.SampPoint)
                );
            }
            if (index == 5 || index < 0)
            {
                view.SetItem(5,
                    String.Format("{0} {1}", Res.TextSerial, GetText(filter.Serial)),
                    GetResetEnable(filter.Serial)
                );
            }
        }

        public override void OnSet0()
        {
            ViewResultsWizard wiz = MiriTo.UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
                wiz.AddEquipTypeFilter();
        }
        public override void OnReset0()
        {
            filter.EquipType = EquipmentType.None;
            UpdateUI(0);
        }

        public override void OnSet1()
        {
            ViewResultsWizard wiz = MiriTo.UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
                wiz.AddEquipNameFilter();
        }
        public override void OnReset1()
        {
            filter.EquipName = null;
            UpdateUI(1);
        }

        public override void OnSet2()
        {
            ViewResultsWizard wiz = MiriTo.UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
                wiz.AddMfrFilter();
        }
        public override void OnReset2()
        {
            filter.MfrName = null;
            UpdateUI(2);
        }

        public override void OnSet3()
        {
            ViewResultsWizard wiz = MiriTo.UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
                wiz.AddLocationFilter();
        }
        public override void OnReset3()
        {
            filter.Location = null;
            UpdateUI(3);
        }

        public override void OnSet4()
        {
            ViewResultsWizard wiz = MiriTo.UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
                wiz.AddSampPointFilter();
        }
        public override void OnReset4()
        {
            filter.SampPoint = null;
            UpdateUI(4);
        }

        public override void OnSet5()
        {
            ViewResultsWizard wiz = MiriTo.UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
                wiz.AddSerialFilter();
        }
        public override void OnReset5()
        {
            filter.Serial = null;
            UpdateUI(5);
        }

    #if true
        public override void CaptureScreen(string prefix, int n1)
        {
            view.SetItem(0, String.Format("{0} {1}", Res.TextType, "Transformer"), true);
            view.SetItem(1, String.Format("{0} {1}", Res.TextEquipment, "equip_1"), true);
            view.SetItem(2, String.Format("{0} {1}", Res.TextMfrName, Res.TextFilterAll), false);
            view.SetItem(3, String.Format("{0} {1}", Res.TextLocation, "loc_1"), true);
            view.SetItem(4, String.Format("{0} {1}", Res.TextSampPoint, Res.TextFilterAll), false);
            view.SetItem(5, String.Format("{0} {1}", Res.TextSerial, Res.TextFilterAll), false);
            view.Refresh();

            base.CaptureScreen(prefix, n1);
        }
    #endif
    }
}
