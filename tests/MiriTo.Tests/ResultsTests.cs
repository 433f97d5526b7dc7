/*
 * Saves oil results as a measurement would, then drives the result list, the self-test history or
 * the PC Sync screen inside Run and checks what the database or the exported files hold
 * afterwards. Each test starts from a fresh data folder and an open database. Save gives every
 * result its own equipment name and a date one day after the one before, so list order and filters
 * can be predicted. The last test calls the program's entry point on a closed database instead of
 * using the screens.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Workflows;
using MiriTo.UI;
using Xunit;
using static MiriTo.Tests.Screens;

namespace MiriTo.Tests
{
    /// <summary>
    /// Saved results, the self-test history, the PC Sync screen's export and the database
    /// downgrade, on results saved the way a measurement saves them.
    /// </summary>
    [Collection("Device")]
    public class ResultsTests
    {
        public ResultsTests()
        {
            Device.Reset();
            Device.Open(false);
        }

        /// <summary>
        /// Oil results T0, T1 … a day apart, each of its own equipment; from the sixth on in the South yard.
        /// </summary>
        private static int[] Save(int count)
        {
            // Equipment T0 to T(count-1) on 1 to count November; a count above 30 would ask for 31
            // November, and the DateTime constructor throws.
            int[] ids = new int[count];
            for (int i = 0; i < count; i++)
            {
                AppData data = Samples.OilRun();
                data.asset.Equipment = "T" + i;
                // Results 0 to 4 go to North yard and 5 onward to South yard, so Save(14) puts T5
                // to T13 in South yard.
                data.asset.Location = i < 5 ? "North yard" : "South yard";
                Calc.Oil();
                data.dateTime = new DateTime(2026, 11, 1 + i, 10, 0, 0, DateTimeKind.Utc);
                Database.Instance.SaveAppData();
                ids[i] = data.id;
            }
            return ids;
        }

        private static ObtenexListView List(int rows = -1)
        {
            // The visible list view; when rows is given, only one with exactly that many items
            // matches, and -1 accepts any count.
            return Find<ObtenexListView>(Page, x => x.Visible && (rows < 0 || x.Items.Count == rows));
        }

        private static string[] Rows()
        {
            return List().Items.Cast<ListViewItem>().Select(x => x.Text).ToArray();
        }

        [Fact]
        public void ResultsArePagedByTwelveAndFiltered()
        {
            Save(14);
            Run(() =>
            {
                WorkflowService.OnResults();
                // Fourteen results paged by twelve, newest first: T13 to T2 on page one, T1 and T0
                // on page two.
                Assert.Equal(12, Rows().Length);
                Touch(Res.BtnPageNext);
                Assert.Equal(new[] { "T1", "T0" }, Rows());

                Touch(Res.BtnFilterResults);
                Touch(Res.BtnFilterAsset);
                Touch("btnSet4");
                Select("South yard");
                Touch(Res.BtnBack);
                Touch(Res.BtnBack);
                Touch(Res.BtnFilterApply);
                // Range(5, 9) reversed gives T13 down to T5, the nine South yard results, all on
                // one page.
                Assert.Equal(Enumerable.Range(5, 9).Reverse().Select(i => "T" + i), Rows());

                Touch(Res.BtnFilterResults);
                Touch(Res.BtnFilterProbe);
                Touch("btnSet1");
                Assert.Equal(new[] { MeasType.Oil.GetTypeName(), MeasType.Gas.GetTypeName() }, Rows());
                Select(MeasType.Gas.GetTypeName());
                Touch(Res.BtnBack);
                Touch(Res.BtnBack);
                Touch(Res.BtnFilterApply);
                Assert.Empty(Rows());

                // A reset filter shows all again.
                Touch(Res.BtnFilterResults);
                Touch(Res.BtnFilterReset);
                Assert.Equal(12, Rows().Length);
                Touch(Res.BtnHome);
            });
        }

        [Fact]
        public void DeletingAResultRemovesItsAssetWithItsLastProbe()
        {
            Save(2);
            // Saving the instance, which still holds T1, again a day later adds a third result for
            // T1's equipment, newest on the list; this is why ProbePages counts three.
            AppData.Instance.dateTime = AppData.Instance.dateTime.AddDays(1);
            Database.Instance.SaveAppData();
            int[] assets = null;
            Run(() =>
            {
                WorkflowService.OnResults();
                // Index 0 is that newest T1 result and index 2 is T0.
                assets = ProbePages.Instance.Count == 3 ? new[] { ProbePages.Instance.GetItemAt(0).id_asset, ProbePages.Instance.GetItemAt(2).id_asset } : null;
                // With no row chosen, the top row (the newest T1) is deleted; T1's asset keeps its
                // other result.
                Modal(() => Touch(Res.BtnDelete), Tap(Res.BtnYes));
                Assert.Equal(new[] { "T1", "T0" }, Rows());
                List().SelectedIndex = 1;
                Modal(() => Touch(Res.BtnDelete), Tap(Res.BtnYes));
                Assert.Equal(new[] { "T1" }, Rows());
                Touch(Res.BtnHome);
            });

            Assert.NotNull(Database.Instance.Assets.Find(assets[0]));
            // T0's asset was deleted with its only result, while T1's asset stays with its
            // remaining one.
            Assert.Null(Database.Instance.Assets.Find(assets[1]));
        }

        [Fact]
        public void KeyGasChosenOnASavedResultIsWrittenBack()
        {
            int id = Save(1)[0];
            DiagnosisKeyGas chosen = DiagnosisKeyGas.None;
            Run(() =>
            {
                WorkflowService.OnResults();
                Touch(Res.BtnShowResults);
                Touch(Res.BtnDiagnosisTools);
                Touch(Res.BtnDiagKeyGas);
                Touch(Res.BtnNext);
                Touch("btnRight");
                Touch("btnSelect");
                chosen = AppData.Instance.resultData.key_gas;
                Touch(Res.BtnHome);
            });
            // The key gas is checked after Restart and after a fresh SelectAppData by id, so the
            // value compared comes from the saved record and not from what the screen left in
            // AppData.
            Restart();

            Database.Instance.SelectAppData(id);
            Assert.NotEqual(DiagnosisKeyGas.None, chosen);
            Assert.Equal(chosen, AppData.Instance.resultData.key_gas);
        }

        [Fact]
        public void SelfTestHistoryDeletesALeakTest()
        {
            AppConf.DebugSelfTestDetails = true;
            foreach (MeasType type in new[] { MeasType.SystemCheck, MeasType.LeakTest })
            {
                AppData data = Samples.OilRun();
                data.measType = type;
                data.calcMethod = CalcMethod.RevD;
                Database.Instance.SaveAppData();
            }
            Run(() =>
            {
                WorkflowService.OnSelfTest();
                Touch("btnViewHistory");
                // Picks the list of exactly two rows; the SystemCheck that remains shows that row
                // 0 held the leak test.
                List(2).SelectedIndex = 0;
                Modal(() => Touch(Res.BtnDelete), Tap(Res.BtnYes));
                Touch(Res.BtnHome);
            });

            Assert.Equal(MeasType.SystemCheck, Assert.Single(Database.Instance.Store.SelectSelfTest()).measType);
        }

        [Fact]
        public void PCSyncExportsTheResultsInTheConfiguredCsvFormat()
        {
            // Semicolons between fields and a decimal comma, which the ';50,00;100,00;' check
            // depends on.
            AppConf.CsvListSeparator = ";";
            AppConf.CsvDecimalSymbol = ",";
            Save(2);
            try
            {
                Run(() =>
                {
                    // PC Sync is opened through Modal and left with Back; the zip it wrote is read
                    // after Run.
                    Modal(WorkflowService.OnPCSync);
                    Touch(Res.BtnBack);
                });

                string[] lines;
                using (ZipFile zip = ZipFile.Read(Path.GetFullPath(FlashFx.PgaCsvZipPath)))
                using (StreamReader csv = new StreamReader(zip["pga.csv"].OpenReader()))
                    lines = csv.ReadToEnd().Trim().Split('\n').Select(x => x.TrimEnd('\r')).ToArray();
                // A header plus one line per saved result; T1 comes first, and its date, 2
                // November at 10:00 UTC, is written in ISO form.
                Assert.Equal(3, lines.Length);
                Assert.StartsWith("equipnum;sampledate;serialnum;", lines[0]);
                Assert.StartsWith("T1;2026-11-02T10:00:00Z;SN-7;Transformer;Bottom valve;North yard;", lines[1]);
                Assert.Contains(";50,00;100,00;", lines[1]);
                Assert.Equal(lines[0].Split(';').Length, lines[2].Split(';').Length);
            }
            finally
            {
                // With the unit's stamp files (Potm) the zips were made with.
                foreach (string path in new[] { FlashFx.PgaCsvZipPath, FlashFx.PgaTxtZipPath, FlashFx.BackupZipPath, @"\Temp\pga.csv", @"\Temp\pga.txt" }
                    .Concat(Directory.GetFiles(FlashFx.TempFolder, "80????_????-??-??T??-??-??Z")))
                    File.Delete(path);
            }
        }

        [Fact]
        public void DowngradeArgumentTurnsTheDatabaseIntoVersion3()
        {
            Save(1);
            // Closed first, so the shared Database instance holds no open store while the entry
            // point changes the file.
            Database.Instance.Close();

            typeof(WorkflowService).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "db-downgrade-4-3" } });

            using (SQLiteConnection db = new SQLiteConnection("Data Source=" + FlashFx.DatabasePath + ";Password=<database-password>"))
            using (SQLiteCommand command = db.CreateCommand())
            {
                db.Open();
                command.CommandText = "SELECT [Value] FROM [Config] WHERE [Name] = 'DatabaseVersion'";
                // ExecuteScalar returns object: the version comes back as the text 3, and COUNT(*)
                // as a 64-bit integer, which is why it is compared with 1L; a boxed int 1 would
                // not equal it.
                Assert.Equal("3", command.ExecuteScalar());
                command.CommandText = "SELECT COUNT(*) FROM [Probe]";
                Assert.Equal(1L, command.ExecuteScalar());
            }
        }
    }
}
