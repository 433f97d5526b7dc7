/*
 * Checks two AppData paths on a freshly reset device. In the first, a run saved to the results
 * file and copied to the mock data path is read back by UseMockData as measurement data that gives
 * the same hydrogen result. In the second, Cleanup restores the saved sample details while it
 * clears the measurement data and the calculation method.
 */
using System.IO;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using Xunit;

namespace MiriTo.Tests
{
    [Collection("Device")]
    public class AppDataTests
    {
        [Fact]
        public void ARunSavedToResultsServesAsMeasurementModeData()
        {
            Device.Reset();
            Device.Open(false);
            AppConf.DebugSaveToResults = true;
            AppData data = Samples.OilRun();
            data.SaveToResults();
            Calc.Oil();
            float hydrogen = data.resultData.conc.hydrogen;

            // Whether the hard disk folder existed before, so that only a folder made here for the
            // measurement mode folder is removed.
            bool stick = Directory.Exists(FlashFx.HardDisk);
            Directory.CreateDirectory(FlashFx.MeasModeFolder);
            try
            {
                // The saved results become the mock data, and the measurement data is cleared
                // first so that the asserts see only what was loaded.
                File.Copy(FlashFx.AppDataResultsPath, FlashFx.MockDataPath, true);
                data.ClearMeasData();
                Assert.True(data.UseMockData());
            }
            finally
            {
                File.Delete(FlashFx.MockDataPath);
                if (!stick)
                    Directory.Delete(FlashFx.HardDisk, true);
            }

            Assert.Equal(5, data.measData.conc_lw.Count);
            Assert.Equal(3, data.measData.moist.Count);
            Assert.Equal(12f, data.measData.conc_sw[2].carbon_monoxide);
            Calc.Oil();
            Assert.Equal(hydrogen, data.resultData.conc.hydrogen);
            // The mock file was deleted in finally, so a second call finds no data.
            Assert.False(data.UseMockData());
        }

        [Fact]
        public void CleanupKeepsTheSavedSampleDetailsOnly()
        {
            Device.Reset();
            Device.Open(false);
            AppData data = Samples.OilRun();
            data.calcData.extr_temp = 40f;
            data.SaveMeasDetails();
            data.comment = "changed";

            data.Cleanup();

            // The comment changed after SaveMeasDetails goes back to the saved one, while
            // extr_temp, which was set before saving, is kept.
            Assert.Equal("after repair", data.comment);
            Assert.Equal("SN-7", data.asset.Serial);
            Assert.Equal(40f, data.calcData.extr_temp);
            Assert.Empty(data.measData.misc);
            Assert.Equal(CalcMethod.None, data.calcMethod);
        }
    }
}
