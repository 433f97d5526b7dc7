/*
 * Runs the system check as a sample-style measurement. Stage one flushes with air while the
 * hydrogen sensor is powered and heat-cleaned. Stage two flushes with gas, signals the user with a
 * buzzer and an event, and runs one zero cycle. Before the result is computed, a stuck-microphone
 * check can end the run with a fatal error event and a repair attempt. A separate stage three,
 * started by RunStageThree on a thread-pool thread, repeats an extended flush and can add a
 * further zero cycle whose H2 check and concentrations go into the result data.
 */
using System;
using System.Threading;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Resources;
using MiriTo.Infrastructure.Constants;
using MiriTo.Infrastructure.Interfaces;
using MiriTo.Shell.Helpers;
using NLog;

namespace MiriTo.Infrastructure.Measurements
{
    /// <summary>
    /// Остновной объект, управляющий измерительным процессом
    /// Взаимодействует с управляющем UI приложением.
    /// </summary>
    class SystemCheckService : SampleService, ISystemCheckService
    {
        private static readonly Logger logger = LogManager.GetLogger("SystemCheckService");

        /// <summary>
        /// These are seconds. DELAY_EXTRA_FLUSH is the stage three flush length and also part of
        /// stage two's reported total, and the other two are the gas flush pump run and the pause
        /// after it.
        /// </summary>
        private const int DELAY_EXTRA_FLUSH = 300;
        private const int DELAY_GAS_FLUSH_4 = 4;
        private const int DELAY_GAS_FLUSH_60 = 60;

        private int ZERO_MEAS_TIME;

        public SystemCheckService()
        { logger.Debug(logger.Name); }

        #region Events

        public event EventHandler FatalError;

        // событие вызывается после промывки газом, перед измерением нуля
        public event EventHandler FlushingWithGasCompleted;

        protected void FatalErrorEvent()
        {
            logger.Debug("FatalErrorEvent");
            FatalError.FireInUIThread(this, EventArgs.Empty);
        }

        protected void FlushingWithGasCompletedEvent()
        {
            logger.Debug("FlushingWithGasCompletedEvent");
            FlushingWithGasCompleted.FireInUIThread(this, EventArgs.Empty);
        }

        #endregion

        protected override void DoWorkCancelled()
        {
            appData.calcMethod = CalcMethod.None;
            Database.Instance.SaveAppData();
        }

        protected override void CalcCyclesTime()
        { ZERO_MEAS_TIME = MeasConf.SysCheck.Zero.total_seconds; }

        protected override void RunStageOne()
        {
            logger.Debug("RunStageOne");
                
            SetTotalTimeEvent(878);

            // ожидаем отпускания кнопки пользователем
            meas.ReleaseProcedure();
            if (meas.IsCanceled) { return; }

            PgaLog.AddComment("FlushingWithAir");

            // The air flush uses an open loop with chamber and bypass open and pump and case fan
            // on. The hydrogen sensor is powered after 40 s, heat cleaning runs 45 s after 5 s
            // more, then 777 s pass before the pump stops. The case fan is not switched off here.
            hw.SetManual();
            hw.OpenLoop();
            hw.ChamberOpen();
            hw.BypassOpen();
            hw.SetPump(true);
            hw.SetCaseFan(true);
            if (meas.WaitCancelation(40 * 1000))
            { return; }
            hw.SetHydrSensorPower(true);
            if (meas.WaitCancelation(5 * 1000))
            { return; }
            hw.EnableHeatCleaning(true);
            if (meas.WaitCancelation(45 * 1000))
            { return; }
            hw.EnableHeatCleaning(false);
            if (meas.WaitCancelation(777 * 1000))
            { return; }

            hw.SetPump(false);
        }

        protected override bool RunStageTwoDone()
        {
            // With no misc entries the stuck check is skipped, and only a mic_error already set
            // can stop the run.
            if (appData.measData.misc != null && appData.measData.misc.Count > 0)
            {
                MiscData misc = appData.measData.misc[0];
                ErrorCheck.CheckMicStuck(misc.mic1, misc.mic2);
            }
            // A true result from CheckMicHasStuck makes this hook return false, so DoWork ends
            // before CalcResult.
            if (CheckMicHasStuck())
            { return false; }

            return true;
        }

