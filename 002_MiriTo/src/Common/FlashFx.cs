/*
 * Builds every storage path the program uses as static strings. The static constructor fixes three
 * root names and the folders formatted under them. It decides once where the temp folder and zip
 * files go, based on whether the storage card directory exists at that moment. It then calls
 * Initialize, which derives the application folders and file paths under a root on the flash disk.
 * CheckFolders then creates the local folders on disk and empties the card temp folder.
 */
using System.IO;

namespace MiriTo.Common
{
    public static class FlashFx
    {
        public static string HardDisk { get; private set; }
        public static string StorageCard { get; private set; }
        public static string FlashFxDisk { get; private set; }

        public static string AppExecFolder { get; private set; }
        public static string AppDataFolder { get; private set; }
        public static string ConfigFolder { get; private set; }
        public static string DatabaseFolder { get; private set; }
        public static string LogsFolder { get; private set; }
        public static string ResultsFolder { get; private set; }
        public static string AppData2Folder { get; private set; }
        public static string Database2Folder { get; private set; }

        public static string TempFolder { get; private set; }
        public static string StartupFolder { get; private set; }
        public static string USBReconnFolder { get; private set; }
        public static string PCSyncFolder { get; private set; }
        public static string BackupFolder { get; private set; }
        public static string BackupCsvFolder { get; private set; }
        public static string UpgradeFolder { get; private set; }
        public static string UpgradeLogFolder { get; private set; }
        public static string MeasModeFolder { get; private set; }
        public static string ScreenshotFolder { get; private set; }
        public static string FastSGCLogSdFolder { get; private set; }
        public static string FastSGCLogUsbFolder { get; private set; }

        public static string AppDataPath { get; private set; }
        public static string AppConfResultsPath { get; private set; }
        public static string AppDataResultsPath { get; private set; }
        public static string AssetPath { get; private set; }
        public static string DatabasePath { get; private set; }
        public static string Database2Path { get; private set; }
        public static string RunOncePath { get; private set; }

        public static string PgaCsvZipPath { get; private set; }
        public static string PgaTxtZipPath { get; private set; }
        public static string BackupZipPath { get; private set; }

        public static string UpgradeLog { get; private set; }
        public static string UpgradeConfig { get; private set; }
        public static string TokenFilePath { get; private set; }

        public static string MockDataPath { get; private set; }
        public static string GetInfoLog { get; private set; }
        public static string DatabaseUpgradeFolder { get; private set; }

        static FlashFx()
        {
            // Every other path is formatted or combined onto one of these three roots, so changing
            // a root moves all paths built on it.
            HardDisk     = "\\USBDisk";
            StorageCard  = "\\MicroSD2";
            FlashFxDisk  = "\\eMMC3";

            // The backslashes are written out by hand here, so PCSyncFolder becomes
            // "\USBDisk\MiriTo2\PCSync".
            PCSyncFolder = string.Format("{0}\\MiriTo2\\PCSync", HardDisk);
            BackupFolder = string.Format("{0}\\MiriTo2\\Service Data", HardDisk);
            BackupCsvFolder = string.Format("{0}\\MiriTo2\\Customer Results", HardDisk);
            UpgradeFolder = string.Format("{0}\\MiriTo2\\Upgrade", HardDisk);
            UpgradeLogFolder = string.Format("{0}\\MiriTo2\\Upgrade Logs", HardDisk);
            MeasModeFolder = string.Format("{0}\\MiriTo2\\Measurement Mode", HardDisk);
            ScreenshotFolder = string.Format("{0}\\MiriTo2\\Screenshots", HardDisk);

            StartupFolder = string.Format("{0}\\Startup", FlashFxDisk);
            USBReconnFolder = string.Format("{0}\\USBReconn", FlashFxDisk);

            FastSGCLogSdFolder = string.Format("{0}\\MiriTo2\\FastSGC", StorageCard);
            FastSGCLogUsbFolder = string.Format("{0}\\MiriTo2\\FastSGC", HardDisk);

            DatabaseUpgradeFolder = string.Format("{0}\\Database", HardDisk);
            // This token file sits at the device root, outside all three storage roots.
            TokenFilePath = "\\.mirito";

            UpgradeConfig = Path.Combine(UpgradeFolder, "upgrade.cfg");

            // Only the static constructor sets these paths, so the choice is made once and a card
            // inserted later does not move them.
            if (!Directory.Exists(StorageCard))
            {
                // Without the card, the temp folder and the three zip files sit directly at the
                // device root.
                TempFolder = "\\Temp";
                PgaCsvZipPath = "\\pga.csv.zip";
                PgaTxtZipPath = "\\pga.txt.zip";
                BackupZipPath = "\\backup.zip";
            }
            else 
            {
                // Combining with the relative "MiriTo\Temp" gives "\MicroSD2\MiriTo\Temp", and the
                // zip paths below are nested inside it.
                TempFolder = Path.Combine(StorageCard, "MiriTo\\Temp");
                PgaCsvZipPath = Path.Combine(TempFolder, "pga.csv.zip");
                PgaTxtZipPath = Path.Combine(TempFolder, "pga.txt.zip");
                BackupZipPath = Path.Combine(TempFolder, "backup.zip");
            }
            
            // This call has to come last because Initialize reads StorageCard and MeasModeFolder.
            // Path.Combine throws ArgumentNullException if either is still null.
            Initialize(Path.Combine(FlashFxDisk, "MiriTo"));
        }

