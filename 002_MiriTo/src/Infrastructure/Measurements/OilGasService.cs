/*
 * Base for oil sample services that runs the first measurement stage and the checks after each
 * stage, using the inherited hw, meas and appData. RunStageOne announces the total duration, then
 * runs venting (once per instance), release, air purge, a zero measurement and a
 * pressure-transient step, and returns after any of them if meas reports a cancel. The stage-done
 * checks run in a fixed order: a stuck microphone leads to a repair or a failure record, low
 * moisture stops, and other errors wait for the user. CheckOilTempEqial holds the run while the
 * oil is too hot. Events are raised through FireInUIThread.
 */
using System;
using NLog;
using OpenNETCF;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Infrastructure.Constants;
using MiriTo.Infrastructure.Helpers;
using MiriTo.Infrastructure.Interfaces;
using MiriTo.Infrastructure.Services;
using MiriTo.Shell.Helpers;

namespace MiriTo.Infrastructure.Measurements
{
    abstract class OilGasService : SampleService, IOilGasService
    {
        static readonly Logger logger = LogManager.GetLogger("OilGasService");

        /// <summary>
        /// Set only when a full venting wait ends without cancel; while true, SystemVenting does
        /// nothing and RunStageOne leaves venting out of its time estimate.
        /// </summary>
        protected bool isVented;

        protected abstract CycleConf ZeroCycleConf { get; }

        /// <summary>
        /// Durations in seconds; they are multiplied by 1000 where passed to WaitCancelation.
        /// </summary>
        protected const int VENTING_TIME = 180;
        protected const int INJECTION_TIME = 90;
        protected const int DIRECT_MOIST_TIME = 158;
        protected const int DELAY_H2_SENSOR_ON = 40;
        protected const int DELAY_HEAT_CLEAN_ON = 45;
        protected const int DELAY_HEAT_CLEAN_OFF = 90;
        protected const int DELAY_PUMP_OFF = 330;
        protected const int MIN_PURGING_TIME = 335;
        /// <summary>
        /// Set in RunStageOne to at least MIN_PURGING_TIME; PurgingWithAir splits it into its
        /// waits.
        /// </summary>
        protected int PURGING_TIME;
        protected int ZERO_MEAS_TIME;
        protected int INTERIM_TIME;
        protected int MAIN_MEAS_TIME;
        protected int GAS_WASHOUT_TIME;
        protected int INTERFERENT_TIME;
        //==========================
        private int periodRemain = 120;
        private float T_Oil;
        private float T_Cell;
        /// <summary>
        /// Last remaining time sent in an OilTempEqual event; reset to NaN at each
        /// CheckOilTempEqial.
        /// </summary>
        private float t_Remaining;

        protected OilGasService()
        {
            logger.Debug(logger.Name);
        }

        #region Events
        public event EventHandler OilTooHot;
        public event EventHandler FatalError;
        public event EventHandler WaitErrorCheckResponse;
        public event EventHandler<GenericEventArgs<float>> OilTempChanged;
        public event OilTempEqualEventHandler OilTempEqual;
        #endregion

        #region EventFiring

        /// <summary>
        /// On cancel the calculation method is reset to None and the application data is saved, so
        /// the aborted run leaves no method selected.
        /// </summary>
        protected override void DoWorkCancelled()
        {
            appData.calcMethod = CalcMethod.None;
            Database.Instance.SaveAppData();
        }

        protected void WaitErrorCheckResponseEvent()
        {
            logger.Debug("WaitErrorCheckResponseEvent");
            WaitErrorCheckResponse.FireInUIThread(this, EventArgs.Empty);
        }

        protected void OilTooHotEvent()
        {
            logger.Debug("OilTooHotEvent");
            OilTooHot.FireInUIThread(this, EventArgs.Empty);
        }

        protected void FatalErrorEvent()
        {
            logger.Debug("FatalErrorEvent");
            FatalError.FireInUIThread(this, EventArgs.Empty);
        }

