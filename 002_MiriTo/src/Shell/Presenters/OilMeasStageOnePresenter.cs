/*
 * Presents the first stage of an oil measurement as a timed progress step. The base
 * ProgressPresenter drives the bar from the total time reported by the measurement service. This
 * step adds a syringe image, shown on start and hidden on stop.
 */
using OpenNETCF;
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.UI;
using MiriTo.UI.Wizard;
using MiriTo.Infrastructure.Interfaces;
using MiriTo.Infrastructure.Measurements;
using MiriTo.Infrastructure.Services;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
using AppData = MiriTo.Common.BusinessObjects.AppData;

namespace MiriTo.Shell.Presenters
{
    internal class OilMeasStageOnePresenter : ProgressPresenter
    {
        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurement, Res.TitleStageOneOil); } }

        protected override string InstructionTitle { get { return string.Empty; } }
        protected override string InstructionText { get { return Res.InstrStageOneOil; } }
        public override string CaptureName { get { return "NewMeas_Oil_AirMeasurement"; } }

        /// <summary>
        /// 622 is only the bar maximum used when capturing the screen; live runs use the total time
        /// that the service reports.
        /// </summary>
        protected override int CaptureTotal { get { return 622; } }

        protected override void OnStart()
        {
            base.OnStart();
            TempControl.ShowSyringe();
        }

        protected override void OnStop()
        {
            TempControl.HideSyringe();
            base.OnStop();
        }
    }
}
