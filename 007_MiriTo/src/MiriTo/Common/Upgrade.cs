/*
 * Runs firmware upgrade, full-system backup and restore across the live folders named by FlashFx,
 * a temporary area and a USB stick. The static constructor loads guid, serial and version from the
 * token file once, falling back to defaults for missing keys. Each of the three public operations
 * creates a fresh log under \Temp and runs a private worker that reports every step to both the
 * log and a ProgressHelper. It then flushes the log with a closing "+++" line. SilentUpgrade picks
 * the newest upgrade zip on the stick and installs it through RestoreBackup, which first takes a
 * backup through CreateBackup when firmware is already installed.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using MiriTo.Common.Helpers;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Common
{
    public static class Upgrade
    {
        /// <summary>
        /// Set only in the static constructor, so these keep the values loaded at first use for the
        /// rest of the process.
        /// </summary>
        public static string Guid { get; private set; }
        public static string Serial { get; private set; }
        public static string Version { get; private set; }

        static Upgrade()
        {
            Guid = string.Empty;            
            Serial = "809999";
            Version = "2.0.0.0";

            var tokenFile = new TokenFile(FlashFx.TokenFilePath, false);
            // Each key overrides its default only when present. For example, a token with no
            // "serial" key leaves Serial at "809999".
            if (tokenFile.ContainsKey("guid")) { Guid = tokenFile["guid"]; }
            if (tokenFile.ContainsKey("serial")) { Serial = tokenFile["serial"]; }
            if (tokenFile.ContainsKey("version")) { Version = tokenFile["version"]; }
        }

        public static bool IsUsbStickInserted
        {
            get
            {
                // The folder must both exist and be listable. Any exception while listing counts
                // as not inserted.
                if (!Directory.Exists(FlashFx.HardDisk))
                    return false;

                try { new DirectoryInfo(FlashFx.HardDisk).GetFileSystemInfos(); }
                catch { return false; }

                return true;
            }
        }

        public static bool IsFirmwareInstalled
        {
            get
            {
                // All three must exist. RestoreBackup uses this to choose between a clean install
                // and backup-then-install.
                return File.Exists(FlashFx.TokenFilePath) && Directory.Exists(FlashFx.AppExecFolder) && Directory.Exists(FlashFx.AppDataFolder);
            }
        }

        public static string GetVersion(string zipFileName)
        {
            return string.IsNullOrEmpty(zipFileName) ? string.Empty : Path.GetFileNameWithoutExtension(zipFileName).Replace("upgrade_", string.Empty);
        }

        public static string GetNewFirmwareZip(string currentVersion)
        {
            // Check for newer version on USB memory stick
            if (!Directory.Exists(FlashFx.UpgradeFolder))
                return null;

            // Candidates are full paths containing "upgrade_" and ending in ".zip", where both
            // tests are case-sensitive. They are ordered with NaturalSortComparer and the last one
            // is taken.
            var lastZipFile = Directory.GetFiles(FlashFx.UpgradeFolder).Where(f => f.Contains(@"upgrade_") && f.EndsWith(".zip"))
                               .ToArray<string>().OrderBy(f => f, new NaturalSortComparer()).LastOrDefault<string>();

            if (lastZipFile == null)
                return null;

            var lastZipFileVersion = GetVersion(lastZipFile);
            // The zip is returned only when its version compares greater than currentVersion. An
            // equal or older version gives null, which callers treat as nothing to install.
            return new NaturalSortComparer().Compare(lastZipFileVersion, currentVersion) > 0 ? lastZipFile : null;
        }

        public static bool SilentUpgrade(ProgressHelper progress)
        {
            // Init resets a caller's ProgressHelper before reuse. When none is passed, a throwaway
            // instance is used so the workers never receive null.
            if (progress != null)
                progress.Init();

            var log = CreateLog("silent");
            var retVal = SilentUpgrade(progress ?? new ProgressHelper(), log);
            // The log copy is named after the finish time in UTC. The format uses dashes instead
            // of colons because colons are not allowed in Windows file names.
            FlushLog(log, "+++", DateTime.UtcNow.ToString("yyyy-MM-ddTHH-mm-ssZ"));

            return retVal;
        }

        public static string CreateBackup(string backupFolder)
        {
            var log = CreateLog("backup");
            // A standalone backup keeps the source folders (clearSource false) and uses its own
            // ProgressHelper, so callers see no progress events. When it fails and returns null,
            // the log copy is named "backup_.log".
            var backupFilename = CreateBackup(backupFolder, false, new ProgressHelper(), log);
            
            FlushLog(log, "+++", backupFilename);

            return backupFilename;
        }

        public static bool RestoreBackup(string zipFileName, bool restoreData, bool saveSerial, ProgressHelper progress)
        {
            if (progress != null)
                progress.Init();

            var log = CreateLog("restore");
            var retVal = RestoreBackup(zipFileName, restoreData, saveSerial, progress ?? new ProgressHelper(), log);
            // The log copy is named after the zip. For example, upgrade_2.2.0.0.zip gives
            // restore_upgrade_2.2.0.0.log.
            FlushLog(log, "+++", Path.GetFileNameWithoutExtension(zipFileName));

            return retVal;
        }

        private static bool SilentUpgrade(ProgressHelper progress, string log)
        {
            // Check if USB folder exists
            if (!Directory.Exists(FlashFx.UpgradeFolder))
            {
                ProgressReportLog(progress, log, 100, "Error: upgrade folder not found!");
                return false;
            }

            // Check newer version on memory stick
            var newFirmwareFile = GetNewFirmwareZip(Version);
            // Also reached when the stick holds no upgrade zip, or only versions that are not
            // newer than Version.
            if (string.IsNullOrEmpty(newFirmwareFile))
            {
                ProgressReportLog(progress, log, 100, "The latest version is already installed!");
                return false;
            }

            var newFirmwareVersion = GetVersion(newFirmwareFile);
            
            if (!File.Exists(newFirmwareFile))
            {
                ProgressReportLog(progress, log, 100, "Error: upgrade_x.x.x.x.zip file not found!");
                return false;
            }

            ProgressReportLog(progress, log, 5, string.Format("Upgrade started. Current version {0}, new version {1}", Version, newFirmwareVersion));
            // restoreData false re-uses the existing user data, and saveSerial false makes the
            // restore write an empty run-once file. The nested restore logs to the same file and
            // reports to the same progress object.
            if (!RestoreBackup(newFirmwareFile, false, false, progress, log))
            {
                ProgressReportLog(progress, log, 100, "Error: upgrade failed, cannot restore backup!");
                return false;
            }

            // Create config file when everything is finished
            try { if (File.Exists(FlashFx.UpgradeConfig)) File.Copy(FlashFx.UpgradeConfig, FlashFx.RunOncePath, true); }
            catch { ProgressReportLog(progress, log, 100, "Error: upgrade failed, cannot create 'readonce' file!"); return false; }
            // At this point the run-once file holds either the UpgradeConfig copy or, when that
            // config is absent, the empty file RestoreBackup created.
            return true;
        }

        /// <summary>
        /// Copies the live folders into a time-stamped temp tree, packs it with PackZip into a zip
        /// plus an .md5 file, and copies both to backupFolder. It then packs a reduced service zip
        /// for BackupCsvFolder. Returns the backup base name, or null after the first fatal step.
        /// </summary>
        private static string CreateBackup(string backupFolder, bool clearSource, ProgressHelper progress, string log)
        {
            // Setup Stage
            var baseFolder = FlashFx.TempFolder;
            var backupFilename = string.Format("{0}_{1}_{2}", Serial, Version, DateTime.UtcNow.ToString("yyyy-MM-ddTHH-mm-ssZ"));

            var tempFolder = Path.Combine(baseFolder, backupFilename);
            var dataFolder = Path.Combine(tempFolder, "AppData");
            var exeFolder = Path.Combine(tempFolder, "MiriTo");
            var i18nFolder = Path.Combine(tempFolder, "Locales");
            var startupFolder = Path.Combine(tempFolder, "Startup");
            var usbReconnFolder = Path.Combine(tempFolder, "USBReconn");

            // Built from Serial and passed to both PackZip calls, for the backup zip and the
            // service zip.
            var potm = new Potm(Serial);

            // Create temporary folder structure
            try
            {
                Directory.CreateDirectory(tempFolder);
                Directory.CreateDirectory(dataFolder);
                Directory.CreateDirectory(exeFolder);
                Directory.CreateDirectory(i18nFolder);
                Directory.CreateDirectory(startupFolder);
                Directory.CreateDirectory(usbReconnFolder);
            }
            catch
            {
                ProgressReportLog(progress, log, 100, "Error: cannot create backup folder(s)!");
                return null;
            }

            // Copy Startup app. to backup
            ProgressReportLog(progress, log, 5, ">>> Backup of folder: 'Startup'");
            try { DirectoryHelper.CopyAll(FlashFx.StartupFolder, startupFolder); }
            catch { ProgressReportLog(progress, log, 100, "Error: cannot backup 'Startup' folder!"); return null; }
            // With clearSource set, the source is removed only after its copy succeeded. Deletion
            // errors are not reported, because FS.DeleteDirectory returns false rather than
            // throwing and the result is ignored.
            if (clearSource) FS.DeleteDirectory(FlashFx.StartupFolder, true);

            // Copy Data folder to backup
            ProgressReportLog(progress, log, 10, ">>> Backup of folder: 'Data'");
            try { DirectoryHelper.CopyAll(FlashFx.AppDataFolder, dataFolder); }
            catch { ProgressReportLog(progress, log, 100, "Error: cannot backup 'Data' folder!"); return null; }
            if (clearSource) FS.DeleteDirectory(FlashFx.AppDataFolder, true);

            // Copy USBReconn folder to backup
            ProgressReportLog(progress, log, 10, ">>> Backup of folder: 'USBReconn'");
            try { DirectoryHelper.CopyAll(FlashFx.USBReconnFolder, usbReconnFolder); }
            catch { ProgressReportLog(progress, log, 100, "Error: cannot backup 'USBReconn' folder!"); return null; }
            if (clearSource) FS.DeleteDirectory(FlashFx.USBReconnFolder, true);

            // Copy Locales folders to backup
            try
            {
                ProgressReportLog(progress, log, 15, ">>> Backup of folder: 'Locales'");
                // Only exec-folder subfolders whose names fit the "??-??" pattern, such as
                // "en-US", are treated as locale folders.
                foreach (var folder in Directory.GetDirectories(FlashFx.AppExecFolder, "??-??"))
                {
                    var info = new DirectoryInfo(folder);
                    DirectoryHelper.CopyAll(folder, Path.Combine(i18nFolder, info.Name));
                    if (clearSource) info.Delete(true);
                }
            }
            catch
            {
                ProgressReportLog(progress, log, 100, "Error: cannot backup 'Locales' folders!");
                return null;
            }

            // Copy Bin folder to backup
            ProgressReportLog(progress, log, 20, ">>> Backup of folder: 'Bin'");
            // Only top-level files of the exec folder are copied here, since locale subfolders
            // were handled above. A single failed copy aborts the whole backup.
            foreach (var file in Directory.GetFiles(FlashFx.AppExecFolder))
            {
                try { File.Copy(file, Path.Combine(exeFolder, Path.GetFileName(file))); }
                catch { ProgressReportLog(progress, log, 100, "Error: cannot backup 'Bin' folder!"); return null; }
                if (clearSource) FS.DeleteFile(file);
            }

            // Test USB stick
            if (!IsUsbStickInserted)
            {
                ProgressReportLog(progress, log, 100, "Error: USB stick was disconnected!");
                return null;
            }

            // Extract PGA csv zip file
            if (File.Exists(FlashFx.PgaCsvZipPath))
            {
                // Extracted straight into the temp root, so these files go into both the backup
                // zip and the service zip. Extraction errors here are logged at 25 but are not
                // fatal.
                try { using (var zip = Ionic.Zip.ZipFile.Read(FlashFx.PgaCsvZipPath)) zip.ExtractAll(tempFolder, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently); }
                catch { ProgressReportLog(progress, log, 25, "Error: cannot extract pga.csv.zip!"); }
            }

            // Extract PGA txt zip file
            if (File.Exists(FlashFx.PgaTxtZipPath))
            {
                try { using (var zip = Ionic.Zip.ZipFile.Read(FlashFx.PgaTxtZipPath)) { zip.Password = Potm.GetPassword(FlashFx.PgaTxtZipPath); zip.ExtractAll(tempFolder, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently); } }
                catch { ProgressReportLog(progress, log, 25, "Error: cannot extract pga.txt.zip!"); }
            }

            // Test USB stick
            if (!IsUsbStickInserted)
            {
                ProgressReportLog(progress, log, 100, "Error: USB stick was disconnected!");
                return null;
            }
            
            // Compress backup zip file and create md5 file
            var zipFileName = Path.Combine(baseFolder, backupFilename + ".zip");
            var md5FileName = Path.Combine(baseFolder, backupFilename + ".md5");

            try
            {
                ProgressReportLog(progress, log, 30, ">>> Create encrypted Backup File");
                ZipHelper.PackZip(tempFolder, zipFileName, potm);
                ProgressReportLog(progress, log, 40, ">>> Verify Backup File (md5 checksum)");
                
                // The md5 file holds one line: the uppercase hex digest of the zip. CheckMD5Hash
                // later compares the zip against each line of it.
                if (File.Exists(md5FileName)) File.Delete(md5FileName);
                using (var stream = File.CreateText(md5FileName))
                {
                    var md5Hash = MD5Helper.GetMD5Hash(zipFileName);
                    stream.WriteLine(md5Hash);
                }
            }
            catch
            {
                ProgressReportLog(progress, log, 100, "Error: cannot create zip/md5 file(s)!");
                return null;
            }
            
            // Test USB stick
            if (!IsUsbStickInserted)
            {
                ProgressReportLog(progress, log, 100, "Error: USB stick was disconnected!");
                return null;
            }
            
            // Copy backup zip and md5 files to memory stick
            ProgressReportLog(progress, log, 45, ">>> Save Backup File to USB Memory Stick");
            ProgressReportLog(progress, log, 46, string.Format(">>> Folder: {0}", backupFolder));
            ProgressReportLog(progress, log, 47, string.Format(">>> File name: {0}", backupFilename));
            ProgressReportLog(progress, log, 48, string.Format(">>> File size: {0} bytes", new FileInfo(zipFileName).Length.ToString("N0")));
            try
            {
                // When the stick is absent the folder is not created, and the copy below then
                // fails if the folder is missing.
                if (IsUsbStickInserted && !Directory.Exists(backupFolder))
                    Directory.CreateDirectory(backupFolder);
                File.Copy(zipFileName, Path.Combine(backupFolder, backupFilename + ".zip"), true);
                File.Copy(md5FileName, Path.Combine(backupFolder, backupFilename + ".md5"), true);
            }
            catch
            {
                ProgressReportLog(progress, log, 100, "Error: cannot copy zip/md5 to USB stick!");
                return null;
            }

            // Compress service zip file
            try
            {
                // Removing these three folders leaves AppData, USBReconn and any extracted PGA
                // files, which is what the service zip contains.
                Directory.Delete(exeFolder, true);
                Directory.Delete(i18nFolder, true);
                Directory.Delete(startupFolder, true);

                var serviceFileName = Path.Combine(baseFolder, backupFilename + ".service.zip");
                var serviceFileDest = Path.Combine(FlashFx.BackupCsvFolder, backupFilename + ".service.zip");

                ProgressReportLog(progress, log, 50, ">>> Create encrypted Service File");
                ZipHelper.PackZip(tempFolder, serviceFileName, potm);
                
                ProgressReportLog(progress, log, 75, ">>> Save Service File to USB Memory Stick");
                ProgressReportLog(progress, log, 76, string.Format(">>> Folder: {0}", FlashFx.BackupCsvFolder));
                ProgressReportLog(progress, log, 77, string.Format(">>> File name: {0}", backupFilename + ".service"));
                ProgressReportLog(progress, log, 78, string.Format(">>> File size: {0} bytes", new FileInfo(serviceFileName).Length.ToString("N0")));
                
                if (IsUsbStickInserted && !Directory.Exists(FlashFx.BackupCsvFolder))
                    Directory.CreateDirectory(FlashFx.BackupCsvFolder);

                File.Copy(serviceFileName, serviceFileDest, true);
                File.Delete(serviceFileName);
            }
            catch
            {
                // This catch covers every step of the service-zip block, including packing and
                // copying, not just deletion.
                ProgressReportLog(progress, log, 100, "Error: cannot delete temporary folder or files!");
                return null;
            }

            // Copy PGA csv backup
            if (File.Exists(FlashFx.PgaCsvZipPath))
            {
                try
                {
                    if (IsUsbStickInserted && !Directory.Exists(FlashFx.BackupCsvFolder))
                        Directory.CreateDirectory(FlashFx.BackupCsvFolder);
                    File.Copy(FlashFx.PgaCsvZipPath, Path.Combine(FlashFx.BackupCsvFolder, backupFilename + ".pga.csv.zip"), true);
                }
                catch
                {
                    ProgressReportLog(progress, log, 100, "Error: cannot copy pga.csv.zip to USB stick!");
                    return null;
                }
            }

            // Cleanup temporary files
            try
            {
                Directory.Delete(tempFolder, true);
                File.Delete(zipFileName);
                File.Delete(md5FileName);
            }
            catch
            {
                // Cleanup errors are logged but not fatal. The success message still follows and
                // the backup name is still returned.
                ProgressReportLog(progress, log, 100, "Error: cannot delete temporary folder or files!");
            }

            ProgressReportLog(progress, log, 100, ">> Your Full System Backup was successful");
            return backupFilename;
        }

        /// <summary>
        /// Checks and unpacks the zip into \Temp\&lt;zip name&gt;, moves each extracted folder into
        /// place, then writes the run-once file. Returns false at the first fatal step; a USBReconn
        /// failure is only logged.
        /// </summary>
        private static bool RestoreBackup(string zipFileName, bool restoreData, bool saveSerial, ProgressHelper progress, string log)
        {
            if (!File.Exists(zipFileName))
            {
                ProgressReportLog(progress, log, 100, "Error: backup file does not exist!");
                return false;
            }

            // The zip needs a sibling .md5 file, and a missing one counts as a mismatch.
            if (!CheckMD5Hash(zipFileName))
            {
                ProgressReportLog(progress, log, 100, "Error: backup file MD5 hash is incorrect!");
                return false;
            }

            ProgressReportLog(progress, log, 5, string.Format("Firmware Version {0} will be installed:",  Path.GetFileNameWithoutExtension(zipFileName).Replace("upgrade_", string.Empty)));
            var newDatabase = false;
            // On a clean install no backup is taken and no database downgrade runs, so newDatabase
            // stays false.
            if (!IsFirmwareInstalled)
            {
                ProgressReportLog(progress, log, 6, "Installed firmware was not found. Clean install started.");
            }
            else
            {
                // Create Full System Backup
                ProgressReportLog(progress, log, 6, ">> Create Full System Backup:");
                // The nested backup reports 5..100, which is mapped into 5..50; for example, its
                // 40 becomes 5 + 45*40/100 = 23. Afterwards 50..100 maps the restore's own steps,
                // so 25 becomes 50 + 50*25/100 = 62.
                progress.SetRange(5, 50);
                // A failed backup aborts the restore before any live folder has been changed.
                if (CreateBackup(FlashFx.BackupFolder, false, progress, log) == null)
                {
                    Log(log, "Error: cannot create backup folder(s)!");
                    return false;
                }
                progress.SetRange(50, 100);

                // Backup and downgrade correct database
                var downgradeDB = new NaturalSortComparer().Compare(Version, "2.7.10.0") >= 0;
                // Runs only when restoring data, keeping the serial, and the running Version
                // compares at or above 2.7.10.0. It waits for Startup.exe to exit, and newDatabase
                // is set only if the database file exists afterwards. A launch failure is logged
                // but not fatal.
                if (restoreData && saveSerial && downgradeDB)
                {
                    ProgressReportLog(progress, log, 15, ">> Database downgrade started (schema 4 to 3).");
                    try
                    {
                        // Mono finds a program's libraries and config only when it is started by its full host path.
                        Process.Start(new ProcessStartInfo { FileName = Path.GetFullPath(Path.Combine(FlashFx.StartupFolder, "Startup.exe")), Arguments = "db-downgrade-4-3" }).WaitForExit();
                        ProgressReportLog(progress, log, 20, ">> Database downgrade completed.");
                        newDatabase = File.Exists(FlashFx.DatabasePath);
                    }
                    catch (Exception)
                    {
                        ProgressReportLog(progress, log, 20, "Error: database downgrade failed!");
                    }
                }
            }

            Log(log, string.Format("Current {0}. Restore from {1}. Restore data {2}", Version, Path.GetFileNameWithoutExtension(zipFileName), restoreData));

            var backupFilename = Path.GetFileNameWithoutExtension(zipFileName);
            var baseFolder = Path.Combine("\\Temp", backupFilename);
            var dataFolder = Path.Combine(baseFolder, "AppData");
            var exeFolder = Path.Combine(baseFolder, "MiriTo");
            var i18nFolder = Path.Combine(baseFolder, "Locales");
            var startupFolder = Path.Combine(baseFolder, "Startup");
            var usbReconnFolder = Path.Combine(baseFolder, "USBReconn");

            // Extract backup zip file to temporary directory
            ProgressReportLog(progress, log, 25, ">> Installation of selected firmware started");
            // A folder left by an earlier run is removed first. A missing folder counts as
            // success.
            if (!FS.DeleteDirectory(baseFolder, true))
            {
                ProgressReportLog(progress, log, 100, "Error: cannot cleanup temporary backup folder!");
                return false;
            }

            if (!ZipHelper.UnpackZip(zipFileName, baseFolder))
            {
                ProgressReportLog(progress, log, 100, string.Format("Error: cannot extract {0} to {1}!", zipFileName, baseFolder));
                return false;
            }

            // Restore AppData folder or...
            if (!restoreData)
            {
                ProgressReportLog(progress, log, 30, ">>> Re-use existing user data");
                // Replaces the extracted AppData with a copy of the live one, so the later Data
                // step writes the current user data back instead of the backup's.
                if (!RestoreFolder(FlashFx.AppDataFolder, dataFolder, true))
                {
                    ProgressReportLog(progress, log, 100, "Error: cannot restore AppData folder!");
                    return false;
                }
            }

            // Database restore is independent of AppData folder (user data)
            if (newDatabase)
            {
                try
                {
                    // Runs after the AppData choice above, so the downgraded database overwrites
                    // whichever database file the extracted or re-used data held.
                    var databaseFolder = Path.Combine(dataFolder, "Database");
                    var databaseFile = Path.Combine(databaseFolder, @"mirito.kpd");
                    Directory.CreateDirectory(databaseFolder);
                    File.Copy(FlashFx.DatabasePath, databaseFile, true);
                }
                catch (Exception)
                {
                    ProgressReportLog(progress, log, 35, "Error: cannot re-use database.");
                }
            }

            // Restore Bin folder
            ProgressReportLog(progress, log, 35, ">>> Install Folder: 'Bin'");
            // clearTarget wipes the whole exec folder, including old locale subfolders. The
            // Locales step must come after this, because it adds the backup's locale folders
            // without clearing.
            if (!RestoreFolder(exeFolder, FlashFx.AppExecFolder, true))
            {
                ProgressReportLog(progress, log, 100, "Error: cannot restore Bin folder!");
                return false;
            }

            // Restore Locales folder (language folders overwritten/added)
            ProgressReportLog(progress, log, 55, ">>> Install Folder: 'Locales'");
            if (!RestoreFolder(i18nFolder, FlashFx.AppExecFolder, false))
            {
                ProgressReportLog(progress, log, 100, "Error: cannot restore Locales folder!");
                return false;
            }

            // Restore Data folder
            ProgressReportLog(progress, log, 75, ">>> Install Folder: 'Data'");
            // Merged rather than cleared: files already in AppData that the extracted folder lacks
            // are kept.
            if (!RestoreFolder(dataFolder, FlashFx.AppDataFolder, false))
            {
                ProgressReportLog(progress, log, 100, "Error: cannot restore Data folder!");
                return false;
            }

            // Restore Startup folder
            ProgressReportLog(progress,log, 90, ">>> Install Folder: 'Startup'");
            if (!RestoreFolder(startupFolder, FlashFx.StartupFolder, true))
            {
                ProgressReportLog(progress,log, 100, "Error: cannot restore Startup folder!");
                return false;
            }

            // Restore USBReconn folder
            ProgressReportLog(progress, log, 95, ">>> Install Folder: 'USBReconnFolder'");
            if (!RestoreFolder(usbReconnFolder, FlashFx.USBReconnFolder, true))
            {
                // Unlike the other steps, a failure here is logged and the restore continues.
                ProgressReportLog(progress, log, 100, "Error: cannot restore USBReconnFolder folder!");
            }


            // Cleanup temporary backup directory in \Temp
            FS.DeleteDirectory(baseFolder, true);
            if (zipFileName.EndsWith("upgrade_2.2.0.0.zip")) FS.DeleteDirectory(FlashFx.AppData2Folder, true);

            // Create config file when everything is finished
            try 
            {
                // Cold boot
                if (!saveSerial)
                {
                    // Writes an empty run-once file, which SilentUpgrade may then overwrite with
                    // UpgradeConfig.
                    File.CreateText(FlashFx.RunOncePath).Dispose();
                }
                else // Warm boot with Serial
                {
                    // Re-saves the current token as the run-once file, carrying the Serial loaded
                    // at startup when it is not empty.
                    var lastToken = new TokenFile(FlashFx.TokenFilePath, false);
                    if (!string.IsNullOrEmpty(Serial)) lastToken["serial"] = Serial;
                    lastToken.Save(FlashFx.RunOncePath);
                    ProgressReportLog(progress, log, 99, string.Format(">>> Restore serial number {0}", Serial));
                }
            }
            catch 
            { 
                ProgressReportLog(progress, log, 100, "Error: upgrade failed, cannot create 'readonce' file!"); 
                return false; 
            }

            ProgressReportLog(progress, log, 100, "The Installation completed successfully. Please press below button to start.");
            return true;
        }

        /// <summary>
        /// A missing source counts as success. Otherwise the target is optionally deleted, the
        /// source copied in and then deleted, so each extracted folder is consumed once it is
        /// restored. Any exception returns false.
        /// </summary>
        private static bool RestoreFolder(string source, string target, bool clearTarget)
        {
            if (Directory.Exists(source))
            {
                try
                {
                    if (Directory.Exists(target) & clearTarget) Directory.Delete(target, true);
                    DirectoryHelper.CopyAll(source, target);
                    Directory.Delete(source, true);
                }
                catch(Exception)
                {
                    return false;
                }
            }

            return true;
        }

        private static bool CheckMD5Hash(string file)
        {
            var retval = false;
            var md5FileName = Path.ChangeExtension(file, "md5");

            // Check MD5 hash
            if (File.Exists(md5FileName))
            {
                try
                {
                    // Get md5 hash from zip file
                    var md5Hash = MD5Helper.GetMD5Hash(file);

                    // Line by line read md5 file until eof or until hash is valid
                    using (var stream = File.OpenText(md5FileName))
                        for (string line = null; (line = stream.ReadLine()) != null && !retval; )
                            retval = md5Hash.Equals(line);
                }
                catch (Exception)
                {
                }
            }

            return retval;
        }

        private static void ProgressReportLog(ProgressHelper progress, string log, int val, string msg)
        {
            // The log is written first, then progress is reported, and the progress range scales
            // val.
            Log(log, msg);
            progress.Report(val, msg);
        }

        private static string CreateLog(string name)
        {
            // Create temporary log file
            var log = string.Format(@"\Temp\{0}.log", name);
            // Each operation starts from an empty log with a fixed name per operation, such as
            // \Temp\silent.log, reused across runs.
            FS.DeleteFile(log);

            return log;
        }

        private static void Log(string log, string msg)
        {
            try
            {
                // Log next step
                using (var stream = File.AppendText(log))
                {
                    // Each call opens, appends one "UTC-time|message" line and closes the file.
                    // Write errors are ignored, so logging never stops an operation.
                    var timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    stream.WriteLine(string.Format("{0}|{1}", timestamp, msg));
                }
            }
            catch (Exception)
            {
            }
        }

        private static void FlushLog(string log, string msg, string timestamp)
        {
            var name = Path.GetFileNameWithoutExtension(log);
            var logfile = string.Format("{0}_{1}.log", name, timestamp);

            Log(log, msg);
            try
            {
                // Any error skips the remaining steps silently. For example, a failed copy to
                // LogsFolder leaves the temp log undeleted, and the next CreateLog for that name
                // removes it.
                File.Copy(log, Path.Combine(FlashFx.LogsFolder, logfile), true);
                if (IsUsbStickInserted)
                {
                    if (!Directory.Exists(FlashFx.UpgradeLogFolder))
                        Directory.CreateDirectory(FlashFx.UpgradeLogFolder);
                    File.Copy(log, Path.Combine(FlashFx.UpgradeLogFolder, logfile), true);
                }
                File.Delete(log);
            }
            catch (Exception)
            {
            }
        }
    }
}
