/*
 * Chooses what to launch from the first command-line argument, matched in lower case by prefix.
 * With no argument, it configures and reads a GPIO input pin and starts the shell program only
 * when the pin is not low. "restart" waits briefly for a running copy to exit. "usb-upgrade"
 * stages the upgrade tool in \Temp, closes the shell, hides the taskbar and then launches the
 * tool. "db-downgrade-4-3" runs the shell with that argument and waits for it. An unmatched
 * argument does nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using MiriTo.ThirdParty;

namespace Startup
{
	static class Program
	{
		const string Shell = @"\eMMC3\MiriTo\MiriTo.exe";

		[MTAThread]
		static void Main(string[] args)
		{
			if (args.Length == 0)
			{
				if (!IsProgrammingRig())
				{
					StartMiriTo();
				}
				else
				{
					Console.WriteLine("Programming Rig detected - Stopping");
				}

				return;
			}

			if (args[0].ToLower().StartsWith("restart"))
			{
				// Compares file names only, so a process with the same file name in any folder
				// counts as a running copy.
				Func<string, bool> IsSameFile = fullPath =>
					Path.GetFileName(fullPath).Equals(Path.GetFileName(Shell));
				
				// MiriTo is common process, in case it was started a second time,
				// MiriTo2 might not be immediately closed. Check for 1s (200 x 5) at most.
				int loopCount = 5;
				while (ProcessCE.GetProcesses().Any(p => IsSameFile(p.FullPath)))
				{
					Thread.Sleep(200);
					// After the fifth wait the shell is started even if the old copy is still
					// listed.
					if (--loopCount <= 0)
						break;
				}

				StartMiriTo();
			}
			else if (args[0].ToLower().StartsWith("usb-upgrade"))
			{
				string programFilesFolder = Path.GetDirectoryName(Shell);
				string upgradeApp = Path.Combine(programFilesFolder, "Upgrade.exe");
				string libZip = Path.Combine(programFilesFolder, "DotNetZip.dll");

				// A missing zip library does not stop the upgrade. A missing Upgrade.exe skips the
				// whole step, leaving the shell open.
				if (File.Exists(libZip))
					File.Copy(libZip, @"\Temp\DotNetZip.dll", true);
				
				if (File.Exists(upgradeApp))
				{
					File.Copy(upgradeApp, @"\Temp\Upgrade.exe", true);

					NativeMethods.CloseShell();
					TaskBarHelper.Hide();
					// Any "silent" inside the argument counts, so "usb-upgrade-silent" passes
					// "silent" to the tool.
					UpgradeMiriTo(args[0].ToLower().Contains("silent"));
				}
			}
			else if (args[0].ToLower().StartsWith("db-downgrade-4-3"))
			{
				Downgrade_4_3();
			}
		}

		static void StartMiriTo()
		{
			SystemMemory.Divide();

			try
			{
				// Mono finds a program's libraries and config only when it is started by its full host path.
				Process.Start(new ProcessStartInfo() { FileName = Path.GetFullPath(Shell) });
			}
			catch (Exception e)
			{
				ShowError(string.Format(
					"\nStartup|StartMiriTo\n\n{0}\n\n{1}",
					e.Message, e.StackTrace));
			}
		}

		static void UpgradeMiriTo(bool silent)
		{
			SystemMemory.Divide();
			try
			{
				Process.Start(new ProcessStartInfo() 
				{ 
					// By its full host path, for Mono (see StartMiriTo).
					FileName = Path.GetFullPath(@"\Temp\Upgrade.exe"),
					Arguments = silent? "silent": string.Empty
				});
			}
			catch (Exception e)
			{
				ShowError(String.Format(
					"\nStartup|UpgradeMiriTo\n\n{0}\n\n{1}",
					e.Message, e.StackTrace));
			}
		}

		static void Downgrade_4_3()
		{
			try
			{
				// Blocks until the shell process exits.
				Process.Start(new ProcessStartInfo() 
				{ 
					// By its full host path, for Mono (see StartMiriTo).
					FileName = Path.GetFullPath(Shell),
					Arguments = "db-downgrade-4-3"
				}).WaitForExit();
			}
			catch (Exception e)
			{
				ShowError(String.Format(
					"\nStartup|Downgrade_4_3\n\n{0}\n\n{1}",
					e.Message, e.StackTrace));
			}
		}

		static void ShowError(string errorMessage)
		{
			Console.WriteLine(errorMessage);
			Console.WriteLine("\n\nTransport X2 firmware corrupted, please contact Northwind support for this issue.");
			// Waits for Enter so the message stays on screen.
			Console.ReadLine();
		}

		static bool IsProgrammingRig()
		{
			ManagedWrappers.GPIO.Gpio gpio = new ManagedWrappers.GPIO.Gpio(ManagedWrappers.GPIO.GpioPort.PORT_3, ManagedWrappers.GPIO.GpioPin.PIN_09);

			ManagedWrappers.GPIO.GpioConfig gpioConfig = new ManagedWrappers.GPIO.GpioConfig(gpio);
			// Reads the current settings first, so any field not set below keeps its value.
			ManagedWrappers.GPIO.GPIO.Instance.GetConfig(ref gpioConfig);
			gpioConfig.Direction = ManagedWrappers.GPIO.GpioDir.DIR_IN;
			gpioConfig.Drive = ManagedWrappers.GPIO.GpioDrive.DRIVE_NORMAL;
			gpioConfig.Pull = ManagedWrappers.GPIO.GpioPull.PULL_UP_22K;
			gpioConfig.Interrupt = ManagedWrappers.GPIO.GpioIntr.INTR_NONE;
			gpioConfig.Slew = ManagedWrappers.GPIO.GpioSlew.SLEW_FAST;
			gpioConfig.Voltage = ManagedWrappers.GPIO.GpioVoltage.VOLTAGE_3V3;
			gpioConfig.OpenDrain = ManagedWrappers.GPIO.GpioOpendrain.OPENDRAIN_DISABLE;
			gpioConfig.Hysteresis = ManagedWrappers.GPIO.GpioHysteresis.HYSTERESIS_ENABLE;
			gpioConfig.Loopback = ManagedWrappers.GPIO.GpioLoopback.LOOPBACK_DISABLE;
			
			// The pull-up must be applied before the read, or an unconnected pin could read low.
			ManagedWrappers.GPIO.GPIO.Instance.SetConfig(ref gpioConfig);
			ManagedWrappers.GPIO.GPIO.Instance.ReadPin(ref gpio);

			// With the pull-up, an unconnected pin reads 1; a 0 means the pin is held low
			// externally.
			return gpio.Value == 0;
		}
	}
}
