/*
 * Defines the common sequence behind sample measurements and the system check. DoWork computes
 * cycle times, runs stage one, asks the UI for the sample, blocks until the user confirms or time
 * runs out, then runs stage two and computes the result. Subclasses supply the four abstract steps
 * and may override the three virtual hooks that gate the stages and adjust the spare time. Each
 * step is followed by an IsCanceled check, so a cancel skips every later stage and CalcResult.
 */
using NLog;
using System;
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Shell.Helpers;
using MiriTo.Infrastructure.Interfaces;
using MiriTo.Resources;
using MiriTo.Infrastructure.Constants;

namespace MiriTo.Infrastructure.Measurements
{
    /// <summary>
    /// Остновной объект, управляющий измерительным процессов
    /// Взаимодействует с управляющем UI приложением.
    /// </summary>
    abstract class SampleService : BaseService, ISampleService
    {
        private static readonly Logger logger = LogManager.GetLogger("SampleService");

        #region Events

        public event EventHandler WaitSampleInjection;
        public event EventHandler SampleInjectionTimeout;

        protected void WaitInjectionEvent()
        { WaitSampleInjection.FireInUIThread(this, EventArgs.Empty); }
        protected void SampleInjectionTimeoutEvent()
        { SampleInjectionTimeout.FireInUIThread(this, EventArgs.Empty); }

        #endregion

        protected SampleService()
        { logger.Debug(logger.Name); }

        /// <summary>
        /// Only the completion event fires here, and no data is saved, unlike the leak test and
        /// flush services.
        /// </summary>
        protected override void DoWorkCompleted()
        {
            MeasCompletedEvent();
        }

        protected override void DoWork()
        {
            logger.Debug("DoWork|start");

            CalcCyclesTime();
            if (meas.IsCanceled) { return; }

            RunStageOne();
            if (meas.IsCanceled) { return; }

            // Ожидаем нормализации температуры (если нужно)
            int spareTime0;
            // The default hook passes all 90 s through as injection wait time, and returning false
            // ends DoWork before the UI is prompted.
            if (!RunStageOneDone(90, out spareTime0))
            { return; }

            WaitInjectionEvent();

            // Время ожидания ввода пробы
            SetTotalTimeEvent(spareTime0);

            // Ожидаем нажатия пользователем кнопки
            int spareTime1;
            // Only a user confirmation continues. A timeout or any other wait result ends DoWork,
            // and on timeout WaitUserEvent has already fired the timeout event.
            if (!WaitUserEvent(spareTime0, out spareTime1))
            { return; }

            // The seconds left on the injection timer go into the hook, and its output, stored
            // back in spareTime0, is what stage two waits out first.
            SampleWasInjected(spareTime1, out spareTime0);
            if (meas.IsCanceled) { return; }

            RunStageTwo(spareTime0);
            if (meas.IsCanceled) { return; }

            // Ожидаем нормализации температуры (если нужно)
            if (!RunStageTwoDone())
            { return; }

            // Возчожно, захотим наложить мок данные
            if (!AppConf.MeasMode.Equals(MeasMode.Default) && appData.UseMockData())
            { logger.Debug("DoWork|UseMockData"); }

            CalcResult();

            logger.Debug("DoWork|done");
        }

        protected abstract void CalcCyclesTime();
        protected abstract void RunStageOne();
        protected abstract void RunStageTwo(int spareTime);
        protected abstract void CalcResult();

        protected virtual bool RunStageOneDone(int waitTime, out int spareTime)
        {
            // затычка - по умолчанию выполняем этап 2 сразу
            spareTime = waitTime;
            return true;
        }

        protected virtual void SampleWasInjected(int waitTime, out int spareTime)
        {
            // задержка при проверки температуры самого измерителя
            // затычка - время вообще не меняем
            spareTime = waitTime;
        }

        protected virtual bool RunStageTwoDone()
        {
            // затычка - по умолчанию закончить измерение на стадии 2
            return true;
        }

        /// <summary>
        /// Ожидает действия пользователя
        /// </summary>
        /// <param name="waitTime">Максимальное время ожидания, -1 если бесконечное</param>
        /// <param name="spareTime">Оставшееся время</param>
        /// <returns>true, если пользователь подтвердил ввод пробы</returns>
        protected bool WaitUserEvent(int waitTime, out int spareTime)
        {
            logger.Debug(String.Format("WaitUserEvent|{0}", waitTime));

            DateTime start = DateTime.UtcNow;

            // Positive seconds become milliseconds, while zero or -1 pass through unchanged, so -1
            // requests an unbounded wait.
            int timeout = (waitTime > 0) ? waitTime * 1000 : waitTime;
            Measurement.EventWaitState result = meas.WaitAnyEvent(timeout); // blocks current

            TimeSpan duration = DateTime.UtcNow - start;
            // The remainder is truncated to whole seconds and floored at zero. With waitTime 90
            // and a confirmation after 30.4 s, rest_ms is 59600 and spareTime is 59, and an
            // unbounded wait always yields 0.
            double rest_ms = timeout - duration.TotalMilliseconds;
            spareTime = (rest_ms > 0) ? (int)(rest_ms / 1000) : 0;

            bool shouldExit = false;
            if (result == Measurement.EventWaitState.UserEvent)
            { shouldExit = true; }
            else if (result == Measurement.EventWaitState.WaitTimeout)
            {
                logger.Debug("WaitUserEvent|time is out!");
                SampleInjectionTimeoutEvent();
            }

            logger.Debug(String.Format("WaitUserEvent|{0}|{1}", waitTime, spareTime));

            return shouldExit;
        }
    }
}
