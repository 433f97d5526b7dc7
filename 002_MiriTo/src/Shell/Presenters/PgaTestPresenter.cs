/*
 * Drives a hardware test screen. Each button toggles one actuator or valve and shows its new
 * state, and a two-second timer shows sensor readings. Button labels come from the state fields,
 * which start at off and closed. On start, outside capture mode, the presenter calls
 * hw.Activate(false), stops temperature control and applies only the fan and IR states. OnStop
 * disposes the timer, calls Activate(false) again and restarts temperature control, so control is
 * off only while this screen is shown. Fast SGC hands over to the main system workflow.
 */
using System;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Services;
using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
    class PgaTestPresenter : PresenterWizard<ViewPgaTest>
    {
        private readonly Hardware hw = Hardware.Instance;

        private Timer timer;
        /// <summary>
        /// The field defaults to Off because Off is the first enum member.
        /// </summary>
        private StirrerState stirrerState;
        private bool washoutState;
        private bool exhaustState;
        private bool fanState;
        private bool pumpState;
        private bool buzzerState;
        private bool filterMotorState;
        private bool irState;

        protected override bool VisibleNext
        {
            get { return false; }
        }

        protected override string StatusText
        {
            get { return R.TitlePgaTest; }
        }

        protected override void OnStart()
        {
            base.OnStart();

            view.BtnStirrer.Text = "Stirrer";
            view.BtnStirrer.SmallText = stirrerState.ToString();
            view.BtnWashout.Text = "Wash out";
            view.BtnWashout.SmallText = valveState(washoutState);
            view.BtnExhaust.Text = "Exhaust";
            view.BtnExhaust.SmallText = valveState(exhaustState);
            view.BtnFan.Text = "Fan";
            view.BtnFan.SmallText = switchState(fanState);
            view.BtnPump.Text = "Pump";
            view.BtnPump.SmallText = switchState(pumpState);
            view.BtnBuzzer.Text = "Buzzer";
            view.BtnBuzzer.SmallText = switchState(buzzerState);
            view.BtnFilterMotor.Text = "Filter Motor";
            view.BtnFilterMotor.SmallText = switchState(filterMotorState);
            view.BtnIR.Text = "IR Source";
            view.BtnIR.SmallText = switchState(irState);
            view.BtnFastSGC.Text = "Fast SGC";
            view.BtnFastSGC.SmallText = string.Empty;

            view.TempOilText = "Oil temperature, °C";
            view.TempCellText = "Cell temperature, °C";
            view.TempADCText = "Case temperature, °C";
            view.OilAvgText = "Oil avg. temperature, K";
            view.HumAvgText = "Humidity avg.";

            // In capture mode only the texts are set; there is no hardware access and no timer.
            if (AppConf.ScreenCapture)
                return;

            hw.Activate(false);
            TempControl.Stop();

            hw.SetCaseFan(fanState);
            hw.SetIRSource(irState);

            // This is a Forms timer, so UpdateView runs on the UI thread. The first readings
            // appear only after the first two-second interval.
            timer = new Timer { Interval = 2000, Enabled = true };
            timer.Tick += UpdateView;
        }

        protected override void OnStop()
        {
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Dispose();
                timer = null;
            }

            if (!AppConf.ScreenCapture)
            {
                hw.Activate(false);
                TempControl.Start();
            }
            
            base.OnStop();
        }

        private void UpdateView(object sender, System.EventArgs args)
        {
            // Oil and oil-average readings show "- -" when their probe is not connected. The other
            // values are read unconditionally.
            var oilTemp = hw.IsTemperatureProbeConnected() ? hw.GetOilTemperature().ToString("F2") : "- -";
            var cellTemp = hw.GetCellTemperature().ToString("F2");
            var oilAvgTemp = hw.IsMoistureProbeConnected() ? hw.GetOilAvgTemperatureK().ToString("F2") : "- -";
            var humAvg = hw.ReadRegister(PGAReg.HUM_AVG).ToString("F2");
            var caseTemp = hw.GetBoardTemperature().ToString("F2");

            view.TempOilValue = oilTemp;
            view.TempCellValue = cellTemp;
            view.OilAvgValue = oilAvgTemp;
            view.HumAvgValue = humAvg;
            view.TempADCValue = caseTemp;
        }

        private static string valveState(bool state)
        {
            return state ? "Open" : "Close";
        }

        private static string switchState(bool state)
        {
            return state ? "On" : "Off";
        }
        
        public void OnStirrer()
        {
            // Each press steps the stirrer Off → Slow → Fast → Off and sends the matching hardware
            // command.
            switch(stirrerState)
            {
                case StirrerState.Off:
                    stirrerState = StirrerState.Slow;
                    hw.StartStirrerSlow();
                    break;
                case StirrerState.Slow:
                    stirrerState = StirrerState.Fast;
                    hw.StartStirrerFast();
                    break;
                default:
                    stirrerState = StirrerState.Off;
                    hw.StopStirrer();
                    break;
            }

            view.BtnStirrer.SmallText = stirrerState.ToString();
        }

        public void OnWashout()
        {
            // The hardware call is chosen from the current state before the state is flipped; the
            // exhaust button works the same way.
            if (washoutState) hw.WashoutValveClose(); else hw.WashoutValveOpen();
            washoutState = !washoutState;
            view.BtnWashout.SmallText = valveState(washoutState);
        }

        public void OnExhaust()
        {
            if (exhaustState) hw.VentValveClose(); else hw.VentValveOpen();
            exhaustState = !exhaustState;
            view.BtnExhaust.SmallText = valveState(exhaustState);
        }

        public void OnFan()
        {
            // The switch handlers flip the state first and then send the new value to the
            // hardware.
            fanState = !fanState;
            hw.SetCaseFan(fanState);
            view.BtnFan.SmallText = switchState(fanState);
        }

        public void OnPump()
        {
            pumpState = !pumpState;
            hw.SetPump(pumpState);
            view.BtnPump.SmallText = switchState(pumpState);
        }

        public void OnBuzzer()
        {
            buzzerState = !buzzerState;
            hw.SetBuzzer(buzzerState);
            view.BtnBuzzer.SmallText = switchState(buzzerState);
        }

        public void OnFilterMotor()
        {
            filterMotorState = !filterMotorState;
            hw.SetFilterMotor(filterMotorState);
            view.BtnFilterMotor.SmallText = switchState(filterMotorState);
        }

        public void OnIR()
        {
            irState = !irState;
            hw.SetIRSource(irState);
            view.BtnIR.SmallText = switchState(irState);
        }

        public void OnFastSGC()
        {
            // measType is set even when the current workflow is not a MainSystemFlow, in which
            // case nothing else happens.
            AppData.Instance.measType = MeasType.SystemCheck;

            var workflow = WorkflowService.workflow as MainSystemFlow;
            if (workflow != null)
            {
                workflow.OnFastSGC();
            }
        }

        private enum StirrerState { Off, Slow, Fast }
    }
}