        /// <summary>
        /// Re-derives every path under the given root, so a later call rebases these folders
        /// without touching the constructor's paths. For example, root "\eMMC3\MiriTo" yields
        /// DatabasePath "\eMMC3\MiriTo\AppData\Database\mirito.kpd". AppData2Folder and
        /// MockDataPath do not depend on the root.
        /// </summary>
        public static void Initialize(string root)
        {
            AppExecFolder = root;
            AppDataFolder = Path.Combine(AppExecFolder, "AppData");
            // This path is always built on StorageCard, even when no card is present. That is why
            // CheckFolders checks for the card before creating it.
            AppData2Folder = Path.Combine(StorageCard, "MiriTo\\Backup\\AppData");

            ConfigFolder = Path.Combine(AppDataFolder, "Config");
            DatabaseFolder = Path.Combine(AppDataFolder, "Database");
            LogsFolder = Path.Combine(AppDataFolder, "Logs");
            ResultsFolder = Path.Combine(AppDataFolder, "Result");
            Database2Folder = Path.Combine(AppData2Folder, "Database");

            AppDataPath = Path.Combine(ConfigFolder, "AppData.xml");
            AppConfResultsPath = Path.Combine(ResultsFolder, "AppConf.xml");
            AppDataResultsPath = Path.Combine(ResultsFolder, "AppData.xml");
            AssetPath = Path.Combine(ConfigFolder, "Asset.xml");
            DatabasePath = Path.Combine(DatabaseFolder, "mirito.kpd");
            Database2Path = Path.Combine(Database2Folder, "mirito.ext.kpd");
            RunOncePath = Path.Combine(AppExecFolder, "runonce");

            UpgradeLog = Path.Combine(LogsFolder, "upgrade.log");
            MockDataPath = Path.Combine(MeasModeFolder, "MeasurementMode.xml");
            GetInfoLog = Path.Combine(LogsFolder, "get-info.log");
        }

        /// <summary>
        /// Creates any missing application folder and recreates the card temp folder as empty, so
        /// it should run after Initialize has set the folder paths. Directory.CreateDirectory also
        /// creates missing parent folders.
        /// </summary>
        public static void CheckFolders()
        {
            if (!Directory.Exists(AppDataFolder))
            {
                Directory.CreateDirectory(AppDataFolder);
            }

            if (!Directory.Exists(ConfigFolder))
            {
                Directory.CreateDirectory(ConfigFolder);
            }

            if (!Directory.Exists(DatabaseFolder))
            {
                Directory.CreateDirectory(DatabaseFolder);
            }

            if (!Directory.Exists(LogsFolder))
            {
                Directory.CreateDirectory(LogsFolder);
            }

            if (!Directory.Exists(ResultsFolder))
            {
                Directory.CreateDirectory(ResultsFolder);
            }

            // The secondary backup folders are created only when the storage card root exists at
            // the time of the call.
            if (Directory.Exists(StorageCard) && !Directory.Exists(AppData2Folder))
            {
                Directory.CreateDirectory(AppData2Folder);
            }

            if (Directory.Exists(StorageCard) && !Directory.Exists(Database2Folder))
            {
                Directory.CreateDirectory(Database2Folder);
            }

            // This plain prefix test is true only for the card-based "\MicroSD2\MiriTo\Temp", not
            // for the root "\Temp".
            if (TempFolder.StartsWith(StorageCard))//MicroSD2
            {
                if (Directory.Exists(TempFolder))
                {
                    // A recursive delete followed by a create leaves the folder empty, so any zip
                    // files left there from an earlier run are discarded on each call.
                    Directory.Delete(TempFolder, true);
                }
                Directory.CreateDirectory(TempFolder);
            }
        }
    }
}
