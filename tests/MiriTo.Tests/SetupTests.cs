/*
 * Drives the setup hub's screens through Screens.Run on a configuration that is reset and opened
 * for each test, then asserts what AppConf read back after Restart. Dialog steps type with Fields,
 * which fills boxes in tab order and leaves any boxes beyond the given texts as they were. The OK
 * property finds the top dialog's OK button, so a step can assert that it stays disabled while the
 * typed values are invalid.
 */
using System;
using System.IO;
using System.Linq;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;
using MiriTo.UI;
using OpenNETCF.WindowsCE;
using Xunit;
using static MiriTo.Tests.Screens;

namespace MiriTo.Tests
{
    /// <summary>
    /// The Settings button's jobs from the setup hub, on a new configuration; what they store is
    /// read back after the configuration is opened anew, as at the next start.
    /// </summary>
    [Collection("Device")]
    public class SetupTests
    {
        public SetupTests()
        {
            Device.Reset();
            Device.Open(false);
        }

        [Fact]
        public void TimeKeepsTheDateAnEarlierDateWantsTheServicePasswordAndTheZoneIsSet()
        {
            // The device's clock ten days ahead of this machine's, on UTC.
            File.WriteAllText(Path.Combine(Instrument.Folder, "clock"), "offset 864000\nzone UTC\n");
            // Read after the clock file is written, so it is the device's date; the earlier date
            // typed is this date less one day.
            DateTime day = DateTimeHelper.LocalTime.Date;
            DateTime before = day.AddDays(-1);
            Run(() =>
            {
                WorkflowService.OnSetup();
                Touch(Res.BtnSetupLocal);
                // 24:30 leaves OK disabled; Fields("7") then replaces only the hour box, so the
                // time taken is 7:30.
                Modal(Tap(Res.BtnSetTime), Fields("24", "30"), () => Assert.False(OK.Enabled), Fields("7"), Tap(Res.BtnOK));
                // As the test's name has it, the earlier date asks for the service password: "1"
                // goes into the next box shown and two more OKs follow, and the assertions expect
                // the date unchanged.
                Modal(Tap(Res.BtnSetDate), Fields(before.Year.ToString(), before.Month.ToString(), before.Day.ToString()), Tap(Res.BtnOK),
                    Fields("1"), Tap(Res.BtnOK), Tap(Res.BtnOK));
                Touch(Res.BtnSetTimeZone);
                Select("(GMT+01:00) W. Europe Standard Time");
                Touch(Res.BtnBack);
            });

            DateTime utc = DateTimeHelper.SystemTime;
            Assert.Equal(day, utc.Date);
            Assert.Equal(7, utc.Hour);
            Assert.Contains("zone W. Europe Standard Time", File.ReadAllText(Path.Combine(Instrument.Folder, "clock")));
            // Removed so the clock setting does not reach other tests of the collection.
            File.Delete(Path.Combine(Instrument.Folder, "clock"));
        }

        [Fact]
        public void NumberFormatRefusesOneSymbolForBothAndKeepsTheNewOnes()
        {
            Run(() =>
            {
                WorkflowService.OnSetup();
                Touch(Res.BtnSetupLocal);
                Touch(Res.BtnSetupNumberFormat);
                var page = (ViewSetupNumberFormat)Page;
                // A decimal comma alone makes Back raise a refusal; after OK the same page is
                // still shown, and choosing a semicolon separator lets Back leave.
                Touch(page.RButtonDecimalComma);
                Modal(Tap(Res.BtnBack), Tap(Res.BtnOK));
                Assert.Same(page, Page);
                Touch(page.RButtonColumnSemi);
                Touch(Res.BtnBack);
            });
            Restart();

            Assert.Equal(",", AppConf.CsvDecimalSymbol);
            Assert.Equal(";", AppConf.CsvListSeparator);
        }

        [Fact]
        public void IconsAreSwitched()
        {
            // Read before the run so the assertion holds whichever state the new configuration
            // starts in.
            bool syringe = AppConf.TempCtrlShowIconSyringe;
            Run(() =>
            {
                WorkflowService.OnSetup();
                Touch(Res.BtnSetupIcons);
                Touch(Res.BtnShowSyringe);
            });
            Restart();

            Assert.Equal(!syringe, AppConf.TempCtrlShowIconSyringe);
        }

