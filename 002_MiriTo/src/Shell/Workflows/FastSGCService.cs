/*
 * Runs repeated fast SGC test cycles on a worker thread and reports progress, completion and
 * microphone errors to the UI through events. After construction, Init resets the counters and
 * opens a per-serial CSV log. Each Start call advances the cycle count and queues ServiceThread,
 * which runs air flushing, then gas flushing and a zero measurement, then a stuck-microphone check
 * with repair, then a final flush. The hardware, measurement and app data singletons are shared
 * state that the worker activates for each stage sequence. Cancellation marks the service
 * completed and suppresses Completed.
 */
using System;
using System.Threading;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Infrastructure.Measurements;
using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Peripheral.Physical;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Constants;
using MiriTo.Shell.Helpers;
using System.IO;

namespace MiriTo.Shell.Workflows
{
    /// <summary>
    /// Class encapsulates fast SGC test's steps
    /// and is supposed to be a UI server
    /// </summary>
    class FastSGCService
    {
        #region Logging and other fields

            // Some constants to make algorithm easier to read
        private const int DELAY2_TIME = 2;
        /// <summary>
        /// DELAY10_TIME is a 10 ms poll interval in UpdateProgressEvent, while DELAY2_TIME is in
        /// seconds and multiplied by 1000 at each wait.
        /// </summary>
        private const int DELAY10_TIME = 10;
        private const int RELEASE_TIME = 9;
        private const int REPAIR_TIME = 32;

        private int STAGE1_TIME;
        private int STAGE2_TIME;
        private int STAGE3_TIME;
        private int ZERO_MEAS_TIME;
        private readonly int CYCLE_TIME;
        private static readonly NLog.Logger logger = NLog.LogManager.GetLogger("FastSGCService");

        private readonly Hardware hw = Hardware.Instance;
        private readonly AppData appData = AppData.Instance;
        private readonly Measurement meas = Measurement.Instance;
        #endregion

        #region Properties

        /// <summary>
        /// Current counts started cycles from 1. CurrentTime and TotalTime are estimated seconds
        /// for this cycle and for the whole run, and each repair raises both.
        /// </summary>
        public int Current { get; private set; }     
        public int CurrentTime { get; private set; }
        public int Total { get; private set; }
        public int TotalTime { get; private set; }
        public int MicRepair { get; private set; } 

        public bool IsCompleted { get; private set; }

        public DateTime CycleStart
        {
            get;
            private set;
        }

        public DateTime TotalStart
        {
            get;
            private set;
        }

        public string LogPath
        {
            get; private set;
        }
        #endregion

        #region Events

        public event EventHandler Completed;
        public event EventHandler FatalError;
        public event EventHandler UpdateProgress;

        #endregion

        #region Constructor and public

        public FastSGCService()
        {
            logger.Debug(logger.Name);
            ZERO_MEAS_TIME = MeasConf.SysCheck.Zero.total_seconds;

            STAGE1_TIME = 27;
            // Stage two is the three 2-second waits in FlushingWithGas plus the configured zero
            // cycle. Stage three is the two 10-second waits in RunStageThree. With a 30-second
            // zero cycle, CYCLE_TIME is 27 + 36 + 20 = 83.
            STAGE2_TIME = 6 + ZERO_MEAS_TIME;
            STAGE3_TIME = 20;
            CYCLE_TIME = STAGE1_TIME + STAGE2_TIME + STAGE3_TIME;
        }

        /// <summary>
        /// Initialiser - should be executed after ctor execute
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            // A Total of 0 means no cycle limit, so Start never marks such a run completed by
            // count.
            Total = AppConf.DebugFastSGCTotal;
            Current = 0;
            MicRepair = 0;
            IsCompleted = false;
           
            // Logs go under the USB or SD root chosen by configuration, in a folder named after
            // the PGA serial. The file name adds a UTC timestamp with hyphens in place of colons,
            // which file names cannot contain.
            string testRootFolder =
                (AppConf.DebugFastSGCLogToUsb) ?
                    FlashFx.FastSGCLogUsbFolder :
                    FlashFx.FastSGCLogSdFolder;
            this.LogPath = Path.Combine(testRootFolder, hw.PgaSerial);

