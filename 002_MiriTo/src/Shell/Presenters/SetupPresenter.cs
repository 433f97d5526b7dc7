/*
 * Shows the main setup menu as a grid of six buttons. Three of them display the names of the
 * current moisture sensor, result limit and customer norm. Five clicks are forwarded to
 * MainSetupFlow, and one opens the platform's touch calibration screen. The class is also the base
 * for other setup screens, which reuse the same view and override OnStart and the virtual click
 * handlers to repurpose the buttons. When the active workflow is not a MainSetupFlow, the
 * forwarding handlers do nothing.
 */
using OpenNETCF;

using MiriTo.Resources;
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.Workflows;
using MiriTo.Shell.Views;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
    class SetupPresenter : PresenterWizard<ViewSetup>
    {
        protected override bool VisibleBack
        {
            get
            {
                return false;
            }
        }

        protected override bool VisibleNext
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
                return Res.TitleSetup;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The small texts show these selections as of this start. The click handlers here
            // never refresh them.
            AppConf.MoistSensor moistType = AppConf.MoistSensors.Current;
            AppConf.ResultLimit gasLimit = AppConf.ResultLimits.Current;
            AppConf.ResultNorm oilNorm = AppConf.CustomerNorms.Current;

            view.Button1x1.Text = Res.BtnSetupLocal;
            view.Button1x1.SmallText = Res.BtnSetupLocalSmall;
            view.Button1x1.Visible = true;

            view.Button2x1.Text = Res.BtnSetupIcons;
            view.Button2x1.SmallText = " ";
            view.Button2x1.Visible = true;

            view.Button3x1.Text = Res.BtnScreenCalibr;
            view.Button3x1.SmallText = Res.TextScreenCalibration;
            view.Button3x1.Visible = true;

            view.Button1x2.Text = Res.BtnBottleLid;
            view.Button1x2.SmallText = moistType.Name;
            view.Button1x2.Visible = true;

            view.Button2x2.Text = Res.BtnGasLimits;
            view.Button2x2.SmallText = gasLimit.Name;
            view.Button2x2.Visible = true;

            view.Button3x2.Text = Res.TitleOilType;
            view.Button3x2.SmallText = oilNorm.Name;
            view.Button3x2.Visible = true;
        }

        /// <summary>
        /// The handlers are virtual so that derived setup screens can rebind the same grid. The
        /// `as` cast yields null for any other workflow type, and then the click is ignored.
        /// </summary>
        public virtual void OnClick1x1()
        {
            MainSetupFlow wiz = WorkflowService.workflow as MainSetupFlow;
            if (wiz != null)
                wiz.OnSetupLocal();
        }

        public virtual void OnClick2x1()
        {
            MainSetupFlow wiz = WorkflowService.workflow as MainSetupFlow;
            if (wiz != null)
                wiz.OnSetupIcons();
        }

        public virtual void OnClick3x1()
        {
            // This is the one handler that calls the platform directly instead of going through
            // the workflow.
            OpenNETCF.WindowsCE.DeviceManagement.ShowCalibrationScreen();
        }

        public virtual void OnClick1x2()
        {
            MainSetupFlow wiz = WorkflowService.workflow as MainSetupFlow;
            if (wiz != null)
                wiz.OnBottleLid();
        }

        public virtual void OnClick2x2()
        {
            MainSetupFlow wiz = WorkflowService.workflow as MainSetupFlow;
            if (wiz != null)
                wiz.OnGasLimits();
        }

        public virtual void OnClick3x2()
        {
            MainSetupFlow wiz = WorkflowService.workflow as MainSetupFlow;
            if (wiz != null)
                wiz.OnOilType();
        }
    }
}
