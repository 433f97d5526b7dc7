/*
 * Drives the hardware for a measurement run: it programs cycle timing and configuration registers,
 * starts a cycle and polls the serial port for its pump state, reads concentration and sensor
 * registers back into a CycleData, and runs fixed valve and pump sequences paced by cancelable
 * waits. Initialize must run first, since it creates the timer and both wait handles. Cleanup
 * closes and nulls them, after which IsCanceled reports true and each sequence returns at its next
 * check. Cancel sets a manual-reset event that stays set until Initialize replaces it. With PgaLog
 * enabled, cycle polling and waits also feed register values to PgaLog.
 */
using System;
using System.Diagnostics;
using NLog;
using OpenNETCF.Threading;
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Constants;
using MiriTo.Peripheral.BusinessObjects;

namespace MiriTo.Infrastructure.Measurements
{
    sealed class Measurement
    {
        /// <summary>
        /// Result of WaitAnyEvent: which handle ended the wait, or that the timeout passed.
        /// </summary>
        public enum EventWaitState
        {
            Canceled,
            UserEvent,
            WaitTimeout,
        }

        static readonly Logger logger = LogManager.GetLogger("Measurement");

        /// <summary>
        /// Hardware singleton captured once when this instance is built; every register, serial and
        /// valve call here goes through it.
        /// </summary>
        readonly Hardware hw = Hardware.Instance;

        #region Singleton
        /// <summary>
        /// Holder whose static field creates the single Measurement; the private constructor keeps
        /// other code from making more.
        /// </summary>
        class Nested
        {
            internal static readonly Measurement instance = new Measurement();
        }

        public static Measurement Instance
        {
            get { return Nested.instance; }
        }
        #endregion

        #region Members
        /// <summary>
        /// Manual-reset: once Cancel sets it, it stays signalled until Initialize replaces it, so
        /// every later wait and IsCanceled check sees the cancel.
        /// </summary>
        EventWaitHandle cancelEvent;
        /// <summary>
        /// Auto-reset: each SetUserEvent releases one wait in WaitAnyEvent and is then cleared.
        /// </summary>
        EventWaitHandle userEvent;
        /// <summary>
        /// Timer started by StartTiming and read into data.misc.ti by ReadCycle.
        /// </summary>
        MeasTime measTime;
        #endregion

        #region Constructor
        Measurement()
        {
            logger.Debug(logger.Name);
            // Copies AppConf.HydrImproveSensorAlwaysOn to the hardware once, at construction;
            // later changes to the setting are not applied here.
            hw.HydrSensorAlwaysOn = AppConf.HydrImproveSensorAlwaysOn;
        }

        /// <summary>
        /// Creates a fresh timer and handles; calling it again discards an earlier cancel, because
        /// the new cancel event starts unsignalled.
        /// </summary>
        public void Initialize()
        {
            logger.Debug("Initialize");
            measTime = new MeasTime();
            cancelEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
            userEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
        }

        /// <summary>
        /// After this, Cancel and SetUserEvent do nothing, WaitAnyEvent reports Canceled and
        /// WaitCancelation returns true.
        /// </summary>
        public void Cleanup()
        {
            logger.Debug("Cleanup");
            cancelEvent.Close();
            userEvent.Close();
            measTime = null;
            cancelEvent = null;
            userEvent = null;
        }
        #endregion

        public void StartTiming()
        {
            measTime.StartTiming();
        }

        /// <summary>
        /// Starts one cycle with the given configuration and blocks until the pump state read from
        /// the serial port lies between 8.999 and 10.999 (for example 9.0 or 10.0, but not 11.0) or
        /// cancel is set; the poll has no other exit. With PgaLog enabled the logging variant runs
        /// instead.
        /// </summary>
        public void StartCycle(CycleConf mcd)
        {
            if (PgaLog.Enabled)
            {
                StartCyclePgaLog(mcd);
                return;
            }

            logger.Debug("StartCycle");
            // Zeroes register 0 and clears the serial port before configuring, as each start and
            // read path here does.
            hw.WriteRegister(0, 0);
            hw.ClearSerialPort(500);

            // configuration registers
            SetCycleConf(mcd);
            hw.WriteRegister32(PGAReg.CONFIGURATION, mcd.pga_config);
            hw.WriteRegister32(PGAReg.SYSTEM_STATUS, 0x7C);
            hw.WriteRegister32(PGAReg.PUMP_STATE, PGAReg.STATE_PUMP_RESET);

            // execute configuration
            hw.WriteRegister(0, 0);
            hw.WriteRegister(1, 0);
            hw.WriteRegister(2, 0xF3);
            hw.WriteRegister(3, 1);
            // The system status register is first set to 0x7C and then to 0x3C after the execute
            // block; the configuration writes in between depend on this order.
            hw.WriteRegister32(PGAReg.SYSTEM_STATUS, 0x3C);

            // start cycle
            hw.WriteRegister(0, mcd.pga_status_start);

            // wait for PGA cycle to finish
            float state;
            // Each pass reads one float; the bounds 8.999 and 10.999 let readings of 9 or 10 pass
            // even when they fall slightly below the whole number.
            do
            {
                hw.ReadSerialPort(out state);
                logger.Trace(string.Format("|state {0:F0}", state));
            } while (!IsCanceled && (state < 8.999f || state > 10.999f));
        }

