/*
 * Runs a timed pressure test by driving the pump and valves through a fixed sequence and reading
 * register 122 at ten marks into leakData.leaks.P_0 to P_9. A short closing sequence then closes
 * the vent, washout valve and chamber. On completion Calc.LeakTest judges the run, and LEAK_TEST
 * is added on failure before the data is saved and the completion event fires. On cancel the
 * calculation method is reset to None and saved.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;

namespace MiriTo.Infrastructure.Measurements
{
    class LeakTestService : BaseService
    {
        protected override void DoWorkCompleted()
        {
            if (!Calc.LeakTest())
            { appData.AddError(ErrorCode.LEAK_TEST); }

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
            LeakData leakData = appData.leakData;
            // The total is T_9 plus 18 s, and the 4, 1 and 4 s closing waits after the last
            // reading fall within it.
            int total_sec = leakData.times.T_9 + 4 + 1 + 4 + 9;
            SetTotalTimeEvent(total_sec);

            // T_0 to T_9 are cumulative seconds, so each t is the gap to the previous mark in
            // milliseconds and reading P_k is taken about T_k seconds in. For example, T_0 = 10
            // and T_1 = 40 give t0 = 10000 and t1 = 30000.
            int t0 = leakData.times.T_0 * 1000;
            int t1 = (leakData.times.T_1 - leakData.times.T_0) * 1000;
            int t2 = (leakData.times.T_2 - leakData.times.T_1) * 1000;
            int t3 = (leakData.times.T_3 - leakData.times.T_2) * 1000;
            int t4 = (leakData.times.T_4 - leakData.times.T_3) * 1000;
            int t5 = (leakData.times.T_5 - leakData.times.T_4) * 1000;
            int t6 = (leakData.times.T_6 - leakData.times.T_5) * 1000;
            int t7 = (leakData.times.T_7 - leakData.times.T_6) * 1000;
            int t8 = (leakData.times.T_8 - leakData.times.T_7) * 1000;
            int t9 = (leakData.times.T_9 - leakData.times.T_8) * 1000;

            meas.ReleaseProcedure();
            if (meas.IsCanceled) { return; }

            PgaLog.AddComment("LeakTest");

            hw.SetManual();
            hw.SetPump(false);
            hw.ChamberClose();
            hw.OpenLoop();
            // A true result from WaitCancelation ends DoWork at once, here and at every later
            // wait, leaving the pump and valves in whatever state the last step set.
            if (meas.WaitCancelation(t0))
            { return; }
            // P_0 is read with the pump off, chamber closed and loop open. P_1 is read after the
            // pump has run, and from P_2 on the washout valve is closed as well.
            leakData.leaks.P_0 = hw.ReadRegister(122);
            hw.SetPump(true);
            if (meas.WaitCancelation(t1))
            { return; }
            leakData.leaks.P_1 = hw.ReadRegister(122);
            hw.WashoutValveClose();
            if (meas.WaitCancelation(t2))
            { return; }
            leakData.leaks.P_2 = hw.ReadRegister(122);
            if (meas.WaitCancelation(t3))
            { return; }
            leakData.leaks.P_3 = hw.ReadRegister(122);
            if (meas.WaitCancelation(t4))
            { return; }
            leakData.leaks.P_4 = hw.ReadRegister(122);
            // P_5 and P_6 are read with the vent open and the pump off. P_7 to P_9 are read with
            // the washout valve also open.
            hw.VentValveOpen();
            hw.SetPump(false);

            if (meas.WaitCancelation(t5))
            { return; }
            leakData.leaks.P_5 = hw.ReadRegister(122);
            if (meas.WaitCancelation(t6))
            { return; }
            leakData.leaks.P_6 = hw.ReadRegister(122);

            hw.WashoutValveOpen();

            if (meas.WaitCancelation(t7))
            { return; }
            leakData.leaks.P_7 = hw.ReadRegister(122);
            if (meas.WaitCancelation(t8))
            { return; }
            leakData.leaks.P_8 = hw.ReadRegister(122);
            if (meas.WaitCancelation(t9))
            { return; }
            leakData.leaks.P_9 = hw.ReadRegister(122);
            
            // The closing sequence pumps for 4 s with the vent closed, opens the chamber, stops
            // the pump 1 s later, and waits 4 s before closing the vent, washout valve and
            // chamber.
            hw.VentValveClose();
            hw.SetPump(true);
            if (meas.WaitCancelation(4 * 1000))
            { return; }
            hw.ChamberOpen();
            if (meas.WaitCancelation(1 * 1000))
            { return; }
            hw.SetPump(false);
            if (meas.WaitCancelation(4 * 1000))
            { return; }
            
            hw.VentValveClose();
            hw.WashoutValveClose();
            hw.ChamberClose();
        }
    }
}
