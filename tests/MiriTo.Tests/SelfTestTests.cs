/*
 * Drives the self-test and hydrogen screens on the UI thread of Screens.Run and checks what they
 * leave in AppData and AppConf. Each test starts from a reset configuration in the NoPga mode.
 * TestGas writes the cycles the services read, and a test may call it again mid-run so the next
 * pass reads new gas. Await polls the page until a text appears, and Pass walks one system-check
 * pass through its four Next buttons. Dispose removes what the run wrote, and removes the whole
 * hard-disk folder only when that folder was not there at construction.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Workflows;
using Xunit;
using static MiriTo.Tests.Screens;

namespace MiriTo.Tests
{
    /// <summary>
    /// The self tests and the hydrogen jobs through their wizards in the NoPga mode, whose services
    /// wait seconds, on a recorded test-gas cycle given as the measurement-mode file; the PGA test
    /// on the simulated analyser.
    /// </summary>
    [Collection("Device")]
    public class SelfTestTests : IDisposable
    {
        /// <summary>
        /// Read when the test object is made, before any test writes, so Dispose can tell a
        /// hard-disk folder the test created from one that was already there.
        /// </summary>
        private readonly bool stick = Directory.Exists(FlashFx.HardDisk);

        public SelfTestTests()
        {
            Instrument.WriteSample(string.Empty);
            Device.Reset();
            Device.Open(false);
            AppConf.MeasMode = MeasMode.NoPga;
        }

        public void Dispose()
        {
            // When the folder was absent at the start, the recursive delete takes the test's files
            // with it. Otherwise, and also when the folder has gone, only the mock data file is
            // removed, if present.
            if (!stick && Directory.Exists(FlashFx.HardDisk))
                Directory.Delete(FlashFx.HardDisk, true);
            else if (File.Exists(FlashFx.MockDataPath))
                File.Delete(FlashFx.MockDataPath);
        }

        [Fact]
        public void SystemCheckFailsOffersARetryWithDetailsAndPassesOnTheRetry()
        {
            AppConf.DebugSelfTestDetails = true;
            // This gas differs from the retry gas only in carbon dioxide, 130 against 110 with the
            // rest at 100. The first pass fails, and the stored result is expected to be 110, so
            // the retry measures the rewritten file.
            TestGas(100, 5000, 130, 100, 100, 100, 100, 100);
            Run(() =>
            {
                WorkflowService.OnSelfTest();
                Touch(Res.BtnSystemCheck);
                Pass();
                // The failed pass leaves SYSTEM_CHECK in the error list; the final assertion
                // expects the passing retry to have emptied it.
                Assert.Contains(ErrorCode.SYSTEM_CHECK, AppData.Instance.errorData.code_list);
                Await(Res.TextSystemCheckRetry);
                Touch(Res.BtnViewDetails);
                Touch(Res.BtnBack);
                // Rewritten while the retry question is shown, so touching Next starts the second
                // pass on this gas.
                TestGas(100, 5000, 110, 100, 100, 100, 100, 100);
                Touch(Res.BtnNext);
                Pass();
                Await(Res.TextSystemCheckPass);
            });

            Assert.Empty(AppData.Instance.errorData.code_list);
            Assert.Equal(110f, AppData.Instance.resultData.conc.carbon_dioxide);
        }

        [Fact]
        public void ManualAlignmentRealignsTheH2SensorWhenItsLimitFailsTwice()
        {
            // With factory SGCF 1.2, consumption factor 3 and a gas of 120 hydrogen against 100,
            // the active values expected after saving are SGCF 100/120 ≈ 0.833, sensitivity 1.2 ×
            // 1.2 = 1.44 and consumption 3 / 1.44 ≈ 2.083.
            AppConf.H2UserExperience = H2UserExperience.Manual;
            AppConf.H2SGCFfactory = 1.2f;
            AppConf.H2SGCFfactorySet = true;
            AppConf.H2ConsFactory = 3f;
            AppConf.H2ConsFactorySet = true;
            TestGas(120, 5000, 100, 100, 100, 100, 100, 100);
            Run(() =>
            {
                SystemTests.Advanced(R.BtnH2Setup);
                Touch(R.BtnH2SetupStart3);
                Pass();
                Await(R.TextSGCH2OutOfLimit);
                Touch(Res.BtnNext);
                Pass();
                Await("Save new values");
                Modal(Tap("Save new values"), Tap(Res.BtnYes));
            });
            Restart();

            Assert.Equal(100f / 120, AppConf.H2SGCFactive, 4);
            Assert.Equal(1.2f * 1.2f, AppConf.H2SensActive, 4);
            Assert.Equal(3f / (1.2f * 1.2f), AppConf.H2ConsActive, 4);
        }

        [Fact]
        public void SystemFlushTakesATypedTimeOfTenToSixtyMinutes()
        {
            Run(() =>
            {
                WorkflowService.OnSelfTest();
                Touch(Res.BtnSystemFlush);
                Touch(Res.BtnNext);
                // Five lies below the ten-to-sixty range, so its dialog takes a second OK for the
                // refusal message; fifteen closes with one OK.
                Modal(Tap("btnChange"), Fields("5"), Tap(Res.BtnOK), Tap(Res.BtnOK));
                Modal(Tap("btnChange"), Fields("15"), Tap(Res.BtnOK));
                Touch(Res.BtnNext);
                Await(Res.BtnNext);
            });

            Assert.Equal(15, AppConf.SystemFlushTime);
            Assert.Equal(CalcMethod.Default1, AppData.Instance.calcMethod);
            Assert.NotEqual(0, AppData.Instance.id);
        }

        [Fact]
        public void HydrogenCalibrationKeepsTheMeanFactorOfItsRuns()
        {
            // Each of the two runs saves AppData, takes a sample concentration of 40 and then 60,
            // reads the consumption factor and saves the run.
            HydrogenCalibrate calibr = HydrogenCalibrate.Instance;
            AppData data = Samples.OilRun();
            calibr.Clear();
            float[] factors = new float[2];
            for (int i = 0; i < 2; i++)
            {
                Database.Instance.SaveAppData();
                calibr.SetConcSample(40 + 20 * i);
                factors[i] = calibr.ConsFactor;
                calibr.Save();
            }
            // On the same data, raising the concentration from 40 to 60 is expected to raise the
            // factor by 60/40 = 1.5.
            Assert.Equal(1.5f * factors[0], factors[1], 4);

            // A system-check record with 80 hydrogen against 100, sampled at 100, gives the
            // expected factory SGCF of 100/80 = 1.25.
            data.measType = MeasType.SystemCheck;
            data.ClearMeasData();
            data.Add(Samples.Cycle(new float[] { 80, 5000, 100, 100, 100, 100, 100, 100 }, 1));
            calibr.Clear();
            Database.Instance.SaveAppData();
            calibr.SetConcSample(100);
            calibr.Save();
            Restart();

            // The stored consumption factor is expected to be the mean of the two oil runs, still
            // in place after the Clear before the system check.
            Assert.Equal((factors[0] + factors[1]) / 2, AppConf.H2ConsFactory, 4);
            Assert.Equal(AppConf.H2ConsFactory, AppConf.H2ConsActive);
            Assert.Equal(1.25f, AppConf.H2SGCFfactory, 4);
            Assert.True(AppConf.H2SGCFfactorySet && AppConf.H2ConsFactorySet);
        }

        [Fact]
        public void PgaTestSwitchesEachActuatorAndShowsTheTemperatures()
        {
            Hardware hw = Hardware.Instance;
            Run(() =>
            {
                SystemTests.Advanced(R.BtnPgaTest);
                // The stirrer button steps through three states: both pins on, then the first pin
                // off, then the second pin off as well.
                Touch("btnStirrer");
                Assert.Equal(new[] { 1, 1 }, new[] { Instrument.Pin("PORT_4 PIN_05"), Instrument.Pin("PORT_5 PIN_30") });
                Touch("btnStirrer");
                Assert.Equal(new[] { 0, 1 }, new[] { Instrument.Pin("PORT_4 PIN_05"), Instrument.Pin("PORT_5 PIN_30") });
                Touch("btnStirrer");
                Assert.Equal(0, Instrument.Pin("PORT_5 PIN_30"));
                string[][] outputs =
                {
                    new[] { "btnWashout", "PORT_2 PIN_15" }, new[] { "btnExhaust", "PORT_7 PIN_11" },
                    new[] { "btnFan", "PORT_7 PIN_12" }, new[] { "btnBuzzer", "PORT_5 PIN_31" }
                };
                // Each of these outputs is one pin that the first touch sets to 1 and the second
                // sets back to 0.
                foreach (string[] output in outputs)
                {
                    Touch(output[0]);
                    Assert.Equal(1, Instrument.Pin(output[1]));
                    Touch(output[0]);
                    Assert.Equal(0, Instrument.Pin(output[1]));
                }
                bool ir = hw.GetIRSource();
                Touch("btnIR");
                Assert.NotEqual(ir, hw.GetIRSource());

                Await("21.50");
                float cell = float.Parse(Find<Control>(Page, x => x.Name == "tbTempCell").Text);
                Assert.InRange(cell, 30f, 34f);
                Touch(Res.BtnBack);
            });
        }

        /// <summary>
        /// The test gas as the analyser read it and the zero cycle of stage three after it, kept as
        /// the measurement-mode file of the NoPga run.
        /// </summary>
        private static void TestGas(params float[] gases)
        {
            AppData data = AppData.Instance;
            // Cleared first so the file holds just these two cycles; CreateDirectory does nothing
            // when the folder exists.
            data.ClearMeasData();
            data.Add(Samples.Cycle(gases, 1));
            data.Add(Samples.Cycle(Samples.OilCycles[0], 2));
            Directory.CreateDirectory(FlashFx.MeasModeFolder);
            Serializer.Save(data, FlashFx.MockDataPath);
        }

        /// <summary>
        /// One pass of the system check: the gas injected when asked for, the bottle installed
        /// after stage two, and the screen after stage three left.
        /// </summary>
        private static void Pass()
        {
            for (int i = 0; i < 4; i++)
            {
                Await(Res.BtnNext);
                Touch(Res.BtnNext);
            }
        }

        /// <summary>
        /// Lets the screens run until the page shows a visible control of that text.
        /// </summary>
        private static void Await(string text)
        {
            // Page is read anew each round, so a page change while waiting is followed, and on
            // timeout the message names the page type shown.
            for (var end = DateTime.Now.AddSeconds(30); Find<Control>(Page, x => x.Visible && x.Text == text) == null; Thread.Sleep(20))
            {
                Assert.True(DateTime.Now < end, text + " is not shown on " + Page.GetType().Name);
                Application.DoEvents();
            }
        }
    }
}