        /// <summary>
        /// Same start as StartCycle, but also sets the device to stream the registers listed in
        /// PgaLog.Registers. Each poll reads one value per listed register and hands them to
        /// PgaLog.Log. The loop ends on the same 8.999 to 10.999 window of PgaLog.PumpState, or on
        /// cancel.
        /// </summary>
        public void StartCyclePgaLog(CycleConf mcd)
        {
            logger.Debug("StartCyclePgaLog");
            hw.WriteRegister(0, 0);
            hw.ClearSerialPort(500);

            // configuration registers
            SetCycleConf(mcd);
            hw.WriteRegister32(PGAReg.CONFIGURATION, mcd.pga_config);
            hw.WriteRegister32(PGAReg.SYSTEM_STATUS, 0x7C);
            hw.WriteRegister32(PGAReg.PUMP_STATE, PGAReg.STATE_PUMP_RESET);

            // pga logging registers to read
            ushort regIndex = 2;
            // Logged register addresses go into registers 2, 3, ... in list order; with three
            // entries they fill 2, 3 and 4.
            foreach (ushort reg in PgaLog.Registers)
                hw.WriteRegister(regIndex++, reg);
            // Register 1 takes the period divided by 10, e.g. a PgaLog.Period of 500 writes 50;
            // register 0 later gets 0xB080 ORed with the register count, e.g. 0xB083 for three.
            hw.WriteRegister(1, (ushort)(PgaLog.Period / 10));

            // execute configuration
            hw.WriteRegister32(PGAReg.SYSTEM_STATUS, 0x3C);

            // start pga cycle and pga logging execution
            hw.WriteRegister(0, (ushort)(0xB080 | PgaLog.Registers.Length));

            // wait for PGA cycle to finish while logging
            float state;
            do
            {
                uint[] regValues;
                // Blocks for one reply holding one value per logged register.
                hw.ReadSerialPort(PgaLog.Registers.Length, out regValues);
                PgaLog.Log(regValues);
                logger.Trace(string.Format("|state {0:F0}", PgaLog.PumpState));
            } while (!IsCanceled && (PgaLog.PumpState < 8.999f || PgaLog.PumpState > 10.999f));
        }

