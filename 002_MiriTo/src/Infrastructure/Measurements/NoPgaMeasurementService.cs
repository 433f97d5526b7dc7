/*
 * Simulates the oil and gas measurements without driving the pump or valves. Each stage only waits
 * 2 s. Instead of real readings it runs the error check on an empty CycleData (stage two does so
 * only for oil), clears the error list and injects a fixed set of error codes. The final result
 * still comes from Calc.Oil or Calc.Gas, chosen by the measurement type, and any other type
 * computes nothing.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Infrastructure.Constants;
using MiriTo.Resources;

namespace MiriTo.Infrastructure.Measurements
{
    class NoPgaMeasurementService : OilGasService
    {
        // независимо от типа измерений выполняем одно и то же
        private void SimulateMeasurement()
        {
            SetTotalTimeEvent(2);
            meas.WaitCancelation(2000);
        }

        protected override void CalcCyclesTime() { }

        protected override void RunStageOne()
        {
            SimulateMeasurement();

            // все анализаторы в норме
            ErrorCheck.Check(new CycleData(), 0);
            // Clear drops whatever Check just added along with any earlier errors, so after this
            // stage the list holds only the codes added below.
            AppData.Instance.errorData.Clear();
            // но внесём шоркат для этапа 1 для проверки
            AppData.Instance.AddError(ErrorCode.H2_UPPER_T0);
            AppData.Instance.AddError(ErrorCode.CO2_UPPER_T0);
            AppData.Instance.AddError(ErrorCode.C2H6_UPPER_T0);
            AppData.Instance.AddError(ErrorCode.CH4_UPPER_T0);
            // для внутренних проверок
            AppData.Instance.AddError(ErrorCode.IRLOOP_UPPER);
        }

        protected override void RunStageTwo(int spareTime)
        {
            SimulateMeasurement();

            // все анализаторы в норме
            if (appData.measType.IsOil())
            { ErrorCheck.Check(new CycleData(), 4); }
            // As in stage one, the check result is cleared, so only CO2_UPPER_T0 remains after
            // this stage.
            AppData.Instance.errorData.Clear();
            // но внесём шоркат для этапа 2 для проверки
            AppData.Instance.AddError(ErrorCode.CO2_UPPER_T0);
        }

        protected override void CalcResult()
        {
            if (appData.measType.IsOil())
            { Calc.Oil(); }
            else if (appData.measType.IsGas())
            { Calc.Gas(); }
        }

        protected override CycleConf ZeroCycleConf
        { get { return null; } }

        protected override void SampleWasInjected(int waitTime, out int spareTime)
        {
            // Non-oil types get 0 s of spare time, while oil delegates to the temperature check,
            // which sets it.
            spareTime = 0;
            if (appData.measType.IsOil())
            { CheckOilTempEqial(waitTime, out spareTime); }
        }
    }
}
