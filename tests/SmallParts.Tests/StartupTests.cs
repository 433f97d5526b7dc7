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
                Assert.Empty(Shells());

                File.WriteAllText(Path.Combine(device.StateFolder, "gpio.inputs"), "PORT_3 PIN_09 1\n");
                Assert.Equal(0, StubState.Start("Startup.exe", ""));
                Assert.Equal(1, WaitForShells(1));
                KillShells();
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
                    Assert.Equal(1, WaitForShells(1));

                    Stopwatch watch = Stopwatch.StartNew();
                    Assert.Equal(0, StubState.Start("Startup.exe", "restart"));
                    Assert.InRange(watch.ElapsedMilliseconds, 1000, 3000);
                    Assert.Equal(2, WaitForShells(2));
                }
                finally
                {
                    KillShells();
                }
            }
        }

        /// <summary>
        /// USBReconn.exe, which runs for about 4 s, stands at the shell's place until MiriTo.exe builds.
        /// </summary>
        private static void InstallShell(Device device)
        {
            Directory.CreateDirectory("/eMMC3/MiriTo");
            device.Install("/eMMC3/MiriTo/MiriTo.exe", "USBReconn.exe", "ManagedWrappers.dll", "ManagedWrappers.dll.config", "libgpiosdk.so");
        }

        private static ProcessCE[] Shells()
        {
            return ProcessCE.GetProcesses().Where(p => p.FullPath.EndsWith(@"\eMMC3\MiriTo\MiriTo.exe")).ToArray();
        }

        private static int WaitForShells(int count)
        {
            for (int i = 0; i < 20 && Shells().Length < count; i++)
            {
                Thread.Sleep(100);
            }
            return Shells().Length;
        }

        private static void KillShells()
        {
            foreach (ProcessCE shell in Shells())
            {
                shell.Kill();
            }
        }
    }
}