        /// <summary>
        /// Fills data after a cycle: timing, oil temperature and analog readings first, then, if
        /// logging is enabled, a register stream until the pump state is reached, then 22
        /// concentration values, and finally the temperature, pressure and microphone registers.
        /// pgaStatus is written to register 0 to trigger the concentration read. On cancel it
        /// returns after the misc readings, leaving the concentrations and later fields as they
        /// were.
        /// </summary>
        public void ReadCycle(ushort pgaStatus, ref CycleData data)
        {
            logger.Debug("ReadCycle");
            hw.WriteRegister(0, 0);
            hw.ClearSerialPort(500);
            data.misc.ti  = measTime.GetTiming();
            data.misc.toi = hw.GetOilTemperatureK();
            data.misc.ani = hw.ReadRegister(PGAReg.ANALOG_IN3);
            data.misc.irl = hw.ReadRegister(PGAReg.IR_SOURCE_LOOP);
            data.misc.che = hw.ReadRegister(PGAReg.CHOPPER_ERROR);
            data.misc.spv = hw.ReadRegister(PGAReg.SUPPLY_VOLTAGE);

            uint[] regValues;
            if (PgaLog.Enabled)
            {
                // Re-programs logging as StartCyclePgaLog does, but register 0 gets 0x3080 ORed
                // with the count, and the poll has only a lower bound: it ends once PumpState is
                // 10.999 or more, or on cancel.
                ushort regIndex = 2;
                foreach (ushort reg in PgaLog.Registers)
                    hw.WriteRegister(regIndex++, reg);
                hw.WriteRegister(1, (ushort)(PgaLog.Period / 10));
                hw.WriteRegister(0, (ushort)(0x3080 | PgaLog.Registers.Length));
                do
                {
                    hw.ReadSerialPort(PgaLog.Registers.Length, out regValues);
                    PgaLog.Log(regValues);
                    logger.Trace(string.Format("|state {0}", PgaLog.PumpState));
                } while (!IsCanceled && PgaLog.PumpState < 10.999f);
            }
            // Also reached when logging is off, so a cancel set earlier stops the read here.
            if (IsCanceled)
                return;

            // read all concentration registers (11 + 11)
            hw.WriteRegister(0, 0);
            hw.WriteRegister(1, 0);
            hw.WriteRegister(2, 0xC3);
            hw.WriteRegister(3, 11);
            hw.WriteRegister(4, 0x14D);
            hw.WriteRegister(5, 11);

            // execute reading
            hw.ClearSerialPort();
            hw.WriteRegister(0, pgaStatus);
            // The 22 values arrive in the order of the two blocks of 11 requested above: the first
            // 11 go to conc_lw, the next 11 to conc_sw.
            hw.ReadSerialPort(11 + 11, out regValues);

            // concentration report values
            data.conc_lw.CopyFrom(regValues, 0);
            data.conc_sw.CopyFrom(regValues, 11);
            // Guarded so the 11 format calls are skipped when trace logging is off.
            if (logger.IsTraceEnabled)
                for (int i = 0; i < 11; i++)
                    logger.Trace(string.Format("ReadCycle|{0,10:0.00}\t{1,10:0.00}", data.conc_lw.ElementAt(i), data.conc_sw.ElementAt(i)));

            // remove ethanol from HD
            if (hw.RevisionD)
            {
                // On RevisionD hardware the short-wave ethanol value is moved into the ethylene
                // slot and ethanol is zeroed; any ethylene value read before is overwritten.
                data.conc_sw.ethylene = data.conc_sw.ethanol;
                data.conc_sw.ethanol  = 0f;
            }

            // temperature and pressure readings
            data.misc.tki  = hw.ReadRegister(PGAReg.TKI);
            data.misc.tmi  = hw.ReadRegister(PGAReg.TMI);
            data.misc.twu  = hw.ReadRegister(PGAReg.TWU);
            data.misc.rhowu= hw.ReadRegister(PGAReg.AMBIENT_WATER);
            data.misc.pki  = hw.ReadRegister(PGAReg.PKI);
            data.misc.mic1 = hw.ReadRegister(PGAReg.MIC1_AVG);
            data.misc.mic2 = hw.ReadRegister(PGAReg.MIC2_AVG);
        }

        /// <summary>
        /// Writes the eleven filter times to consecutive registers 0xAF5 to 0xAFF, then the tube
        /// flush, chamber flush and repeat times. Both cycle starts call it before the
        /// configuration register is written.
        /// </summary>
        public void SetCycleConf(CycleConf mcd)
        {
            hw.WriteRegister32(0xAF5, mcd.time_filter01);
            hw.WriteRegister32(0xAF6, mcd.time_filter02);
            hw.WriteRegister32(0xAF7, mcd.time_filter03);
            hw.WriteRegister32(0xAF8, mcd.time_filter04);
            hw.WriteRegister32(0xAF9, mcd.time_filter05);
            hw.WriteRegister32(0xAFA, mcd.time_filter06);
            hw.WriteRegister32(0xAFB, mcd.time_filter07);
            hw.WriteRegister32(0xAFC, mcd.time_filter08);
            hw.WriteRegister32(0xAFD, mcd.time_filter09);
            hw.WriteRegister32(0xAFE, mcd.time_filter10);
            hw.WriteRegister32(0xAFF, mcd.time_filter11);
            hw.WriteRegister32(PGAReg.TUBE_FLUSH_TIME,mcd.time_tube_flush);
            hw.WriteRegister32(PGAReg.CHAMBER_FLUSH_TIME,mcd.time_chamber_flush);
            hw.WriteRegister32(PGAReg.MEAS_REP_TIME,mcd.time_meas_repeat);
        }

