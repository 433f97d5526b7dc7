using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using MiriTo.Infrastructure.Services;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;
using MiriTo.UI;
using Xunit;
using static MiriTo.Tests.Screens;

namespace MiriTo.Tests
{
    /// <summary>
    /// A new measurement from the main menu's flow and the result hub of a saved result: its
    /// diagnosis screens and its printed page.
    /// </summary>
    [Collection("Device")]
    public class MeasurementTests
    {
        public MeasurementTests()
        {
            Instrument.WriteSample(string.Empty);
            Device.Reset();
            Device.Open(false);
            TempControl.Stop();
        }

        [Fact]
        public void MockModeOilRunGoesThroughTheSampleWizardToASavedProbe()
        {
            AppConf.MeasMode = MeasMode.NoPga;
            bool stick = Directory.Exists(FlashFx.HardDisk);
            Directory.CreateDirectory(FlashFx.MeasModeFolder);
            File.Copy("MeasurementMode.xml", FlashFx.MockDataPath, true);
            AppData data = AppData.Instance;
            int id = 0;
            float hydrogen = 0;
            try
            {
                Run(() =>
                {
                    WorkflowService.OnMeasurement();
                    Touch(Res.BtnNext);
                    foreach (string add in new[] { Res.TextAddNewLocation, Res.TextAddNewEquipment, Res.TextAddNewSampPoint,
                        Res.TextAddNewMfrName, Res.TextAddNewMfrModel, Res.TextAddNewSerial })
                    {
                        Modal(Tap(add), Fields("new " + add), Tap(Res.BtnOK));
                        Touch(Res.BtnNext);
                    }
                    // Sample details (oil), oil type, gas limits; then the sample wizard: bottle,
                    // purge time, the error screens of both stages, injection, result, clean-up.
                    Touch(Res.BtnNext);
                    Touch(Res.BtnNext);
                    Touch(Res.BtnNext);
                    // Cancelled at the purge time, the run goes back to the bottle and starts again.
                    while (!(Page is ViewTypeValue))
                        Touch(Res.BtnNext);
                    Modal(() => Touch(Res.BtnHome), Tap(Res.BtnYes));
                    Assert.False(Page is ViewTypeValue);
                    while (!(Page is ViewResultAdvanced))
                    {
                        Control page = Page;
                        Touch(Res.BtnNext);
                        Until(() => Page != page && (Page is ViewResultAdvanced || Next != null));
                    }
                    id = data.id;
                    hydrogen = data.resultData.conc.hydrogen;
                    Touch(Res.BtnHome);
                });

                Assert.NotEqual(0, id);
                Database.Instance.SelectAppData(id);
                Assert.Equal(MeasType.Oil, data.measType);
                Assert.Equal("new " + Res.TextAddNewSerial, data.asset.Serial);
                Assert.Contains(ErrorCode.CO2_UPPER_T0, data.errorData.code_list);
                Assert.Equal(hydrogen, data.resultData.conc.hydrogen);
                Assert.True(data.UseMockData());
                Calc.Oil();
                Assert.Equal(hydrogen, data.resultData.conc.hydrogen);
                Assert.True(hydrogen > 0);
            }
            finally
            {
                TempControl.Stop();
                File.Delete(FlashFx.MockDataPath);
                if (!stick)
                    Directory.Delete(FlashFx.HardDisk, true);
            }
        }

        [Fact]
        public void MainMenuStatusIconsFollowTheTemperatureControl()
        {
            Instrument.WriteSample("cell 36\n");
            try
            {
                Run(() =>
                {
                    // Leaving a flow shows the main menu and starts the temperature control.
                    WorkflowService.OnSetup();
                    Touch(Res.BtnHome);
                    var menu = (ViewMain)Page;
                    Until(() => menu.ShowFanIcon && !menu.ShowIrIcon);
                    Instrument.WriteSample("cell 30\n");
                    Until(() => menu.ShowIrIcon && !menu.ShowFanIcon);
                });
            }
            finally
            {
                TempControl.Stop();
            }
        }

        /// <summary>
        /// A saved transformer result, opened from View Results; the hub shows its record.
        /// </summary>
        private static int OpenSavedResult()
        {
            Samples.OilRun();
            Calc.Oil();
            Database.Instance.SaveAppData();
            int id = AppData.Instance.id;
            AppData.Instance.Cleanup();
            WorkflowService.OnResults();
            Touch(Res.BtnShowResults);
            Assert.IsType<ViewResultAdvanced>(Page);
            Assert.Equal(id, AppData.Instance.id);
            return id;
        }

