/*
 * Borderless 640 by 480 upgrade tool that swaps one of four views into a single panel: the main
 * menu, a yes/no message, a list of zip files to restore and a progress view. Upgrades and
 * restores run on a thread-pool thread and report through the shared static progress object, whose
 * change events are marshalled back to the UI thread. The restore path goes SelectRestore, then
 * ConfirmRestore, optionally MessageButtonClick, then Restore; SelectRestore stores the chosen
 * folder that every later step reads. A timer polls for the USB stick while the main or restore
 * view is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MiriTo.Common;
using MiriTo.Common.Helpers;
using System.IO;
using System.Diagnostics;

namespace Upgrade
{
    public class UpgradeForm : Form
    {
        private readonly UCMain ucMain;
        private readonly UCMessage ucMessage;
        private readonly UCRestore ucRestore;
        private readonly UCProgress ucProgress;
        private readonly bool silent;
        /// <summary>
        /// Replaced by every new form; the upgrade and restore calls receive it as a parameter and
        /// its Changed event drives the progress view.
        /// </summary>
        public static ProgressHelper progress;
        private readonly System.Windows.Forms.Timer timer;
        /// <summary>
        /// Folder chosen by the last SelectRestore, null until then; it also decides whether a
        /// confirmation is a backup restore or a firmware install.
        /// </summary>
        private string backupFolder;

        private IContainer components;
        private Startup.FlatButton btnRestart;
        private Panel panel;
        private Startup.FlatButton btnBack;
        private Label labVersion;

        public UpgradeForm(bool silent)
        {
            InitializeComponent();

            this.silent = silent;

            ucMain = new UCMain(this);
            ucMessage = new UCMessage(this);
            ucRestore = new UCRestore(this);
            ucProgress = new UCProgress(this);
            
            progress = new ProgressHelper();
            progress.Changed += ProgressChanged;

            ucMain.EnableButtons = IsUsbStickInserted;
            ucRestore.EnableButtons = IsUsbStickInserted;

            btnRestart.Text = "Home";
            btnRestart.Visible = MiriTo.Common.Upgrade.IsFirmwareInstalled;
            btnRestart.MouseDown += (sender, args) =>
            {
                // Home is only acted on when the launcher executable exists; otherwise the press
                // does nothing and this tool keeps running.
                // Mono finds a program's libraries and config only when it is started by its full host path.
                var psi = new ProcessStartInfo { FileName = Path.GetFullPath(Path.Combine(FlashFx.StartupFolder, "Startup.exe")) };
                if (File.Exists(psi.FileName))
                {
                    Process.Start(psi);
                    Application.Exit();
                }
            };

            btnBack.Text = "Back";
            btnBack.Visible = false;
            btnBack.MouseDown += (sender, args) =>
            {
                btnBack.Visible = false;
                btnRestart.Visible = MiriTo.Common.Upgrade.IsFirmwareInstalled;
                
                Show(ucMain);
            };

            // Runs only while Show has enabled it, refreshing the view buttons every 1.5 seconds
            // as the stick comes and goes.
            timer = new System.Windows.Forms.Timer { Interval = 1500, Enabled = false };
            timer.Tick += (sender, args) =>
            {
                ucMain.EnableButtons = IsUsbStickInserted;
                ucRestore.EnableButtons = IsUsbStickInserted;
            };
            labVersion.Text = string.Format("upgrade version {0}", AssemblyInfoHelper.Version);
        }

        private static bool IsUsbStickInserted
        {
            get { return Directory.Exists(FlashFx.HardDisk); }
        }

        /// <summary>
        /// Can be raised on the worker thread; in that case it re-enters itself through Invoke so
        /// the view is updated on the UI thread.
        /// </summary>
        private void ProgressChanged(object sender, EventArgs args)
        {
            if (ucProgress.InvokeRequired)
            {
                ucProgress.Invoke(new Action(() => ProgressChanged(sender, args)));
            }
            else
            {
                ucProgress.Progress = progress.Progress;
                ucProgress.SetMessage(progress.Message);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (silent)
            {
                BtnUpgrade();
            }
            else
            {
                Show(ucMain);
            }
        }

        private void Show(Control view)
        {
            // Polling is needed only on the two views whose buttons depend on the USB stick.
            timer.Enabled = ucMain.Equals(view) || ucRestore.Equals(view);
            // The views are kept in readonly fields and reused, so clearing only detaches the
            // previous one.
            panel.Controls.Clear();
            panel.Controls.Add(view);
            view.Show();
        }

        public void BtnUpgrade()
        {
            btnRestart.Visible = false;
            ucProgress.Progress = 0;
            ucProgress.SetMessage(string.Empty);
            
            Show(ucProgress);

            ThreadPool.QueueUserWorkItem(UpgradeThread);
        }

        public void BtnRestore()
        {
            SelectRestore(FlashFx.BackupFolder, "Restore from the backup");
        }

        public void BtnDowngrade()
        {
            SelectRestore(FlashFx.UpgradeFolder, "Install this firmware version");
        }

        /// <summary>
        /// Takes a file name without extension as listed by SelectRestore. Backups always ask
        /// first. For firmware files the version left after removing upgrade_ is compared with the
        /// installed one, and only a selection the comparer ranks below the installed version asks
        /// first. An equal or higher one goes straight to Restore with both flags false.
        /// </summary>
        public void ConfirmRestore(string name)
        {
            ucMessage.FileName = name;
            btnBack.Visible = false;

            if (backupFolder.Equals(FlashFx.BackupFolder))
            {
                ucMessage.Message = "This will restore the Transport X² to the status it had at the time of the backup. All existing data will be overwritten!.\nDo you want to continue?";
                Show(ucMessage);
            }
            else
            {
                var current = MiriTo.Common.Upgrade.Version;
                var selected = name.Replace("upgrade_", string.Empty);

                var comparer = new NaturalSortComparer();
                var isOlder = comparer.Compare(current, selected) > 0;
                comparer.Dispose();

                if (isOlder)
                {
                    ucMessage.Message = String.Format("This will downgrade your firmware from version {0} to version {1}.\nDo you want to continue?", current, selected);
                    Show(ucMessage);
                }
                else
                {
                    Restore(name, false, false);
                }
            }
        }

        public void MessageButtonClick()
        {
            if (ucMessage.Result.Equals(DialogResult.Yes))
            {
                // Only a firmware install from the upgrade folder keeps the serial; a confirmed
                // backup restore passes false.
                Restore(ucMessage.FileName, true, backupFolder.Equals(FlashFx.UpgradeFolder));
            }
            else
            {
                Show(ucRestore);
                btnBack.Visible = true;
            }
        }

        private void Restore(string name, bool restoreData, bool saveSerial)
        {
            btnBack.Visible = false;
            btnRestart.Visible = false;
            ucProgress.Progress = 0;
            ucProgress.SetMessage(string.Empty);

            Show(ucProgress);

            // Name, restoreData and the serial flag are packed in this order; RestoreThread
            // unpacks them by the same positions.
            ThreadPool.QueueUserWorkItem(RestoreThread, new object[] { name, restoreData, saveSerial });
        }

        private void UpgradeThread(object obj)
        {

            // Blocks this pool thread until the upgrade finishes; the progress events update the
            // view meanwhile.
            bool result = MiriTo.Common.Upgrade.SilentUpgrade(progress);
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    // Back appears only after a failure so the user can return to the menu; Home
                    // appears in both cases.
                    btnBack.Visible = !result;
                    btnRestart.Visible = true;
                }));
            }
            else
            {
                btnBack.Visible = !result;
                btnRestart.Visible = true;
            }
        }

        private void RestoreThread(object obj)
        {
            var parameters = (object[]) obj;
            
            var name = (string) parameters[0];
            var restoreData = (bool) parameters[1];
            var keepSerial = (bool) parameters[2];

            // Adds back the .zip extension that SelectRestore stripped.
            var path = Path.Combine(backupFolder, name + ".zip");

            var result = MiriTo.Common.Upgrade.RestoreBackup(path, restoreData, keepSerial, progress);
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    btnBack.Visible = !result;
                    btnRestart.Visible = true;
                }));
            }
            else
            {
                btnBack.Visible = !result;
                btnRestart.Visible = true;
            }
        }

        private void SelectRestore(string folder, string button)
        {
            backupFolder = folder;
            // A missing folder gives an empty list; otherwise only names ending in .zip are kept,
            // sorted descending by the comparer, with folder and extension removed for display.
            var items = Directory.Exists(folder) ? Directory.GetFiles(backupFolder)
                .Where(f => f.EndsWith(".zip"))
                .OrderByDescending(f => f, new NaturalSortComparer())
                .Select(f => Path.GetFileNameWithoutExtension(f))
                .ToArray()
                : new string[0];
            ucRestore.ButtonText = button;
            ucRestore.VersionText = string.Format("Currently installed version: {0}", MiriTo.Common.Upgrade.Version);
            ucRestore.FillList(items);
            Show(ucRestore);
            btnBack.Visible = true;
            btnRestart.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 640 by 480 borderless window: the 400 pixel panel fills the top and the Back
        /// and Home buttons sit below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel = new System.Windows.Forms.Panel();
            this.labVersion = new System.Windows.Forms.Label();
            this.btnBack = new Startup.FlatButton();
            this.btnRestart = new Startup.FlatButton();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.Color.Transparent;
            this.panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(640, 400);
            // 
            // labVersion
            // 
            this.labVersion.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.labVersion.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.labVersion.Location = new System.Drawing.Point(27, 462);
            this.labVersion.Name = "labVersion";
            this.labVersion.Size = new System.Drawing.Size(385, 20);
            this.labVersion.Text = "labVersion";
            // 
            // btnBack
            // 
            this.btnBack.BackColor = System.Drawing.Color.SteelBlue;
            this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.btnBack.ForeColor = System.Drawing.Color.White;
            this.btnBack.Location = new System.Drawing.Point(27, 406);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(200, 54);
            this.btnBack.TabIndex = 1;
            this.btnBack.Text = "btnBack";
            // 
            // btnRestart
            // 
            this.btnRestart.BackColor = System.Drawing.Color.SteelBlue;
            this.btnRestart.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.btnRestart.ForeColor = System.Drawing.Color.White;
            this.btnRestart.Location = new System.Drawing.Point(410, 406);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(175, 54);
            this.btnRestart.TabIndex = 0;
            this.btnRestart.Text = "btnRestart";
            // 
            // UpgradeForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.labVersion);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.btnRestart);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UpgradeForm";
            // The form fills the screen from its top left corner, as on the device.
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "UpgradeForm";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