        protected void SetOilTempEvent(float temp)
        {
            logger.Debug(string.Format("SetOilTempEvent|{0}", temp));
            OilTempChanged.FireInUIThread(this, new GenericEventArgs<float>(temp));
        }

        protected void SetOilTempEqualEvent(float oil, float cell, float time, string status)
        {
            logger.Debug(string.Format("SetOilTempEqualEvent|{0}|{1}|{2}", oil, cell, time));
            OilTempEqual.FireInUIThread(this, new OilTempEqualEventArgs(oil, cell, time, status));
        }

        #endregion
        #region Measurement

        protected void SystemVenting()
        {
            if (!isVented)
            {
                logger.Debug("SystemVenting");
                PgaLog.AddComment("SystemVenting");
                // Venting is a plain cancelable wait of VENTING_TIME seconds; no hardware call is
                // made here.
                isVented = !meas.WaitCancelation(VENTING_TIME * 1000);
            }
        }

        protected override void RunStageOne()
        {
            logger.Debug("RunStageOne");
            hw.SetCaseFan(true);

            //---------------------------------//
            int pTime = meas.ReleaseProcedureTime;
            int aTime = meas.AvoidPressureTransientTime;
            PURGING_TIME = Math.Max(MIN_PURGING_TIME, appData.purgeTime * 60);
            int waitTime = pTime + PURGING_TIME + ZERO_MEAS_TIME + aTime;
            if (!isVented)
                waitTime += VENTING_TIME;
            waitTime += 2;
            SetTotalTimeEvent(waitTime);
            //---------------------------------//

            SystemVenting();
            if (meas.IsCanceled) return;

            meas.ReleaseProcedure();
            if (meas.IsCanceled) return;

            PurgingWithAir();
            if (meas.IsCanceled) return;

            // The case fan, switched on at the start, goes off before the zero measurement.
            hw.SetCaseFan(false);
            ZeroMeasurement(ZeroCycleConf);
            if (meas.IsCanceled) return;

            meas.AvoidPressureTransientClosed();
        }

        /// <summary>
        /// Returns true to continue only if no check fires; spareTime stays waitTime unless
        /// CheckErrorsAndTerminate takes it from WaitUserEvent.
        /// </summary>
        protected override bool RunStageOneDone(int waitTime, out int spareTime)
        {
            spareTime = waitTime;

            if (CheckMicHasStuck())
                return false;

            if (CheckLowMoistureError())
                return false;

            if (CheckErrorsAndTerminate(waitTime, out spareTime))
                return false;

            return true;
        }

        /// <summary>
        /// Only a stuck microphone returns false; the error check here passes -1 as wait time, and
        /// its result is ignored.
        /// </summary>
        protected override bool RunStageTwoDone()
        {
            if (CheckMicHasStuck())
                return false;

            int spareTime;
            CheckErrorsAndTerminate(-1, out spareTime);

            return true;
        }

        /// <summary>
        /// With mic_error set, it raises FatalError, announces the repair time and re-runs
        /// meas.Initialize, so a pending cancel no longer stops the repair. It then records
        /// MIC_REPAIR_SUCCESS or MIC_REPAIR_FAIL. In NoPga mode it only waits 4 s and records a
        /// failure. Returns true whenever the error was set.
        /// </summary>
        protected bool CheckMicHasStuck()
        {
            bool isNoPga = AppConf.MeasMode.Equals(MeasMode.NoPga);
            if (appData.errorData.mic_error)
            {
                FatalErrorEvent();
                int waitTime = isNoPga ? 4 : meas.RepairMicrophoneTime;
                SetTotalTimeEvent(waitTime);

                if (isNoPga)
                {
                    meas.Initialize();
                    meas.WaitCancelation(waitTime * 1000);
                    appData.AddError(ErrorCode.MIC_REPAIR_FAIL);
                }
                else
                {
                    meas.Initialize();
                    bool isRepaired = meas.RepairStickedMicrophone();
                    appData.AddError(isRepaired ? ErrorCode.MIC_REPAIR_SUCCESS : ErrorCode.MIC_REPAIR_FAIL);
                }
                return true;
            }
            else
                return false;
        }