        /// <summary>
        /// The control on a bitmap of its size, painted as a repaint of that rectangle paints it.
        /// </summary>
        private static Bitmap Paint(Control control, Rectangle clip)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SetClip(clip);
                typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(control, new object[] { new PaintEventArgs(g, clip) });
            }
            return bitmap;
        }

        /// <summary>
        /// The values of the page's info panel of that many rows.
        /// </summary>
        private static string[] Values(int rows)
        {
            return Find<ObtenexInfoPanel>(Page, x => x.Items.Count() == rows).Items.Select(x => x.Item2.Text).ToArray();
        }

        [Fact]
        public void SavedResultHubShowsTheDiagnosisOfTheStoredGases()
        {
            int id = 0;
            var pattern = DiagnosisETRAPattern.None;
            Run(() =>
            {
                id = OpenSavedResult();
                ConcData conc = AppData.Instance.resultData.conc;
                Touch(Res.BtnDiagnosisTools);
                Touch(Res.BtnDiagRogersRatios);
                Touch(Res.BtnNext);
                Assert.IsType<ViewRogersRatios>(Page);
                string[] ratios = Values(6);
                Assert.Equal((conc.methane / conc.hydrogen).ToString("F2"), ratios[1]);
                Assert.Equal((conc.carbon_dioxide / conc.carbon_monoxide).ToString("F2"), ratios[5]);
                Assert.Equal(new Roger().GetRogers3Diagnosis(new Roger().CalcRogers3Case()), Values(4)[1]);

                Touch(Res.BtnBack);
                Touch(Res.BtnDiagDuvalsTriangle);
                Touch(Res.BtnNext);
                var legend = Find<ObtenexLegenda>(Page, x => true);
                int selected = (int)typeof(ObtenexLegenda).GetField("selected", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(legend);
                Assert.Equal(new Duval().DiagnosisText, legend.Items.Values.ElementAt(selected));
                // A repaint of the lower right quarter alone draws what a whole one draws there.
                Panel chart = Find<Panel>(Page, x => x.Name == "pChart");
                Rectangle quarter = new Rectangle(chart.Width / 2, chart.Height / 2, chart.Width / 2, chart.Height / 2);
                Bitmap whole = Paint(chart, chart.ClientRectangle), part = Paint(chart, quarter);
                Assert.Equal(whole.GetPixel(quarter.X + 20, quarter.Bottom - 60), part.GetPixel(quarter.X + 20, quarter.Bottom - 60));

                // The key gas and the ETRA pattern chosen are stored with the result when the hub is left.
                Touch(Res.BtnBack);
                Touch(Res.BtnDiagKeyGas);
                Touch(Res.BtnNext);
                Touch("btnRight");
                Touch(Res.BtnSelect);
                Touch(Res.BtnBack);
                Touch(Res.BtnDiagETRAGasPattern);
                Touch(Res.BtnNext);
                Touch(Res.BtnSelect);
                Touch(Res.BtnBack);
                Touch(Res.BtnDiagETRADiagram);
                Touch(Res.BtnNext);
                Assert.IsType<ViewETRADiagram>(Page);
                pattern = AppData.Instance.resultData.etra_pattern;

                // Acetylene off the chart's scale against ethylene lies in no region, so no entry is the diagnosis.
                Touch(Res.BtnBack);
                conc.acetylene = 0.002f;
                conc.ethylene = 100f;
                Touch(Res.BtnDiagETRADiagram);
                Touch(Res.BtnNext);
                legend = Find<ObtenexLegenda>(Page, x => true);
                Assert.Equal(-1, (int)typeof(ObtenexLegenda).GetField("selected", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(legend));
                Touch(Res.BtnHome);
            });
            Database.Instance.SelectAppData(id);
            Assert.Equal(DiagnosisKeyGas.OverheatedOil, AppData.Instance.resultData.key_gas);
            Assert.NotEqual(DiagnosisETRAPattern.None, pattern);
            Assert.Equal(pattern, AppData.Instance.resultData.etra_pattern);
        }

        [Fact]
        public void PrintedResultReachesThePrinterAsItsPage()
        {
            string page = Path.Combine(Instrument.Folder, "printer", "page2.png");
            string folder = Environment.CurrentDirectory;
            bool temp = Directory.Exists(@"\Temp");
            Directory.CreateDirectory(@"\Temp");
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrinterDevice.exe") + "\"");
            info.UseShellExecute = false;
            info.WorkingDirectory = Instrument.Folder;
            Process device = Process.Start(info);
            try
            {
                // The printer's port COM3: is opened in the working folder, where the stand-in made it.
                Environment.CurrentDirectory = Instrument.Folder;
                Assert.True(Instrument.WaitFor(() => File.Exists("COM3:"), 10));
                Run(() =>
                {
                    OpenSavedResult();
                    Touch(Res.BtnPrint);
                    Touch(Res.BtnHome);
                });
                // Page 1 is the blank line flushed before the logo; page 2 the report of the
                // transformer: 18 lines of unit, asset, oil type and date, 10 of the gases and
                // TDCG, relative saturation, 2 of comment, SHL, 2 of Duval's diagnosis, 2 of the
                // condition (Warning), 3 of the gases at caution and 2 of those at warning; the
                // 11 values stand right.
                Assert.True(Instrument.WaitFor(() => File.Exists(page), 10));
                using (Bitmap picture = new Bitmap(page))
                {
                    Assert.Equal(41, Lines(picture, 0));
                    Assert.Equal(11, Lines(picture, 340));
                }
            }
            finally
            {
                Environment.CurrentDirectory = folder;
                device.Kill();
                device.WaitForExit();
                if (!temp)
                    Directory.Delete(@"\Temp", true);
            }
        }

        /// <summary>
        /// The printed lines that have ink right of that column.
        /// </summary>
        private static int Lines(Bitmap picture, int left)
        {
            int lines = 0;
            bool line = false, right = false;
            for (int y = 0; y <= picture.Height; y++)
            {
                int ink = -1;
                for (int x = picture.Width - 1; x >= 0 && ink < 0 && y < picture.Height; x--)
                    ink = picture.GetPixel(x, y).R < 128 ? x : -1;
                if (line && ink < 0 && right)
                    lines++;
                right = (line && right) || ink >= left;
                line = ink >= 0;
            }
            return lines;
        }

        private static Control Next
        {
            get { return Find<Control>(Page, x => x.Visible && x.Enabled && x.Text == Res.BtnNext); }
        }

        private static void Until(Func<bool> done)
        {
            for (var end = DateTime.Now.AddSeconds(30); !done() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            Assert.True(done(), "the screen did not come: " + Page.GetType().Name);
        }
    }
}
