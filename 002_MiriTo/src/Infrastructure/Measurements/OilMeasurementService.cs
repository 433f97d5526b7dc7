/*
 * Runs the oil-sample branch of the shared oil/gas flow. CalcCyclesTime copies the cycle lengths
 * from MeasConf.Oil into fields that RunStageTwo sums into the reported total, so it must run
 * first. After injection RunStageTwo waits out the spare time and records direct moisture readings
 * while stirring. It then runs four measurement cycles in order: interim, main, gas washout and
 * interferent. Each cycle appends one CycleData to appData and passes it to ErrorCheck with stage
 * index 1 to 4, and Calc.Oil then derives the result.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Resources;
using MiriTo.Infrastructure.Constants;
using MiriTo.Infrastructure.Interfaces;
using NLog;

namespace MiriTo.Infrastructure.Measurements
{
    class OilMeasurementService : OilGasService
    {
        private static readonly Logger logger = LogManager.GetLogger("OilMeasurementService");

        public OilMeasurementService()
        { logger.Debug(logger.Name); }

        protected override void CalcCyclesTime()
        {
            ZERO_MEAS_TIME = MeasConf.Oil.Zero.total_seconds;
            INTERIM_TIME = MeasConf.Oil.Interim.total_seconds;
            MAIN_MEAS_TIME = MeasConf.Oil.Main.total_seconds;
            GAS_WASHOUT_TIME = MeasConf.Oil.GasWashout.total_seconds;
            INTERFERENT_TIME = MeasConf.Oil.Interferent.total_seconds;
        }

        protected override CycleConf ZeroCycleConf { get { return MeasConf.Oil.Zero; } }

        protected override void SampleWasInjected(int waitTime, out int spareTime)
        {
            CheckOilTempEqial(waitTime, out spareTime);
        }

        protected override void RunStageTwo(int spareTime)
        {
            PgaLog.AddComment("OilSampleWasInjected");

            int AvoidPresTime = meas.AvoidPressureTransientTime;
            // The sum follows the waits below in order: spare time, direct moisture, the fixed 189
            // s, interim cycle, 94 s, main cycle, 3 s, washout cycle, 3 s, interferent cycle, and
            // the final 3 s plus the pressure transient time.
            int TotalTime = spareTime + DIRECT_MOIST_TIME
                                      + 189 + INTERIM_TIME + 94
                                      + MAIN_MEAS_TIME + 3 + GAS_WASHOUT_TIME + 3
                                      + INTERFERENT_TIME + 3 + AvoidPresTime;
            SetTotalTimeEvent(TotalTime);

            // A cancelled wait, or a cancel inside any helper, returns before the next hardware
            // step, so later cycles are neither run nor stored.
            meas.WaitCancelation(spareTime * 1000); // AvoidPressureTransient
            if (meas.IsCanceled) { return; }

            SettingUpAndDirectMoisture();

            if (meas.IsCanceled) { return; }

            // The pump and fast stirring run from here through the cycles, and the stirrer is
            // stopped only inside InterferentMeasurement.
            hw.SetPump(true);
            hw.StartStirrerFast();
            meas.StartTiming();

            // The hydrogen peak search window spans the coming 189 s wait, the interim cycle and
            // 15 s more, so INTERIM_TIME 120 gives 324 s. The second window below likewise spans
            // 94 s, the main cycle and 15 s.
            int searchSec = 189 + INTERIM_TIME + 15;
            StartHydrPeakSearch(searchSec);
            meas.WaitCancelation(189 * 1000);
            if (meas.IsCanceled) { return; }

            InterimMeasurement(MeasConf.Oil.Interim);

            if (meas.IsCanceled) { return; }

            searchSec = 94 + MAIN_MEAS_TIME + 15;
            StartHydrPeakSearch(searchSec);
            hw.SetManual();
            hw.ClosedLoop();
            hw.ChamberOpen();
            meas.WaitCancelation(94 * 1000);
            if (meas.IsCanceled) { return; }

            MainOilMeasurement(MeasConf.Oil.Main);

            if (meas.IsCanceled) { return; }

            meas.WaitCancelation(3 * 1000);
            if (meas.IsCanceled) { return; }

            GasWashout(MeasConf.Oil.GasWashout);

            if (meas.IsCanceled) { return; }

            meas.WaitCancelation(3 * 1000);
            if (meas.IsCanceled) { return; }
            
            InterferentMeasurement(MeasConf.Oil.Interferent);

            if (meas.IsCanceled) { return; }

            meas.AvoidPressureTransientOpen();

            // This closing wait needs no cancel check of its own because the method ends here, and
            // SampleService checks IsCanceled on return.
            meas.WaitCancelation(3 * 1000);
        }

        protected override void CalcResult()
        { Calc.Oil(); }

        /// <summary>
        /// The window length in seconds is written as a 32-bit register value before each search.
        /// </summary>
        private void StartHydrPeakSearch(int searchSec)
        { hw.WriteRegister32(PGAReg.H2MAX_SEARCH_SEC, searchSec); }

        private void SettingUpAndDirectMoisture()
        {
            logger.Debug("SettingUpAndDirectMoisture");
            PgaLog.AddComment("SettingUpAndDirectMoisture");

            // Setup closes the vent and washout valve for 15 s, stirs slowly for 15 s, then opens
            // the vent and chamber before the three moisture readings. Any cancel returns at once
            // and leaves the stirrer running.
            hw.SetManual();
            hw.VentValveClose();
            hw.WashoutValveClose();
            if (meas.WaitCancelation(15 * 1000))
            { return; }

            hw.StartStirrerSlow();
            if (meas.WaitCancelation(15 * 1000))
            { return; }
            
            hw.VentValveOpen();
            hw.ChamberOpen();

            // Delays and elapsed times are matched by index and must keep the same length. Each
            // reading falls at a cumulative time of 35, 95 and 155 s after the stirrer started
            // (15+15+5, then +60, then +60), so t_min holds that elapsed time in minutes, for
            // example 95/60 ≈ 1.58.
            int[] delays = { 05 * 1000, 60 * 1000, 60 * 1000 };
            float[] elapsedSeconds = { 35, 95, 155 };
            for (int i = 0; i < delays.Length; i++)
            {
                if (meas.WaitCancelation(delays[i]))
                { return; }

                // Each reading appends one MoistData, so a full run adds three, and a cancel
                // midway keeps only those already taken.
                MoistData data = new MoistData();
                data.t_min = elapsedSeconds[i] / 60;
                data.t_oil_avg = hw.GetOilAvgTemperatureK();
                data.hum_avg = hw.ReadRegister(PGAReg.HUM_AVG);
                appData.Add(data);
            }

            hw.StopStirrer();

            // The result of this wait is ignored, and RunStageTwo checks IsCanceled right after
            // the call.
            meas.WaitCancelation(3 * 1000);
        }

        private void InterimMeasurement(CycleConf mcd)
        {
            logger.Debug("InterimMeasurement");
            PgaLog.AddComment("InterimMeasurement");

            CycleData cycle = new CycleData();
            // Register 122 is read into misc.pi before the valves change and the cycle starts, and
            // every cycle method below opens the same way.
            cycle.misc.pi = hw.ReadRegister(122);

            hw.ClosedLoop();
            hw.ChamberClose();
            meas.StartCycle(mcd);
            // On cancel the method returns before appData.Add and ErrorCheck, so a partly read
            // cycle is neither stored nor checked.
            if (meas.IsCanceled) { return; }

            meas.ReadCycle(mcd.pga_status_read, ref cycle);
            if (meas.IsCanceled) { return; }

            appData.Add(cycle);

            ErrorCheck.Check(cycle, 1);
        }

        private void MainOilMeasurement(CycleConf mcd)
        {
            logger.Debug("MainOilMeasurement");
            PgaLog.AddComment("MainOilMeasurement");

            CycleData cycle = new CycleData();
            cycle.misc.pi = hw.ReadRegister(122);

            hw.ClosedLoop();
            hw.ChamberClose();
            meas.StartCycle(mcd);
            if (meas.IsCanceled) { return; }

            // Unlike the interim cycle, this one powers the hydrogen sensor off and opens the loop
            // after the cycle starts and before its data is read.
            hw.SetHydrSensorPower(false);
            hw.OpenLoop();
            meas.ReadCycle(mcd.pga_status_read, ref cycle);
            if (meas.IsCanceled) { return; }

            appData.Add(cycle);

            ErrorCheck.Check(cycle, 2);
        }

        private void GasWashout(CycleConf mcd)
        {
            logger.Debug("GasWashout");
            PgaLog.AddComment("GasWashout");

            CycleData cycle = new CycleData();
            cycle.misc.pi = hw.ReadRegister(122);

            // There is no chamber call here, so this cycle runs with the chamber closed as the
            // main cycle left it.
            hw.ClosedLoop();
            meas.StartCycle(mcd);
            if (meas.IsCanceled) { return; }

            hw.OpenLoop();
            meas.ReadCycle(mcd.pga_status_read, ref cycle);
            if (meas.IsCanceled) { return; }

            appData.Add(cycle);

            ErrorCheck.Check(cycle, 3);
        }

        private void InterferentMeasurement(CycleConf mcd)
        {
            logger.Debug("InterferentMeasurement");
            PgaLog.AddComment("InterferentMeasurement");

            CycleData cycle = new CycleData();
            cycle.misc.pi = hw.ReadRegister(122);

            hw.ClosedLoop();
            meas.StartCycle(mcd);
            if (meas.IsCanceled) { return; }

            // The stirrer started fast in RunStageTwo is stopped here, before the interferent
            // cycle is read in open loop.
            hw.StopStirrer();
            hw.OpenLoop();
            meas.ReadCycle(mcd.pga_status_read, ref cycle);
            if (meas.IsCanceled) { return; }

            appData.Add(cycle);

            ErrorCheck.Check(cycle, 4);
        }
    }
}