        protected bool CheckMicHasStuck()
        {
            bool noPgaMode = AppConf.MeasMode.Equals(MeasMode.NoPga);
            if (appData.errorData.mic_error)
            {
                FatalErrorEvent();

                // In NoPga mode the fatal path reinitialises and waits 4 s. Otherwise it
                // reinitialises, tries the repair and records MIC_REPAIR_SUCCESS or
                // MIC_REPAIR_FAIL, with the 32 s only reported. Either way the method returns
                // true, whatever the repair outcome.
                int tmpDelay = noPgaMode ? 4 : 32;
                SetTotalTimeEvent(tmpDelay);
                if (noPgaMode)
                {
                    meas.Initialize();
                    meas.WaitCancelation(tmpDelay * 1000);
                }
                else
                {
                    meas.Initialize();
                    bool isOk = meas.RepairStickedMicrophone();
                    appData.AddError(isOk ? ErrorCode.MIC_REPAIR_SUCCESS : ErrorCode.MIC_REPAIR_FAIL);
                }

                
                    return true;
            }
            return false;
        }

        protected override void RunStageTwo(int spareTime)
        {
            logger.Debug(String.Format("RunStageTwo|spare time {0}", spareTime));

            // The sum also includes the 300 s DELAY_EXTRA_FLUSH, so spareTime 20 and
            // ZERO_MEAS_TIME 180 report 564 s.
            int TotalTime = spareTime + DELAY_GAS_FLUSH_60 + DELAY_GAS_FLUSH_4 + ZERO_MEAS_TIME + DELAY_EXTRA_FLUSH;
            SetTotalTimeEvent(TotalTime);

            FlushingWithGas(spareTime);

            if (meas.IsCanceled) { return; }

            // вынестив отдельный поток, чтобы активная очередь не блокировалась
            ThreadPool.QueueUserWorkItem(PulseBuzzer);
            // The event fires while the buzzer thread is still pulsing, and the zero cycle starts
            // without waiting for it.
            FlushingWithGasCompletedEvent();
            ZeroMeasurement(MeasConf.SysCheck.Zero);
        }

        /// <summary>
        /// Играем сигнал 
        /// </summary>
        protected void PulseBuzzer(Object obj)
        {
            logger.Debug("PulseBuzzer");
            // Three 1.5 s pulses separated by 2 s gaps take about 8.5 s of blocking sleeps on the
            // calling thread.
            for (int i = 0; i < 3; i++)
            {
                hw.SetBuzzer(true);
                System.Threading.Thread.Sleep(1500);
                hw.SetBuzzer(false);
                if (i < 2) // кроме последнего
                { System.Threading.Thread.Sleep(2000); }
            }
        }

        protected override void CalcResult()
        {
            // Clearing first means the result errors hold only what the two checks below add, so
            // earlier stage errors are discarded.
            appData.errorData.Clear();
            
            if (!Calc.SystemCheck(0, AppConf.H2UserExperience.IsDisabled()))
            { appData.AddError(ErrorCode.SYSTEM_CHECK); }
            // The limit test uses the hydrogen concentration scaled by calcData.hydr_consum.
            if (Calc.SGCH2OutOfLimits(appData.resultData.conc.hydrogen * appData.calcData.hydr_consum))
            { appData.AddError(ErrorCode.SYSTEM_CHECK_H2LIM); }
        }

        /// <summary>
        /// If cancelled during any wait, the method returns before restoring the closed loop,
        /// closed chamber and open bypass.
        /// </summary>
        private void FlushingWithGas(int spareTime)
        {
            PgaLog.AddComment("FlushingWithGas");

            // Время ожидания установки нуля:
            int WaitMilliseconds = spareTime * 1000;
            if (meas.WaitCancelation(WaitMilliseconds))
            { return; }

            // Прожиг газом 1 минуту
            hw.VentValveClose();
            hw.WashoutValveClose();
            hw.ChamberOpen();
            hw.BypassClose();
            hw.SetPump(true);
            if (meas.WaitCancelation(DELAY_GAS_FLUSH_60 * 1000))
            { return; }
            hw.SetPump(false);
            if (meas.WaitCancelation(DELAY_GAS_FLUSH_4 * 1000))
            { return; }

            // Возврат в обычное состояние
            hw.ClosedLoop();
            hw.ChamberClose();
            hw.BypassOpen();
        }

