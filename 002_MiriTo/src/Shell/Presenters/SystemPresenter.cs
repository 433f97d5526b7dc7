/*
 * Runs the main system menu: it labels the buttons and enables Upgrade only while a USB stick is
 * present. Outside screen-capture mode OnStart starts a storage-device monitor whose notifications
 * refresh that button on the UI thread, and OnStop disposes of it through Dispose. OnAdvanced asks
 * for a numeric password before it opens the advanced menu through MainSystemFlow; in debug mode
 * it also accepts a fixed code and then skips the prompt for the rest of the process. OnUpgrade
 * creates a token and starts Startup.exe with "usb-upgrade".
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using OpenNETCF.WindowsCE;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	internal class SystemPresenter : PresenterWizard<ViewSystem>, IDisposable
	{
		protected override string StatusText
		{
			get { return Res.TitleSystem; }
		}

		protected override bool VisibleBack
		{
			get { return false; }
		}

		protected override bool VisibleNext
		{
			get { return false; }
		}

		public override string CaptureName
		{
			get { return "System"; }
		}

		/// <summary>
		/// Null before OnStart, in screen-capture mode, and after Dispose.
		/// </summary>
		private DeviceStatusMonitor monitor;

		/// <summary>
		/// Stops monitoring, removes the handler, disposes of the monitor and clears the field, so
		/// a second call such as Dispose after OnStop does nothing.
		/// </summary>
		public void Dispose()
		{
			if (monitor != null)
			{
				monitor.StopStatusMonitoring();
				monitor.DeviceNotification -= MonitorOnDeviceNotification;
				monitor.Dispose();
				monitor = null;
			}
		}

		/// <summary>
		/// Static, so after one accepted debug password every SystemPresenter skips the prompt
		/// until the process ends.
		/// </summary>
		private static bool skip_password;

		protected override void OnStart()
		{
			base.OnStart();
			view.ButtonAdvanced.Text = Res.BtnAdvanced;
			view.ButtonAbout.Text = Res.BtnAbout;
			view.ButtonLanguage.Text = Res.BtnSetLanguage;
			view.ButtonLanguage.SmallText = AppLanguage.Language;
			// Language is enabled only when a non-English language is available, and the small
			// text shows the current language.
			view.ButtonLanguage.Enabled = AppLanguage.NonEnglishAvailable;
			view.ButtonUpgrade.Text = Res.BtnUpgrade;
			// Reflects the stick at start, and the device monitor keeps it current afterwards.
			view.ButtonUpgrade.Enabled = Upgrade.IsUsbStickInserted;
			// Detect USB storage device insertion/removal
			if (AppConf.ScreenCapture) return;
			// Reached only outside screen-capture mode, and watches storage-disk devices for
			// insertion and removal.
			monitor = new DeviceStatusMonitor(DeviceClass.StorageDisk, true);
			monitor.StartStatusMonitoring();
			monitor.DeviceNotification += MonitorOnDeviceNotification;
		}

		protected override void OnStop()
		{
			Dispose();
			base.OnStop();
		}

		private void MonitorOnDeviceNotification(object sender, DeviceNotificationArgs deviceNotificationArgs)
		{
			try
			{
				// Invoke runs the button update on the view's UI thread, where WinForms needs
				// control changes to happen. Any exception is swallowed, so a notification never
				// fails the monitor.
				view.Invoke(new Action(delegate { view.ButtonUpgrade.Enabled = Upgrade.IsUsbStickInserted; }));
			}
			catch (Exception)
			{
				// ignored
			}
		}

		#region handle view events
		public void OnAdvanced()
		{
			var potm = new Potm(AppConf.AppSerial);
			// Debug mode exists only when the marker file checked by IsDebugMode is present.
			if (IsDebugMode)
			{
				if (!skip_password)
				{
					string password = KeyboardHelper.TypePasswordNumeric(string.Format("{0} (password: 123)", Res.TitlePassword));
					// An empty or null entry counts as cancel and returns with no message.
					if (string.IsNullOrEmpty(password)) return;
					// In debug mode either "123" or the Potm password built from the app serial is
					// accepted, so for example typing "123" sets skip_password and opens the menu.
					if (!password.Equals("123") && !password.Equals(potm.Password))
					{
						MsgBox.ShowModal(Res.MsgPasswordIncorrect, Res.BtnOK);
						return;
					}
					skip_password = true;
				}
			}
			else if (!KeyboardHelper.TypePasswordNumeric(Res.TitlePassword, (new Potm(AppConf.AppSerial)).Password))
				return;
			// Reached only after the password check passes or is skipped.
			var wizard = WorkflowService.workflow as MainSystemFlow;
			if (wizard != null)
				wizard.OnAdvanced();
		}

		public void OnChangeLanguage()
		{
			var wizard = WorkflowService.workflow as MainSystemFlow;
			if (wizard != null)
				wizard.OnChangeLanguage();
		}

		public void OnUpgrade()
		{
			var startup = new ProcessStartInfo()
			{
				// Mono finds a program's libraries and config only when it is started by its full host path.
				FileName = Path.GetFullPath(Path.Combine(FlashFx.StartupFolder, "Startup.exe")),
				Arguments = "usb-upgrade"
			};
			// The token is created before the existence check, so it exists whether or not
			// Startup.exe is launched.
			TokenFileHelper.CreateToken();
			// When Startup.exe is missing, a message shows the full path that was checked.
			if (File.Exists(startup.FileName))
				Process.Start(startup);
			else
				MsgBox.ShowModal(string.Format(Res.MsgStartupNotFound, startup.FileName), Res.BtnOK);
		}

		public void OnAbout()
		{
			var wizard = WorkflowService.workflow as MainSystemFlow;
			if (wizard != null)
				wizard.OnAbout();
		}

		public void OnHost()
		{
			var wizard = WorkflowService.workflow as MainSystemFlow;
			if (wizard != null)
				wizard.OnHost();
		}

		private static bool IsDebugMode
		{
			// True whenever this marker file exists on the flash disk, and the check runs on each
			// call.
			get { return File.Exists(@"\FlashFX Disk\.debug"); }
		}
		#endregion

		public override void CaptureScreen(string prefix, int n1)
		{
			// After the normal screen image, a second image shows the numeric password keyboard,
			// which is then closed so later captures are not covered.
			base.CaptureScreen(prefix, n1);
			KeyboardCaptureHelper.TypePasswordNumeric(Res.TitlePassword);
			ScreenCapture.Save(prefix, n1, CaptureName + "_Password");
			KeyboardCaptureHelper.ClosePopUp();
		}
	}
}
