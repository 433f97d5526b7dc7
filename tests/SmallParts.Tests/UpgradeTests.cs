/*
 * Calls MiriTo.Common.Upgrade in the test process against firmware and packages the Device sets
 * up. The checks read the version files, the user's AppData.xml and what is written under
 * /USBDisk/MiriTo2 to tell whether an upgrade or restore was applied or refused.
 */
using System.IO;
using System.Threading;
using MiriTo.Common;
using Xunit;

namespace SmallParts.Tests
{
    public class UpgradeTests
    {
        [Fact]
        public void SilentUpgradeInstallsTheNewestPackageAndKeepsTheUserData()
        {
            using (Device device = new Device())
            {
                device.InstallFirmware();
                device.MakePackage("2.6.0.0");
                device.MakePackage("2.10.0.0");

                Assert.True(MiriTo.Common.Upgrade.SilentUpgrade(null));

                Assert.Equal("2.10.0.0", File.ReadAllText("/eMMC3/MiriTo/version.txt"));
                Assert.Equal("2.10.0.0", File.ReadAllText("/eMMC3/Startup/version.txt"));
                Assert.Equal("user data", File.ReadAllText("/eMMC3/MiriTo/AppData/Config/AppData.xml"));
                Assert.Single(Directory.GetFiles("/USBDisk/MiriTo2/Service Data", "801234_2.7.0.0_*.zip"));
                Assert.Single(Directory.GetFiles("/USBDisk/MiriTo2/Upgrade Logs", "silent_*.log"));
            }
        }

        [Fact]
        public void RestoreBringsBackTheBackupMadeByCreateBackup()
        {
            using (Device device = new Device())
            {
                device.InstallFirmware();
                string backup = MiriTo.Common.Upgrade.CreateBackup(FlashFx.BackupFolder);
                // The restore first backs up what it replaces, under a name to the second.
                Thread.Sleep(1000);
                // Change the user data and drop version.txt so the restore's effect can be seen.
                Device.Write("/eMMC3/MiriTo/AppData/Config/AppData.xml", "changed");
                File.Delete("/eMMC3/MiriTo/version.txt");

                Assert.True(MiriTo.Common.Upgrade.RestoreBackup(Path.Combine(FlashFx.BackupFolder, backup + ".zip"), true, false, null));

                Assert.Equal("2.7.0.0", File.ReadAllText("/eMMC3/MiriTo/version.txt"));
                Assert.Equal("user data", File.ReadAllText("/eMMC3/MiriTo/AppData/Config/AppData.xml"));
            }
        }

        [Fact]
        public void RestoreRefusesAPackageChangedAfterItsMd5WasMade()
        {
            using (Device device = new Device())
            {
                device.InstallFirmware();
                string zip = device.MakePackage("2.8.0.0");
                // One appended byte makes the file differ from its MD5.
                File.AppendAllText(zip, " ");

                Assert.False(MiriTo.Common.Upgrade.RestoreBackup(zip, false, false, null));

                // The refused package leaves the installed version as it was.
                Assert.Equal("2.7.0.0", File.ReadAllText("/eMMC3/MiriTo/version.txt"));
                // No Service Data folder means nothing was backed up before the refusal.
                Assert.False(Directory.Exists("/USBDisk/MiriTo2/Service Data"));
            }
        }
    }
}
