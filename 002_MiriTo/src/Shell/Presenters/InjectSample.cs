/*
 * Defines wizard progress steps that ask the user to inject an oil or gas sample while the
 * measurement runs, and sound the buzzer more often as time goes on. Both steps inherit the timed
 * progress bar from ProgressPresenter, whose one-second timer calls ProgressTick here. The oil
 * step also shows a syringe image for as long as the step is active.
 */
using OpenNETCF;
using System.Threading;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.UI;
using MiriTo.UI.Wizard;
using MiriTo.Infrastructure.Interfaces;
using MiriTo.Infrastructure.Services;
using MiriTo.Peripheral;
using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Interfaces;
using MiriTo.Shell.Presenters;
using MiriTo.Shell.Workflows;

namespace MiriTo.Shell.Presenters
{
    internal abstract class InjectSamplePresenter : ProgressPresenter
    {
        /// <summary>
        /// The base presenter hides Back and Next; these steps show both buttons but keep Back
        /// disabled.
        /// </summary>
        protected override bool EnableBack { get { return false; } }
        protected override bool VisibleBack { get { return true; } }
        protected override bool VisibleNext { get { return true; } }

        /// <summary>
        /// Maps the elapsed tick count to the number of silent ticks between beeps: 4 below 30, 2
        /// below 60, 1 below 75, then 0. Beeps therefore come every 5th, 3rd and 2nd tick, and
        /// finally on every tick.
        /// </summary>
        private static int BuzzerTicks(int t)
        {
            if (t < 30)
                return 4;
            if (t < 60)
                return 2;
            if (t < 75)
                return 1;
            return 0;
        }

        private int tick;
        private int total_tick; 
        /// <summary>
        /// Example: at total_tick 0 the gap is 4, so calls with tick 0 to 3 stay silent, and the
        /// next call beeps and resets tick to 0. Each beep keeps the buzzer on for 200 ms.
        /// </summary>
        protected override void ProgressTick()
        {
            int n = BuzzerTicks(total_tick++);
            if (tick++ >= n) {
                tick = 0;
                Hardware.Instance.SetBuzzer(true);
                Thread.Sleep(200);
                Hardware.Instance.SetBuzzer(false);
            }
        }
    }

    internal class InjectOilInstruction : InjectSamplePresenter
    {
        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurement, Res.TitleInjectOil); } }

        protected override string InstructionTitle { get { return Res.TextInstructions; } }
        protected override string InstructionText { get { return Res.InstrOilAnalysis; } }
        public override string CaptureName { get { return "NewMeas_InjectOilInstruction"; } }

        /// <summary>
        /// Used only as the progress bar maximum when the screen is captured.
        /// </summary>
        protected override int CaptureTotal { get { return 90; } }

        protected override void OnStart()
        {
            base.OnStart();
            TempControl.ShowSyringe();
        }

        protected override void OnStop()
        {
            // Hides the syringe shown in OnStart before the base stop logic runs.
            TempControl.HideSyringe();
            base.OnStop();
        }
    }

    internal class InjectGasInstruction : InjectSamplePresenter
    {
        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurement, Res.TitleInjectGas); } }

        protected override string InstructionTitle { get { return Res.TextInstructions; } }
        protected override string InstructionText { get { return Res.InstrGasAnalysis; } }
        public override string CaptureName { get { return "NewMeas_InjectGasInstruction"; } }

        protected override int CaptureTotal { get { return 90; } }
    }
}
