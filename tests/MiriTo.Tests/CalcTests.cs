/*
 * Checks the calculations in Calc and ErrorCheck on sample runs from Samples; the constructor
 * resets and opens the device before every fact. The oil and gas results are compared with values
 * worked out from the sample cycles and the configured factors. The system check, the leak test
 * and the error check are driven with hand-set cycle or pressure values on either side of their
 * limits.
 */
using System.Linq;
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using Xunit;

namespace MiriTo.Tests
{
    [Collection("Device")]
    public class CalcTests
    {
        public CalcTests()
        {
            Device.Reset();
            Device.Open(false);
        }

        [Fact]
        public void OilUsesTheConsumptionFactorAndTheCustomerNorm()
        {
            // The active hydrogen consumption factor of 1.2 multiplies the hydrogen result, as the
            // expected value below shows.
            AppConf.H2ConsActive = 1.2f;
            AppConf.CustomerNorms.Current.Gain.CarbonMonoxide = 10f;
            AppData data = Samples.OilRun();

            Calc.Oil();

            ConcData res = data.resultData.conc;
            Assert.Equal(CalcMethod.RevD, data.calcMethod);
            // Pressure and temperature ratios are 1, so each gas is its cross-sensitivity factor
            // times the cycle difference: H2 from the wick peak over the carrier, CO sample - id.
            Assert.Equal((0.056f * 1.0001615f + 2.35f) * 1.2f * (20 - 1), res.hydrogen, 3);
            Assert.Equal((0.132f * 1.0001615f + 2.35f) / 0.779f * (12 - 2) * 1.1f, res.carbon_monoxide, 3);
            Assert.Equal(20f, data.resultData.temp, 3);
            Assert.Equal(res.water, data.resultData.cap_water);
            // Each of the 11 values read from the result by index must be a number.
            Assert.DoesNotContain(Enumerable.Range(0, 11).Select(res.ElementAt), float.IsNaN);
            // TDCG is the sum of six gases: hydrogen, carbon monoxide, ethylene, ethane, methane
            // and acetylene.
            Assert.Equal(res.hydrogen + res.carbon_monoxide + res.ethylene + res.ethane + res.methane + res.acetylene, data.resultData.tdcg, 3);
            // The result carries the default caution limits; they are compared by hash code.
            Assert.Equal(GasLimits.DefaultCaution.GetHashCode(), data.caution.GetHashCode());
        }

        [Fact]
        public void GasUsesTheWickCycleAndTheTestGasFactor()
        {
            AppConf.H2SGCFactive = 2f;
            AppData data = Samples.OilRun();
            data.measType = MeasType.Gas;

            Calc.Gas();

            ConcData res = data.resultData.conc;
            // The active test gas factor of 2 doubles hydrogen: 20 × 33.5 × 2 = 1340.
            Assert.Equal(20 * 33.5f * 2, res.hydrogen, 3);
            Assert.Equal((900 * 167.5f - 400 * 162.5f) / 5, res.carbon_dioxide, 2);
            Assert.Equal((25 * 167.5f - 276.25f) / 5, res.methane, 3);
            // In gas mode water is 0, and the method is Default1 rather than RevD.
            Assert.Equal(0f, res.water);
            Assert.Equal(CalcMethod.Default1, data.calcMethod);
        }

        [Fact]
        public void SystemCheckPassesOnTheTestGasWithinTwentyPercent()
        {
            AppData data = Samples.OilRun();
            data.measType = MeasType.SystemCheck;
            data.ClearMeasData();
            // A cycle whose values all lie between 90 and 115 passes the check for cycle 0.
            data.Add(Samples.Cycle(new float[] { 100, 0, 110, 95, 90, 105, 100, 115 }, 1));
            Assert.True(Calc.SystemCheck(0, false));

            // Hydrogen at 150 fails the check when the second argument is false. With true,
            // hydrogen no longer counts, but acetylene at 130 still fails it.
            data.measData.conc_lw[0].hydrogen = data.measData.conc_sw[0].hydrogen = 150;
            Assert.False(Calc.SystemCheck(0, false));
            Assert.True(Calc.SystemCheck(0, true));

            data.measData.conc_lw[0].acetylene = data.measData.conc_sw[0].acetylene = 130;
            Assert.False(Calc.SystemCheck(0, true));
        }

