/*
 * Runs the PC synchronisation screen. On start, outside screen-capture mode, it checks whether the
 * probe CSV data is flagged as modified. If so, it exports the database and builds a
 * password-protected backup zip on a thread-pool thread, while a modal wait box shows progress and
 * offers Cancel. After that, it marks sync as allowed, clears the USB and RNDIS flags, starts a
 * one-second UI timer and broadcasts device status over UDP. Each timer tick shows the current
 * sync mode and, once per visit, reacts to an inserted USB stick. It offers a firmware upgrade
 * through an external startup program and then a backup. OnStop tears the timer down, clears the
 * flags and broadcasts again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Host;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
    class PCSyncPresenter : PresenterWizard<ViewPCSync>
    {
        /// <summary>
        /// A Forms timer raises Tick on the UI thread, so UpdateView can touch the view and open
        /// modal boxes without Invoke.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// This is reset in OnStart and set once a stick has been handled, so the USB prompts do
        /// not repeat every second while the stick stays inserted.
        /// </summary>
        private bool usbChecked;
        ProgressHelper progress;

        protected override bool VisibleNext
        {
            get { return false; }
        }

        protected override bool VisibleHome
        {
            get { return false; }
        }

        protected override string StatusText
        {
            get { return Res.TitlePCSync; }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // In capture mode there is no export, timer or broadcast; CaptureScreen draws each
            // state itself.
            if (AppConf.ScreenCapture)
                return;

            view.UpdateUI(string.Empty, string.Empty);
            progress = new ProgressHelper();

            if (Database.Instance.Probes.PgaCsvModified)
            {
                // Back is hidden while the export runs; it is shown again below once setup
                // continues.
                view.ButtonBack.Visible = false;
                // Changed is raised from the worker thread, so the modal text update is marshalled
                // to the UI thread through view.Invoke.
                progress.Changed += (o, e) => view.Invoke(new Action(() => MsgBox.ChangeModalText(Res.MsgPleaseWait + "\n" + 
                    string.Format(Res.MsgPCSyncCompleted, progress.Progress))));
                // The worker is queued before the modal opens. ShowModal blocks until CreateZip
                // closes it or the user presses its single Cancel button. An OK result is treated
                // as that button: progress is cancelled and setup stops here, and CreateZip later
                // sees IsCancelled and navigates back.
                ThreadPool.QueueUserWorkItem(CreateZip);
                if (MsgBox.ShowModal(Res.MsgPleaseWait, Res.BtnCancel) == DialogResult.OK)
                {
                    progress.Cancel();
                    return;
                }
            }

            // This is reached when no export was needed or after CreateZip closed the wait box.
            usbChecked = false;
            PCSync.Allowed = true;
            PCSync.StartedUSB = false;
            PCSync.StartedRNDIS = false;
            view.ButtonBack.Visible = true;
            // The first tick comes one second after start, so the USB check does not run
            // immediately.
            timer = new System.Windows.Forms.Timer { Interval = 1000, Enabled = true };
            timer.Tick += (b, c) => UpdateView();

            UdpHost.SendDeviceStatusBroadcast();
        }

        void CreateZip(object obj)
        {
            // This runs on a thread-pool thread and hands progress to the export, which reports
            // into the wait box and can see a cancel request.
            Database.Instance.ExportToZip(progress);
            CreateBackupData();

            // On cancel, Back must run on the UI thread, so it goes through Invoke.
            if (progress.IsCancelled)
            {
                view.Invoke(new Action(Back));
                return;
            }

            // The flag is cleared only on a finished export, so a cancelled export is repeated on
            // the next visit.
            Database.Instance.Probes.PgaCsvModified = false;
            // Closing the modal unblocks ShowModal in OnStart, which then carries on with sync
            // setup.
            view.Invoke(new Action(MsgBox.CloseModal));
        }

        protected override void OnStop()
        {
            // The timer is null when OnStart returned early in capture mode or after a cancelled
            // export.
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Dispose();
                timer = null;
            }

            // The flags are cleared before the broadcast, so the status sent reflects that sync is
            // no longer allowed.
            PCSync.Allowed = false;
            PCSync.StartedUSB = false;
            PCSync.StartedRNDIS = false;
            UdpHost.SendDeviceStatusBroadcast();

            base.OnStop();
        }

        public override void Back()
        {
            // The timer is paused so that no tick can open the USB prompts over the confirmation
            // box. It is re-enabled if the user stays.
            if (timer != null)
            {
                timer.Enabled = false;
            }

            // Confirmation is asked only while a USB or RNDIS sync is running; otherwise Back
            // proceeds at once.
            if (PCSync.StartedRNDIS || PCSync.StartedUSB)
            {
                if (MsgBox.ShowModal(Res.MsgSyncTerminate, Res.BtnYes, Res.BtnNo) != DialogResult.Yes)
                {
                    if (timer != null)
                    {
                        timer.Enabled = true;
                    }
                    return;
                }
            }

            base.Back();
        }

        private void UpdateView()
        {
            // USB takes precedence if both flags are set.
            if (PCSync.StartedUSB)
                view.UpdateUI(Res.TextSyncUSB, string.Empty);
            else if (PCSync.StartedRNDIS)
                view.UpdateUI(Res.TextSyncRNDIS, string.Empty);
            else
                view.UpdateUI(Res.TextSyncIdleStatus, Res.TextSyncIdleInfo);


            // A stick is not handled while an RNDIS sync is running, or after it was already
            // handled on this visit.
            if (!usbChecked && Upgrade.IsUsbStickInserted && !PCSync.StartedRNDIS)
            {
                // Ticks still fire while a modal box pumps messages, so the timer is stopped for
                // the whole dialog sequence and restarted at its end.
                timer.Enabled = false;
                PCSync.StartedUSB = true;
                UdpHost.SendDeviceStatusBroadcast();
                view.UpdateUI(Res.TextSyncUSB, string.Empty);

                // The upgrade is offered only when GetNewFirmwareZip returns a non-empty path for
                // the running version and the user answers Yes.
                if (!string.IsNullOrEmpty(Upgrade.GetNewFirmwareZip(AppConf.AppVersion)) &&
                    MsgBox.ShowModal(Res.MsgSyncFirmwareUpgrade, Res.BtnYes, Res.BtnNo) == DialogResult.Yes)
                {
                    var startup = new ProcessStartInfo
                    {
                        // Mono finds a program's libraries and config only when it is started by its full host path.
                        FileName = Path.GetFullPath(Path.Combine(FlashFx.StartupFolder, "Startup.exe")),
                        Arguments = "usb-upgrade-silent"
                    };

                    // The token is created before the file check, so it exists even when the
                    // program is then not found.
                    TokenFileHelper.CreateToken();

                    if (File.Exists(startup.FileName))
                    {
                        // Returning here leaves the timer disabled and usbChecked false, so no
                        // further ticks run on this screen.
                        PCSync.StartedUSB = false;
                        Process.Start(startup);
                        return;
                    }

                    // When the startup program is missing, its full path is shown and the flow
                    // falls through to the backup offer.
                    MsgBox.ShowModal(string.Format(Res.MsgStartupNotFound, startup.FileName), Res.BtnOK);
                }

                if (MsgBox.ShowModal(Res.MsgSyncCreateBackup, Res.BtnYes, Res.BtnNo) == DialogResult.Yes)
                {
                    MsgBox.ShowPopUp(Res.MsgPleaseWait + "\n\n" + Res.MsgPleaseKeepUSBConnected);
                    // The popup stays up during the blocking call. A null result means the backup
                    // failed and selects the failure message.
                    var backup = Upgrade.CreateBackup(FlashFx.BackupFolder);
                    MsgBox.ClosePopUp();

                    MsgBox.ShowModal(backup != null ? 
                        string.Format(Res.MsgSyncBackupCreated, backup, FlashFx.BackupFolder) : Res.MsgSyncBackupFailed, Res.BtnOK);
                }

                // The state is restored and broadcast only after all dialogs are done, marking the
                // stick as handled.
                PCSync.StartedUSB = false;
                timer.Enabled = true;
                usbChecked = true;
                UdpHost.SendDeviceStatusBroadcast();
            }
        }

        private void CreateBackupData()
        {
            if (progress.IsCancelled)
                return;
            
            // The old backup is removed first, so a cancelled or failed run does not leave an
            // earlier archive behind.
            FS.DeleteFile(FlashFx.BackupZipPath);

            // The archive starts from the existing probe text zip when present, otherwise empty.
            // The password is set before entries are added, so DotNetZip encrypts the added
            // entries with it.
            using (var zip = File.Exists(FlashFx.PgaTxtZipPath) ? new ZipFile(FlashFx.PgaTxtZipPath) : new ZipFile())
            {
                var potm = new Potm(AppConf.AppSerial);
                zip.Password = potm.Password;

                // A failure to add the stamp file or the data folder is ignored; the archive is
                // still saved with whatever was added.
                try { zip.AddFile(potm.Filestamp, string.Empty); }
                catch { }

                try { zip.AddDirectory(FlashFx.AppDataFolder); }
                catch { }
                
                zip.Save(FlashFx.BackupZipPath);
            }
            
            // A cancel that arrives during the save removes the just-written backup.
            if (progress.IsCancelled)
                FS.DeleteFile(FlashFx.BackupZipPath);
        }

        /// <summary>
        /// Each state and dialog is drawn in turn, saved under its own suffix and closed before the
        /// next one, without touching PCSync or the timer.
        /// </summary>
        public override void CaptureScreen(string prefix, int n1)
        {
            view.UpdateUI(string.Empty, string.Empty);
            view.Refresh();
            MsgBox.ShowPopUp(Res.MsgPleaseWait + "\n" + string.Format(Res.MsgPCSyncCompleted, 25));
            ScreenCapture.Save(prefix, n1, CaptureName + "_WaitProgress");
            MsgBox.ClosePopUp();

            CaptureFormHelper.ShowPopUp(Res.MsgPleaseWait, Res.BtnCancel);
            ScreenCapture.Save(prefix, n1, CaptureName + "_Wait");
            CaptureFormHelper.ClosePopUp();

            view.UpdateUI(Res.TextSyncUSB, string.Empty);
            view.Refresh();
            ScreenCapture.Save(prefix, n1, CaptureName + "_SyncUSB");

            MsgBox.ShowPopUp(Res.MsgPleaseWait + "\n\n" + Res.MsgPleaseKeepUSBConnected);
            ScreenCapture.Save(prefix, n1, CaptureName + "_KeepUSBConnected");
            MsgBox.ClosePopUp();

            view.UpdateUI(Res.TextSyncRNDIS, string.Empty);
            view.Refresh();
            ScreenCapture.Save(prefix, n1, CaptureName + "_SyncRNDIS");

            CaptureFormHelper.ShowPopUp(Res.MsgSyncTerminate, Res.BtnYes, Res.BtnNo);
            ScreenCapture.Save(prefix, n1, CaptureName + "_Terminate");
            CaptureFormHelper.ClosePopUp();

            view.UpdateUI(Res.TextSyncIdleStatus, Res.TextSyncIdleInfo);
            view.Refresh();
            ScreenCapture.Save(prefix, n1, CaptureName + "_SyncIdle");

            CaptureFormHelper.ShowPopUp(Res.MsgSyncFirmwareUpgrade, Res.BtnYes, Res.BtnNo);
            ScreenCapture.Save(prefix, n1, CaptureName + "_Upgrade");
            CaptureFormHelper.ClosePopUp();

            CaptureFormHelper.ShowPopUp(string.Format(Res.MsgStartupNotFound, "Startup.exe"), Res.BtnOK);
            ScreenCapture.Save(prefix, n1, CaptureName + "_StartupNotFound");
            CaptureFormHelper.ClosePopUp();

            CaptureFormHelper.ShowPopUp(Res.MsgSyncCreateBackup, Res.BtnYes, Res.BtnNo);
            ScreenCapture.Save(prefix, n1, CaptureName + "_CreateBackup");
            CaptureFormHelper.ClosePopUp();

            CaptureFormHelper.ShowPopUp(string.Format(Res.MsgSyncBackupCreated, "809999_2019-10-03T04-05-33Z", FlashFx.BackupFolder), Res.BtnOK);
            ScreenCapture.Save(prefix, n1, CaptureName + "_BackupCreated");
            CaptureFormHelper.ClosePopUp();

            CaptureFormHelper.ShowPopUp(Res.MsgSyncBackupFailed, Res.BtnOK);
            ScreenCapture.Save(prefix, n1, CaptureName + "_BackupFailed");
            CaptureFormHelper.ClosePopUp();
        }
    }
}
