/*
 * Runs Startup.exe under Mono through StubState and checks which programs it leaves running. Each
 * test sets up a Device, steers Startup through files in its state folder (gpio.inputs, clock,
 * messages), then polls the process list for the shell or upgrader path with WaitFor or Until.
 * Tests that start a shell kill it in a finally block, so a failed assert does not leave a shell
 * behind to upset the next test's process counts.
 */
using System;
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
                device.InstallAll(@"/eMMC3/MiriTo");
                string output;

                // With this input line set to 0, Startup must report the rig and exit without
                // starting the shell.
                File.WriteAllText(Path.Combine(device.StateFolder, "gpio.inputs"), "PORT_3 PIN_09 0\n");
                // RunExe reads output to the end, which works only because nothing is started
                // here; a started shell would keep the output open.
                Assert.Equal(0, StubState.RunExe("Startup.exe", "", out output));
                Assert.Contains("Programming Rig detected - Stopping", output);
                Assert.Empty(Running(Shell));

                File.WriteAllText(Path.Combine(device.StateFolder, "gpio.inputs"), "PORT_3 PIN_09 1\n");
                // Start is used from here on because the shell it launches keeps stdout open, so
                // RunExe would block.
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
                // USBReconn.exe, which runs for about 4 s, stands at the shell's place: a second
                // shell would start on the same device while the first runs.
                device.Install(Shell, "USBReconn.exe", "ManagedWrappers.dll", "ManagedWrappers.dll.config", "libgpiosdk.so");
                try
                {
                    Assert.Equal(0, StubState.Start("Startup.exe", ""));
                    Assert.Equal(1, WaitFor(Shell, 1));

                    Stopwatch watch = Stopwatch.StartNew();
                    Assert.Equal(0, StubState.Start("Startup.exe", "restart"));
                    // The lower bound checks that restart waited about a second; the upper bound,
                    // below the 4 s the first shell runs, checks that it did not wait for that
                    // shell to exit.
                    Assert.InRange(watch.ElapsedMilliseconds, 1000, 3000);
                    // Two matches: the first shell, still running, and the one restart started.
                    Assert.Equal(2, WaitFor(Shell, 2));
                }
                finally
                {
                    Kill(Shell);
                }
            }
        }

        [Fact]
        public void RestartStartsTheShellAgainAfterItSwitchedAResetClockToGmt()
        {
            using (Device device = new Device())
            {
                device.InstallAll(@"/eMMC3/MiriTo");
                device.InstallAll(@"/eMMC3/Startup");
                string clock = Path.Combine(device.StateFolder, "clock");
                File.WriteAllText(clock, "offset -800000000\nzone Pacific Standard Time\n");
                try
                {
                    Assert.Equal(0, StubState.Start("Startup.exe", ""));

                    // The first shell ends at once; only the one restarted on the new clock gets
                    // through its start and writes the unit's info.
                    Assert.True(Until(() => File.Exists(@"/eMMC3/MiriTo/AppData/Logs/get-info.log"), 30));
                    Assert.Contains("zone GMT Standard Time", File.ReadAllText(clock));
                    // Exactly one shell is left, the restarted one, so the first really ended.
                    Assert.Single(Running(Shell));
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
                device.InstallAll(@"/eMMC3/MiriTo");
                try
                {
                    Assert.Equal(0, StubState.Start("Startup.exe", ""));
                    // The shell's message window listens once its start has written the unit's info.
                    Assert.True(Until(() => File.Exists(@"/eMMC3/MiriTo/AppData/Logs/get-info.log"), 30));

                    Assert.Equal(0, StubState.Start("Startup.exe", "usb-upgrade-silent"));

                    // WM_CLOSE_SHELL (WM_APP + 1) to every window.
                    Assert.Contains("65535 32769 0 0", File.ReadAllText(Path.Combine(device.StateFolder, "messages")));
                    // The shell has up to 10 s to close on the broadcast message.
                    Assert.True(Until(() => Running(Shell).Length == 0, 10));
                    // Startup is expected to place DotNetZip.dll in /Temp along with the upgrader.
                    Assert.True(File.Exists("/Temp/DotNetZip.dll"));
                    Assert.Equal(1, WaitFor(Upgrader, 1));
                }
                finally
                {
                    Kill(Shell);
                    Kill(Upgrader);
                }
            }
        }

        /// <summary>
        /// Suffix match on the full path, so any root before the program's path matches; returns a
        /// snapshot taken at call time.
        /// </summary>
        private static ProcessCE[] Running(string program)
        {
            return ProcessCE.GetProcesses().Where(p => p.FullPath.EndsWith(program)).ToArray();
        }

        /// <summary>
        /// A program started a moment ago may not yet run its own executable.
        /// </summary>
        private static int WaitFor(string program, int count)
        {
            // Stops after 20 tries of 100 ms (about 2 s) or once count is reached; the count
            // returned comes from a fresh check and may be above or below count, which callers
            // assert exactly.
            for (int i = 0; i < 20 && Running(program).Length < count; i++)
            {
                Thread.Sleep(100);
            }
            return Running(program).Length;
        }

        private static bool Until(Func<bool> condition, int seconds)
        {
            // Makes seconds * 10 tries of 100 ms, so 30 gives up to 300 sleeps, about 30 s; the
            // condition is checked once more after the loop and that result is returned.
            for (int i = 0; i < seconds * 10 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        private static void Kill(string program)
        {
            // Kills every process whose path ends with program, so none is left for later tests.
            foreach (ProcessCE process in Running(program))
            {
                process.Kill();
            }
        }
    }
}