        [Fact]
        public void LeakTestTellsALeakFromATightSystem()
        {
            AppData data = AppData.Instance;
            data.measType = MeasType.LeakTest;
            data.ClearMeasData();
            float[] tight = { 100, 99.5f, 90, 80, 82, 85, 85, 70, 70, 72 };
            // The ten pressures go into P_0 to P_9 in order.
            SetPressures(data.leakData, tight);
            Assert.True(Calc.LeakTest());

            // This set differs from the tight one in P_6, P_8 and P_9, which rise instead of
            // holding; LeakTest then fails and marks a leak, not a blockage.
            float[] leaking = { 100, 99.5f, 90, 80, 82, 85, 87, 70, 75, 76 };
            SetPressures(data.leakData, leaking);
            Assert.False(Calc.LeakTest());
            Assert.True(data.leakData.result.Leak);
            Assert.False(data.leakData.result.Blockage);
        }

        [Fact]
        public void ErrorCheckFlagsLowMoistureAndAStuckMicrophoneAsFatal()
        {
            AppData data = Samples.OilRun();
            data.ClearMeasData();
            ErrorCheck.NotifyLimitsChanged();

            ErrorCheck.Check(Samples.Cycle(Samples.OilCycles[0], 1), 0);
            Assert.Empty(data.errorData.code_list);

            CycleData dry = Samples.Cycle(Samples.OilCycles[0], 1);
            dry.conc_lw.water = 1000;
            dry.misc.pki = 40;
            ErrorCheck.Check(dry, 0);
            ErrorCheck.Check(dry, 0);
            // The dry cycle was checked twice, yet the list holds three codes, each of them once,
            // in this order; together they make the error fatal.
            Assert.Equal(new[] { ErrorCode.H2O_LOWER_T0, ErrorCode.FILTER_UNKNOWN, ErrorCode.PKI_LOWER }, data.errorData.code_list.ToArray());
            Assert.True(data.IsFatalError);

            data.errorData.Clear();
            CycleData stuck = Samples.Cycle(Samples.OilCycles[2], 4);
            // A near-zero second microphone value on cycle 2 sets mic_error, and the measurement
            // no longer counts as succeeded.
            stuck.misc.mic2 = 0.001f;
            ErrorCheck.Check(stuck, 2);
            Assert.True(data.errorData.mic_error);
            Assert.False(data.IsMeasSucceed);

            // A supply voltage below its lower limit is shown as too low.
            data.errorData.Clear();
            CycleData low = Samples.Cycle(Samples.OilCycles[0], 1);
            low.misc.spv = 0;
            ErrorCheck.Check(low, 0);
            ErrorCheckInfo.NotifyLanguageChanged();
            // The second text of each display row is the message shown, and a spv of 0 gives the
            // single too-low voltage message.
            Assert.Equal(new[] { Res.ErrorVoltageToLow }, ErrorCheckInfo.DisplayText.Select(row => row.Text[1]));
        }

        private static void SetPressures(LeakData leak, float[] p)
        {
            // Copies p[0] to p[9] into the ten pressure fields, so the array must hold at least
            // ten values.
            leak.leaks.P_0 = p[0]; leak.leaks.P_1 = p[1]; leak.leaks.P_2 = p[2]; leak.leaks.P_3 = p[3]; leak.leaks.P_4 = p[4];
            leak.leaks.P_5 = p[5]; leak.leaks.P_6 = p[6]; leak.leaks.P_7 = p[7]; leak.leaks.P_8 = p[8]; leak.leaks.P_9 = p[9];
        }
    }
}
