/*
 * Simulates the leak test and system flush runs with a single 3 s wait. On completion a leak test
 * is still judged by Calc.LeakTest, a system flush sets calcMethod to Default1, and any other type
 * is saved unchanged before the completion event. Cancellation resets calcMethod to None and
 * saves.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Shell.Helpers;

namespace MiriTo.Infrastructure.Measurements
{
    class NoPgaTestService : BaseService
    {
        protected override void DoWork()
        {
            SetTotalTimeEvent(3); 
            
            meas.WaitCancelation(3000);
        }

        protected override void DoWorkCompleted()
        {
            // для всего остального проверка герметичности
            if (appData.measType.IsLeakTest())
            {
                if (!Calc.LeakTest()) { appData.AddError(ErrorCode.LEAK_TEST); }
            }
            else if (appData.measType.IsSystemFlush())
            { appData.calcMethod = CalcMethod.Default1; }

            Database.Instance.SaveAppData();

            MeasCompletedEvent();
        }

        protected override void DoWorkCancelled()
        {
            appData.calcMethod = CalcMethod.None;
            Database.Instance.SaveAppData();
        }
    }
}
