/*
 * Presents the second stage of an oil measurement as a timed progress step with its own status and
 * instruction texts, and leaves all timing to ProgressPresenter.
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
    internal class OilMeasStageTwoPresenter : ProgressPresenter
    {
        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurement, Res.TitleStageTwoOil); } }

        protected override string InstructionTitle { get { return string.Empty; } }
        protected override string InstructionText { get { return Res.InstrStageTwoOil; } }
        public override string CaptureName { get { return "NewMeas_Oil_SampleMeasurement"; } }

        /// <summary>
        /// Bar maximum for screen captures only; a live run takes its maximum from the service's
        /// total-time event.
        /// </summary>
        protected override int CaptureTotal { get { return 1390; } }
    }
}