        /// <summary>
        /// Измерение нулевого образца
        /// </summary>
        private CycleData ZeroMeasurement(CycleConf mcd)
        {
            // No loop, chamber or bypass state is set here, so the cycle runs as the caller left
            // them: after FlushingWithGas in stage two or after the extra flush in stage three. A
            // cancel returns null, and StageThreeThread checks for that.
            PgaLog.AddComment("ZeroMeasurement");

            CycleData cycle = new CycleData();
            cycle.misc.pi = hw.ReadRegister(122);
            
            meas.StartCycle(mcd);
            if (meas.IsCanceled) { return null; }

            hw.SetHydrSensorPower(false);
            meas.ReadCycle(mcd.pga_status_read, ref cycle);
            if (meas.IsCanceled) { return null; }
            
            // струна всегда 1
            cycle.misc.ti = 1;

            appData.Add(cycle);

            return cycle;
        }

        #region Stage 3 - Generation Flush

        /// <summary>
        /// The call returns immediately, and the boxed flag goes to the object overload because the
        /// thread-pool callback takes an object.
        /// </summary>
        public void RunStageThree(bool flushOnly)
        { ThreadPool.QueueUserWorkItem(StageThreeThread, flushOnly); }

        /// <summary>
        /// The procedure is initialised and activated, then the bool overload runs, and subclasses
        /// may replace it. After that overload returns, Cleanup and deactivation run, and the
        /// completion event fires only if the run was not cancelled.
        /// </summary>
        protected virtual void StageThreeThread(Object obj)
        {
            // инициализация управляемого оборудования
            meas.Initialize();
            // активация устройств, обнуление данных
            hw.Activate(true);
            // передаём аргументом, является ли это простой промывкой или Zero
            bool flushOnly = (bool)obj;
            // Собственна процедура выполняемая в потоке
            StageThreeThread(flushOnly);
            // процедура очистки (если нужна), выполняется для всех
            bool ok = !meas.IsCanceled;
            meas.Cleanup();
            hw.Activate(false);
            // вызов события запускается здесь, на всякий случай 
            if (ok)
            { MeasCompletedEvent(); }
        }

        protected virtual void StageThreeThread(bool flushOnly)
        {
            PgaLog.AddComment("StageThree");
            // A flush-only run reports 300 s. Otherwise the oil zero cycle length plus 2 s is
            // added, so 180 gives 482 s, and the cycle below uses MeasConf.Oil.Zero rather than
            // the system check configuration.
            int total_sec = flushOnly
                          ? DELAY_EXTRA_FLUSH
                          : DELAY_EXTRA_FLUSH + MeasConf.Oil.Zero.total_seconds + 2;
            SetTotalTimeEvent(total_sec);
            hw.SetManual();
            hw.OpenLoop();
            hw.ChamberOpen();
            hw.BypassOpen();
            hw.SetPump(true);
            // The hydrogen sensor is powered only when a zero cycle follows the flush.
            if (!flushOnly)
            { hw.SetHydrSensorPower(true); }
            if (meas.WaitCancelation(DELAY_EXTRA_FLUSH * 1000))
            { return; }
            hw.SetPump(false);

            // выход, если flushOnly
            if (flushOnly) { return; }

            // Null means the cycle was cancelled, and StageThreeCalc is then skipped.
            CycleData cycle = ZeroMeasurement(MeasConf.Oil.Zero);
            if (cycle != null)
            { StageThreeCalc(cycle); }
        }

        protected void StageThreeCalc(CycleData cycle)
        {
            // The count taken before CheckH2 makes any new code it adds also add one
            // SYSTEM_CHECK_FLUSH. The concentrations are copied into the result either way.
            int oldErrCount = appData.errorData.code_list.Count;
            ErrorCheck.CheckH2(cycle, 0, 1);
            if (appData.errorData.code_list.Count > oldErrCount)
            { appData.AddError(ErrorCode.SYSTEM_CHECK_FLUSH); }

            appData.resultData.conc_lw.CopyFrom(cycle.conc_lw);
            appData.resultData.conc_sw.CopyFrom(cycle.conc_sw);
        }
        #endregion
    }
}
