/*
 * Collects the fixed strings used in host commands: field keys, result words, error keys and
 * filter option values. All are const string, so they are fixed at compile time and copied into
 * the code that uses them. FieldNames reuses two CmdResult values, so those result words and their
 * field keys cannot drift apart. Grouped values use a pipe as separator, as in Error|NoFileFound
 * or Asset|Type|Transformer.
 */
namespace MiriTo.Host.BusinessObjects
{
    /// <summary>
    /// Every value here equals its member name, except the five Filter entries, which use a
    /// pipe-separated form. Renaming a member therefore does not change the wire string, but
    /// editing a value does.
    /// </summary>
    public static class FieldNames
    {
        public const string Get = "Get";
        public const string Ack = "Ack";
        /// <summary>
        /// These alias CmdResult constants, so the field key and the result word are the same
        /// string. Changing CmdResult changes these keys too.
        /// </summary>
        public const string Success = CmdResult.Success;
        public const string Failure = CmdResult.Failure;
        public const string Msg = "Msg";
        /// <summary>
        /// The CmdError strings use this same word as their prefix before a pipe.
        /// </summary>
        public const string Error = "Error";

        public const string TcpPort = "TcpPort";
        public const string Protocol = "Protocol";

        public const string TaskId = "TaskId";
        public const string RunningTaskId = "RunningTaskId";
        public const string Cancel = "Cancel";

        public const string Id = "Id";
        public const string MD5 = "MD5";

        public const string Unknown = "Unknown";

        public const string Transfer = "Transfer";

        public const string Version = "Version";
        public const string Serial = "Serial";
        public const string Guid = "Guid";

        public const string SyncEnable = "SyncEnable";

        public const string FileInfo = "FileInfo";
        public const string FileLength = "FileLength";

        public const string CopyFileFromDevice = "CopyFileFromDevice";
        public const string CopyFileOnDevice = "CopyFileOnDevice";
        public const string CopyFileToDevice = "CopyFileToDevice";

        public const string DeleteDeviceFile = "DeleteDeviceFile";
        public const string DeviceFileExists = "DeviceFileExists";

        public const string CreateDeviceDirectory = "CreateDeviceDirectory";
        public const string DeleteDeviceDirectory = "DeleteDeviceDirectory";

        public const string DeviceDirectoryItems = "DeviceDirectoryItems";

        public const string CreateProcess = "CreateProcess";

        public const string LocalFileName = "LocalFileName";
        public const string RemoteFileName = "RemoteFileName";

        public const string ExistingFileName = "ExistingFileName";
        public const string NewFileName = "NewFileName";

        public const string Overwrite = "Overwrite";

        public const string Recurse = "Recurse";
        public const string FileName = "FileName";
        public const string PathName = "PathName";

        public const string CommandLine = "CommandLine";

        public const string DeviceStatus = "DeviceStatus";
        public const string DeviceDetails = "DeviceDetails";
        public const string DeviceStatistics = "DeviceStatistics";

        public const string CreateDataBackup = "CreateDataBackup";
        public const string FilterService = "FilterService";
        public const string ProbeService = "ProbeService";

        public const string TimeZoneName = "TimeZoneName";
        public const string TimeZoneOffset = "TimeZoneOffset";
        public const string TimeZoneOffsetTicks = "TimeZoneOffsetTicks";

        public const string CurrentDateTime = "CurrentDateTime";
        public const string CurrentDateTimeTicks = "CurrentDateTimeTicks";

        public const string DateTimeFormat = "DateTimeFormat";

        public const string TotalAssets = "TotalAssets";
        public const string TotalAssetsTRN = "TotalAssetsTRN";

        public const string TotalProbes = "TotalProbes";
        public const string TotalProbesTRN = "TotalProbesTRN";
        public const string TotalProbesOilTRN = "TotalProbesOilTRN";

        public const string Equipment = "Equipment";
        public const string EquipType = "EquipType";

        public const string Location = "Location";
        public const string SamplingPoint = "SamplingPoint";

        public const string MfrName = "MfrName";
        public const string MfrModel = "MfrModel";

        /// <summary>
        /// Inside FieldNames, simple names such as DateTime, Guid, Type, File and Directory resolve
        /// to these members ahead of any same-named type.
        /// </summary>
        public const string DateTime = "DateTime";
        public const string DateTimeTicks = "DateTimeTicks";

        public const string OilType = "OilType";
        public const string MeasType = "MeasType";

        public const string Comment = "Comment";

        /// <summary>
        /// These five keys are the only FieldNames values that differ from their member names. The
        /// pipe joins a group word and an item, the same shape CmdError and CmdFilter use.
        /// </summary>
        public const string FilterAssetType = "Filter|AssetType";
        public const string FilterSource = "Filter|Source";
        public const string FilterRawResults = "Filter|RawResults";
        public const string FilterStartDateTime = "Filter|StartDateTime";
        public const string FilterEndDateTime = "Filter|EndDateTime";

        public const string Assets = "Assets";
        public const string Probes = "Probes";

        public const string Probe = "Probe";
        public const string ProbeRaw = "ProbeRaw";

        public const string StartIndex = "StartIndex";
        public const string TotalItems = "TotalItems";
        public const string ItemsSend = "ItemsSend";
        public const string ItemsRemain = "ItemsRemain";

        public const string ProbeAssetPage = "ProbeAssetPage";
        public const string AssetPage = "AssetPage";
        public const string ProbePage = "ProbePage";

        public const string PageSize = "PageSize";
        public const string PageDown = "PageDown";
        public const string PageUp = "PageUp";
        public const string PageTotal = "PageTotal";
        public const string PageCurrent = "PageCurrent";

        public const string Type = "Type";

        public const string AssetPageDto = "AssetPageDto";
        public const string ProbeAssetPageDto = "ProbeAssetPageDto";

        public const string AssetTable = "AssetTable";

        public const string ImportDto = "ImportDto";
        public const string StatusDto = "StatusDto";

        public const string File = "File";
        public const string Directory = "Directory";
    }

    /// <summary>
    /// Status words, each value equal to its member name. Success and Failure also serve as
    /// FieldNames keys.
    /// </summary>
    public static class CmdResult
    {
        public const string None = "None";
        public const string Success = "Success";
        public const string Failure = "Failure";
        public const string Busy = "Busy";
        public const string Progress = "Progress";
        public const string Canceled = "Canceled";
    }

    /// <summary>
    /// Error strings carry an Error| prefix, which keeps them distinct from the plain result words
    /// in CmdResult.
    /// </summary>
    public static class CmdError
    {
        public const string NoLogFiles = "Error|NoLogFiles";
        public const string NoFileFound = "Error|NoFileFound";
    }

    /// <summary>
    /// Asset-type values follow Asset|Type|&lt;name&gt;, using the four EquipmentType names other
    /// than None. Source values follow Source|&lt;name&gt;.
    /// </summary>
    public static class CmdFilter
    {
        public const string Transformer = "Asset|Type|Transformer";
        public const string TapChanger = "Asset|Type|TapChanger";
        public const string CircuitBreaker = "Asset|Type|CircuitBreaker";
        public const string Other = "Asset|Type|Other";

        /// <summary>
        /// Only four sources appear, matching MeasType members. None and SystemFlush have no filter
        /// string here.
        /// </summary>
        public const string Oil = "Source|Oil";
        public const string Gas = "Source|Gas";
        public const string SystemCheck = "Source|SystemCheck";
        public const string LeakTest = "Source|LeakTest";
    }
}
