extern alias MiriToExe;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MiriTo.Common;
using MiriTo.ThirdParty;
using Upgrade;
using Xunit;
using AppConf = MiriToExe::MiriTo.Common.BusinessObjects.AppConf;
using Database = MiriToExe::MiriTo.DAL.BusinessObjects.Database;
using SystemPresenter = MiriToExe::MiriTo.Shell.Presenters.SystemPresenter;

namespace SmallParts.Tests
{
    public class SystemUpgradeTests
    {
        /// <summary>
        /// System, upgrade: the shell's button runs Startup usb-upgrade, which starts the upgrader
        /// from \Temp with its menu; its "upgrade to latest" (here in this process) installs the
        /// newer package of the stick.
        /// </summary>
        [Fact]
        public void UpgradeFromTheSystemScreenInstallsTheNewerPackage()
        {
            using (Device device = new Device())
            {
                device.InstallFirmware();
                device.InstallAll(@"/eMMC3/MiriTo");
                device.InstallAll(@"/eMMC3/Startup");
                // The package is stamped for unit 801234, the serial set in the configuration
                // below.
                device.MakePackage("2.10.0.0");
                // The shell runs firmware 2.7.0.0 of unit 801234 (its start puts them in the configuration).
                FlashFx.CheckFolders();
                Database.Instance.Open(false);
                AppConf.Load(Database.Instance);
                AppConf.AppVersion = "2.7.0.0";
                AppConf.AppSerial = "801234";

                new SystemPresenter().OnUpgrade();
                Database.Instance.Close();

                ProcessCE upgrader = null;
                // Tries 100 times at 100 ms, about ten seconds; if no process path ends in
                // \Temp\Upgrade.exe, upgrader stays null and the assert fails.
                for (int i = 0; i < 100 && upgrader == null; i++)
                {
                    Thread.Sleep(100);
                    upgrader = ProcessCE.GetProcesses().FirstOrDefault(p => p.FullPath.EndsWith(@"\Temp\Upgrade.exe"));
                }
                Assert.NotNull(upgrader);
                // Killed because the upgrade itself is run by the form below, in this process.
                upgrader.Kill();
                Assert.Contains("65535 32769 0 0", File.ReadAllText(Path.Combine(device.StateFolder, "messages")));

                using (UpgradeForm form = new UpgradeForm(false))
                {
                    form.Show();
                    form.BtnUpgrade();
                    Control home = form.Controls.Cast<Control>().First(c => c.Text == "Home");
                    // Waits up to 600 × 100 ms, one minute, and pumps messages so the form's work
                    // runs; a visible Home control ends the wait.
                    for (int i = 0; i < 600 && !home.Visible; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(100);
                    }
                }
                Assert.Equal("2.10.0.0", File.ReadAllText("/eMMC3/MiriTo/version.txt"));
            }
        }
    }
}
