/*
 * Holds the fixed device drive roots and every folder and file path the application uses, all as
 * static properties set by the static constructor. The constructor first derives the USB-stick and
 * drive-root paths. It then chooses where temporary files go by whether the storage card directory
 * exists at that moment, and finally calls Initialize with the default application root.
 * Initialize can be called again to move the paths that hang off the application root, and
 * CheckFolders creates the folders those paths need on disk. Paths set only in the constructor do
 * not follow a later Initialize call.
 */
using System;
using System.IO;

namespace MiriTo.Common
{
    /// <summary>
    /// https://en.wikipedia.org/wiki/Singleton_pattern
    /// </summary>
    public static class FlashFx
    {
        /// <summary>
        /// Root of the USB stick; the upgrade form treats the existence of this directory as the
        /// stick being inserted, and all PC exchange folders are built below it.
        /// </summary>
        public static string HardDisk { get; private set; }

        /// <summary>
        /// Own custom, permanently inserted into the device, can be used for temporary storage of files.
        /// </summary>
        public static string StorageCard { get; private set; }

        /// <summary>
        /// Flash Filesystem - see https://www.opennetcf.com/support/knowledgebase/items/how-do-you-edit-the-flashfx-pro-9-0-ini-to-adjust-the-flashfxdisks-drive-letter
        /// </summary>
        public static string FlashFxDisk { get; private set; }

        /// <summary>
        /// The folder where all the binaries and config are stored
        /// </summary>
        public static string AppExecFolder { get; private set; }

        /// <summary>
        /// The main data container folder of the app
        /// </summary>
        public static string AppDataFolder { get; private set; }

        public static string ConfigFolder { get; private set; }

        public static string DatabaseFolder { get; private set; }

        public static string LogsFolder { get; private set; }

        public static string ResultsFolder { get; private set; }

        /// <summary>
        /// Lies under the storage card, not under the application root, so Initialize leaves its
        /// location unchanged whatever root it is given.
        /// </summary>
        public static string AppData2Folder { get; private set; }

        public static string Database2Folder { get; private set; }

        /// <summary>
        /// Folder for Temporary file/data storage
        /// </summary>
        public static string TempFolder { get; private set; }

        /// <summary>
        /// Set only by the static constructor; the upgrade form starts the launcher executable from
        /// this folder.
        /// </summary>
        public static string StartupFolder { get; private set; }
        
        public static string USBReconnFolder { get; private set; }

        /// <summary>
        /// Directory on the USB stick for syncing to PC
        /// </summary>
        public static string PCSyncFolder { get; private set; }

        /// <summary>
        /// Directory for the app internal backup & restore
        /// </summary>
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

        public static string DatabaseUpgradeFolder { get ; private set; }

        static FlashFx()
        {
            HardDisk = "\\USBDisk";
            StorageCard = "\\MicroSD2";
            FlashFxDisk = "\\eMMC3";
            // All folders used for exchange with a PC live on the USB stick below MiriTo2.
            PCSyncFolder = String.Format("{0}\\MiriTo2\\PCSync", HardDisk);
            BackupFolder = String.Format("{0}\\MiriTo2\\Service Data", HardDisk);
            BackupCsvFolder = String.Format("{0}\\MiriTo2\\Customer Results", HardDisk);
            UpgradeFolder = String.Format("{0}\\MiriTo2\\Upgrade", HardDisk);
            UpgradeLogFolder = String.Format("{0}\\MiriTo2\\Upgrade Logs", HardDisk);
            MeasModeFolder = String.Format("{0}\\MiriTo2\\Measurement Mode", HardDisk);
            ScreenshotFolder = String.Format("{0}\\MiriTo2\\Screenshots", HardDisk);
            StartupFolder = String.Format("{0}\\Startup", FlashFxDisk);
            USBReconnFolder = String.Format("{0}\\USBReconn", FlashFxDisk);
            FastSGCLogSdFolder = String.Format("{0}\\MiriTo2\\FastSGC", StorageCard);
            FastSGCLogUsbFolder = String.Format("{0}\\MiriTo2\\FastSGC", HardDisk);
            DatabaseUpgradeFolder = String.Format("{0}\\Database", HardDisk);
            // Fixed at the filesystem root, independent of the three drive roots.
            TokenFilePath = "\\.mirito";
            UpgradeConfig = Path.Combine(UpgradeFolder, "upgrade.cfg");

            // The card is checked only once, when the type is first used; inserting or removing it
            // later does not move the temporary paths.
            if (!Directory.Exists(StorageCard))
            {
                // Without the card, the temporary folder and the zip files sit directly at the
                // filesystem root.
                TempFolder = "\\Temp";
                PgaCsvZipPath = "\\pga.csv.zip";
                PgaTxtZipPath = "\\pga.txt.zip";
                BackupZipPath = "\\backup.zip";
            }
            else
            {
                // With the card present, temporary data goes to a folder on it, for example
                // \MicroSD2\MiriTo\Temp\backup.zip.
                TempFolder = Path.Combine(StorageCard, @"MiriTo\Temp");
                PgaCsvZipPath = Path.Combine(TempFolder, "pga.csv.zip");
                PgaTxtZipPath = Path.Combine(TempFolder, "pga.txt.zip");
                BackupZipPath = Path.Combine(TempFolder, "backup.zip");
            }
            
            // The application root defaults to \eMMC3\MiriTo; Initialize may be called again
            // with another root to move every derived path.
            Initialize(Path.Combine(FlashFxDisk, "MiriTo"));
        }