        protected bool CheckLowMoistureError()
        {
            if (appData.errorData.low_moist_error)
            {
                FatalErrorEvent();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns true to terminate. With an error set, it notifies and waits for the user, and
        /// the run continues if WaitUserEvent returns true. Without an error, spareTime is waitTime
        /// unchanged.
        /// </summary>
        protected bool CheckErrorsAndTerminate(int waitTime, out int spareTime)
        {
            if (appData.errorData.error)
            {
                WaitErrorCheckResponseEvent();
                if (WaitUserEvent(waitTime, out spareTime))
                    return false;
                return true;
            }
            else
            {
                spareTime = waitTime;
                return false;
            }
        }

        private void ReadAllTemp()
        {
            T_Oil = hw.GetOilTemperature();
            T_Cell = hw.GetCellTemperature();
        }

        /// <summary>
        /// Blocks while the oil is too hot against a reference, which is the startup cell
        /// temperature in ambient mode and 23 otherwise. Returns at once, with spareTime equal to
        /// waitTime, if the oil is not too hot.
        /// </summary>
        protected void CheckOilTempEqial(int waitTime, out int spareTime)
        {
            spareTime = waitTime;
            OilTempEqualTimeHelper temp_helper = new OilTempEqualTimeHelper(
                TempControl.IsAmbient ? TempControl.T_CellStartupInit : 23f,
                AppConf.TempCtrlCellDelta);

            ReadAllTemp();
            if (!temp_helper.IsOilTooHot(T_Oil, T_Cell))
                return;

            // While waiting, sensor power is cycled: off for at least 60 s, then on for
            // transientPeriod, then off again, checked on each 2 s loop pass.
            bool hydrSensorOn = false;
            DateTime transientStartTime = DateTime.UtcNow;
            hw.SetHydrSensorPower(hydrSensorOn);

            OilTooHotEvent();
            
            // With a ZERO_MEAS_TIME of 100, for example, this is 485 s.
            int transientPeriod = 295 + ZERO_MEAS_TIME + 90;
            t_Remaining = float.NaN;

            while (temp_helper.IsOilTooHot(T_Oil, T_Cell) && !meas.WaitCancelation(2000))
            {
                // Status on each pass: MaxValue when the cell is below 2, NaN while the helper
                // reports heating, otherwise an estimate.
                if (T_Cell < 2.0f)
                    SetOilTempEqualEvent(T_Oil, T_Cell, float.MaxValue, "Unit too cold");
                else if (temp_helper.IsOilHeating())
                    SetOilTempEqualEvent(T_Oil, T_Cell, float.NaN, "Warming");
                else
                {
                    float t_remaining_new = temp_helper.EstimateRemainingTime();

                    logger.Trace(String.Format("OilGasService|CheckOilTempEqial|T_Oil {0:F2}|T_Cell {1:F2}",T_Oil,T_Cell));
                    logger.Trace(String.Format("OilGasService|CheckOilTempEqial|t_remaining_old {0:F0}s|t_remaining_new {1:F0}s",t_Remaining,t_remaining_new));

                    // A new estimate is published the first time, when it moves more than
                    // periodRemain (120 s) from the shown one, or when it climbs back over 60 from
                    // below. For example, with 200 shown, a new value of 350 is published but 300
                    // is not.
                    if (float.IsNaN(t_Remaining) || 
                        Math.Abs(t_remaining_new - t_Remaining) > periodRemain || 
                        (t_Remaining < 60 && t_remaining_new > 60))
                    {
                        t_Remaining = t_remaining_new;
                        string status = temp_helper.IsOilGettingWarmer() ? "Warming" : "Cooling";
                        SetOilTempEqualEvent(T_Oil, T_Cell, t_Remaining, status);

                        logger.Trace(String.Format("OilGasService|CheckOilTempEqial|progress bar updated to {0:F0}s", t_Remaining));
                    }
                }

                ReadAllTemp();

                double elapsedTransient = (DateTime.UtcNow - transientStartTime).TotalSeconds;
                if (hydrSensorOn && elapsedTransient >= transientPeriod)
                {
                    hydrSensorOn = false;
                    transientStartTime = DateTime.UtcNow;
                    hw.SetHydrSensorPower(hydrSensorOn);
                }
                else if (!hydrSensorOn && elapsedTransient >= 60.0)
                {
                    hydrSensorOn = true;
                    transientStartTime = DateTime.UtcNow;
                    hw.SetHydrSensorPower(hydrSensorOn);
                }
            }

            // spareTime becomes the remaining sensor-on time, e.g. a transientPeriod of 385 after
            // 100 s on gives 285. If the sensor was off, it is switched on and the full period is
            // returned. The final event carries MinValue and an empty status.
            if (!meas.IsCanceled)
            {
                if (hydrSensorOn)
                {
                    double elapsed = (DateTime.UtcNow - transientStartTime).TotalSeconds;
                    spareTime = (int)(transientPeriod - elapsed);
                }
                else
                {
                    spareTime = transientPeriod;
                    hw.SetHydrSensorPower(true);
                }
                SetOilTempEqualEvent(T_Oil, T_Cell, float.MinValue, "");
            }
        }

        /// <summary>
        /// The waits total exactly PURGING_TIME: t1 plus 5+45+240+5 s, where t1 is PURGING_TIME
        /// minus 335 plus 40 s; a PURGING_TIME of 335 gives t1 of 40 s. A cancel skips all later
        /// steps and leaves the pump on.
        /// </summary>
        private void PurgingWithAir()
        {
            logger.Debug("PurgingWithAir");
            PgaLog.AddComment("PurgingWithAir");
            int t1 = (PURGING_TIME - MIN_PURGING_TIME + DELAY_H2_SENSOR_ON) * 1000;
            hw.SetManual();
            hw.StopStirrer();
            hw.OpenLoop();
            hw.ChamberOpen();
            hw.SetPump(true);

            if (meas.WaitCancelation(t1)) return;
            logger.Debug("PurgingWithAir|SetHydrSensorPower ON");
            hw.SetHydrSensorPower(true);
            if (meas.WaitCancelation(5000)) return;
            hw.EnableHeatCleaning(true);
            if (meas.WaitCancelation(DELAY_HEAT_CLEAN_ON * 1000)) return;
            hw.EnableHeatCleaning(false);
            if (meas.WaitCancelation(240000)) return;
            hw.SetPump(false);
            meas.WaitCancelation(5000);
        }

        /// <summary>
        /// Runs one zero cycle in closed loop with the chamber closed and the pump on, and reads it
        /// back. Only if nothing was canceled are the data added to appData and checked by
        /// ErrorCheck.Check with 0.
        /// </summary>
        private void ZeroMeasurement(CycleConf mcd)
        {
            logger.Debug("ZeroMeasurement");
            PgaLog.AddComment("ZeroMeasurement");
            CycleData regData = new CycleData();
            hw.InitialiseIR(AppConf.Kcorr);
            // Register 122 is read into misc.pi before the cycle starts.
            regData.misc.pi = hw.ReadRegister(122); 

            hw.SetManual();
            hw.ClosedLoop();
            hw.ChamberClose();
            hw.SetPump(true);
            meas.StartCycle(mcd);
            if (meas.IsCanceled)
                return;

            meas.ReadCycle(mcd.pga_status_read, ref regData);
            if (meas.IsCanceled)
                return;

            appData.Add(regData);
            ErrorCheck.Check(regData, 0);
        }

        #endregion
    }
}