        //--------------------------------------------------------------------//
        public int ReleaseProcedureTime { get { return 9; } }
        /// <summary>
        /// Fixed sequence with waits of 4, 1 and 4 seconds, matching ReleaseProcedureTime of 9. A
        /// cancel during any wait skips the remaining steps, so the closing valve steps run only
        /// when nothing was canceled.
        /// </summary>
        public void ReleaseProcedure()
        {
            logger.Debug("ReleaseProcedure");
            PgaLog.AddComment("ReleaseProcedure");
            hw.SetManual();
            hw.SetPump(true);
            hw.OpenLoop();
            hw.ChamberClose();
            WaitCancelation(4000);
            if (IsCanceled)
                return;

            hw.OpenLoop();
            hw.ChamberOpen();
            WaitCancelation(1000);
            if (IsCanceled)
                return;

            hw.SetPump(false);
            WaitCancelation(4000);
            if (IsCanceled)
                return;

            hw.VentValveClose();
            hw.WashoutValveClose();
            hw.ChamberOpen();
        }
        //--------------------------------------------------------------------//
        public int RepairMicrophoneTime { get { return 32; } }
        /// <summary>
        /// Runs a pump and chamber sequence of 10+10+2+10 seconds, which matches
        /// RepairMicrophoneTime of 32, and then compares both microphone averages with the limit.
        /// Returns false on cancel or when either microphone is below PGA_MICROPHONE_LIMIT; returns
        /// true only when both reach it.
        /// </summary>
        public bool RepairStickedMicrophone()
        {
            logger.Debug("RepairStickedMicrophone");
            PgaLog.AddComment("RepairStickedMicrophone");
            float mic1_before = hw.ReadRegister(PGAReg.MIC1_AVG);
            float mic2_before = hw.ReadRegister(PGAReg.MIC2_AVG);

            hw.SetManual();
            hw.SetPump(false);
            hw.OpenLoop();
            hw.ChamberOpen();
            WaitCancelation(10000);
            if (IsCanceled)
                return false;

            hw.ChamberClose();
            hw.BypassClose();
            hw.SetPump(true);
            WaitCancelation(10000);
            if (IsCanceled)
                return false;

            hw.ChamberOpen();
            WaitCancelation(2000);
            if (IsCanceled)
                return false;

            hw.SetPump(false);
            hw.BypassOpen();
            WaitCancelation(10000);
            if (IsCanceled)
                return false;

            float mic1_after = hw.ReadRegister(PGAReg.MIC1_AVG);
            float mic2_after = hw.ReadRegister(PGAReg.MIC2_AVG);
            // The before and after averages of both microphones are logged whatever the result.
            logger.Error(string.Format(
                "RepairStickedMicrophone (before/after)|mic1|{0:F2}/{1:F2}|mic2|{2:F2}/{3:F2}",
                mic1_before, mic1_after, mic2_before, mic2_after));

            // Oil measurements use the limits for the current oil type; every other measurement
            // type uses the default limits.
            AppConf.AmbientLimits limits = AppData.Instance.measType.IsOil()
                ? AppConf.ErrorLimits.GetFor(AppData.Instance.oilType)
                : AppConf.ErrorLimits.Default;

            return  mic1_after >= limits.PGA_MICROPHONE_LIMIT &&
                    mic2_after >= limits.PGA_MICROPHONE_LIMIT;
        }
        //--------------------------------------------------------------------//
        public int AvoidPressureTransientTime { get { return 5; } }
        /// <summary>
        /// Closed-loop variant: 1 s with the chamber open, then the pump off for 4 s (5 s in all,
        /// as AvoidPressureTransientTime states), then vent and washout valves closed unless
        /// canceled.
        /// </summary>
        public void AvoidPressureTransientClosed()
        {
            logger.Debug("AvoidPressureTransientClosed");
            PgaLog.AddComment("AvoidPressureTransientClosed");
            hw.SetManual();
            hw.ClosedLoop();
            hw.ChamberOpen();
            WaitCancelation(1000);
            if (IsCanceled)
                return;

            hw.SetPump(false);
            WaitCancelation(4000);
            if (IsCanceled)
                return;

            hw.VentValveClose();
            hw.WashoutValveClose();
        }

        /// <summary>
        /// Same timing as the closed variant, but in open loop and without closing the vent and
        /// washout valves at the end.
        /// </summary>
        public void AvoidPressureTransientOpen()
        {
            logger.Debug("AvoidPressureTransientOpen");
            PgaLog.AddComment("AvoidPressureTransientOpen");
            hw.SetManual();
            hw.OpenLoop();
            hw.ChamberOpen();
            WaitCancelation(1000);
            if (IsCanceled)
                return;

            hw.SetPump(false);
            WaitCancelation(4000);
        }
        //--------------------------------------------------------------------//
        public int SystemFlushTime { get { return AppConf.SystemFlushTime * 60 + 11; } }
        /// <summary>
        /// Configured minutes become seconds, e.g. an AppConf.SystemFlushTime of 2 holds the
        /// chamber open for 120 s between a 4 s pump-start wait and a 4 s pump-stop wait, followed
        /// by a 1 s close. Each wait returns early on cancel, leaving the case fan and valves in
        /// their current state.
        /// </summary>
        public void SystemFlush()
        {
            logger.Debug("SystemFlush");
            PgaLog.AddComment("SystemFlush");
            int flushTime = AppConf.SystemFlushTime * 60;
            hw.SetManual();
            hw.OpenLoop();
            hw.ChamberClose();
            hw.SetPump(true);
            hw.SetCaseFan(true);
            if (WaitCancelation(4000))
                return;

            hw.ChamberOpen();
            if (WaitCancelation(flushTime * 1000))
                return;

            hw.SetPump(false);
            if (WaitCancelation(4000))
                return;

            hw.ChamberClose();
            if (WaitCancelation(1000))
                return;

            hw.SetCaseFan(false);
            hw.VentValveClose();
            hw.WashoutValveClose();
            hw.ChamberClose();
        }

