/*
 * Keeps the PGA cell warm and the board cool by switching an IR source and a case fan from
 * periodic temperature readings. Start reads the temperatures, picks an initial mode and arms a
 * timer. TimerCallback then re-reads everything on each tick, settles the mode from a measured
 * cell-temperature rise, and applies hysteresis thresholds taken from AppConf. Each tick raises
 * Notification with the actual fan and IR state, plus a syringe prompt text while ShowSyringe is
 * in effect. The stopwatch swTotal doubles as the running flag: every hardware read, state update
 * and log line checks it, so Stop halts work that is already in progress.
 */
namespace MiriTo.Infrastructure.Services
{
    using NLog;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Peripheral.BusinessObjects;
    using MiriTo.Shell.Helpers;

    /// <summary>
    /// Payload of Notification; the two-argument constructor leaves Syringe false and Text empty.
    /// </summary>
    internal class TempControlEventArgs
    {
        public TempControlEventArgs(bool fan, bool ir, bool syringe, string text)
        {
            Fan = fan;
            Ir = ir;
            Syringe = syringe;
            Text = text;
        }
        public TempControlEventArgs(bool fan, bool ir) : this(fan, ir, false, string.Empty) { } // NetCF does not support default parameters

        /// <summary>
        /// Fan enabled
        /// </summary>
        public bool Fan { get; private set; }
        /// <summary>
        /// Ir enabled
        /// </summary>
        public bool Ir { get; private set; }
        /// <summary>
        /// Device should be inserted
        /// </summary>
        public bool Syringe { get; private set; }
        /// <summary>
        /// Text to be shown in the UI
        /// </summary>
        public string Text { get; private set; }
    }

    /// <summary>
    /// All four values are set once by the constructor and are read-only afterwards.
    /// </summary>
    internal class OilTempEqualEventArgs
    {
        public OilTempEqualEventArgs(float oil, float cell, float time, string status)
        {
            T_Oil = oil;
            T_Cell = cell;
            t_Remaining = time;
            state = status;
        }

        /// <summary>
        /// oil temperature
        /// </summary>
        public float T_Oil { get; private set; }
        /// <summary>
        /// cell temperature
        /// </summary>
        public float T_Cell { get; private set; }
        /// <summary>
        /// time remaining 
        /// </summary>
        public float t_Remaining { get; private set; }
        /// <summary>
        /// status of oil and cell temperature, e.g. Equalizing, Equalized
        /// </summary>
        public string state { get; private set; }
    }

    internal static class TempControl
    {
        /// <summary>
        /// None until the first decision; Normal once the cell has reached the stop-heating level;
        /// Ambient or ColdInWarm depending on the measured slope.
        /// </summary>
        private enum Mode { None, Ambient, ColdInWarm, Normal }

        private static readonly Logger logger = LogManager.GetLogger("TempControl");
        private static float T_CellStartup;
        /// <summary>
        /// Static, so it is kept across Stop and Start; after the first start it is not reset to
        /// None.
        /// </summary>
        private static Mode mode = Mode.None;
        private static readonly Hardware hw = Hardware.Instance;
        private static readonly Stopwatch swTotal = new Stopwatch();
        private static readonly System.Threading.Timer timer;
        /// <summary>
        /// Seconds since the last periodic log line, increased by timerPeriod on each tick.
        /// </summary>
        private static int logPeriod;

        /// <summary>
        /// oil temperature
        /// </summary>
        public static float T_Oil { get; private set; }
        /// <summary>
        /// PGA cell temperature
        /// </summary>
        public static float T_Cell { get; private set; }
        /// <summary>
        /// board temperature
        /// </summary>
        public static float T_Board { get; private set; }
        /// <summary>
        /// true - fact state of cooling fan is enabled, not the settings
        /// </summary>
        public static bool StateFan { get; private set; }
        /// <summary>
        /// true - fact state of IR source is enabled, not the settings
        /// </summary>
        public static bool StateIr { get; private set; }
        public static bool StateSyringe { get; set; }

        #region Configuration

        private static float T_BoardFanMax { get { return AppConf.TempCtrlBoardFanMax; } }
        private static float T_BoardFanMin { get { return AppConf.TempCtrlBoardFanMin; } }
        private static float T_CellFanMax { get { return AppConf.TempCtrlCellFanMax; } }
        private static float T_CellFanMin { get { return AppConf.TempCtrlCellFanMin; } }
        private static float T_CellStartIrHeat { get { return AppConf.TempCtrlCellStartIrHeat; } }
        private static float T_CellStopIrHeat { get { return AppConf.TempCtrlCellStopIrHeat; } }
        private static float T_CellDelta { get { return AppConf.TempCtrlCellDelta; } }
        private static float t_SlopeInit { get { return AppConf.TempCtrlSlopeInit; } }
        private static float t_SlopeDelta { get { return AppConf.TempCtrlSlopeDelta; } }
        private static float Slope_Threshold { get { return AppConf.TempCtrlSlopeThreshold; } }