            try
            {
                Directory.CreateDirectory(this.LogPath);
                PgaLog.Start(Path.Combine(this.LogPath, String.Format("{0}_{1}.csv", hw.PgaSerial, DateTime.UtcNow.ToString("yyyy-MM-ddTHH-mm-ssZ"))));
            }
            catch (Exception)
            {
                // A failure creating the folder or starting the log returns false after the
                // counters have already been reset.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            // ignore start if completed
            if (IsCompleted)
            {
                // After completion, Start only refreshes progress and begins no cycle.
                UpdateProgressEvent();
                return;
            }

            // check if number of cycles is reached
            if (Total > 0 && Current == Total)
            {
                // Reached when Start is called after the last bounded cycle; this is where such a
                // run becomes completed.
                IsCompleted = true;
                UpdateProgressEvent();
                return;
            }

            if (Total == 0 || Current < Total)
            {
                Current++;
                CycleStart = DateTime.UtcNow;
                if (Current == 1)
                {
                    TotalStart = CycleStart;
                }
                CurrentTime = CYCLE_TIME;
                // Recomputed every cycle. For example, 10 cycles of 83 seconds with one repair so
                // far give 830 + 32 = 862. With Total 0, only repair time counts.
                TotalTime = CYCLE_TIME * Total + MicRepair * REPAIR_TIME;
                // We are on main thread now so starting test on second thread.
                // Breaking an MVC. but for the test process we need to know current state
                System.Threading.ThreadPool.QueueUserWorkItem(ServiceThread);
                UpdateProgressEvent();
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public void Cancel()
        {
            meas.Cancel();
            hw.Cancel();
            // Blocks the caller for 500 ms after both cancellations are signalled.
            System.Threading.Thread.Sleep(500);
        }

        #endregion

        #region Workflow

        private void ServiceThread(object obj)
        {
            // Initiate spi
            appData.ClearMeasData();
            meas.Initialize();

            // Same solution as for builtin tests - we cannot use hardware from different threads
            // to initialize this we call Activate again with the same value
            hw.Activate(true);

            // Now do the work
            this.DoWork();

            // work is complete
            bool isCanceled = meas.IsCanceled;
            // IsCanceled is read before cleanup and deactivation, and that value decides whether
            // stage three runs.
            meas.Cleanup();
            hw.Activate(false);

            if (!isCanceled)
            {
                // Stage three also runs after a microphone repair, because DoWork ignores
                // RunStageTwoDone's result. A cancelled stage three ends the cycle without
                // Completed.
                isCanceled = !this.RunStageThree();
            }

            if (isCanceled)
            {
                // Cancellation in any stage marks the whole service completed, so later Start
                // calls start no cycle.
                IsCompleted = true;
            }

            if (!isCanceled)
            {
                this.MeasCompletedEvent();
            }
        }

        private void DoWork()
        {
            this.RunStageOne();

            if (meas.IsCanceled)
            {
                return;
            }

            this.RunStageTwo();

            if (meas.IsCanceled)
            {
                return;
            }

            this.RunStageTwoDone();
        }

        /// <summary>
        /// Measurement completed
        /// </summary>
        protected void MeasCompletedEvent()
        {
            Completed.FireInUIThread(this, EventArgs.Empty);
        }

        protected void FatalErrorEvent()
        {
            logger.Debug("FatalErrorEvent");
            FatalError.FireInUIThread(this, EventArgs.Empty);
        }

        private void UpdateProgressEvent()
        {
            // Polls every 10 ms until a handler subscribes, blocking the calling thread, including
            // the one calling Start. It gives up without firing if the measurement is cancelled.
            while (UpdateProgress == null)
            {
                Thread.Sleep(DELAY10_TIME);
                if (meas == null || meas.IsCanceled)
                {
                    return;
                }
            }

            UpdateProgress.FireInUIThread(this, EventArgs.Empty);
        }
        #endregion

        #region Stage operations

        /// <summary>
        /// Run stage one - microphone check
        /// </summary>
        private void RunStageOne()
        {
            logger.Debug("RunStageOne");
            // After the release procedure comes air flushing: four 2-second waits while the pump
            // runs and heat cleaning toggles, then a 10-second standby with the pump off.
            meas.ReleaseProcedure();
            if (meas.IsCanceled)
            {
                return;
            }

            PgaLog.AddComment("FlushingWithAir");
            hw.SetManual();
            hw.OpenLoop();
            hw.ChamberOpen();
            hw.BypassOpen();
            hw.SetPump(true);
            hw.SetCaseFan(true);
            // WaitCancelation returns true when cancelled, and the stage then stops at once,
            // leaving the outputs as they were set.
            if (meas.WaitCancelation(DELAY2_TIME * 1000))
            {
                return;
            }

            hw.SetHydrSensorPower(true);
            if (meas.WaitCancelation(DELAY2_TIME * 1000))
            {
                return;
            }

            hw.EnableHeatCleaning(true);
            if (meas.WaitCancelation(DELAY2_TIME * 1000))
            {
                return;
            }

            hw.EnableHeatCleaning(false);
            if (meas.WaitCancelation(DELAY2_TIME * 1000))
            {
                return;
            }

            hw.SetPump(false);
            PgaLog.AddComment("Standby");
            meas.WaitCancelation(10000);
        }

        /// <summary>
        /// Passes the first misc record's two microphone readings to the stuck check. With no misc
        /// data, only a mic_error flag that is already set can trigger a repair.
        /// </summary>
        private bool RunStageTwoDone()
        {
            // checking if microphone has stuck
            if (appData.measData.misc != null && appData.measData.misc.Count > 0)
            {
                MiscData md = appData.measData.misc[0];
                ErrorCheck.CheckMicStuck(md.mic1, md.mic2);
            }

            if (CheckMicHasStuck())
            {
                return false;
            }

            return true;
        }
  
        /// <summary>
        /// On a microphone error, raises FatalError, adds REPAIR_TIME to both progress estimates,
        /// reinitialises the measurement and attempts a repair, recording success or failure as an
        /// error code. It returns true whether or not the repair worked.
        /// </summary>
        private bool CheckMicHasStuck()
        {
            if (appData.errorData.mic_error)
            {
                this.FatalErrorEvent();
                this.MicRepair++;
                this.CurrentTime += REPAIR_TIME;
                this.TotalTime += REPAIR_TIME;
                this.UpdateProgressEvent();
                meas.Initialize();
                bool repairResult = meas.RepairStickedMicrophone();
                appData.AddError(repairResult
                    ? ErrorCode.MIC_REPAIR_SUCCESS
                    : ErrorCode.MIC_REPAIR_FAIL);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Run stage two - zero measurement
        /// </summary>
        private void RunStageTwo()
        {
            logger.Debug("RunStageTwo");

            FlushingWithGas();
            if (meas.IsCanceled)
            {
                return;
            }

            CycleConf zeroCycle = MeasConf.SysCheck.Zero;
            ZeroMeasurement(zeroCycle);
        }

        /// <summary>
        /// Flushing with Gas
        /// </summary>
        private void FlushingWithGas()
        {
            PgaLog.AddComment("FlushingWithGas");
            if (meas.WaitCancelation(DELAY2_TIME * 1000))
            {
                return;
            }
            // The vent and washout valves close and the pump runs through the open chamber with
            // the bypass closed for 2 seconds. After the pump stops and a further 2-second wait,
            // the chamber is sealed in closed loop with the bypass open for the zero measurement.
            hw.VentValveClose();
            hw.WashoutValveClose();
            hw.ChamberOpen();
            hw.BypassClose();
            hw.SetPump(true);
            if (meas.WaitCancelation(DELAY2_TIME * 1000))
            {
                return;
            }
            hw.SetPump(false);
            if (meas.WaitCancelation(DELAY2_TIME * 1000))
            {
                return;
            }
            hw.ClosedLoop();
            hw.ChamberClose();
            hw.BypassOpen();
        }

        /// <summary>
        /// Run zero measurement
        /// </summary>
        /// <param name="mcd"></param>
        private CycleData ZeroMeasurement(CycleConf mcd)
        {
            PgaLog.AddComment("ZeroMeasurement");
            CycleData cycleData = new CycleData();
            cycleData.misc.pi = hw.ReadRegister((ushort)PhysicalRegister.PgaPressure);

            meas.StartCycle(mcd);
            if (meas.IsCanceled)
            {
                return null;
            }

            hw.SetHydrSensorPower(false);
            meas.ReadCycle(mcd.pga_status_read, ref cycleData);
            if (meas.IsCanceled)
            {
                // Cancellation returns null, which RunStageTwo ignores; only a completed reading,
                // with pi sampled before the cycle, is added to appData.
                return null;
            }          

            cycleData.misc.ti = 1f;
            appData.Add(cycleData);

            return cycleData;
        }

        /// <summary>
        /// Run stage three - prepare PGA for next use
        /// </summary>
        private bool RunStageThree()
        {
            // Measurement and hardware are initialised and activated again because ServiceThread
            // released both before calling this stage.
            meas.Initialize();
            hw.Activate(true);

            PgaLog.AddComment("StageThree");
            hw.SetManual();
            hw.OpenLoop();
            hw.ChamberOpen();
            hw.BypassOpen();
            hw.SetPump(true);

            // STAGE3_TIME * 500 is half the stage in milliseconds: 20 * 500 = 10000 ms with the
            // pump on, and again in standby. Together these make the 20 seconds counted in
            // CYCLE_TIME.
            bool isCanceled = meas.WaitCancelation(STAGE3_TIME * 500);

            hw.SetPump(false);

            if (!isCanceled)
            {
                PgaLog.AddComment("Standby");
                isCanceled = meas.WaitCancelation(STAGE3_TIME * 500);
            }

            meas.Cleanup();
            hw.Activate(false);

            return !isCanceled;
        }
        #endregion
    }
}