        /// <summary>
        /// Does nothing before Initialize or after Cleanup, since the handle is then null.
        /// </summary>
        public void Cancel()
        {
            logger.Debug("Cancel");
            if (cancelEvent != null)
                cancelEvent.Set();
        }

        public void SetUserEvent()
        {
            logger.Debug("SetUserEvent");
            if (userEvent != null)
                userEvent.Set();
        }

        /// <summary>
        /// Polls the cancel event with a zero wait and never blocks; also true when the handles do
        /// not exist.
        /// </summary>
        public bool IsCanceled { get { return WaitCancelation(0); } }

        /// <summary>
        /// Waits up to msTimeout for cancel or user event. Cancel is first in the array and WaitAny
        /// reports the lowest signalled index, so a cancel wins when both are set. A returned user
        /// event is consumed because it is auto-reset. Null handles count as Canceled.
        /// </summary>
        public EventWaitState WaitAnyEvent(int msTimeout)
        {
            if (cancelEvent == null || userEvent == null)
                return EventWaitState.Canceled;

            int index = EventWaitHandle.WaitAny(
                new EventWaitHandle[] { cancelEvent, userEvent }, msTimeout, false);

            // Any index other than 0 or 1 ends as WaitTimeout.
            EventWaitState ret = EventWaitState.WaitTimeout;

            switch (index)
            {
                case 0:
                    ret = EventWaitState.Canceled;
                    break;
                case 1:
                    ret = EventWaitState.UserEvent;
                    break;
                case EventWaitHandle.WaitTimeout:
                    ret = EventWaitState.WaitTimeout;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Wait for cancelation. If PGA logging is enabled and elapsed time is greater than
        /// PgaLog.Period milliseconds PGA logging will be done at regular PgaLog.Period.
        /// </summary>
        /// <param name="msec">Time in milliseconds. If 0 returns success/failure immediately.</param>
        /// <returns>cancelEvent state: true signalled; false unsignalled</returns>
        public bool WaitCancelation(int msec)
        {
            // A missing handle counts as canceled, so sequences stop after Cleanup.
            if (cancelEvent == null)
                return true;

            // Without logging, or for a zero poll, a single wait covers the whole time.
            if (msec == 0 || !PgaLog.Enabled)
                return cancelEvent.WaitOne(msec, false);

            // initialize stopwatch and do first logging
            Stopwatch sw = Stopwatch.StartNew();
            // The first log entry is taken before any wait; for msec at or below the period, one
            // plain wait follows.
            PgaLog.Log();

            // if waiting time is less than PGA logging period just wait the time
            if (msec <= PgaLog.Period)
                return cancelEvent.WaitOne(msec, false);

            {
                // number of iterations is truncated (not rounded) -- this is intentional
                int iterations = msec / PgaLog.Period;
                // Example with msec 2500 and a period of 1000: two iterations each wait 1000 ms
                // and log, then the final wait covers the roughly 500 ms left by the stopwatch.
                // Once the stopwatch passes msec inside the loop, it returns false, meaning not
                // canceled.
                for (int i = 0; i < iterations; ++i)
                {
                    // wait for period and return if cancelation happened
                    if (cancelEvent.WaitOne(PgaLog.Period, false))
                        return true;

                    PgaLog.Log();

                    // stop loop if total waiting time is ellapsed
                    if (sw.ElapsedMilliseconds > msec)
                        return false;
                }
            }

            // if total waiting time is not greater than sum of PGA logging periods
            // wait what is left
            int waitTime = (int)Math.Max(0, msec - sw.ElapsedMilliseconds);
            // Math.Max keeps the wait at zero if logging overran msec; a zero wait still reports
            // the current cancel state.
            return cancelEvent.WaitOne(waitTime, false);
        }
    }
}
