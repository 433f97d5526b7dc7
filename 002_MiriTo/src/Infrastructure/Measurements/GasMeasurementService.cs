/*
 * Runs the gas-sample branch of the shared oil/gas measurement flow. After injection it waits out
 * the spare time with the chamber open in closed loop, then runs the pump for 120 s. It then
 * performs one measurement cycle with the gas zero cycle configuration and appends the cycle data
 * to appData. CalcCyclesTime must run first because RunStageTwo's total uses ZERO_MEAS_TIME, and
 * Calc.Gas computes the result afterwards.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Resources;
using MiriTo.Infrastructure.Constants;
using MiriTo.Infrastructure.Interfaces;
using NLog;

namespace MiriTo.Infrastructure.Measurements
{
    class GasMeasurementService : OilGasService
    {
        private static readonly Logger logger = LogManager.GetLogger("GasMeasurementService");

        public GasMeasurementService()
        { logger.Debug(logger.Name); }

        protected override void CalcCyclesTime()
        { ZERO_MEAS_TIME = MeasConf.Gas.Zero.total_seconds; }

        protected override CycleConf ZeroCycleConf { get { return MeasConf.Gas.Zero; } }

        protected override void RunStageTwo(int spareTime)
        {
            PgaLog.AddComment("GasSampleWasInjected");

            // The total follows the waits below: spare time, the 120 s pump run, the cycle length
            // and the final 7 s. With spareTime 30 and ZERO_MEAS_TIME 300 it reports 457 s.
            int TotalTime = spareTime + 120
                                      + ZERO_MEAS_TIME + 7;
            SetTotalTimeEvent(TotalTime);

            hw.SetManual();
            hw.ClosedLoop();
            hw.ChamberOpen();

            // Each wait is followed by an IsCanceled check, so a cancel stops the sequence and
            // leaves the pump and valves as the last step set them.
            meas.WaitCancelation(spareTime * 1000);
            if (meas.IsCanceled) { return; }

            hw.SetPump(true);
            // AvoidPressureTransient
            meas.WaitCancelation(120 * 1000);
            if (meas.IsCanceled) { return; }

            MainGasMeasurement(MeasConf.Gas.Zero);
            if (meas.IsCanceled) { return; }

            hw.SetManual();
            hw.SetPump(false);
            hw.ChamberOpen();

            meas.WaitCancelation(7 * 1000);
            if (meas.IsCanceled) { return; }
            hw.VentValveClose();
            hw.WashoutValveClose();
            hw.ChamberClose();
        }

        protected override void CalcResult()
        { Calc.Gas(); }

        private void MainGasMeasurement(CycleConf mcd)
        {
            logger.Debug("MainGasMeasurement");
            PgaLog.AddComment("MainGasMeasurement");

            CycleData cycle = new CycleData();
            // Register 122 is read into misc.pi before the cycle starts. The hydrogen sensor is
            // switched off between StartCycle and ReadCycle, and the cycle is appended only if
            // neither step was cancelled.
            cycle.misc.pi = hw.ReadRegister(122);

            hw.SetManual();
            hw.ClosedLoop();
            hw.ChamberClose();
            meas.StartCycle(mcd);
            if (meas.IsCanceled) { return; }

            hw.SetHydrSensorPower(false);
            meas.ReadCycle(mcd.pga_status_read, ref cycle);
            if (meas.IsCanceled) { return; }

            cycle.misc.ti = 1;

            appData.Add(cycle);
        }
    }
}
