/*
 * Drives the System and Advanced screens through Screens.Run on a configuration that is reset and
 * opened for each test. After Restart or a fresh Device.Open, it asserts what AppConf read back.
 * Each test gets an empty de-DE folder beside the program, so the language list holds a second
 * entry, and Dispose deletes that folder. SelfTestTests also uses Advanced, which opens the System
 * flow and calls OnAdvanced on it before touching a page button.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Host;
using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;
using MiriTo.UI;
using Xunit;
using static MiriTo.Tests.Screens;

namespace MiriTo.Tests
{
    /// <summary>
    /// The System button's jobs and those of Advanced, entered behind its service password, on a
    /// new configuration; what they store is read back after the configuration is opened anew.
    /// </summary>
    [Collection("Device")]
    public class SystemTests : IDisposable
    {
        // A language folder beside the program, there before the language list is first made.
        private readonly string german = Path.Combine(FlashFx.AppExecFolder, "de-DE");

        public SystemTests()
        {
            Device.Reset();
            Device.Open(false);
            Directory.CreateDirectory(german);
        }

        public void Dispose()
        {
            Directory.Delete(german);
        }

        [Fact]
        public void LanguageIsSwitched()
        {
            Run(() =>
            {
                WorkflowService.OnSystem();
                Touch(Res.BtnSetLanguage);
                // With the de-DE folder present, the second language in the list is the one
                // expected as the stored locale.
                Select(AppLanguage.Languages[1]);
                Touch(Res.BtnBack);
            });
            Restart();

            Assert.Equal("de-DE", AppConf.Locale);
            // Puts the first language back so later tests run in it.
            AppLanguage.SetLanguage(0);
        }

        [Fact]
        public void AboutShowsTheVersionsAndSerials()
        {
            // As the program's start copies them into the configuration.
            Instrument.WriteSample(string.Empty);
            AppConf.AppVersion = AssemblyInfoHelper.Version;
            AppConf.AppSerial = "809999";
            AppConf.PgaSerial = Hardware.Instance.PgaSerial;
            AppConf.PgaVersion = Hardware.Instance.PgaVersion;
            string[][] rows = null;
            Run(() =>
            {
                WorkflowService.OnSystem();
                Touch(Res.BtnAbout);
                // Each row's text and first sub-item are copied out inside the UI run and asserted
                // after Run returns; the PGA rows expect the simulated hardware's values.
                rows = Find<ObtenexListView>(Page, x => true).Items.Cast<ListViewItem>().Select(x => new[] { x.Text, x.SubItems[1].Text }).ToArray();
            });

            Assert.Equal(new[] { Res.AppVersion, AssemblyInfoHelper.Version }, rows[0]);
            Assert.Equal(new[] { Res.AppSerial, "809999" }, rows[1]);
            Assert.Equal(new[] { Res.PgaVersion, "2.14" }, rows[2]);
            Assert.Equal(new[] { Res.PgaSerial, "4711" }, rows[3]);
        }

        [Fact]
        public void AppConfigurationIsChangedResetAndCopiedFromTheStick()
        {
            bool stick = Directory.Exists(FlashFx.HardDisk);
            // This serial goes into the database copied to the upgrade folder as MiriTo.kpd; the
            // database is closed for the copy and opened again after it.
            AppConf.AppSerial = "800321";
            Database.Instance.Close();
            Directory.CreateDirectory(FlashFx.DatabaseUpgradeFolder);
            File.Copy(FlashFx.DatabasePath, Path.Combine(FlashFx.DatabaseUpgradeFolder, "MiriTo.kpd"), true);
            Device.Open(false);
            Run(() =>
            {
                Advanced(R.BtnAppConf);
                // One touch each moves Meas. mode to Mock and Log level to Debug, as the
                // assertions after Restart expect.
                Touch("Meas. mode");
                Touch("Log level");
                // Both serials end with the dialog's OK and a second OK; only 800123 is expected
                // as the stored serial.
                Modal(Tap("Change serial number"), Fields("5000"), Tap(Res.BtnOK), Tap("OK"));
                Modal(Tap("Change serial number"), Fields("800123"), Tap(Res.BtnOK), Tap("OK"));
            });
            Restart();

            Assert.Equal(MeasMode.Mock, AppConf.MeasMode);
            Assert.Equal(AppLogLevel.Debug, AppConf.LogLevel);
            Assert.Equal("800123", AppConf.AppSerial);
            Run(() =>
            {
                Advanced(R.BtnAppConf);
                // Reset brings MeasMode back to default at once. Copying the config from the stick
                // then brings in the file made at the start, so after Device.Open the serial is
                // 800321 again.
                Modal(Tap("Reset to default"), Tap(Res.BtnYes));
                Assert.Equal(MeasMode.Default, AppConf.MeasMode);
                Assert.Equal("Copy .kpd file from USB", Find<ObtenexButton>(Page, x => x.Text == "Copy Config").SmallText);
                Modal(Tap("Copy Config"), Tap(Res.BtnOK));
            });
            Device.Open(false);

            Assert.Equal("800321", AppConf.AppSerial);
            // Removes only the upgrade folder when the hard-disk folder was there before, else the
            // whole hard-disk folder.
            Directory.Delete(stick ? FlashFx.DatabaseUpgradeFolder : FlashFx.HardDisk, true);
        }

        [Fact]
        public void TemperatureControlTakesValuesInItsRange()
        {
            Run(() =>
            {
                Advanced(R.TempControlTitle);
                // 150 is refused with a message that the extra OK closes; 35 is taken.
                Modal(Tap("tbOilTooHot"), Fields("150"), Tap(Res.BtnOK), Tap("OK"));
                Modal(Tap("tbOilTooHot"), Fields("35"), Tap(Res.BtnOK));
            });
            Restart();

            Assert.Equal(35, AppConf.TempCtrlOilTooHot);
        }

        [Fact]
        public void AmbientLimitsAreAddedMadeDefaultRemovedAndEditedForAnOilType()
        {
            Run(() =>
            {
                Advanced(R.BtnAmbientLimits);
                Select(Res.OilType_NaturalEster);
                Touch("Change limits");
                Modal(Tap(Res.BtnAddNew), Fields("amb c"), Tap(Res.BtnOK));
                Modal(Tap(Res.BtnAddNew), Fields("amb d"), Tap(Res.BtnOK));
                // Touched right after amb d is added, and amb d is the default expected. amb c is
                // then removed and the default's H2 upper limit is edited to 8.
                Touch("Set as default");
                Select("amb c");
                Touch(Res.BtnRemove);
                Touch(Res.BtnEdit);
                Modal(Tap(Res.BtnChange), Fields("8"), Tap(Res.BtnOK));
                Touch(Res.BtnBack);
                Touch(Res.BtnBack);
            });
            Restart();

            var limits = AppConf.ErrorLimits;
            Assert.Equal(new[] { "Standard", "India", "Japan", "amb d" }, limits.Select(x => x.Name).ToArray());
            Assert.Equal("amb d", limits.Default.Name);
            Assert.Equal(8f, limits.Default.H2_UPPERLIMIT_T0);
            // Natural ester, selected before Change limits, is expected to point at the new
            // default's id.
            Assert.Equal(limits.Default.Id, AppConf.CustomerNorms.Single(x => x.OilType == OilType.NaturalEster).LimitsId);
        }

        [Fact]
        public void HostRestartsInTheModeAndAddressSet()
        {
            Run(() =>
            {
                Advanced(Res.BtnHost);
                Touch(Res.BtnHostTcpManual);
                // 300 is refused with a message, hence two OKs; the address and subnet are then
                // set straight on the view's properties.
                Modal(Tap("loc1"), Fields("300"), Tap(Res.BtnOK), Tap(Res.BtnOK));
                var page = (ViewHost)Page;
                page.LocalIPValue = "10.1.1.20";
                page.SubnetValue = "255.255.255.0";
                Touch(Res.BtnBack);
            });
            Assert.True(PCSyncHost.IsReady);
            // Back leaves the host ready, and it is stopped before Restart reopens the
            // configuration.
            PCSyncHost.Stop();
            Restart();

            Assert.Equal(PCSyncMode.TcpManual, AppConf.PCSyncMode);
            Assert.Equal("10.1.1.20", AppConf.PCSyncLocalIP);
            Assert.Equal("255.255.255.0", AppConf.PCSyncSubnet);
        }

        /// <summary>
        /// Opens a page of Advanced, the service password taken.
        /// </summary>
        internal static void Advanced(string button)
        {
            // The cast expects OnSystem to leave a MainSystemFlow as the current workflow.
            WorkflowService.OnSystem();
            ((MainSystemFlow)WorkflowService.workflow).OnAdvanced();
            Touch(button);
        }
    }
}
