/*
 * Wizard step where the user picks the equipment type, with Back disabled. OnStart shows the type
 * currently stored in the shared asset and labels the four buttons, and each change is written
 * back to that asset.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
    class EquipTypePresenter : PresenterWizard<ViewEquipType>
    {
        readonly AppData appData = AppData.Instance;

        protected override bool EnableBack { get { return false; } }

        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurementSample, 1, 10, Res.TitleEquipType); } }
        public override string CaptureName { get { return "NewMeas_01_EquipmentType"; } }

        protected override void OnStart()
        {
            base.OnStart();

            view.EquipmentType = appData.asset.EquipType;

            view.BtnTransformerText = Res.BtnTransformer;
            view.BtnTapChargerText = Res.BtnTapChanger;
            view.BtnCircuitBreakerText = Res.BtnCircuitBreaker;
            view.BtnOtherText = Res.BtnOther;
        }

        public void OnEquipTypeChanged(EquipmentType equipType)
        {
            // There is no confirmation step: each change overwrites the stored type at once, and
            // OnStart shows it again on return.
            appData.asset.EquipType = equipType;
        }
    }
}