        private static int timerPeriod { get { return AppConf.TempCtrlTimerPeriod; } }
        private static int tracePeriod { get { return AppConf.TempCtrlTracePeriod; } }
        private static int debugPeriod { get { return AppConf.TempCtrlDebugPeriod; } }
        private static int errorPeriod { get { return AppConf.TempCtrlErrorPeriod; } }

        #endregion

        public static event TempControlEventHandler Notification; // called when status is changed

        /// <summary>
        /// Invoked without a null check; the static constructor's empty handler keeps the event
        /// from being null.
        /// </summary>
        private static void NotificationEvent()
        {
            Notification(null, !StateSyringe ?
                new TempControlEventArgs(StateFan, StateIr) :
                new TempControlEventArgs(StateFan, StateIr, true, T_ROI));
        }

        /// <summary>
        /// Cell temperature minus T_CellDelta, shown with one decimal, e.g. T_Cell 41.27 and delta
        /// 1.0 give "40.3°C".
        /// </summary>
        private static string T_ROI { get { return (T_Cell - T_CellDelta).ToString("F1") + "°C";}}

        /// <summary>
        /// Sized for one t_SlopeDelta window of ticks plus one, e.g. a 60 s window and a 5 s period
        /// give 13 entries.
        /// </summary>
        private static readonly List<float> slopeBuffer = new List<float>((int)(t_SlopeDelta / timerPeriod) + 1);
        private static float Slope { get; set; }
        public static float T_CellStartupInit { get; private set; }
        public static bool IsAmbient { get { return mode == Mode.Ambient; } }

