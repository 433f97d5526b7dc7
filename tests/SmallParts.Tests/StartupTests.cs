using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using MiriTo.ThirdParty;
using Xunit;

namespace SmallParts.Tests
{
    public class StartupTests
    {
        private const string Shell = @"\eMMC3\MiriTo\MiriTo.exe";
        private const string Upgrader = @"\Temp\Upgrade.exe";

        [Fact]
        public void NoArgumentStopsOnTheProgrammingRigElseStartsTheShell()
        {
            using (Device device = new Device())
            {
                InstallShell(device);
                string output;

                File.WriteAllText(Path.Combine(device.StateFolder, "gpio.inputs"), "PORT_3 PIN_09 0\n");
                Assert.Equal(0, StubState.RunExe("Startup.exe", "", out output));
                Assert.Contains("Programming Rig detected - Stopping", output);
                Assert.Empty(Running(Shell));

                File.WriteAllText(Path.Combine(device.StateFolder, "gpio.inputs"), "PORT_3 PIN_09 1\n");
                Assert.Equal(0, StubState.Start("Startup.exe", ""));
                Assert.Equal(1, WaitFor(Shell, 1));
                Kill(Shell);
            }
        }

        [Fact]
        public void RestartWaitsAboutOneSecondForTheRunningShellThenStartsIt()
        {
            using (Device device = new Device())
            {
                InstallShell(device);
                try
                {
                    Assert.Equal(0, StubState.Start("Startup.exe", ""));
                    Assert.Equal(1, WaitFor(Shell, 1));

                    Stopwatch watch = Stopwatch.StartNew();
                    Assert.Equal(0, StubState.Start("Startup.exe", "restart"));
                    Assert.InRange(watch.ElapsedMilliseconds, 1000, 3000);
                    Assert.Equal(2, WaitFor(Shell, 2));
                }
                finally
                {
                    Kill(Shell);
                }
            }
        }

        [Fact]
        public void UsbUpgradeSilentClosesTheShellAndStartsTheUpgraderFromTemp()
        {
            using (Device device = new Device())
            {
                device.Install("/eMMC3/MiriTo/Upgrade.exe", "Upgrade.exe", "DotNetZip.dll");
                try
                {
                    Assert.Equal(0, StubState.Start("Startup.exe", "usb-upgrade-silent"));

                    // WM_CLOSE_SHELL (WM_APP + 1) to every window.
                    Assert.Contains("65535 32769 0 0", File.ReadAllText(Path.Combine(device.StateFolder, "messages")));
                    Assert.True(File.Exists("/Temp/DotNetZip.dll"));
                    Assert.Equal(1, WaitFor(Upgrader, 1));
                }
                finally
                {
                    Kill(Upgrader);
                }
            }
        }

        /// <summary>
        /// USBReconn.exe, which runs for about 4 s, stands at the shell's place until MiriTo.exe builds.
        /// </summary>
        private static void InstallShell(Device device)
        {
            device.Install("/eMMC3/MiriTo/MiriTo.exe", "USBReconn.exe", "ManagedWrappers.dll", "ManagedWrappers.dll.config", "libgpiosdk.so");
        }

        private static ProcessCE[] Running(string program)
        {
            return ProcessCE.GetProcesses().Where(p => p.FullPath.EndsWith(program)).ToArray();
        }

        /// <summary>
        /// A program started a moment ago may not yet run its own executable.
        /// </summary>
        private static int WaitFor(string program, int count)
        {
            for (int i = 0; i < 20 && Running(program).Length < count; i++)
            {
                Thread.Sleep(100);
            }
            return Running(program).Length;
        }

        private static void Kill(string program)
        {
            foreach (ProcessCE process in Running(program))
            {
                process.Kill();
            }
        }
    }
}