        [Fact]
        public void ScreenCalibrationCallsTheOperatingSystem()
        {
            string log = Path.Combine(Instrument.Folder, "calibration.log");
            // Deleted first so the assertion sees only this run's call; a missing file is no error
            // to File.Delete.
            File.Delete(log);
            Run(() =>
            {
                WorkflowService.OnSetup();
                Touch(Res.BtnScreenCalibr);
            });

            Assert.Contains("ShowCalibrationScreen", File.ReadAllText(log));
        }

        [Fact]
        public void BottleLidSensorsAreAddedRenamedRemovedAndChosen()
        {
            Run(() =>
            {
                WorkflowService.OnSetup();
                Touch(Res.BtnBottleLid);
                // An empty name leaves OK disabled; typing "lid a" fills only the name box and
                // keeps 28.5 and 0.8.
                Modal(Tap(Res.TextAddNewSensor), Fields("", "28.5", "0.8"), () => Assert.False(OK.Enabled), Fields("lid a"), Tap(Res.BtnOK));
                Modal(Tap(Res.TextAddNewSensor), Fields("lid b", "31", "0.9"), Tap(Res.BtnOK));
                Select("lid a");
                // Renaming lid a to the taken name lid b is refused with a message that the second
                // OK closes. The next rename gives lid c, with 29 in the second box, which the
                // assertions read as KWoil.
                Modal(Tap(Res.TextRenameSensor), Fields("lid b"), Tap(Res.BtnOK), Tap(Res.BtnOK));
                Modal(Tap(Res.TextRenameSensor), Fields("lid c", "29"), Tap(Res.BtnOK));
                // The configuration's own first sensor is removed, leaving lid c and lid b, and
                // selecting lid b makes it current.
                Select(AppConf.MoistSensors.First().Name);
                Touch(Res.BtnRemove);
                Select("lid b");
                Touch(Res.BtnBack);
            });
            Restart();

            Assert.Equal(new[] { "lid c", "lid b" }, AppConf.MoistSensors.Select(x => x.Name).ToArray());
            Assert.Equal(29f, AppConf.MoistSensors.First().KWoil);
            Assert.Equal("lid b", AppConf.MoistSensors.Current.Name);
        }

        [Fact]
        public void GasLimitsOfTheSelectedSetAreEdited()
        {
            Run(() =>
            {
                WorkflowService.OnSetup();
                Touch(Res.BtnGasLimits);
                Modal(Tap(Res.BtnAddNew), Fields("set a"), Tap(Res.BtnOK));
                Select(AppConf.ResultLimits.First().Name);
                Touch(Res.BtnEdit);
                // A caution of 150 above a warning of 100 keeps OK disabled; 60 and 120 are taken.
                Modal(Tap(Res.BtnChange), Fields("150", "100"), () => Assert.False(OK.Enabled), Fields("60", "120"), Tap(Res.BtnOK));
                Touch(Res.BtnBack);
                Touch(Res.BtnBack);
            });
            Restart();

            var first = AppConf.ResultLimits.First();
            // The set selected on the hub is expected to be current, and the new set a to keep the
            // default caution.
            Assert.Equal(first.Id, AppConf.ResultLimits.Current.Id);
            Assert.Equal(60f, first.Caution.Snap.hydrogen);
            Assert.Equal(120f, first.Warning.Snap.hydrogen);
            Assert.Equal(GasLimits.DefaultCaution.hydrogen, AppConf.ResultLimits.Single(x => x.Name == "set a").Caution.Snap.hydrogen);
        }

        [Fact]
        public void OilTypesGetTheCustomersNormalisation()
        {
            Run(() =>
            {
                WorkflowService.OnSetup();
                Touch(Res.TitleOilType);
                Select(Res.OilType_NaturalEster);
                // The two boxes hold hydrogen's gain and offset for natural ester; the oil x added
                // next is expected to become current.
                Modal(Tap(Res.BtnEdit), Fields("1.5", "-2"), Tap(Res.BtnOK));
                Modal(Tap(Res.BtnAddNew), Fields("oil x"), Tap(Res.BtnOK));
                Touch(Res.BtnBack);
            });
            Restart();

            var ester = AppConf.CustomerNorms.Single(x => x.OilType == OilType.NaturalEster);
            Assert.Equal(1.5f, ester.Gain.Hydrogen);
            Assert.Equal(-2f, ester.Offset.Hydrogen);
            Assert.Equal("oil x", AppConf.CustomerNorms.Current.Name);
        }

        private static ObtenexButton OK
        {
            get { return Find<ObtenexButton>(Top, x => x.Text == Res.BtnOK); }
        }
    }
}
