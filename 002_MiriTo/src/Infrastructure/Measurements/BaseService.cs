/*
 * Runs one measurement on a thread-pool thread, bracketed by setup and teardown of the shared
 * Hardware, AppData and Measurement singletons. Start queues ServiceThread, which pauses
 * TempControl, clears stored data, initialises the measurement, powers the hardware and starts the
 * PGA log. It then runs the subclass's DoWork, undoes those steps and ends with DoWorkCancelled or
 * DoWorkCompleted. Cancel can be called from another thread and only raises cancel flags, so
 * DoWork has to watch meas.IsCanceled to stop early. Events are raised through FireInUIThread so
 * UI handlers run on the UI thread.
 */
namespace MiriTo.Infrastructure.Measurements
{
    using System;
    using System.Threading;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Infrastructure.Interfaces;
    using MiriTo.Infrastructure.Services;
    using MiriTo.Peripheral.BusinessObjects;
    using MiriTo.Shell.Helpers;

    internal abstract class BaseService : IMeasService
    {
        protected Hardware hw = Hardware.Instance;
        protected AppData appData = AppData.Instance;
        protected Measurement meas = Measurement.Instance;

        protected abstract void DoWork();

        public event EventHandler Completed;
        public event EventHandler<OpenNETCF.GenericEventArgs<int>> SetTotalTime;

        protected void MeasCompletedEvent()
        {
            if (Completed != null) { Completed.FireInUIThread(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Blocks the calling worker thread until someone subscribes to SetTotalTime, polling every
        /// 10 ms, so the total is not lost when DoWork reports it before the UI attaches; a cancel
        /// or a null meas ends the wait without raising the event.
        /// </summary>
        protected void SetTotalTimeEvent(int total)
        {
            while (SetTotalTime == null)
            {
                Thread.Sleep(10);
                if (meas == null || meas.IsCanceled) { return; }
            }
            if (SetTotalTime != null) { SetTotalTime.FireInUIThread(this, new OpenNETCF.GenericEventArgs<int>(total)); }
        }

        public void Start()
        {
            ThreadPool.QueueUserWorkItem(ServiceThread);
        }

        /// <summary>
        /// Flags the measurement and the hardware as canceled and then blocks the caller for 500
        /// ms; it does not wait for ServiceThread to finish.
        /// </summary>
        public void Cancel()
        {
            meas.Cancel();
            hw.Cancel();
            Thread.Sleep(500);
        }

        public void SetUserEvent()
        {
            meas.SetUserEvent();
        }

        private void ServiceThread(object obj)
        {
            // Temperature control is stopped for the whole run and restarted only at the very end,
            // after the hardware is deactivated.
            TempControl.Stop();
            appData.ClearMeasData();
            meas.Initialize();
            hw.Activate(true);
            PgaLog.Start(appData.measType);

            DoWork();

            // The flag is read before Cleanup, so the choice between the cancelled and completed
            // hooks reflects how DoWork ended.
            bool cancelled = meas.IsCanceled;
            meas.Cleanup();
            hw.Activate(false);
            PgaLog.Stop();

            if (cancelled)
            {
                DoWorkCancelled();
            }
            else
            {
                DoWorkCompleted();
            }
            TempControl.Start();
        }

        protected virtual void DoWorkCompleted() { }
        protected virtual void DoWorkCancelled() { }
    }
}
