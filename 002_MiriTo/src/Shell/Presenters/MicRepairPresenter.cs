/*
 * Shows a progress step during the Mic self-repair, with its title in the instruction-title slot
 * and no instruction text. Back and Home are disabled, so the step cannot be left through those
 * buttons while the base presenter's timer runs.
 */
using OpenNETCF;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.UI;
using MiriTo.UI.Wizard;
using MiriTo.Infrastructure.Interfaces;
using MiriTo.Infrastructure.Services;
using MiriTo.Peripheral;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Interfaces;
using MiriTo.Shell.Presenters;
using MiriTo.Shell.Workflows;

namespace MiriTo.Shell.Presenters
{
    internal class MicRepairPresenter : ProgressPresenter
    {
        protected override string StatusText { get { return Res.TitleSelfRepair; } }

        protected override string InstructionTitle { get { return Res.TextSelfRepairMic; } }
        protected override string InstructionText { get { return string.Empty; } }
        public override string CaptureName { get { return "NewMeas_MicRepairError"; } }

        /// <summary>
        /// Fixed bar maximum used only for screen captures.
        /// </summary>
        protected override int CaptureTotal { get { return 32; } }

        protected override bool EnableBack { get { return false; } }
        protected override bool EnableHome { get { return false; } }
    }
}
