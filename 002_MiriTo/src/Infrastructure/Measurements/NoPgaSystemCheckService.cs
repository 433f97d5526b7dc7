/*
 * Replaces the system check's hardware stages with timed waits. Stage one waits 3 s. Stage two
 * waits 4 s, starts the buzzer, fires the flush-completed event, waits 4 s more and stores a
 * CycleData with both microphone values at 0.321. Stage three keeps the base thread wrapper and
 * replaces only its body.
 */
using System.Threading;
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Resources;
using MiriTo.Infrastructure.Constants;

namespace MiriTo.Infrastructure.Measurements
{
    /// <summary>
    /// Основной объект, управляющий измерительными процессами
    /// Взаимодействует с управляющим UI приложением.
    /// </summary>
    class NoPgaSystemCheckService : SystemCheckService
    {
        protected override void CalcCyclesTime() { }

        private void SimulateMeasurement()
        {
            SetTotalTimeEvent(3);
            meas.WaitCancelation(3000);
        }

        protected override void RunStageOne()
        {
            SimulateMeasurement();
        }

        protected override void RunStageTwo(int spareTime)
        {
            SetTotalTimeEvent(12);
            meas.WaitCancelation(4000);
            
            ThreadPool.QueueUserWorkItem(PulseBuzzer);
            FlushingWithGasCompletedEvent();

            meas.WaitCancelation(4000);

            CycleData data = new CycleData();
            data.misc.mic1 = 0.321f;
            data.misc.mic2 = 0.321f;
            appData.Add(data);
        }

        protected override void StageThreeThread(bool flushOnly)
        {
            SimulateMeasurement();

            // A flush-only run skips the calculation, and otherwise an empty CycleData goes
            // through the same H2 check and concentration copy as a real zero cycle.
            if (!flushOnly)
            { StageThreeCalc(new CycleData()); }
        }
    }
}
