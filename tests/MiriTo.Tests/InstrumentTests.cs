/*
 * Runs the instrument layer against the simulated analyser, whose values each test sets by
 * rewriting the sample file before it acts. Every test starts with the base sample, a fresh data
 * folder, an open database and a stopped temperature control. A test then runs one cycle by hand
 * on Hardware and Measurement, or starts the leak-test service and waits for its saved result, or
 * starts the temperature control and watches the IR source and the fan pin follow rewritten cell
 * and board temperatures.
 */
using System.IO;
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Constants;
using MiriTo.Infrastructure.Measurements;
using MiriTo.Infrastructure.Services;
using MiriTo.Peripheral.BusinessObjects;
using Xunit;

namespace MiriTo.Tests
{
    /// <summary>
    /// The instrument layer on the simulated analyser (stubs/native/ecspisdk): the values come
    /// from the sample file the test writes and from the simulated pressure and temperature.
    /// </summary>
    [Collection("Device")]
    public class InstrumentTests
    {
        private readonly Hardware hw;

        public InstrumentTests()
        {
            // The base sample with nothing appended, so a line added by an earlier test does not
            // carry over.
            Instrument.WriteSample(string.Empty);
            Device.Reset();
            Device.Open(false);
            hw = Hardware.Instance;
            // Stopped before each test; the hysteresis test starts it itself and stops it again in
            // its finally.
            TempControl.Stop();
        }

        [Fact]
        public void ACycleReadsTheSampleConcentrationsAndSensors()
        {
            Measurement meas = Measurement.Instance;
            CycleConf conf = MeasConf.Oil.Zero;
            CycleData cycle = new CycleData();
            // Activated before the cycle and deactivated after the read, with the measurement
            // cleaned up in between.
            hw.Activate(true);
            meas.Initialize();
            hw.SetManual();
            hw.ClosedLoop();
            hw.ChamberClose();
            meas.StartCycle(conf);
            meas.ReadCycle(conf.pga_status_read, ref cycle);
            meas.Cleanup();
            hw.Activate(false);

            Assert.Equal("4711", hw.PgaSerial);
            Assert.True(hw.RevisionD);
            for (int i = 0; i < 8; i++)
            {
                Assert.Equal(Instrument.Gases[i], cycle.conc_lw.ElementAt(i));
                Assert.Equal(Instrument.Gases[i], cycle.conc_sw.ElementAt(i));
            }
            Assert.Equal(0f, cycle.conc_sw.ethanol);
            // Worked values from the sample: toi 294.65 is the oil line's 21.5 plus 273.15, pki is
            // pressure 101.3 less filter 3, tki lies around the cell's 32 in kelvin, and spv, mic1
            // and mic2 are the values of registers 53, 348 and 349.
            Assert.Equal(294.65f, cycle.misc.toi, 2);
            Assert.Equal(101.3f - 3f, cycle.misc.pki, 2);
            Assert.InRange(cycle.misc.tki, 273.15f + 31f, 273.15f + 33f);
            Assert.Equal(85f, cycle.misc.spv);
            Assert.Equal(0.3f, cycle.misc.mic1);
            Assert.Equal(0.25f, cycle.misc.mic2);
        }

        [Fact]
        public void LeakTestFindsTheSimulatedLeak()
        {
            // Appended after the base sample, so leak 10 overrides its leak 0.
            Instrument.WriteSample("leak 10\n");
            AppData data = AppData.Instance;
            data.Cleanup();
            data.measType = MeasType.LeakTest;
            BaseService service = MeasCreator.CreateSystemTest();
            service.SetTotalTime += (s, e) => { };

            service.Start();
            // A non-zero id marks the saved result and may take up to 200 seconds; the next call's
            // condition never holds, so it only waits about one second before TempControl is
            // stopped.
            Assert.True(Instrument.WaitFor(() => data.id != 0, 200));
            Instrument.WaitFor(() => false, 1);
            TempControl.Stop();

            LeakData.Leaks p = data.leakData.leaks;
            Assert.InRange(p.P_0, 100f, 101.3f);
            Assert.True(p.P_4 < p.P_0 - 30, "the pump draws the closed line down");
            Assert.True(p.P_6 > p.P_5 + 1, "air leaks in while the pump is off");
            Assert.Equal(101.3f, p.P_9, 1);
            Assert.True(data.leakData.result.Leak);
            Assert.False(data.leakData.result.Success);
            Assert.Contains(ErrorCode.LEAK_TEST, data.errorData.code_list);
        }

        private static int Fan
        {
            // Level last driven on the fan's pin; the test reads 1 as on and 0 as off.
            get { return Instrument.Pin("PORT_7 PIN_12"); }
        }

        [Fact]
        public void TempControlSwitchesTheIRSourceAndTheFanByHysteresis()
        {
            int ticks = 0;
            TempControlEventHandler tick = (s, e) => ticks++;
            TempControl.Notification += tick;
            Instrument.WriteSample("cell 34\n");
            TempControl.Start();
            try
            {
                Assert.True(Instrument.WaitFor(() => !hw.GetIRSource(), 12));

                Instrument.WriteSample("cell 36\n");
                Assert.True(Instrument.WaitFor(() => Fan == 1, 12));
                Assert.False(hw.GetIRSource());

                // Between 33 and 35 C the fan keeps its state.
                Instrument.WriteSample("cell 34\n");
                int seen = ticks;
                // Two notifications are awaited so that at least one whole control pass has read
                // cell 34 after it was written.
                Assert.True(Instrument.WaitFor(() => ticks >= seen + 2, 25));
                Assert.Equal(1, Fan);

                Instrument.WriteSample("cell 30\n");
                Assert.True(Instrument.WaitFor(() => hw.GetIRSource() && Fan == 0, 12));

                // A board above its maximum keeps the fan on while the cell is below its minimum,
                // until the board is below its own minimum.
                File.WriteAllText(Path.Combine(Instrument.Folder, "analyser.txt"), Instrument.Sample.Replace("case 30", "case 75") + "cell 30\n");
                // The board reads 75 from the replaced case line while the cell stays at 30.
                Assert.True(Instrument.WaitFor(() => Fan == 1, 12));
                seen = ticks;
                Assert.True(Instrument.WaitFor(() => ticks >= seen + 2, 25));
                Assert.Equal(1, Fan);

                // The base sample puts the board back at 30, below its minimum, so the fan may
                // turn off.
                Instrument.WriteSample("cell 30\n");
                Assert.True(Instrument.WaitFor(() => Fan == 0, 12));
            }
            finally
            {
                // Unsubscribed and stopped even after a failed assertion, so the static
                // notification and the control loop do not run on into later tests.
                TempControl.Notification -= tick;
                TempControl.Stop();
            }
        }
    }
}
