/*
 * Checks the database layer on a freshly reset device. A first open makes an encrypted file at
 * version 4 with the default moisture sensor, and a saved measurement reads back equal with its
 * own set of limits. A downgrade to version 3 followed by an upgrade keeps probe limits and
 * hydrogen factors, also under a culture that writes a decimal comma. Points flattens AppData into
 * sorted strings so that a whole measurement can be compared, and Scalar reads single values
 * straight from the downgraded file.
 */
using System;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.DAL.SQLite;
using MiriTo.Infrastructure.Calculations;
using Xunit;

namespace MiriTo.Tests
{
    [Collection("Device")]
    public class DatabaseTests
    {
        [Fact]
        public void FirstOpenCreatesAnEncryptedDatabase()
        {
            Device.Reset();
            Device.Open(false);

            // A plain SQLite file starts with the 16 bytes "SQLite format 3" and a zero byte, so
            // an encrypted file's first bytes differ from them.
            byte[] head = new byte[16];
            using (FileStream file = File.OpenRead(FlashFx.DatabasePath))
                file.Read(head, 0, head.Length);
            Assert.NotEqual("SQLite format 3\0", Encoding.ASCII.GetString(head));
            Assert.Equal("4", Database.Instance.Config.Get("DatabaseVersion"));
            Assert.Equal("default", AppConf.MoistSensors.Current.Name);
        }

        [Fact]
        public void SavedMeasurementReadsBackEqualWithItsLimits()
        {
            Device.Reset();
            Device.Open(false);
            AppData data = Samples.OilRun();
            Calc.Oil();
            data.AddError(ErrorCode.FILTER_BLOCK);
            Database.Instance.SaveAppData();
            // The id, points and time of the first run are kept to compare with it after it is
            // read back.
            int first = data.id;
            string[] saved = Points();
            DateTime time = data.dateTime;

            // A second run with other limits adds a limits set; the first keeps its own.
            AppConf.ResultLimits.Current.Caution.Hydrogen = 75;
            Samples.OilRun();
            Calc.Oil();
            Database.Instance.SaveAppData();
            // Two limit sets now exist: the first run's and the changed one.
            Assert.Equal(2, AppConf.ProbeLimits.Count);

            // SelectAppData loads the record into the same AppData object, so data shows the first
            // run again.
            Database.Instance.SelectAppData(first);
            Assert.Equal(first, data.id);
            Assert.Equal(MeasType.Oil, data.measType);
            Assert.Equal(OilType.MineralOil, data.oilType);
            Assert.Equal(CalcMethod.RevD, data.calcMethod);
            Assert.Equal("after repair", data.comment);
            // The stored time loses its fraction of a second: 12:00:05.6789 reads back as
            // 12:00:05.
            Assert.Equal(time.AddTicks(-(time.Ticks % TimeSpan.TicksPerSecond)), data.dateTime);
            Assert.Equal(new[] { "T1", "North yard", "Bottom valve", "Maker", "M-40", "SN-7" },
                new[] { data.asset.Equipment, data.asset.Location, data.asset.SamplingPoint, data.asset.MfrName, data.asset.MfrModel, data.asset.Serial });
            Assert.Equal(saved, Points());
            // The first run keeps its caution hydrogen of 50, and the next id, which the second
            // save got, reads 75.
            Assert.Equal(50, data.caution.hydrogen);

            Database.Instance.SelectAppData(first + 1);
            Assert.Equal(75, data.caution.hydrogen);
        }