        /// <summary>
        /// The timer is created disarmed and fires only once Start calls Change.
        /// </summary>
        static TempControl()
        {
            timer = new System.Threading.Timer(TimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            T_CellStartupInit = hw.GetCellTemperature();
            Notification += (o, e) => { };
        }

        /// <summary>
        /// A second Start while running returns at once. The stopwatch is started before reading
        /// because ReadAllTemp and ReadAllState skip every read while it is stopped.
        /// </summary>
        public static void Start()
        {
            if (swTotal.IsRunning) { return; }
            swTotal.Start();
            ReadAllTemp();
            slopeBuffer.Clear();
            StateSyringe = false;
            T_CellStartup = T_Cell;
            // A cell already at the stop-heating level skips slope detection; from None or
            // ColdInWarm, heat and fan are switched on at once, while Ambient keeps the current
            // outputs.
            if (T_Cell >= T_CellStopIrHeat) { mode = Mode.Normal; }
            if (mode == Mode.None || mode == Mode.ColdInWarm)
            {
                hw.SetIRSource(true);
                hw.SetCaseFan(true);
            }
            ReadAllState();
            NotificationEvent();

            // Restart uptime
            swTotal.Reset();
            // Uptime is restarted after the hardware setup, so the slope windows count from here.
            swTotal.Start();
            Log(string.Format("Start|Mode {0}|T_CellStartup {1:F2}|T_CellStartupInit {2:F2}|Fan {3}|Ir {4}", mode, T_CellStartup, T_CellStartupInit,
                StateFan ? "1" : "0", StateIr ? "1" : "0"));

            // NaN marks the slope as not yet measured and re-enables detection in TimerCallback;
            // the first tick runs immediately.
            Slope = float.NaN;
            timer.Change(0, timerPeriod * 1000);
        }

        public static void Stop()
        {
            // Logged before the stopwatch stops, because Log(string) drops messages once it is
            // stopped.
            Log(string.Format("Stop|Mode {0}", mode));
            swTotal.Stop();
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            // Only the reported state is cleared; this method sends no fan or IR command to the
            // hardware.
            StateFan = StateIr = false;
            NotificationEvent();
            // A callback that is already running sees the stopped stopwatch at its next IsRunning
            // check and returns without overwriting this state.
            Thread.Sleep(200);
        }

        public static void ShowSyringe()
        {
            StateSyringe = true;
            NotificationEvent();
        }

        public static void HideSyringe()
        {
            StateSyringe = false;
            NotificationEvent();
        }

        /// <summary>
        /// Each read is guarded on its own so that a Stop in between skips the remaining hardware
        /// reads.
        /// </summary>
        private static void ReadAllTemp()
        {
            if (swTotal.IsRunning) { T_Oil = hw.GetOilTemperature(); }
            if (swTotal.IsRunning) { T_Cell = hw.GetCellTemperature(); }
            if (swTotal.IsRunning) { T_Board = hw.GetBoardTemperature(); }
            ReadAllState();
        }

        private static void ReadAllState()
        {
            if (swTotal.IsRunning) { StateFan = hw.GetCaseFan(); }
            if (swTotal.IsRunning) { StateIr = hw.GetIRSource(); }
        }

        private static void TimerCallback(object state)
        {
            ReadAllTemp();
            // A Stop during the reads ends the tick here, before any output or mode change.
            if (!swTotal.IsRunning) { return; }

            logPeriod += timerPeriod;

            Mode modeOld = mode;
            var ir = StateIr;
            var fan = StateFan;
            double uptime = swTotal.Elapsed.TotalSeconds;

            // Runs only until the slope is decided. For example, if the oldest buffered value is
            // 20.0 and T_Cell is now 22.5, Slope is 2.5; this is a temperature difference over the
            // window, not a per-second rate.
            if (mode != Mode.Normal && float.IsNaN(Slope))
            {
                slopeBuffer.Add(T_Cell);
                // Past t_SlopeDelta the oldest sample is dropped on each add, so the buffer holds
                // a sliding window.
                if (uptime > t_SlopeDelta) { slopeBuffer.RemoveAt(0); }
                if (uptime >= t_SlopeInit)
                {
                    Slope = T_Cell - slopeBuffer.ElementAt(0);
                    Log(string.Format("Timer|Slope {0}", Slope));
                    mode = (Slope < Slope_Threshold) ? Mode.Ambient : Mode.ColdInWarm;
                }
            }
            // Two-point hysteresis: heat below StartIrHeat and stop above StopIrHeat. The fan
            // turns on above the board or cell maximum and off when the cell and the board are both
            // below their minimum. While ColdInWarm and still below the stop level, the outputs stay
            // as Start set them.
            if (mode == Mode.Normal || mode == Mode.Ambient || (mode == Mode.ColdInWarm && T_Cell >= T_CellStopIrHeat))
            {
                // Once a ColdInWarm cell reaches the stop level, the mode moves to Normal for good
                // and hysteresis control takes over.
                if (mode == Mode.ColdInWarm) { mode = Mode.Normal; }
                if (T_Cell < T_CellStartIrHeat) { hw.SetIRSource(true); }
                if (T_Cell > T_CellStopIrHeat) { hw.SetIRSource(false); }
                if (T_Board > T_BoardFanMax || T_Cell > T_CellFanMax) { hw.SetCaseFan(true); }
                if (T_Cell < T_CellFanMin && T_Board < T_BoardFanMin) { hw.SetCaseFan(false); }
            }

            if (modeOld != mode)  { Log(string.Format("Timer|Mode {0}", mode)); }
            // Stop may have run during the hardware calls above; returning keeps its cleared state
            // and skips a stale notification.
            if (!swTotal.IsRunning) { return; }
            ReadAllState();
            NotificationEvent();
            // A mode or output change forces a log line on this tick; Log resets the counter when
            // it writes.
            if (modeOld != mode || fan != StateFan || ir != StateIr) { logPeriod = int.MaxValue; }
            Log();
        }

        private static string LogMessage
        {
            get
            {
                return string.Format("Fan {0}|Ir {1}|T_Cell {2:F2}|T_Oil {3:F2}|T_Bitsy {4:F2}",
                    StateFan ? "1" : "0", StateIr ? "1" : "0", T_Cell, T_Oil, T_Board);
            }
        }
        /// <summary>
        /// Writes the status line once logPeriod reaches the period set for the current log level,
        /// e.g. a 5 s tick and a 30 s period give a line every sixth tick.
        /// </summary>
        private static void Log()
        {
            var level = AppConf.LogLevel;
            if (level == AppLogLevel.Error && logPeriod >= errorPeriod) { logPeriod = 0; Log(LogMessage); return; }
            if (level == AppLogLevel.Debug && logPeriod >= debugPeriod) { logPeriod = 0; Log(LogMessage); return; }
            if (level == AppLogLevel.Trace && logPeriod >= tracePeriod) { logPeriod = 0; Log(LogMessage); return; }
        }
        private static void Log(string txt) {
            if (!swTotal.IsRunning) { return; }
            switch (AppConf.LogLevel)
            {
                case AppLogLevel.Trace: logger.Trace("Log|" + txt); break;
                case AppLogLevel.Debug: logger.Debug("Log|" + txt); break;
                case AppLogLevel.Error: logger.Error("Log|" + txt); break;
            }
        }
    }
}
