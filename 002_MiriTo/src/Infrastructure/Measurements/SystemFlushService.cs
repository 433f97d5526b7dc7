/*
 * Runs the system flush as one blocking call on meas after reporting its duration. Completion sets
 * calcMethod to Default1 and saves before the completion event, while cancellation resets it to
 * None and saves.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;

namespace MiriTo.Infrastructure.Measurements
{
    class SystemFlushService : BaseService
    {
        protected override void DoWorkCompleted()
        {
            appData.calcMethod = CalcMethod.Default1;
            Database.Instance.SaveAppData();

            MeasCompletedEvent();
        }

        protected override void DoWorkCancelled()
        {
            appData.calcMethod = CalcMethod.None;
            Database.Instance.SaveAppData();
        }

        protected override void DoWork()
        {

            SetTotalTimeEvent(meas.SystemFlushTime);

            meas.SystemFlush();
        }
    }
}