        [Fact]
        public void DowngradeToVersion3AndUpgradeBackKeepProbesLimitsAndHydrogenFactors()
        {
            Device.Reset();
            Device.Open(false);
            AppConf.AppVersion = "2.8.0.0";
            AppConf.H2ConsFactory = 1.5f;
            AppConf.H2SGCFfactory = 1.25f;
            Samples.OilRun();
            Calc.Oil();
            Database.Instance.SaveAppData();
            int id = AppData.Instance.id;
            string[] saved = Points();
            Database.Instance.Close();

            DataStore.Downgrade_4_3();

            // Opened directly with SQLiteConnection and the password, so the file is read in the
            // version 3 layout it now has.
            using (SQLiteConnection db = new SQLiteConnection("Data Source=" + FlashFx.DatabasePath + ";Password=<database-password>"))
            {
                db.Open();
                Assert.Equal("3", Scalar(db, "SELECT [Value] FROM [Config] WHERE [Name] = 'DatabaseVersion'"));
                // Version 3 keeps no ProbeLimit. or H2. config entries; the limits are found in
                // the measurement's points and the oil hydrogen factor under HydrImprove.Oil.
                Assert.Equal("0", Scalar(db, "SELECT COUNT(*) FROM [Config] WHERE [Name] LIKE 'ProbeLimit.%' OR [Name] LIKE 'H2.%'"));
                Assert.Equal("50", Scalar(db, "SELECT [Value] FROM [Point] WHERE [Path] = 'limits|caution' AND [Name] = 'hydrogen' AND [ProbeId] = " + id));
                Assert.Equal("1.5", Scalar(db, "SELECT [Value] FROM [Config] WHERE [Name] = 'HydrImprove.Oil'"));
                // After the downgrade, no point keeps a timestamp.
                Assert.Equal("0", Scalar(db, "SELECT COUNT([Timestamp]) FROM [Point]"));
            }

            // Reopening brings the file back to version 4, with the factors and the measurement's
            // points as they were.
            Device.Open(true);

            Assert.Equal("4", Database.Instance.Config.Get("DatabaseVersion"));
            Assert.Equal(1.5f, AppConf.H2ConsFactory);
            Assert.Equal(1.25f, AppConf.H2SGCFfactory);
            Database.Instance.SelectAppData(id);
            Assert.Equal(saved, Points());
            // The measurement's limits come back as the default caution and warning sets, compared
            // by hash code.
            Assert.Equal(GasLimits.DefaultCaution.GetHashCode(), AppData.Instance.caution.GetHashCode());
            Assert.Equal(GasLimits.DefaultWarning.GetHashCode(), AppData.Instance.warning.GetHashCode());
        }

        [Fact]
        public void DowngradeOnACommaCultureKeepsFractionalLimitsAndHydrogenFactors()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The de-DE culture writes 50.5 as 50,5, yet the downgraded file must still hold the
            // values with a point.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Device.Reset();
                Device.Open(false);
                AppConf.H2ConsFactory = 1.5f;
                Samples.OilRun();
                Calc.Oil();
                AppData.Instance.caution.hydrogen = 50.5f;
                Database.Instance.SaveAppData();
                int id = AppData.Instance.id;
                Database.Instance.Close();

                DataStore.Downgrade_4_3();

                using (SQLiteConnection db = new SQLiteConnection("Data Source=" + FlashFx.DatabasePath + ";Password=<database-password>"))
                {
                    db.Open();
                    Assert.Equal("50.5", Scalar(db, "SELECT [Value] FROM [Point] WHERE [Path] = 'limits|caution' AND [Name] = 'hydrogen' AND [ProbeId] = " + id));
                    Assert.Equal("1.5", Scalar(db, "SELECT [Value] FROM [Config] WHERE [Name] = 'HydrImprove.Oil'"));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private static string[] Points()
        {
            // Sorted, so the comparison does not depend on the order in which the points come out.
            return PointHelper.AppDataToPoints().Select(p => p.ToString()).OrderBy(s => s).ToArray();
        }

        private static string Scalar(SQLiteConnection db, string sql)
        {
            using (SQLiteCommand command = db.CreateCommand())
            {
                command.CommandText = sql;
                // Invariant culture keeps numbers read as text free of the thread's culture, which
                // the comma culture test changes.
                return Convert.ToString(command.ExecuteScalar(), System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