        /// <summary>
        /// Sets the application root and derives the config, database, log and result folders and
        /// their files from it; for root \eMMC3\MiriTo, DatabasePath becomes
        /// \eMMC3\MiriTo\AppData\Database\mirito.kpd. Nothing is created on disk here; CheckFolders
        /// does that. Reads StorageCard and MeasModeFolder, so those must be set before the first
        /// call, which the static constructor ensures by calling this last.
        /// </summary>
        public static void Initialize(string root)
        {
            AppExecFolder = root;
            AppDataFolder = Path.Combine(AppExecFolder, "AppData");

            AppData2Folder = Path.Combine(StorageCard, @"MiriTo\Backup\AppData");

            ConfigFolder   = Path.Combine(AppDataFolder, "Config");
            DatabaseFolder = Path.Combine(AppDataFolder, "Database");
            LogsFolder     = Path.Combine(AppDataFolder, "Logs");
            ResultsFolder  = Path.Combine(AppDataFolder, "Result");

            // Follows the card-based folder, giving \MicroSD2\MiriTo\Backup\AppData\Database.
            Database2Folder = Path.Combine(AppData2Folder, "Database");

            AppDataPath           = Path.Combine(ConfigFolder, "AppData.xml");
        	AppConfResultsPath    = Path.Combine(ResultsFolder, "AppConf.xml");
			AppDataResultsPath    = Path.Combine(ResultsFolder, "AppData.xml");
            AssetPath             = Path.Combine(ConfigFolder, "Asset.xml");

            DatabasePath          = Path.Combine(DatabaseFolder, "mirito.kpd");
            Database2Path         = Path.Combine(Database2Folder, "mirito.ext.kpd");

            RunOncePath           = Path.Combine(AppExecFolder, "runonce");

            UpgradeLog            = Path.Combine(LogsFolder, "upgrade.log");

            // Lives in the measurement mode folder on the USB stick, so it does not follow the
            // root passed in.
            MockDataPath          = Path.Combine(MeasModeFolder, "MeasurementMode.xml");
            GetInfoLog            = Path.Combine(LogsFolder, "get-info.log");
        }

        /// <summary>
        /// Creates any missing application folders for the current paths; Initialize must have run,
        /// which the static constructor guarantees. Card-based folders are created only while the
        /// card directory exists, and when the temporary folder lies on the card it is emptied on
        /// every call.
        /// </summary>
        public static void CheckFolders()
        {
            if (!Directory.Exists(AppDataFolder))
                Directory.CreateDirectory(AppDataFolder);

            if (!Directory.Exists(ConfigFolder))
                Directory.CreateDirectory(ConfigFolder);

            if (!Directory.Exists(DatabaseFolder))
                Directory.CreateDirectory(DatabaseFolder);

            if (!Directory.Exists(LogsFolder))
                Directory.CreateDirectory(LogsFolder);

            if (!Directory.Exists(ResultsFolder))
                Directory.CreateDirectory(ResultsFolder);

            if (Directory.Exists(StorageCard) && !Directory.Exists(AppData2Folder))
                Directory.CreateDirectory(AppData2Folder);

            if (Directory.Exists(StorageCard) && !Directory.Exists(Database2Folder))
                Directory.CreateDirectory(Database2Folder);

            // A plain string prefix test: true only when the constructor found the card, since
            // otherwise TempFolder is \Temp.
            if (TempFolder.StartsWith(StorageCard))
            {
                // Recursive delete removes all leftover temporary files before the folder is made
                // again, empty.
                if (Directory.Exists(TempFolder))
                    Directory.Delete(TempFolder, true);
                Directory.CreateDirectory(TempFolder);
            }
        }
    }
}
