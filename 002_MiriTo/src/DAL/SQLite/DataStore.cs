namespace MiriTo.DAL.SQLite
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Data;
    using System.Data.SQLite;
    using System.Globalization;
    using System.Xml.Serialization;

    using NLog;

    using MiriTo.Common;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Common.Helpers;
    using MiriTo.DAL.BusinessObjects;
    using MiriTo.DAL.Entities;
    using MiriTo.DAL.Interfaces;
    using MiriTo.DAL.Dto;
    using MiriTo.ThirdParty;

    /// <summary>
    /// Paths and connection strings live in static fields so the static setup steps can reach them;
    /// constructing another DataStore overwrites them for every instance in the process.
    /// </summary>
    public class DataStore : IDataStore
    {
        #region Members
        private        SQLiteConnection connection;

        /// <summary>
        /// Written into Config as 'DatabaseVersion' when a new file is created; Upgrade_3_4 acts
        /// only on a stored 3, while Fix_Point_Timestamp_4 and Downgrade_4_3 act only on a stored
        /// 4.
        /// </summary>
        private const  int    dbVersion = 4;
        private const  string dbPassword = "<database-password>";
        /// <summary>
        /// Every Timestamp is written and compared as text in this layout. The fields are fixed
        /// width and run from year down to second, so string comparison with &gt;, = or BETWEEN
        /// orders the same way as time does. The trailing Z is literal text; DateTime.ToString does
        /// not convert the value to UTC.
        /// </summary>
        private const  string dateTimeFormat = "yyyy-MM-ddTHH:mm:ssZ";

        /// <summary>
        /// {0} is the file path and {1} the password. DateTimeKind=Utc makes the provider mark the
        /// DateTime values it reads as UTC, and Version=3 selects the SQLite 3 file format.
        /// </summary>
        private const string connectionTemplate = "Data Source={0};Password={1};Version=3;DateTimeKind=Utc;";

        /// <summary>
        /// Main file path; set by every constructor and read by the static upgrade, raw-data and
        /// disk steps.
        /// </summary>
        private static string dbPath;
        /// <summary>
        /// Second file that receives raw points; set only when the constructor gets a non-empty
        /// path2 whose directory exists, and cleared by Upgrade_3_4. Most readers test it with
        /// File.Exists, which returns false for null.
        /// </summary>
        private static string db2Path;
        private static string connectionString;
        /// <summary>
        /// Used only to create the second file in HandleRawData; all later access to that file goes
        /// through ATTACH on a main-file connection.
        /// </summary>
        private static string connection2String;
        #endregion Members

        #region Queries

        private static readonly IEnumerable<string> createQueries = new[] {
            "PRAGMA encoding     = 'UTF-8';",
            "PRAGMA foreign_keys = ON;",
            "BEGIN TRANSACTION;",
            @"CREATE TABLE [Asset] (
                [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                [EquipmentId] INTEGER NOT NULL,
                [SerialId]    INTEGER NOT NULL,
                [LocationId]  INTEGER NOT NULL,
                [SampPointId] INTEGER NOT NULL,
                [MfrModelId]  INTEGER NOT NULL,
                FOREIGN KEY ([EquipmentId]) REFERENCES [AssetEquipment](Id),
                FOREIGN KEY ([SerialId])    REFERENCES [AssetSerial]   (Id),
                FOREIGN KEY ([LocationId])  REFERENCES [AssetLocation] (Id),
                FOREIGN KEY ([SampPointId]) REFERENCES [AssetSampPoint](Id),
                FOREIGN KEY ([MfrModelId])  REFERENCES [AssetMfrModel] (Id)
            );",
            @"CREATE TABLE [AssetEquipment] (
                [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                [Type]        TEXT NOT NULL,
                [Name]        TEXT NOT NULL
            );",
            @"CREATE TABLE [AssetSerial] (
                [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                [Name]        TEXT NOT NULL
            );",
            @"CREATE TABLE [AssetLocation] (
                [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                [Name]        TEXT NOT NULL
            );",
            @"CREATE TABLE [AssetSampPoint] (
                [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                [Name]        TEXT NOT NULL
            );",
            @"CREATE TABLE [AssetMfrName] (
                [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                [Name]        TEXT NOT NULL
            );",
            @"CREATE TABLE [AssetMfrModel] (
                [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                [MfrId]       INTEGER NOT NULL,
                [Name]        TEXT NOT NULL,
                FOREIGN KEY ([MfrId]) REFERENCES [AssetMfrName](Id)
            );",
            @"CREATE TABLE [Probe] (
                [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                [AssetId]     INTEGER NOT NULL,
                [MeasType]    TEXT NOT NULL,
                [OilType]     TEXT NOT NULL,
                [CalcMethod]  TEXT NOT NULL,
                [Timestamp]   DATETIME NOT NULL,
                [Errors]      INTEGER NOT NULL,
                [HydrCalibr]  INTEGER NOT NULL,
                [Comment]     TEXT NOT NULL,
                [AppSerial]   TEXT NOT NULL,
                [AppVersion]  TEXT NOT NULL,
                [PgaSerial]   TEXT NOT NULL,
                [PgaVersion]  TEXT NOT NULL,
                FOREIGN KEY ([AssetId]) REFERENCES [Asset](Id)
            );",
            @"CREATE TABLE [Point] (
                [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                [ProbeId]     INTEGER NOT NULL,
                [Name]        TEXT NOT NULL,
                [Path]        TEXT NOT NULL,
                [Value]       REAL NOT NULL,
                FOREIGN KEY ([ProbeId]) REFERENCES [Probe](Id)
            );",
            @"CREATE TABLE [Config] (
                [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                [Name]        TEXT NOT NULL,
                [Value]       TEXT NOT NULL
            );",
            @"CREATE TRIGGER [DeleteAssetDependencies]
                BEFORE DELETE ON [Asset]
                FOR EACH ROW BEGIN
                    DELETE FROM [Probe] WHERE [AssetId] = old.Id;
                END",
            @"CREATE TRIGGER [DeleteProbeDependencies]
                BEFORE DELETE ON [Probe]
                FOR EACH ROW BEGIN
                    DELETE FROM [Point] WHERE [ProbeId] = old.Id;
                END",
            @"CREATE TRIGGER [DeleteMfrNameDependencies]
                BEFORE DELETE ON [AssetMfrName]
                FOR EACH ROW BEGIN
                    DELETE FROM [AssetMfrModel] WHERE [MfrId] = old.Id;
                END",
            @"CREATE INDEX IF NOT EXISTS [PointIndex]          ON [Point]([ProbeId],[Path]);",
            @"CREATE INDEX IF NOT EXISTS [ProbeTimestampIndex] ON [Probe]([Timestamp]);",
            $@"INSERT INTO [Config] ([Name], [Value]) VALUES('DatabaseVersion', '{dbVersion}');",
            @"COMMIT;"
        };

        /// <summary>
        /// Schema for the second file: only a Point table and its index, with no foreign key,
        /// because the Probe rows it refers to stay in the main file and the two files meet only
        /// through ATTACH.
        /// </summary>
        private static readonly IEnumerable<string> createQueries2 = new[] {
            "PRAGMA encoding = 'UTF-8';",
            "BEGIN TRANSACTION;",
            @"CREATE TABLE [Point] (
                [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                [ProbeId]     INTEGER NOT NULL,
                [Name]        TEXT NOT NULL,
                [Path]        TEXT NOT NULL,
                [Value]       REAL NOT NULL
            );",
            @"CREATE INDEX IF NOT EXISTS [PointIndex]          ON [Point]([ProbeId],[Path]);",
            @"COMMIT;"
        };

        /// <summary>
        /// Run on the same command right after each statement in ExecuteNonQuery; the value is per
        /// connection, so it reports the last row inserted through that connection.
        /// </summary>
        private const  string getLastInsertId                 = @"SELECT last_insert_rowid();";
        /// <summary>
        /// Returns no row when Config lacks the entry; ExecuteScalar then maps the missing value to
        /// 0, which none of the version checks accept.
        /// </summary>
        private const  string selectVersion                   = @"SELECT [Value] FROM [Config] WHERE [Name] = 'DatabaseVersion' LIMIT 1;";
        private const  string selectAppVersion                = @"SELECT [Value] FROM [Config] WHERE [Name] = 'AppVersion' LIMIT 1;";
        private const  string updateVersion                   = @"UPDATE [Config] SET [Value] = @Value WHERE [Name] = 'DatabaseVersion';";
        private const  string createPointIndex                = @"CREATE INDEX IF NOT EXISTS [PointIndex]          ON [Point]([ProbeId],[Path]);";
        private const  string createProbeIndex                = @"CREATE INDEX IF NOT EXISTS [ProbeTimestampIndex] ON [Probe]([Timestamp]);";
        private const  string dropPointIndex                  = @"DROP INDEX IF EXISTS [PointIndex];";
        private const  string dropProbeIndex                  = @"DROP INDEX IF EXISTS [ProbeTimestampIndex];";
        private const  string reindexPoint                    = @"REINDEX [PointIndex];";
        private const  string reindexProbe                    = @"REINDEX [ProbeTimestampIndex];";
        private const  string insertAsset                     = @"INSERT INTO [Asset] ([EquipmentId], [SerialId], [LocationId], [SampPointId], [MfrModelId])
                            VALUES(@EquipmentId , @SerialId , @LocationId , @SampPointId , @MfrModelId);";
        private const  string insertAssetEquipment            = @"INSERT INTO [AssetEquipment] ([Type], [Name]) VALUES(@Type, @Name);";
        private const  string insertAssetSerial               = @"INSERT INTO [AssetSerial] ([Name]) VALUES(@Name);";
        private const  string insertAssetLocation             = @"INSERT INTO [AssetLocation] ([Name]) VALUES(@Name);";
        private const  string insertAssetSampPoint            = @"INSERT INTO [AssetSampPoint] ([Name]) VALUES(@Name);";
        private const  string insertAssetMfrName              = @"INSERT INTO [AssetMfrName] ([Name]) VALUES(@Name);";
        private const  string insertAssetMfrModel             = @"INSERT INTO [AssetMfrModel] ([MfrId], [Name]) VALUES(@MfrId, @Name);";
        private const  string insertProbe                     = @"INSERT INTO [Probe] ([AssetId], [MeasType], [OilType], [CalcMethod], [Timestamp], [Errors], [HydrCalibr], [Comment], [AppSerial], [AppVersion], [PgaSerial], [PgaVersion])
                            VALUES(@AssetId , @MeasType , @OilType , @CalcMethod , @Timestamp , @Errors , @HydrCalibr , @Comment , @AppSerial , @AppVersion , @PgaSerial , @PgaVersion);";
        private const  string insertProbeWithId               = @"INSERT INTO [Probe] ([Id], [AssetId], [MeasType], [OilType], [CalcMethod], [Timestamp], [Errors], [HydrCalibr], [Comment], [AppSerial], [AppVersion], [PgaSerial], [PgaVersion])
                            VALUES(@Id , @AssetId , @MeasType , @OilType , @CalcMethod , @Timestamp , @Errors , @HydrCalibr , @Comment , @AppSerial , @AppVersion , @PgaSerial , @PgaVersion);";
        private const  string insertPoint                     = @"INSERT INTO [Point] ([ProbeId], [Name], [Path], [Value])
                            VALUES(@ProbeId , @Name , @Path , @Value);";
        private const  string insertPointWithId               = @"INSERT INTO [Point] ([Id], [ProbeId], [Name], [Path], [Value])
                            VALUES(@Id , @ProbeId , @Name , @Path , @Value);";
        private const  string insertConfig                    = @"INSERT INTO [Config] ([Name], [Value]) VALUES(@Name, @Value);";
        /// <summary>
        /// {0} is always a table name taken from tableNames, never caller text.
        /// </summary>
        private const  string selectAllFromTable              = @"SELECT * FROM [{0}];";
        private const  string selectPointsByPath              = @"SELECT * FROM [Point] WHERE [Path]    = @Path;";
        private const  string selectPointsByProbeId           = @"SELECT * FROM [Point] WHERE [ProbeId] = @ProbeId;";
        private const  string selectPointsByProbeIdAndPath    = @"SELECT * FROM [Point] WHERE [ProbeId] = @ProbeId AND [Path] = @Path;";
        private const  string selectPointsByProbeIdAndPathIn  = @"SELECT * FROM [Point] WHERE [ProbeId] = @ProbeId AND [Path] IN ({0});";
        private const  string selectPointsByProbeIdAndName    = @"SELECT * FROM [Point] WHERE [ProbeId] = @ProbeId AND [Name] = @Name;";
        /// <summary>
        /// The Ext variants read both files and need the second file attached as 'ext' on the same
        /// connection first, which SelectPoints(string, IDictionary) does. UNION ALL keeps
        /// duplicates, so a point present in both files is returned twice.
        /// </summary>
        private const string selectPointsByPathExt = @"SELECT * FROM [Point] WHERE [Path]    = @Path                       UNION ALL SELECT * FROM [ext].[Point] WHERE [Path]    = @Path;";
        private const string selectPointsByProbeIdExt = @"SELECT * FROM [Point] WHERE [ProbeId] = @ProbeId                    UNION ALL SELECT * FROM [ext].[Point] WHERE [ProbeId] = @ProbeId;";
        private const string selectPointsByProbeIdAndPathExt = @"SELECT * FROM [Point] WHERE [ProbeId] = @ProbeId AND [Path] = @Path UNION ALL SELECT * FROM [ext].[Point] WHERE [ProbeId] = @ProbeId AND [Path] = @Path;";
        private const  string selectPointsByProbeIdAndPathInExt = @"SELECT * FROM [Point] WHERE [ProbeId] = @ProbeId AND [Path] IN ({0}) UNION ALL SELECT * FROM [ext].[Point] WHERE [ProbeId] = @ProbeId AND [Path] IN ({0});";
        private const string selectPointsByProbeIdAndNameExt = @"SELECT * FROM [Point] WHERE [ProbeId] = @ProbeId AND [Name] = @Name UNION ALL SELECT * FROM [ext].[Point] WHERE [ProbeId] = @ProbeId AND [Name] = @Name;";
        /// <summary>
        /// Self-test probes are the non-calibration rows of three measurement types with a real
        /// calculation method, newest first.
        /// </summary>
        private const string selectSelfTestProbes = @"SELECT * FROM [Probe] WHERE ([HydrCalibr] = 0) AND ([CalcMethod] != 'None') AND ([MeasType] = 'SystemCheck' OR [MeasType] = 'LeakTest' OR [MeasType] = 'SystemFlush') ORDER BY [Timestamp] DESC;";
        /// <summary>
        /// Calibration probes with a real calculation method, ordered oldest first, unlike the
        /// self-test list.
        /// </summary>
        private const  string selectHydrCalibrProbes          = @"SELECT * FROM [Probe] WHERE ([HydrCalibr] = 1) AND ([CalcMethod] != 'None') ORDER BY [Timestamp];";
        /// <summary>
        /// Comma joins in the WHERE clause act as inner joins, so an asset lacking any one lookup
        /// row, including its model's manufacturer, is not returned.
        /// </summary>
        private const  string selectAssetById                 = @"SELECT [Asset].[Id],
                [AssetEquipment].[Name] as EquipName,
                [AssetEquipment].[Type] as EquipType,
                [AssetLocation] .[Name] as Location,
                [AssetMfrName]  .[Name] as MfrName,
                [AssetMfrModel] .[Name] as MfrModel,
                [AssetSampPoint].[Name] as SampPoint,
                [AssetSerial]   .[Name] as Serial
            FROM [Asset], [AssetEquipment], [AssetLocation], [AssetMfrName], [AssetMfrModel], [AssetSampPoint], [AssetSerial]
            WHERE   [Asset].[Id]          = @AssetId
                AND [AssetEquipment].[Id] = [Asset]        .[EquipmentId]
                AND [AssetLocation] .[Id] = [Asset]        .[LocationId]
                AND [AssetSampPoint].[Id] = [Asset]        .[SampPointId]
                AND [AssetSerial]   .[Id] = [Asset]        .[SerialId]
                AND [AssetMfrModel] .[Id] = [Asset]        .[MfrModelId]
                AND [AssetMfrName]  .[Id] = [AssetMfrModel].[MfrId]
            LIMIT 1;";
        private const string selectAssetPage = @"SELECT [Asset]         .[Id]   as Id,
                     [AssetEquipment].[Name] as Name,
                     [AssetEquipment].[Type] as Type,
                     [AssetLocation] .[Name] as Location,
                     [AssetMfrName]  .[Name] as MfrName,
                     [AssetMfrModel] .[Name] as MfrModel,
                     [AssetSampPoint].[Name] as SampPoint,
                     [AssetSerial]   .[Name] as Serial
            FROM [Asset], [AssetEquipment], [AssetLocation], [AssetMfrName], [AssetMfrModel], [AssetSampPoint], [AssetSerial]
            WHERE   [Asset]         .[Id] > @AssetId
                AND [AssetEquipment].[Id] = [Asset]        .[EquipmentId]
                AND [AssetLocation] .[Id] = [Asset]        .[LocationId]
                AND [AssetSampPoint].[Id] = [Asset]        .[SampPointId]
                AND [AssetSerial]   .[Id] = [Asset]        .[SerialId]
                AND [AssetMfrModel] .[Id] = [Asset]        .[MfrModelId]
                AND [AssetMfrName]  .[Id] = [AssetMfrModel].[MfrId]
            LIMIT @Limit;";
        /// <summary>
        /// Clears all three temp page tables; SelectProbePage runs it after reading, so the temp
        /// schema of the shared connection is left empty.
        /// </summary>
        private const string dropTempProbePage = @"
                DROP TABLE IF EXISTS [temp].[ProbeAssetPage];
                DROP TABLE IF EXISTS [temp].[ProbePage];
                DROP TABLE IF EXISTS [temp].[PointPage];
            ";
        /// <summary>
        /// Filled by string.Format: {0} is the start timestamp text and {1} the row limit. The
        /// leading drops let the creates succeed even if an earlier call left the tables behind.
        /// LEFT OUTER JOIN keeps a probe whose asset rows are missing, with NULL asset columns.
        /// Only probes strictly newer than {0} qualify. PointPage then copies just the res, calc,
        /// config|limits and error points of the probes that made it into the page.
        /// </summary>
        private const string createTempProbeAssetPage = @"
                DROP TABLE IF EXISTS [temp].[ProbeAssetPage];
                DROP TABLE IF EXISTS [temp].[ProbePage];
                DROP TABLE IF EXISTS [temp].[PointPage];

                CREATE TABLE [temp].[ProbeAssetPage] AS
			        SELECT
                        [Probe].*,
                        [AssetEquipment].[Name] as Name,
                        [AssetEquipment].[Type] as Type,
                        [AssetLocation] .[Name] as Location,
                        [AssetMfrName]  .[Name] as MfrName,
                        [AssetMfrModel] .[Name] as MfrModel,
                        [AssetSampPoint].[Name] as SampPoint,
                        [AssetSerial]   .[Name] as Serial
                    FROM [Probe]
                        LEFT OUTER JOIN [Asset]          ON [Asset]         .[Id] = [Probe].[AssetId]
                        LEFT OUTER JOIN [AssetEquipment] ON [AssetEquipment].[Id] = [Asset].[EquipmentId]
                        LEFT OUTER JOIN [AssetLocation]  ON [AssetLocation] .[Id] = [Asset].[LocationId]
                        LEFT OUTER JOIN [AssetMfrModel]  ON [AssetMfrModel] .[Id] = [Asset].[MfrModelId]
                        LEFT OUTER JOIN [AssetMfrName]   ON [AssetMfrName]  .[Id] = [AssetMfrModel].[MfrId]
                        LEFT OUTER JOIN [AssetSampPoint] ON [AssetSampPoint].[Id] = [Asset].[SampPointId]
                        LEFT OUTER JOIN [AssetSerial]    ON [AssetSerial]   .[Id] = [Asset].[SerialId]
                    WHERE    [HydrCalibr] = 0
                        AND  [AssetId]    > 0
                        AND  [CalcMethod] != 'None'
                        AND  ([MeasType] = 'Oil' OR [MeasType] = 'Gas')
                        AND  [Timestamp] > '{0}'
                    LIMIT {1};

                CREATE TABLE [temp].[PointPage] AS
			        SELECT * FROM [Point]
			        WHERE [Path]    IN ('res', 'calc', 'config|limits', 'error')
			        AND   [ProbeId] IN (SELECT [Id] FROM [temp].[ProbeAssetPage]);
            ";
        /// <summary>
        /// Same page selection as createTempProbeAssetPage without the asset columns;
        /// ProbeAssetPage is dropped as well, so either variant can follow the other on the same
        /// connection.
        /// </summary>
        private const string createTempProbePage = @"
                DROP TABLE IF EXISTS [temp].[ProbeAssetPage];
                DROP TABLE IF EXISTS [temp].[ProbePage];
                DROP TABLE IF EXISTS [temp].[PointPage];

                CREATE TABLE [temp].[ProbePage] AS
			        SELECT * FROM [Probe]
                    WHERE    [HydrCalibr] = 0
                        AND  [AssetId]    > 0
                        AND  [CalcMethod] != 'None'
                        AND  ([MeasType] = 'Oil' OR [MeasType] = 'Gas')
                        AND  [Timestamp] > '{0}'
                    LIMIT {1};

                CREATE TABLE [temp].[PointPage] AS
			        SELECT * FROM [Point]
			        WHERE [Path]    IN ('res', 'calc', 'config|limits', 'error')
			        AND   [ProbeId] IN (SELECT [Id] FROM [temp].[ProbePage]);
            ";
        private const string selectTempProbeAssetPage = @"SELECT * FROM [temp].[ProbeAssetPage];";
        private const string selectTempProbePage = @"SELECT * FROM [temp].[ProbePage];";
        private const string selectTempPointPage = @"SELECT * FROM [temp].[PointPage];";
        /// <summary>
        /// {0} names one of the single-name asset lookup tables, taken from tableNames.
        /// </summary>
        private const  string updateAssetNameById             = @"UPDATE [{0}]    SET [Name]  = @Name  WHERE [Id] = @Id;";
        private const  string updateConfigValueById           = @"UPDATE [Config] SET [Value] = @Value WHERE [Id] = @Id;";
        /// <summary>
        /// Matches by probe, path and name rather than by Id, so every row sharing those three
        /// values receives the new value.
        /// </summary>
        private const  string updatePointValue                = @"UPDATE [Point]  SET [Value] = @Value WHERE [ProbeId] = @ProbeId AND [Path] = @Path AND [Name] = @Name;";
        private const  string deleteFromTableById             = @"DELETE FROM [{0}] WHERE [Id] = @Id;";
        private const  string countRowsInTable                = @"SELECT COUNT(*) FROM [{0}];";
        private const  string _sample                         = @"([HydrCalibr] = 0) AND ([MeasType] = 'Oil' OR [MeasType] = 'Gas')";
        private const  string probeDelete                     = @"DELETE FROM [Probe] WHERE [Id] = @Id;";
        /// <summary>
        /// Targets the attached second file; the main-file points of the probe are removed by the
        /// Probe delete trigger instead.
        /// </summary>
        private const  string pointsDelete                    = @"DELETE FROM [ext].[Point] WHERE [ProbeId] = @Id;";
        private const  string probeSelect                     = @"SELECT * FROM [Probe] WHERE [Id] = @Id LIMIT 1;";
        private const  string probeSelectLast                 = @"SELECT * FROM [Probe] ORDER BY [Id] DESC LIMIT 1;";
        private const  string probeSelectFirstByAssetId       = @"SELECT * FROM [Probe] WHERE [AssetId] = @AssetId LIMIT 1;";
        /// <summary>
        /// {0} is a timestamp already formatted with dateTimeFormat, so the equality matches the
        /// stored text exactly, to the second.
        /// </summary>
        private const  string probeSelectFirstByTimestamp     = @"SELECT * FROM [Probe] WHERE [Timestamp] = '{0}' LIMIT 1;";
        /// <summary>
        /// Counts the rows with HydrCalibr = 2, the set that DeleteOldestSGCRealign keeps bounded.
        /// </summary>
        private const  string sgcRealignProbeCount            = @"SELECT COUNT(*) FROM [Probe] WHERE [HydrCalibr] = 2;";
        private const  string sgcRealignDeleteOldest          = @"DELETE FROM [Probe] WHERE [Id] in (SELECT [Id] FROM [Probe] WHERE [HydrCalibr] = 2 ORDER BY [Timestamp] LIMIT @Count)";
        /// <summary>
        /// Clears a probe's sgc|factory, sgc|active, sgc|active|now and error points before
        /// UpdateSGCRealignment writes their replacements.
        /// </summary>
        private const  string sgcPointsDelete                 = @"DELETE FROM [Point] WHERE ([ProbeId] = @ProbeId) AND (([Path] = 'sgc|factory') OR ([Path] = 'sgc|active') OR ([Path] = 'sgc|active|now') OR ([Path] = 'error'));";

        /// <summary>
        /// Prepares each connection that changes data: foreign keys off so the Point rebuilds can
        /// drop the table, WAL journal and full sync. Triggers do not depend on foreign_keys, so
        /// the cascade deletes still run. WAL mode is stored in the file and stays in effect for
        /// later connections.
        /// </summary>
        private static readonly IEnumerable<string> pragmaBegin = new[] {
                        $"PRAGMA encoding     = 'UTF-8';",
                        $"PRAGMA foreign_keys = OFF;    ",
                        $"PRAGMA journal_mode = WAL;    ",
                        $"PRAGMA synchronous  = FULL;    ",
                        // Newer SQLite checks the triggers on ALTER TABLE RENAME; the Point rebuilds
                        // (drop, then rename the copy) need the older rule the device's SQLite had.
                        $"PRAGMA legacy_alter_table = ON;" };
        private static readonly IEnumerable<string> pragmaFinish = new[] {
                        $"PRAGMA foreign_keys = ON;    ",
                        $"PRAGMA journal_mode = DELETE;",
                        $"PRAGMA synchronous  = NORMAL;" };
        #endregion Queries

        #region Loggers
        private static readonly Logger logger = LogManager.GetLogger("DataStore");
        #endregion Loggers

        #region Dictionaries/Lists
        /// <summary>
        /// Named filters created on demand by FilterGet; a filter counts as applied once
        /// FilterApply has built its temp table.
        /// </summary>
        private readonly List<ProbeFilter>                        filters;
        /// <summary>
        /// One open connection per filter name, kept until FilterDrop; the temp ProbeFilter table
        /// exists only on the connection that created it.
        /// </summary>
        private readonly Dictionary<string, SQLiteConnection>     connections;
        /// <summary>
        /// Maps each row type to its table and gates Select, RowCount, Delete and Update: a type
        /// missing here, including the DTO types, gives an empty list, 0 or no action.
        /// </summary>
        private readonly Dictionary<Type, string>                 tableNames;
        /// <summary>
        /// Row readers per type; the three DTO entries expect the column aliases of the asset and
        /// probe page queries rather than plain table columns.
        /// </summary>
        private readonly Dictionary<Type, Func<IDataReader, object>> tableBuilder;
        #endregion Dictionaries/Lists

        #region Constructors
        /// <summary>
        /// Uses only the main file, with no upgrades and no disk check; HandleRawData still runs.
        /// </summary>
        public DataStore(string path)
            : this(path, null, false, false)
        {
        }

        /// <summary>
        /// Groups the probes that share the same caution and warning limits while Upgrade_3_4
        /// converts them. It fills fresh GasLimits objects through CopyFrom instead of keeping the
        /// caller's pair, which Upgrade_3_4 reuses for every probe, and stores the hash codes of
        /// the filled objects at construction.
        /// </summary>
        private sealed class LimitsToMove
        {
            private readonly int hashCaution;
            private readonly int hashWarning;

            internal GasLimits Caution        { get; private set; }
            internal GasLimits Warning        { get; private set; }
            internal List<int> ProbeIds       { get; private set; }

            internal LimitsToMove(int probeId, GasLimits caution, GasLimits warning)
            {
                ProbeIds = new List<int>() { probeId };
                Caution  = new GasLimits();
                Warning  = new GasLimits();

                Caution .CopyFrom(caution);
                Warning .CopyFrom(warning);

                hashCaution = Caution.GetHashCode();
                hashWarning = Warning.GetHashCode();
            }

            /// <summary>
            /// Compares hash codes only, so two limit sets whose hashes are equal join the same
            /// group.
            /// </summary>
            internal bool HashesEqual(GasLimits caution, GasLimits warning)
            {
                return caution.GetHashCode().Equals(hashCaution) && warning.GetHashCode().Equals(hashWarning);
            }
        }

        /// <summary>
        /// Separate logger for rows that fail inside the bulk point insert.
        /// </summary>
        private static readonly Logger logger1 = LogManager.GetLogger("Datastore_insert");

        /// <summary>
        /// The maps are built first, then the static path and connection string, so every later
        /// step, including the static ones, uses this file. A missing file gets the full schema and
        /// skips the compatibility step, because it already has the current version. The second
        /// file is registered before HandleRawData, which needs it to decide between moving and
        /// only deleting raw points. When HandleRawData fails, the upgrade steps run anyway,
        /// whatever checkCompatibility was.
        /// </summary>
        public DataStore(string path, string path2, bool checkCompatibility, bool checkDiskSpace)
        {
            filters     = new List<ProbeFilter>();
            connections = new Dictionary<string, SQLiteConnection>();

            tableNames  = new Dictionary<Type, string>
            {
                {typeof(TableAsset),              "Asset"},
                {typeof(TableAssetEquipment),     "AssetEquipment"},
                {typeof(TableAssetSerial),        "AssetSerial"},
                {typeof(TableAssetLocation),      "AssetLocation"},
                {typeof(TableAssetSampPoint),     "AssetSampPoint"},
                {typeof(TableAssetMfrName),       "AssetMfrName"},
                {typeof(TableAssetMfrModel),      "AssetMfrModel"},
                {typeof(TableProbe),              "Probe"},
                {typeof(TablePoint),              "Point"},
                {typeof(TableConfig),             "Config"}
            };
            tableBuilder = new Dictionary<Type, Func<IDataReader, object>>
            {
                {typeof(TableAsset),              BuildAsset},
                {typeof(TableAssetEquipment),     BuildAssetEquipment},
                {typeof(TableAssetSerial),        BuildAssetSerial},
                {typeof(TableAssetLocation),      BuildAssetLocation},
                {typeof(TableAssetSampPoint),     BuildAssetSampPoint},
                {typeof(TableAssetMfrName),       BuildAssetMfrName},
                {typeof(TableAssetMfrModel),      BuildAssetMfrModel},
                {typeof(TableProbe),              BuildProbe},
                {typeof(TablePoint),              BuildPoint},
                {typeof(TableConfig),             BuildConfig},
                
                {typeof(TableAssetDto),           BuildAssetDto},
                {typeof(TableProbeAssetDto),      BuildProbeAssetDto},
                {typeof(TableProbeDto),           BuildProbeDto},
            };

            logger.Debug("DataStore|checkCompatibility {0}|checkDiskSpace {1}", checkCompatibility, checkDiskSpace);
            dbPath = path;
            connectionString = string.Format(connectionTemplate, dbPath, dbPassword);
            
            // Opening a connection to a missing file creates it, so ExecuteQueries below both
            // creates the file and lays out the schema.
            if (!File.Exists(dbPath))
            {
                // New database
                checkCompatibility = false;
                FS.DeleteFile(path2);
                ExecuteQueries(connectionString, createQueries);

                logger.Debug("DataStore|New database created|{0}", dbPath);
            }

            // When path2 is empty or its folder is missing, db2Path and connection2String keep
            // whatever they held before, null for the first instance in the process.
            if (!string.IsNullOrEmpty(path2) && Directory.Exists(Path.GetDirectoryName(path2)))
            {
                db2Path = path2;
                connection2String = string.Format(connectionTemplate, db2Path, dbPassword);
            }

            if (checkCompatibility)
            {
                CheckCompatibility();
            }
            // Runs on every construction, after any upgrade, so Point already has the current
            // layout when it is pruned.
            if (!HandleRawData())
            {
                logger.Error("DataStore|HandleRawData failed|try to check compatibility");
                CheckCompatibility();
            }
            if (checkDiskSpace)
            {
                CheckDiskSpace();
            }
        }

        /// <summary>
        /// Closes the shared connection if DoneWithConnection was never called; filter connections
        /// are not touched here and stay open until FilterDrop.
        /// </summary>
        ~DataStore()
        {
            connection?.Close();
            connection?.Dispose();
        }
        #endregion Constructors
        #region Properties
        private SQLiteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    connection = new SQLiteConnection(connectionString);
                    connection.Open();

                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        foreach (var pragma in pragmaBegin)
                        {
                            cmd.CommandText = pragma;
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                return connection;
            }
        }
        #endregion Properties
        #region Methods
        /// <summary>
        /// Closing drops everything bound to this connection, such as attached files and temp
        /// tables; the next Connection access starts fresh. Filter connections are not affected.
        /// </summary>
        public void DoneWithConnection()
        {
            if (connection != null)
            {
                connection.Close();
                connection = null;
            }
        }

        private static void ExecuteNonQuery(string connString, string command)
        {
            using (var conn = new SQLiteConnection(connString))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = command;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Opens its own connection, so it sees committed data only and none of the shared
        /// connection's temp tables. A NULL result, as MAX over an empty table gives, becomes 0,
        /// and so does a query returning no row, because ExecuteScalar then yields null and
        /// Convert.ToInt32(null) is 0.
        /// </summary>
        private static int ExecuteScalar(string connString, string command)
        {
            using (var conn = new SQLiteConnection(connString))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = command;
                    var res = cmd.ExecuteScalar();
                    return (res is DBNull) ? 0 : Convert.ToInt32(res);
                }
            }
        }

        private static void ExecuteQueries(string connString, IEnumerable<string> queries)
        {
            using (var conn = new SQLiteConnection(connString))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    foreach (var query in queries)
                    {
                        cmd.CommandText = query;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the shared connection without a transaction, so each statement commits on its
        /// own; the returned row id matters only for inserts.
        /// </summary>
        private int ExecuteNonQuery(string command)
        {
            return ExecuteNonQuery(command, null, Connection, null);
        }

        private int ExecuteNonQuery(string command, IDictionary<string, object> parameters)
        {
            return ExecuteNonQuery(command, parameters, Connection, null);
        }

        /// <summary>
        /// Executes the command, then reuses the same command for last_insert_rowid, which is why
        /// its parameters are cleared first. For an UPDATE or DELETE the returned number is just
        /// the id of the connection's most recent insert, and callers ignore it there. A null
        /// parameter value is bound as DBNull, i.e. SQL NULL. An id beyond int range makes
        /// Convert.ToInt32 throw OverflowException.
        /// </summary>
        private static int ExecuteNonQuery(string command, IDictionary<string, object> parameters, SQLiteConnection conn, SQLiteTransaction tr)
        {
            using (var cmd = conn.CreateCommand())
            {
                if (tr != null)
                {
                    cmd.Transaction = tr;
                }
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = command;

                var theParams = parameters ?? new Dictionary<string, object>();
                foreach (var item in theParams)
                {
                    cmd.Parameters.Add(new SQLiteParameter(item.Key, item.Value ?? DBNull.Value));
                }
                cmd.ExecuteNonQuery();

                cmd.Parameters.Clear();
                cmd.CommandText = getLastInsertId;
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Binds parameters the same way and converts the single result to int; it serves COUNT
        /// queries, which always return one non-NULL value.
        /// </summary>
        private static int ExecuteScalar(string command, IDictionary<string, object> parameters, SQLiteConnection conn, SQLiteTransaction tr)
        {
            using (var cmd = conn.CreateCommand())
            {
                if (tr != null)
                {
                    cmd.Transaction = tr;
                }
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = command;

                var theParams = parameters ?? new Dictionary<string, object>();
                foreach (var item in theParams)
                {
                    cmd.Parameters.Add(new SQLiteParameter(item.Key, item.Value ?? DBNull.Value));
                }
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Counts through a separate short connection from connectionString rather than the shared
        /// one, so uncommitted work is not seen; an unmapped type returns 0 without querying.
        /// </summary>
        public int RowCount<T>() where T : new()
        {
            var item = typeof(T);
            if (tableNames.ContainsKey(item))
            {
                return ExecuteScalar(connectionString, string.Format(countRowsInTable, tableNames[item]));
            }
            return 0;
        }
        #endregion

        #region Builders
        /// <summary>
        /// Builders read columns by name, so the selected column names or aliases must match
        /// exactly. Convert.ToInt32 throws on a NULL column, while Convert.ToString turns NULL into
        /// an empty string.
        /// </summary>
        private static TableAsset BuildAsset(IDataRecord reader)
        {
            var id          = Convert.ToInt32(reader["Id"]);
            var equipmentId = Convert.ToInt32(reader["EquipmentId"]);
            var serialId    = Convert.ToInt32(reader["SerialId"]);
            var locationId  = Convert.ToInt32(reader["LocationId"]);
            var sampPointId = Convert.ToInt32(reader["SampPointId"]);
            var mfrModelId  = Convert.ToInt32(reader["MfrModelId"]);
            return new TableAsset
            {
                id              = id,
                id_equipment    = equipmentId,
                id_serial       = serialId,
                id_location     = locationId,
                id_samp_point   = sampPointId,
                id_mfr_model    = mfrModelId
            };
        }

        /// <summary>
        /// Type holds the EquipmentType name as text; it is parsed only in the DTO builders.
        /// </summary>
        private static TableAssetEquipment BuildAssetEquipment(IDataRecord reader)
        {
            var id          = Convert.ToInt32(reader["Id"]);
            var type        = Convert.ToString(reader["Type"]);
            var name        = Convert.ToString(reader["Name"]);
            return new TableAssetEquipment
            {
                id      = id,
                type    = type,
                name    = name
            };
        }

        /// <summary>
        /// The single-name lookup builders below differ only in the row type they return.
        /// </summary>
        private static TableAssetSerial BuildAssetSerial(IDataRecord reader)
        {
            var id          = Convert.ToInt32(reader["Id"]);
            var name        = Convert.ToString(reader["Name"]);
            return new TableAssetSerial
            {
                id      = id,
                name    = name
            };
        }

        private static TableAssetLocation BuildAssetLocation(IDataRecord reader)
        {
            var id          = Convert.ToInt32(reader["Id"]);
            var name        = Convert.ToString(reader["Name"]);
            return new TableAssetLocation
            {
                id      = id,
                name    = name
            };
        }

        private static TableAssetSampPoint BuildAssetSampPoint(IDataRecord reader)
        {
            var id          = Convert.ToInt32(reader["Id"]);
            var name        = Convert.ToString(reader["Name"]);
            return new TableAssetSampPoint
            {
                id      = id,
                name    = name
            };
        }

        private static TableAssetMfrName BuildAssetMfrName(IDataRecord reader)
        {
            var id          = Convert.ToInt32(reader["Id"]);
            var name        = Convert.ToString(reader["Name"]);
            return new TableAssetMfrName
            {
                id      = id,
                name    = name
            };
        }

        /// <summary>
        /// The MfrId column lands in id_owner, the manufacturer name row this model belongs to.
        /// </summary>
        private static TableAssetMfrModel BuildAssetMfrModel(IDataRecord reader)
        {
            var id          = Convert.ToInt32(reader["Id"]);
            var mfrId       = Convert.ToInt32(reader["MfrId"]);
            var name        = Convert.ToString(reader["Name"]);
            return new TableAssetMfrModel
            {
                id              = id,
                id_owner        = mfrId,
                name            = name
            };
        }

        /// <summary>
        /// Errors is stored as an integer and becomes true for any non-zero value. HydrCalibr stays
        /// an int because the queries in this class tell 0, 1 and 2 apart.
        /// </summary>
        private static TableProbe BuildProbe(IDataRecord reader)
        {
            var id          = Convert.ToInt32(reader["Id"]);
            var assetId     = Convert.ToInt32(reader["AssetId"]);
            var measType    = Convert.ToString(reader["MeasType"]);
            var oilType     = Convert.ToString(reader["OilType"]);
            var method      = Convert.ToString(reader["CalcMethod"]);
            var date        = Convert.ToDateTime(reader["Timestamp"]);
            var errors      = Convert.ToBoolean(reader["Errors"]);
            var calibration = Convert.ToInt32(reader["HydrCalibr"]);
            var comment     = Convert.ToString(reader["Comment"]);
            var appSerial   = Convert.ToString(reader["AppSerial"]);
            var appVersion  = Convert.ToString(reader["AppVersion"]);
            var pgaSerial   = Convert.ToString(reader["PgaSerial"]);
            var pgaVersion  = Convert.ToString(reader["PgaVersion"]);

            return new TableProbe
            {
                id              = id,
                id_asset        = assetId,
                meas_type       = measType,
                oil_type        = oilType,
                calc_method     = method,
                date_time       = date,
                errors          = errors,
                hydr_calibr     = calibration,
                comment         = comment,
                app_serial      = appSerial,
                app_version     = appVersion,
                pga_serial      = pgaSerial,
                pga_version     = pgaVersion
            };
        }

        /// <summary>
        /// Value is a REAL column read here as float, so a value stored with double precision is
        /// rounded on the way out.
        /// </summary>
        private static TablePoint BuildPoint(IDataRecord reader)
        {
            var id   = Convert.ToInt32(reader["Id"]);
            var id_p = Convert.ToInt32(reader["ProbeId"]);
            var name = Convert.ToString(reader["Name"]);
            var path = Convert.ToString(reader["Path"]);
            var val  = Convert.ToSingle(reader["Value"]);

            return new TablePoint()
            {
                id          = id,
                id_probe    = id_p,
                name        = name,
                path        = path,
                value       = val
            };
        }

        private static TableConfig BuildConfig(IDataRecord reader)
        {
            var id    = Convert.ToInt32(reader["Id"]);
            var name  = Convert.ToString(reader["Name"]);
            var value = Convert.ToString(reader["Value"]);
            return new TableConfig
            {
                id      = id,
                name    = name,
                value   = value
            };
        }

        /// <summary>
        /// Reads the aliases of selectAssetPage (Name, Type, Location and so on). Enum.Parse is
        /// case-sensitive here and throws when the stored Type text is not an EquipmentType name.
        /// </summary>
        private static TableAssetDto BuildAssetDto(IDataRecord reader)
        {
            var id       = Convert.ToInt32(reader["Id"]);
            var equip    = Convert.ToString(reader["Name"]);
            var etype    = Convert.ToString(reader["Type"]);
            var location = Convert.ToString(reader["Location"]);
            var mfrname  = Convert.ToString(reader["MfrName"]);
            var mfrmodel = Convert.ToString(reader["MfrModel"]);
            var sampoint = Convert.ToString(reader["SampPoint"]);
            var serial   = Convert.ToString(reader["Serial"]);
            return new TableAssetDto
            {
                Id              = id,
                Equipment       = equip,
                EquipType       = (EquipmentType)Enum.Parse(typeof(EquipmentType), etype, false),
                Location        = location,
                MfrName         = mfrname,
                MfrModel        = mfrmodel,
                SamplingPoint   = sampoint,
                Serial          = serial
            };
        }

        /// <summary>
        /// Reads a row of the temp ProbeAssetPage table: all Probe columns plus the asset aliases.
        /// HydrCalibr becomes a bool, so any non-zero value reads as true. The enum columns must
        /// hold exact names of MeasType, OilType, CalcMethod and EquipmentType, or Enum.Parse
        /// throws and the page read stops.
        /// </summary>
        private static TableProbeAssetDto BuildProbeAssetDto(IDataRecord reader)
        {
            var id       = Convert.ToInt32(reader["Id"]);
            var assetId  = Convert.ToInt32(reader["AssetId"]);
            var meastype = Convert.ToString(reader["MeasType"]);
            var oiltype  = Convert.ToString(reader["OilType"]);
            var method   = Convert.ToString(reader["CalcMethod"]);
            var datetime = Convert.ToDateTime(reader["Timestamp"]);
            var errors   = Convert.ToBoolean(reader["Errors"]);
            var isHydrCalibr = Convert.ToBoolean(reader["HydrCalibr"]);
            var comment  = Convert.ToString(reader["Comment"]);
            var appver   = Convert.ToString(reader["AppVersion"]);
            var appserial= Convert.ToString(reader["AppSerial"]);
            var pgaver   = Convert.ToString(reader["PgaVersion"]);
            var pgaserial= Convert.ToString(reader["PgaSerial"]);

            var equip    = Convert.ToString(reader["Name"]);
            var etype    = Convert.ToString(reader["Type"]);
            var location = Convert.ToString(reader["Location"]);
            var mfrname  = Convert.ToString(reader["MfrName"]);
            var mfrmodel = Convert.ToString(reader["MfrModel"]);
            var sampoint = Convert.ToString(reader["SampPoint"]);
            var serial   = Convert.ToString(reader["Serial"]);

            return new TableProbeAssetDto
            {
                Id              = id,
                AssetId         = assetId,
                MeasType        = (MeasType)Enum.Parse(typeof(MeasType), meastype, false),
                OilType         = (OilType)Enum.Parse(typeof(OilType), oiltype, false),
                CalcMethod      = (CalcMethod)Enum.Parse(typeof(CalcMethod), method, false),
                Timestamp       = datetime,
                Errors          = errors,
                HydrCalibr      = isHydrCalibr,
                Comment         = comment,
                AppVersion      = appver,
                AppSerial       = appserial,
                PgaVersion      = pgaver,
                PgaSerial       = pgaserial,
                
                Equipment       = equip,
                EquipType       = (EquipmentType)Enum.Parse(typeof(EquipmentType), etype, false),
                Location        = location,
                MfrName         = mfrname,
                MfrModel        = mfrmodel,
                SamplingPoint   = sampoint,
                Serial          = serial
            };
        }

        /// <summary>
        /// Same as BuildProbeAssetDto without the asset columns, for rows of the temp ProbePage
        /// table.
        /// </summary>
        private static TableProbeDto BuildProbeDto(IDataRecord reader)
        {
            var id       = Convert.ToInt32(reader["Id"]);
            var assetId  = Convert.ToInt32(reader["AssetId"]);
            var meastype = Convert.ToString(reader["MeasType"]);
            var oiltype  = Convert.ToString(reader["OilType"]);
            var method   = Convert.ToString(reader["CalcMethod"]);
            var datetime = Convert.ToDateTime(reader["Timestamp"]);
            var errors   = Convert.ToBoolean(reader["Errors"]);
            var isHydrCalibr = Convert.ToBoolean(reader["HydrCalibr"]);
            var comment  = Convert.ToString(reader["Comment"]);
            var appver   = Convert.ToString(reader["AppVersion"]);
            var appserial= Convert.ToString(reader["AppSerial"]);
            var pgaver   = Convert.ToString(reader["PgaVersion"]);
            var pgaserial= Convert.ToString(reader["PgaSerial"]);

            return new TableProbeDto
            {
                Id              = id,
                AssetId         = assetId,
                MeasType        = (MeasType)Enum.Parse(typeof(MeasType), meastype, false),
                OilType         = (OilType)Enum.Parse(typeof(OilType), oiltype, false),
                CalcMethod      = (CalcMethod)Enum.Parse(typeof(CalcMethod), method, false),
                Timestamp       = datetime,
                Errors          = errors,
                HydrCalibr      = isHydrCalibr,
                Comment         = comment,
                AppVersion      = appver,
                AppSerial       = appserial,
                PgaVersion      = pgaver,
                PgaSerial       = pgaserial
            };
        }
        #endregion Builders
        #region I/O
        /// <summary>
        /// Looks up the exact runtime type, so an item whose type is not in tableNames, or that
        /// does not derive from TableId, is ignored. Deleting an Asset or a manufacturer name
        /// cascades through the schema triggers; points already moved to the second file are not
        /// reached by them.
        /// </summary>
        public void Delete(object item)
        {
            var tableId = item as TableId;
            var type    = item.GetType();
            if (tableId != null && tableNames.ContainsKey(type))
            {
                var tableName = tableNames[type];
                ExecuteNonQuery(string.Format(deleteFromTableById, tableName), new Dictionary<string, object>
                {
                    {"@Id", tableId.id}
                });
            }
        }

        public void DeleteOldestSGCRealign(int maxProbes)
        {
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sgcRealignProbeCount;
                var count = Convert.ToInt32(cmd.ExecuteScalar());
                if (count > maxProbes)
                {
                    ExecuteNonQuery(sgcRealignDeleteOldest, new Dictionary<string, object>
                    {
                        { "@Count", count - maxProbes }
                    });
                }
            }
        }

        /// <summary>
        /// Rewrites a version 4 main file into the version 3 layout. It builds the version 3 schema
        /// in a new file, copies every table into it through ATTACH and moves it over the main
        /// file. It then turns the stored limit groups and hydrogen settings back into per-probe
        /// points and config entries. Nothing happens when the main file is missing or its version
        /// is not 4, and any exception is logged and not rethrown.
        /// </summary>
        public static void Downgrade_4_3()
        {
            var db3Path = Path.ChangeExtension(FlashFx.DatabasePath, "3.kpd");
            var path    = FlashFx.DatabasePath;
            var path2   = FlashFx.Database2Path;
            if (!File.Exists(path))
            {
                return;
            }

            FS.DeleteFile(db3Path);
            FS.DeleteFile(path2);

            var new3Str = string.Format(connectionTemplate, db3Path, dbPassword);
            var new4Str = string.Format(connectionTemplate, path, dbPassword);

            // Reads the version through its own connection before anything is changed.
            var curVer  = ExecuteScalar(new4Str, selectVersion);
            logger.Debug($"Downgrade_4_3|Current version|{curVer}");
            if (curVer != 4)
            {
                return;
            }

            // Version 3 schema: more columns are nullable and Point has an extra Timestamp column,
            // which the Point rebuilds in Upgrade_3_4 and Fix_Point_Timestamp_4 do not carry over.
            var newQueriest = new [] {
                    @"BEGIN TRANSACTION;",
                    @"CREATE TABLE [Asset] (
                    [Id]            INTEGER PRIMARY KEY AUTOINCREMENT,
                    [EquipmentId]   INTEGER,
                    [SerialId]      INTEGER,
                    [LocationId]    INTEGER,
                    [SampPointId]   INTEGER,
                    [MfrModelId]    INTEGER,
                    FOREIGN KEY ([EquipmentId]) REFERENCES [AssetEquipment](Id),
                    FOREIGN KEY ([SerialId])    REFERENCES [AssetSerial](Id),
                    FOREIGN KEY ([LocationId])  REFERENCES [AssetLocation](Id),
                    FOREIGN KEY ([SampPointId]) REFERENCES [AssetSampPoint](Id),
                    FOREIGN KEY ([MfrModelId])  REFERENCES [AssetMfrModel](Id)
                );",
                    @"CREATE TABLE [AssetEquipment] (
                    [Id]            INTEGER PRIMARY KEY AUTOINCREMENT,
                    [Type]          TEXT NOT NULL,
                    [Name]          TEXT NOT NULL
                );",
                    @"CREATE TABLE [AssetSerial] (
                    [Id]            INTEGER PRIMARY KEY AUTOINCREMENT,
                    [Name]          TEXT NOT NULL
                );",
                    @"CREATE TABLE [AssetLocation] (
                    [Id]            INTEGER PRIMARY KEY AUTOINCREMENT,
                    [Name]          TEXT NOT NULL
                );",
                    @"CREATE TABLE [AssetSampPoint] (
                    [Id]            INTEGER PRIMARY KEY AUTOINCREMENT,
                    [Name]          TEXT NOT NULL
                );",
                    @"CREATE TABLE [AssetMfrName] (
                    [Id]            INTEGER PRIMARY KEY AUTOINCREMENT,
                    [Name]          TEXT NOT NULL
                );",
                    @"CREATE TABLE [AssetMfrModel] (
                    [Id]            INTEGER PRIMARY KEY AUTOINCREMENT,
                    [MfrId]         INTEGER,
                    [Name]          TEXT NOT NULL,
                    FOREIGN KEY ([MfrId]) REFERENCES [AssetMfrName](Id)
                );",
                    @"CREATE TABLE [Probe] (
                    [Id]            INTEGER PRIMARY KEY AUTOINCREMENT,
                    [AssetId]       INTEGER,
                    [MeasType]      TEXT NOT NULL,
                    [OilType]       TEXT NOT NULL,
                    [CalcMethod]    TEXT NOT NULL,
                    [Timestamp]     DATETIME,
                    [Errors]        INTEGER,
                    [HydrCalibr]    INTEGER,
                    [Comment]       TEXT,
                    [AppSerial]     TEXT NOT NULL,
                    [AppVersion]    TEXT NOT NULL,
                    [PgaSerial]     TEXT NOT NULL,
                    [PgaVersion]    TEXT NOT NULL,
                    FOREIGN KEY ([AssetId]) REFERENCES [Asset](Id)
                );",
                    @"CREATE TABLE [Point] (
                    [Id]            INTEGER PRIMARY KEY AUTOINCREMENT,
                    [ProbeId]       INTEGER NOT NULL,
                    [Name]          TEXT NOT NULL,
                    [Path]          TEXT NOT NULL,
                    [Value]         REAL NOT NULL,
                    [Timestamp]     DATETIME,
                    FOREIGN KEY ([ProbeId]) REFERENCES [Probe](Id)
                );",
                    @"CREATE TABLE [Config] (
                    [Id]            INTEGER PRIMARY KEY AUTOINCREMENT,
                    [Name]          TEXT NOT NULL,
                    [Value]         TEXT
                );",
                    @"CREATE TRIGGER [DeleteAssetDependencies]
                    BEFORE DELETE ON [Asset]
                    FOR EACH ROW BEGIN
                        DELETE FROM [Probe] WHERE [AssetId] = old.Id;
                    END",
                    @"CREATE TRIGGER [DeleteProbeDependencies]
                    BEFORE DELETE ON [Probe]
                    FOR EACH ROW BEGIN
                        DELETE FROM [Point] WHERE [ProbeId] = old.Id;
                    END",
                    @"CREATE TRIGGER [DeleteMfrNameDependencies]
                    BEFORE DELETE ON [AssetMfrName]
                    FOR EACH ROW BEGIN
                        DELETE FROM [AssetMfrModel] WHERE [MfrId] = old.Id;
                    END",
                    @"COMMIT;"
                };

            // ATTACH hands the path to the native library as it stands (full host path here), and
            // SQLite3 Multiple Ciphers opens an attached encrypted file only with its KEY.
            var newQueriest2 = new[] {
                    $"ATTACH '{Path.GetFullPath(db3Path)}' AS 'db3' KEY '{dbPassword}';",
                    @"BEGIN TRANSACTION;",
                    @"INSERT INTO [db3].[Config]         SELECT * FROM [main].[Config];",
                    @"INSERT INTO [db3].[AssetEquipment] SELECT * FROM [main].[AssetEquipment];",
                    @"INSERT INTO [db3].[AssetSerial]    SELECT * FROM [main].[AssetSerial];",
                    @"INSERT INTO [db3].[AssetLocation]  SELECT * FROM [main].[AssetLocation];",
                    @"INSERT INTO [db3].[AssetSampPoint] SELECT * FROM [main].[AssetSampPoint];",
                    @"INSERT INTO [db3].[AssetMfrName]   SELECT * FROM [main].[AssetMfrName];",
                    @"INSERT INTO [db3].[AssetMfrModel]  SELECT * FROM [main].[AssetMfrModel];",
                    @"INSERT INTO [db3].[Asset]          SELECT * FROM [main].[Asset];",
                    @"INSERT INTO [db3].[Probe]          SELECT * FROM [main].[Probe];",
                    @"INSERT INTO [db3].[Point]([ProbeId], [Name], [Path], [Value]) SELECT [ProbeId], [Name], [Path], [Value] FROM [main].[Point];",
                    @"UPDATE [db3].[Config] SET [Value] = '3' WHERE [Name] = 'DatabaseVersion';",
                    @"COMMIT;",
                    @"DETACH DATABASE 'db3';",
                };

            // Run after the file move, so these deletes hit the version 3 copy: the per-probe
            // 'index' points and the ProbeLimit, H2 and HydrImprove config entries go, after they
            // have been read into memory below.
            var clearLimits = new[] {
                    @"BEGIN TRANSACTION;",
                    @"DELETE FROM [Point]  WHERE [Name] = 'index' AND [Path] = 'config|limits';",
                    @"DELETE FROM [Config] WHERE [Name] LIKE 'ProbeLimit.%'",
                    @"DELETE FROM [Config] WHERE [Name] LIKE 'H2.%' OR [Name] LIKE 'HydrImprove.%'",
                    @"COMMIT;"
                    };

            // Indexes of the version 3 layout; Upgrade_3_4 and Fix_Point_Timestamp_4 drop these
            // two names again.
            var addIndices = new[] {
                    @"BEGIN TRANSACTION;",
                    @"CREATE INDEX IF NOT EXISTS [PointProbeId] ON [Point]([ProbeId]);",
                    @"CREATE INDEX IF NOT EXISTS [ProbeIndices] ON [Probe]([AssetId], [MeasType], [Timestamp], [HydrCalibr]);",
                    @"COMMIT;"
            };

            var finalQueries = new List<string>(40);
            try
            {
                // Step one: the new file with the version 3 schema, on its own connection.
                ExecuteQueries(new3Str, newQueriest);
                //
                // Copy data into the new db
                //
                finalQueries.Clear();
                finalQueries.AddRange(pragmaBegin);
                finalQueries.AddRange(newQueriest2);
                ExecuteQueries(new4Str, finalQueries);

                //
                // Rename db
                //
                File.Delete(path);
                // After the move, new4Str, built from the main path, opens the version 3 copy;
                // every later step of this method works on it.
                File.Move(db3Path, path);

                //
                // Move limits+hydrimprove to config
                //
                var cfgList = new List<TableConfig>(50);
                var indList = new List<TablePoint>(50);

                // Config and the 'index' points are read into memory before clearLimits deletes
                // them.
                using (var connDb3 = new SQLiteConnection(new4Str))
                {
                    connDb3.Open();
                    using (var cmd = connDb3.CreateCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = @"SELECT * FROM [Config];";

                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var item = BuildConfig(reader);
                                cfgList.Add(item);
                            }
                        }

                        cmd.CommandText = @"SELECT * FROM [Point] WHERE [Name] = 'index' AND [Path] = 'config|limits';";
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var item = BuildPoint(reader);
                                indList.Add(item);
                            }
                        }
                    }
                }

                //
                // Clear old limits/hydrimprove points
                //
                ExecuteQueries(new4Str, clearLimits);

                //
                // Create indices
                //
                ExecuteQueries(new4Str, addIndices);

                // Each 'index' point stands for one probe that referred to a limit group; the
                // group's config entries become that probe's own points.
                finalQueries.Clear();
                finalQueries.Add("BEGIN TRANSACTION;");

                foreach (var point in indList)
                {
                    // F0 prints the stored float as a whole number, so an index value 3 gives the
                    // prefix "ProbeLimit.3.Caution.", the form Upgrade_3_4 writes.
                    var txtCaution = $"ProbeLimit.{point.value:F0}.Caution.";
                    var txtWarning = $"ProbeLimit.{point.value:F0}.Warning.";
                    // The trailing dot in the prefix keeps groups apart: "ProbeLimit.1.Caution."
                    // does not match "ProbeLimit.10.Caution.". Example:
                    // "ProbeLimit.3.Caution.CarbonDioxide" loses the prefix to "CarbonDioxide",
                    // becomes "carbon_Dioxide" and, lower-cased, "carbon_dioxide" under path
                    // limits|caution; "Hydrogen" becomes "hydrogen".
                    var caution    = cfgList.Where(x => x.name.StartsWith(txtCaution)).Select(x => new TablePoint { id_probe = point.id_probe, path = "limits|caution", name = x.name.Replace(txtCaution, "").Replace("Carbon", "carbon_").ToLower(), value = Convert.ToSingle(x.value) }).ToArray();
                    var warning    = cfgList.Where(x => x.name.StartsWith(txtWarning)).Select(x => new TablePoint { id_probe = point.id_probe, path = "limits|warning", name = x.name.Replace(txtWarning, "").Replace("Carbon", "carbon_").ToLower(), value = Convert.ToSingle(x.value) }).ToArray();
                    // Values are formatted with the invariant culture so a decimal point, not a
                    // comma, reaches the SQL text.
                    finalQueries.AddRange(caution.Select(p => string.Format(CultureInfo.InvariantCulture, @"INSERT INTO [Point] ([ProbeId], [Name], [Path], [Value]) VALUES({0}, '{1}', '{2}', {3});", p.id_probe, p.name, p.path, p.value)));
                    finalQueries.AddRange(warning.Select(p => string.Format(CultureInfo.InvariantCulture, @"INSERT INTO [Point] ([ProbeId], [Name], [Path], [Value]) VALUES({0}, '{1}', '{2}', {3});", p.id_probe, p.name, p.path, p.value)));
                }

                finalQueries.Add("COMMIT;");
                // The list always holds BEGIN and COMMIT; more than 2 entries means at least one
                // insert, otherwise the empty transaction is skipped.
                if (finalQueries.Count > 2)
                {
                    ExecuteQueries(new4Str, finalQueries);
                }

                //
                // Move HydrImprove
                //
                var h2 = cfgList.FirstOrDefault(x => x.name.Equals("H2.ConsFactory"));
                var sgc= cfgList.FirstOrDefault(x => x.name.Equals("H2.SGCFfactory"));

                finalQueries.Clear();
                finalQueries.Add("BEGIN TRANSACTION;");

                // H2.ConsFactory becomes HydrImprove.Oil; the H2.SGCFfactory value below feeds
                // both HydrImprove.Gas and HydrImprove.SystemCheck.
                if (h2 != null)
                {
                    var h   = Convert.ToSingle(h2.value);
                    finalQueries.Add(string.Format(CultureInfo.InvariantCulture, "INSERT INTO [Config] ([Name], [Value]) VALUES('HydrImprove.Oil', {0});", h));
                }
                if (sgc != null)
                {
                    var gas = Convert.ToSingle(sgc.value);
                    finalQueries.Add(string.Format(CultureInfo.InvariantCulture, "INSERT INTO [Config] ([Name], [Value]) VALUES('HydrImprove.Gas', {0});", gas));
                    finalQueries.Add(string.Format(CultureInfo.InvariantCulture, "INSERT INTO [Config] ([Name], [Value]) VALUES('HydrImprove.SystemCheck', {0});", gas));
                }

                finalQueries.Add("COMMIT;");
                if (finalQueries.Count > 2)
                {
                    ExecuteQueries(new4Str, finalQueries);
                }
            }
            catch (Exception e)
            {
                logger.Error("Downgrade_4_3|Exception|{0}", e.Message);
                logger.Error("Downgrade_4_3|Exception|{0}", e.StackTrace);
            }
        }
        #endregion

        #region API
        /// <summary>
        /// Exact, case-sensitive name match; an unknown name creates and stores a new empty filter,
        /// so this never returns null.
        /// </summary>
        public ProbeFilter FilterGet(string name)
        {
            var filter = filters.FirstOrDefault(x => x.Name.Equals(name));
            if (filter == null)
            {
                filter = new ProbeFilter(name);
                filters.Add(filter);
            }
            return filter;
        }

        /// <summary>
        /// Removes every filter with this name and disposes its connection, which discards its temp
        /// ProbeFilter table.
        /// </summary>
        public void FilterDrop(string name)
        {
            filters.RemoveAll(x => x.Name.Equals(name));
            if (connections.ContainsKey(name))
            {
                connections[name].Dispose();
                connections.Remove(name);
            }
        }

        private SQLiteConnection GetConnection(string name)
        {
            if (!filters.Any(x => x.Name.Equals(name)))
            {
                return null;
            }
            if (!connections.ContainsKey(name))
            {
                var conn = new SQLiteConnection(connectionString);
                conn.Open();
                connections.Add(name, conn);
            }
            return connections[name];
        }

        /// <summary>
        /// FilterGet runs first and creates the filter if needed, so GetConnection below finds it
        /// and does not return null. The temp table is rebuilt from the filter's current fields on
        /// each call; CREATE TABLE ... AS stores the matching Ids with rowids following the order
        /// the SELECT returns, newest first, and FilterGetItems pages over those rowids. Any
        /// exception is swallowed and leaves IsApplied unchanged.
        /// </summary>
        public void FilterApply(string name)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            try
            {
                var filter = FilterGet(name);
                using (var cmd = GetConnection(name).CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    foreach (var pragma in pragmaBegin)
                    {
                        cmd.CommandText = pragma;
                        cmd.ExecuteNonQuery();
                    }
                    cmd.CommandText = "BEGIN TRANSACTION;";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "DROP TABLE IF EXISTS [temp].[ProbeFilter];";
                    cmd.ExecuteNonQuery();
                    var parameters  = new Dictionary<string, object>();
                    var query       = BuildSelectProbe(filter, parameters);
                    cmd.CommandText = $"CREATE TABLE [temp].[ProbeFilter] AS {query};";

                    // The parameter names come from BuildSelectProbe and BuildSelectAsset, which
                    // add each name at most once per build.
                    cmd.Parameters.Clear();
                    foreach (var item in parameters)
                    {
                        cmd.Parameters.Add(new SQLiteParameter(item.Key, item.Value ?? DBNull.Value));
                    }
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = "COMMIT;";
                    cmd.ExecuteNonQuery();
                }
                filter.IsApplied = true;
            }
            catch (Exception)
            {
            }
            stopWatch.Stop();
        }

        /// <summary>
        /// Requires FilterApply to have run for this name; otherwise the temp table is missing and
        /// the exception reaches the caller. Unknown names return 0.
        /// </summary>
        public int FilterCountItems(string name)
        {
            var conn = GetConnection(name);
            if (conn != null)
            {
                var query      = "SELECT COUNT(*) FROM [temp].[ProbeFilter];";
                return ExecuteScalar(query, null, conn, null);
            }
            return 0;
        }

        /// <summary>
        /// Removes one probe id from an applied filter, then copies the remaining Ids into a fresh
        /// table that replaces the old one, so rowids start again at 1 without the gap the delete
        /// left and the rowid paging of FilterGetItems keeps no hole. Example: with rowids 1 to 5
        /// and the row at rowid 3 removed, the rebuilt table has rowids 1 to 4. Only the Id column
        /// is kept, and errors are swallowed.
        /// </summary>
        void FilterDeleteItem(string name, int id)
        {
            var conn = GetConnection(name);
            if (conn == null)
            {
                return;
            }
            try
            {
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = $"SELECT COUNT(*) FROM [temp].[ProbeFilter] WHERE [Id] = {id};";
                    var res = cmd.ExecuteScalar();
                    var cnt = (res is DBNull) ? 0 : Convert.ToInt32(res);
                    if (cnt > 0)
                    {
                        cmd.CommandText = "BEGIN TRANSACTION;";
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = $"DELETE FROM [temp].[ProbeFilter] WHERE [Id] = {id};";
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = "CREATE TABLE [temp].[ProbeFilterNew] AS SELECT [Id] FROM [temp].[ProbeFilter];";
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = "DROP TABLE [temp].[ProbeFilter];";
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = "ALTER TABLE [temp].[ProbeFilterNew] RENAME TO [ProbeFilter];";
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = "COMMIT;";
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// index is a rowid offset into the temp table, not a page number: index 20 with count 10
        /// asks for up to 10 rows whose rowid is above 20. The matching probes are then read from
        /// the main Probe table and sorted newest first. Returns null for an unknown filter name
        /// and whatever was read so far when an error occurs.
        /// </summary>
        public IEnumerable<TableProbe> FilterGetItems(string name, int index, int count)
        {
            var conn = GetConnection(name);
            if (conn == null)
            {
                return null;
            }
            var items = new List<TableProbe>();
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            try
            {
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = $"SELECT * FROM [main].[Probe] WHERE [Id] IN (SELECT [Id] FROM [temp].[ProbeFilter] WHERE rowid > @Index LIMIT @Count) ORDER BY [Timestamp] DESC;";
                    cmd.Parameters.Add(new SQLiteParameter("@Index", index));
                    cmd.Parameters.Add(new SQLiteParameter("@Count", count));
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var item = BuildProbe(reader);
                            items.Add(item);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            stopWatch.Stop();
            return items;
        }

        /// <summary>
        /// Keeps each applied filter's result in step with a deleted probe; filters never applied
        /// are left alone.
        /// </summary>
        public void FilterProbeDelete(int id)
        {
            foreach (var item in filters.Where(filter => filter.IsApplied))
            {
                FilterDeleteItem(item.Name, id);
            }
        }

        /// <summary>
        /// Builds a subquery returning the Ids of assets that match every set asset field, joined
        /// with AND, and adds the bound values to the same dictionary the probe query uses. Each
        /// field is matched by name through its lookup table; the manufacturer goes through the
        /// model table to its owner. Returns null when the filter has no asset part.
        /// </summary>
        private static string BuildSelectAsset(ProbeFilter filter, IDictionary<string, object> parameters)
        {
            if (filter == null || parameters == null || !filter.IsFilterAsset)
            {
                return null;
            }

            var added   = false;
            var builder = new StringBuilder("SELECT [Id] FROM [Asset] WHERE ");
            if (!string.IsNullOrEmpty(filter.Location))
            {
                added = true;
                builder.Append(@"([LocationId] IN (SELECT [Id] FROM [AssetLocation] WHERE [Name] = @Location))");
                parameters.Add("@Location", filter.Location);
            }
            if (!string.IsNullOrEmpty(filter.SampPoint))
            {
                if (added)
                {
                    builder.Append(" AND ");
                }
                added = true;
                builder.Append(@"([SampPointId] IN (SELECT [Id] FROM [AssetSampPoint] WHERE [Name] = @SampPoint))");
                parameters.Add("@SampPoint", filter.SampPoint);
            }
            if (!string.IsNullOrEmpty(filter.Serial))
            {
                if (added)
                {
                    builder.Append(" AND ");
                }
                added = true;
                builder.Append(@"([SerialId] IN (SELECT [Id] FROM [AssetSerial] WHERE [Name] = @Serial))");
                parameters.Add("@Serial", filter.Serial);
            }
            if (!string.IsNullOrEmpty(filter.MfrName))
            {
                if (added)
                {
                    builder.Append(" AND ");
                }
                added = true;
                builder.Append(@"([MfrModelId] IN (SELECT [Id] FROM [AssetMfrModel] WHERE ([MfrId] IN (SELECT [Id] FROM [AssetMfrName] WHERE [Name] = @MfrName))))");
                parameters.Add("@MfrName", filter.MfrName);
            }
            // Equipment has three cases: type and name together, type alone, or name alone.
            // EquipmentType.None counts as unset, and the type is compared as its enum name, the
            // text stored in AssetEquipment.
            if (filter.EquipType != EquipmentType.None && !string.IsNullOrEmpty(filter.EquipName))
            {
                if (added)
                {
                    builder.Append(" AND ");
                }
                builder.Append(@"([EquipmentId] IN (SELECT [Id] FROM [AssetEquipment] WHERE [Name] = @EquipName AND [Type] = @EquipType))");
                parameters.Add("@EquipName", filter.EquipName);
                parameters.Add("@EquipType", filter.EquipType.ToString());
            }
            else if (filter.EquipType != EquipmentType.None)
            {
                if (added)
                {
                    builder.Append(" AND ");
                }
                builder.Append(@"([EquipmentId] IN (SELECT [Id] FROM [AssetEquipment] WHERE [Type] = @EquipType))");
                parameters.Add("@EquipType", filter.EquipType.ToString());
            }
            else if (!string.IsNullOrEmpty(filter.EquipName))
            {
                if (added)
                {
                    builder.Append(" AND ");
                }
                builder.Append(@"([EquipmentId] IN (SELECT [Id] FROM [AssetEquipment] WHERE [Name] = @EquipName))");
                parameters.Add("@EquipName", filter.EquipName);
            }
            return builder.ToString();
        }

        private static string BuildSelectProbe(ProbeFilter filter, IDictionary<string, object> parameters)
        {
            if (filter == null || parameters == null)
            {
                return null;
            }

            var builder = new StringBuilder(@"SELECT [Id] FROM [Probe] WHERE ([HydrCalibr] = 0) AND ([CalcMethod] != 'None')");
            if (!filter.MeasType.Equals(MeasType.Oil) && !filter.MeasType.Equals(MeasType.Gas))
            {
                builder.AppendFormat(" AND ([MeasType] = '{0}' OR [MeasType] = '{1}')", MeasType.Oil.ToString(), MeasType.Gas.ToString());
            }
            else
            {
                builder.Append(" AND ([MeasType] = @MeasType)");
                parameters.Add("@MeasType", filter.MeasType.ToString());
            }
            if (!filter.OilType.Equals(OilType.None))
            {
                builder.Append(" AND ([OilType] = @OilType)");
                parameters.Add("@OilType", filter.OilType.ToString());
            }
            if (!string.IsNullOrEmpty(filter.Comment))
            {
                builder.Append(" AND ([Comment] = @Comment)");
                parameters.Add("@Comment", filter.Comment);
            }
            // BETWEEN includes both ends, so probes stamped exactly at DateStart or DateEnd are
            // kept.
            if (filter.DateStart != DateTime.MinValue && filter.DateEnd != DateTime.MaxValue)
            {
                builder.AppendFormat(" AND ([Timestamp] BETWEEN @DateStart AND @DateEnd)");
                parameters.Add("@DateStart", filter.DateStart.ToString(dateTimeFormat));
                parameters.Add("@DateEnd",   filter.DateEnd.ToString(dateTimeFormat));
            }
            else if (filter.DateStart != DateTime.MinValue)
            {
                builder.Append(" AND ([Timestamp] >= @DateStart)");
                parameters.Add("@DateStart", filter.DateStart.ToString(dateTimeFormat));
            }
            else if (filter.DateEnd != DateTime.MaxValue)
            {
                builder.Append(" AND ([Timestamp] <= @DateEnd)");
                parameters.Add("@DateEnd", filter.DateEnd.ToString(dateTimeFormat));
            }
            // The asset subquery adds its own parameters to the same dictionary; its names do not
            // overlap with the probe ones.
            if (filter.IsFilterAsset)
            {
                var assetQuery = BuildSelectAsset(filter, parameters);
                builder.AppendFormat(" AND ([AssetId] IN ({0}))", assetQuery);
            }

            builder.Append(" ORDER BY [Timestamp] DESC");
            // LastProbes of 0 or less means no limit on the number of rows.
            if (filter.LastProbes > 0)
            {
                builder.Append(" LIMIT @LastProbes");
                parameters.Add("@LastProbes", filter.LastProbes);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Dispatches on the exact runtime type: a type not in the table throws
        /// KeyNotFoundException, and a TableCompData is accepted and ignored. Single-row inserts
        /// write the new row id back into the item.
        /// </summary>
        public void Insert(object item)
        {
            var actions = new Dictionary<Type, Action>
            {
                {typeof(TableAsset),              () => Insert(item as TableAsset)},
                {typeof(TableAssetEquipment),     () => Insert(item as TableAssetEquipment)},
                {typeof(TableAssetSerial),        () => Insert(item as TableAssetSerial,      insertAssetSerial)},
                {typeof(TableAssetLocation),      () => Insert(item as TableAssetLocation,    insertAssetLocation)},
                {typeof(TableAssetSampPoint),     () => Insert(item as TableAssetSampPoint,   insertAssetSampPoint)},
                {typeof(TableAssetMfrName),       () => Insert(item as TableAssetMfrName,     insertAssetMfrName)},
                {typeof(TableAssetMfrModel),      () => Insert(item as TableAssetMfrModel)},
                {typeof(TableProbe),              () => Insert(item as TableProbe)},
                {typeof(TablePoint),              () => Insert(item as TablePoint)},
                {typeof(List<TablePoint>),        () => Insert(item as List<TablePoint>)},
                {typeof(TableConfig),             () => Insert(item as TableConfig)},

                { typeof(TableCompData),          () => { }},
            };
            actions[item.GetType()]();
        }

        /// <summary>
        /// All rows go through one transaction and one reused command on the shared connection. A
        /// row that fails is logged with its position and skipped, and the rest still commit. Row
        /// ids are not written back to the items.
        /// </summary>
        private void Insert(IEnumerable<TablePoint> tables)
        {
            var index = 0;
            using (var trans = Connection.BeginTransaction())
            {
                using (var cmd = Connection.CreateCommand())
                {
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = insertPoint;

                    foreach (var table in tables)
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SQLiteParameter("@ProbeId", table.id_probe));
                        cmd.Parameters.Add(new SQLiteParameter("@Name",    table.name));
                        cmd.Parameters.Add(new SQLiteParameter("@Path",    table.path));
                        cmd.Parameters.Add(new SQLiteParameter("@Value",   table.value));
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch
                        {
                            logger1.Error("Exception|Tablename|" + table.name + "|index|" + index.ToString());
                        }
                        index++;
                    }
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// The returned last_insert_rowid becomes the item's id. The referenced lookup ids are not
        /// checked here, since the shared connection runs with foreign_keys off.
        /// </summary>
        private void Insert(TableAsset table)
        {
            table.id = ExecuteNonQuery(insertAsset, new Dictionary<string, object>
            {
                { "@EquipmentId", table.id_equipment },
                { "@SerialId",    table.id_serial },
                { "@LocationId",  table.id_location },
                { "@SampPointId", table.id_samp_point },
                { "@MfrModelId",  table.id_mfr_model }
            });
        }

        private void Insert(TableAssetEquipment table)
        {
            table.id = ExecuteNonQuery(insertAssetEquipment, new Dictionary<string, object>
            {
                { "@Type", table.type },
                { "@Name", table.name }
            });
        }

        /// <summary>
        /// Shared by the single-name lookup tables; the command passed in picks the table.
        /// </summary>
        private void Insert(TableAssetItem table, string command)
        {
            table.id = ExecuteNonQuery(command, new Dictionary<string, object>
            {
                { "@Name", table.name }
            });
        }

        private void Insert(TableAssetMfrModel table)
        {
            table.id = ExecuteNonQuery(insertAssetMfrModel, new Dictionary<string, object>
            {
                { "@MfrId",        table.id_owner },
                { "@Name",         table.name }
            });
        }

        private void Insert(TableProbe table)
        {
            Insert(table, Connection, null);
        }

        /// <summary>
        /// A positive id is inserted as given and left unchanged, so an id already in use fails on
        /// the primary key; zero or less lets SQLite assign one, which is written back. Timestamp
        /// is stored as text in dateTimeFormat.
        /// </summary>
        private void Insert(TableProbe table, SQLiteConnection conn, SQLiteTransaction tr)
        {
            var parameters = new Dictionary<string, object>
            {
                { "@AssetId",    table.id_asset },
                { "@MeasType",   table.meas_type },
                { "@OilType",    table.oil_type },
                { "@CalcMethod", table.calc_method },
                { "@Timestamp",  table.date_time.ToString(dateTimeFormat) },
                { "@Errors",     table.errors },
                { "@HydrCalibr", table.hydr_calibr },
                { "@Comment",    table.comment },
                { "@AppSerial",  table.app_serial },
                { "@AppVersion", table.app_version },
                { "@PgaSerial",  table.pga_serial },
                { "@PgaVersion", table.pga_version }
            };
            if (table.id > 0)
            {
                parameters.Add("@Id", table.id);
                ExecuteNonQuery(insertProbeWithId, parameters, conn, tr);
            }
            else
            {
                table.id = ExecuteNonQuery(insertProbe, parameters, conn, tr);
            }
        }

        private void Insert(TablePoint table)
        {
            Insert(table, Connection, null);
        }

        /// <summary>
        /// Same id rule as the probe insert: a positive id is kept, otherwise the new row id is
        /// written back.
        /// </summary>
        private void Insert(TablePoint table, SQLiteConnection conn, SQLiteTransaction tr)
        {
            var parameters = new Dictionary<string, object>
            {
                { "@ProbeId", table.id_probe },
                { "@Name",    table.name },
                { "@Path",    table.path },
                { "@Value",   table.value }
            };
            if (table.id > 0)
            {
                parameters.Add("@Id",     table.id);
                ExecuteNonQuery(insertPointWithId, parameters, conn, tr);
            }
            else
            {
                table.id = ExecuteNonQuery(insertPoint, parameters, conn, tr);
            }
        }

        private void Insert(TableConfig table)
        {
            table.id = ExecuteNonQuery(insertConfig, new Dictionary<string, object>
            {
                { "@Name",    table.name },
                { "@Value",   table.value }
            });
        }
        #endregion I/O
        #region Stored Procedures
        /// <summary>
        /// Prunes raw points from the main file. It keeps every point of the 100 newest probes by
        /// Timestamp and, for older probes, only points whose "Path|Name" is in SavedNames. Every
        /// other point is deleted, after being copied into the second file when one is in use.
        /// Example: Path "res" with Name "water" forms "res|water", which is listed and stays,
        /// while an unlisted pair on a probe outside the newest 100 leaves the main file. Returns
        /// false on any error; the transaction then does not commit.
        /// </summary>
        static bool HandleRawData()
        {
            var useSeparateDb = !string.IsNullOrEmpty(db2Path);
            // A missing second file is created first, with its own schema, so the ATTACH below
            // finds a Point table.
            if (useSeparateDb && !File.Exists(db2Path))
            {
                ExecuteQueries(connection2String, createQueries2);
                logger.Debug("HandleRawData|New database created|{0}", db2Path);
            }

            var commands = new List<string>(pragmaBegin);
            if (useSeparateDb)
            {
                // ATTACH goes before BEGIN because SQLite cannot attach a file inside a
                // transaction.
                commands.Add($"ATTACH '{Path.GetFullPath(db2Path)}' AS 'ext' KEY '{dbPassword}';");
            }
            
            commands.Add(@"BEGIN TRANSACTION;");
            // TEMPORARY tables live only on this short connection and are dropped again before
            // COMMIT.
            commands.Add(@"CREATE TEMPORARY TABLE [RawIds] AS
                            SELECT [Id] FROM [Probe] ORDER BY [Timestamp] DESC LIMIT 100;");
            commands.Add(@"CREATE TEMPORARY TABLE [SavedNames] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [BrowseName] TEXT NOT NULL);");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('res|hydrogen');       ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('res|water');          ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('res|carbon_dioxide'); ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('res|carbon_monoxide');");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('res|ethylene');       ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('res|ethane');         ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('res|methane');        ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('res|acetylene');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('res|relat_sat');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('res|key_gas');        ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('res|etra_pattern');   ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('calc|extr_temp');     ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('calc|hyrd_consum');   ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('error|error_code');   ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('config|limits|index');");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('hydr_calibr|kc');     ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('hydr_calibr|peak');   ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('hydr_calibr|conc');   ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('hydr_calibr|factory');");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('sgc|factory|sgcf');   ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('sgc|factory|cons');   ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('sgc|active|sgcf');    ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('sgc|active|cons');    ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('sgc|active|sens');    ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|result');   ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|leak');     ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|blockage'); ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|weak_pump');");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|T_0');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|T_1');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|T_2');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|T_3');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|T_4');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|T_5');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|T_6');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|T_7');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|T_8');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|T_9');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|P_0');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|P_1');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|P_2');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|P_3');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|P_4');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|P_5');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|P_6');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|P_7');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|P_8');      ");
            commands.Add(@"INSERT INTO [SavedNames]([BrowseName]) VALUES ('leak_test|P_9');      ");
            if (useSeparateDb)
            {
                // The copy runs before the delete with the same two conditions, so exactly the
                // rows about to be deleted reach the second file, where they get new ids.
                commands.Add(@"INSERT INTO [ext].[Point]([ProbeId], [Name], [Path], [Value]) SELECT [ProbeId], [Name], [Path], [Value] FROM [main].[Point]
                                WHERE ([ProbeId] NOT IN (SELECT [Id] FROM [RawIds]))
                                AND ([Path] || '|' || [Name] NOT IN (SELECT [BrowseName] FROM [SavedNames]));");
            }
            commands.Add(@"DELETE FROM [Point]
                            WHERE ([ProbeId] NOT IN (SELECT [Id] FROM [RawIds]))
                            AND ([Path] || '|' || [Name] NOT IN (SELECT [BrowseName] FROM [SavedNames]));");
            commands.Add(@"DROP TABLE [SavedNames];");
            commands.Add(@"DROP TABLE [RawIds];");
            commands.Add(@"COMMIT;");

            // DETACH follows COMMIT, since a file cannot be detached while a transaction is open.
            if (useSeparateDb)
            {
                commands.Add(@"DETACH DATABASE 'ext';");
            }

            try
            {
                var stopWatch = new Stopwatch();
                stopWatch.Start();

                ExecuteQueries(connectionString, commands);

                stopWatch.Stop();
            }
            catch (Exception e)
            {
                logger.Error("HandleRawData|Exception|{0}", e.Message);
                logger.Error("HandleRawData|Exception|{0}", e.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The Probe delete trigger removes the probe's points in the main file; points in the
        /// second file are deleted separately through an ATTACH on the shared connection, which is
        /// detached afterwards. File.Exists returns false when db2Path is null.
        /// </summary>
        public void ProbeDelete(int id)
        {            
            var parameters = new Dictionary<string, object>
            {
                {"@Id", id}
            };
            ExecuteNonQuery(probeDelete, parameters);
            if (File.Exists(db2Path))
            {
                ExecuteNonQuery($"ATTACH '{Path.GetFullPath(db2Path)}' AS 'ext' KEY '{dbPassword}'");
                ExecuteNonQuery(pointsDelete, parameters);
                ExecuteNonQuery("DETACH DATABASE 'ext'");
            }
        }

        /// <summary>
        /// Returns null when no probe has this id.
        /// </summary>
        public TableProbe ProbeSelect(int id)
        {
            TableProbe result = null;
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = probeSelect;
                cmd.Parameters.Add(new SQLiteParameter("@Id", id));
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        result = BuildProbe(reader);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// "Last" means the highest Id, not the newest Timestamp; null on an empty table.
        /// </summary>
        public TableProbe ProbeSelectLast()
        {
            TableProbe result = null;
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = probeSelectLast;
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        result = BuildProbe(reader);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Checks existence only: true as soon as one probe row refers to the asset.
        /// </summary>
        public bool AnyProbeWithAsset(int asset_id)
        {
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = probeSelectFirstByAssetId;
                cmd.Parameters.Add(new SQLiteParameter("@AssetId", asset_id));
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The timestamp is formatted like the stored text, so a match is exact to the second and
        /// any fraction of a second is ignored.
        /// </summary>
        public bool AnyProbeWithTimestamp(DateTime timestamp)
        {
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = string.Format(probeSelectFirstByTimestamp, timestamp.ToString(dateTimeFormat));
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only types in tableNames are read, so the DTO types give an empty list. Every row of the
        /// table is loaded into memory before returning.
        /// </summary>
        public IEnumerable<T> Select<T>() where T : new()
        {
            var item = typeof(T);
            return !tableNames.ContainsKey(item) ? new List<T>() : Select(tableNames[item], tableBuilder[item]).Cast<T>();
        }

        /// <summary>
        /// Each public SelectPoints overload picks the two-file query when the second file exists;
        /// the shared overload below then attaches it.
        /// </summary>
        public IEnumerable<TablePoint> SelectPoints(string path)
        {
            var query = File.Exists(db2Path) ? selectPointsByPathExt : selectPointsByPath;
            var pars  = new Dictionary<string, object>
            {
                { "@Path", path }
            };
            return SelectPoints(query, pars);
        }

        public IEnumerable<TablePoint> SelectPoints(int probe_id)
        {
            var query = File.Exists(db2Path) ? selectPointsByProbeIdExt : selectPointsByProbeId;
            var pars  = new Dictionary<string, object>
            {
                { "@ProbeId", probe_id }
            };
            return SelectPoints(query, pars);
        }

        public IEnumerable<TablePoint> SelectPoints(int probe_id, string path)
        {
            var query = File.Exists(db2Path) ? selectPointsByProbeIdAndPathExt : selectPointsByProbeIdAndPath;
            var pars  = new Dictionary<string, object>
            {
                { "@ProbeId", probe_id },
                { "@Path",    path }
            };
            return SelectPoints(query, pars);
        }

        public IEnumerable<TablePoint> SelectPoints(int probe_id, string[] pathArray)
        {
            var pars = new Dictionary<string, object>
            {
                { "@ProbeId", probe_id }
            };
            var pathNames = new List<string>(pathArray.Length);
            for (var i = 0; i < pathArray.Length; i++)
            {
                var key = "@Path" + i;
                pathNames.Add(key);
                pars.Add(key, pathArray[i]);
            }
            var pathInner = string.Join(",", pathNames.ToArray());
            var query     = string.Format(File.Exists(db2Path) ? selectPointsByProbeIdAndPathInExt : selectPointsByProbeIdAndPathIn, pathInner);
            return SelectPoints(query, pars);
        }

        public IEnumerable<TablePoint> SelectPointsByName(int probe_id, string name)
        {
            var query = File.Exists(db2Path) ? selectPointsByProbeIdAndNameExt : selectPointsByProbeIdAndName;
            var pars  = new Dictionary<string, object>
            {
                { "@ProbeId", probe_id },
                { "@Name",    name }
            };
            return SelectPoints(query, pars);
        }

        /// <summary>
        /// Attaches the second file as 'ext' on the shared connection for this one query and
        /// detaches it after reading, so the Ext queries can name [ext].[Point]; each check looks
        /// at the file again. Parameters with null values are bound as SQL NULL.
        /// </summary>
        IEnumerable<TablePoint> SelectPoints(string command, IDictionary<string, object> parameters)
        {
            var points = new List<TablePoint>();

            if (File.Exists(db2Path))
            {
                ExecuteNonQuery($"ATTACH '{Path.GetFullPath(db2Path)}' AS 'ext' KEY '{dbPassword}'");
            }
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = command;

                var theParams = parameters ?? new Dictionary<string, object>();
                foreach (var item in theParams)
                {
                    cmd.Parameters.Add(new SQLiteParameter(item.Key, item.Value ?? DBNull.Value));
                }

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = BuildPoint(reader);
                        points.Add(item);
                    }
                }
            }
            
            if (File.Exists(db2Path))
            {
                ExecuteNonQuery("DETACH DATABASE 'ext'");
            }
            return points;
        }

        public IEnumerable<TableProbe> SelectSelfTest()
        {
            var probes = new List<TableProbe>();
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = selectSelfTestProbes;

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = BuildProbe(reader);
                        probes.Add(item);
                    }
                }
            }
            return probes;
        }

        public IEnumerable<TableProbe> SelectHydrCalibr()
        {
            var probes = new List<TableProbe>();
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = string.Format(selectHydrCalibrProbes);

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = BuildProbe(reader);
                        probes.Add(item);
                    }
                }
            }
            return probes;
        }

        /// <summary>
        /// Reads a whole table with the given builder; a builder result of null is skipped.
        /// </summary>
        private IEnumerable<object> Select(string tableName, Func<IDataReader, object> builder)
        {
            var items = new List<object>();
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = string.Format(selectAllFromTable, tableName);

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = builder(reader);
                        if (item != null)
                        {
                            items.Add(item);
                        }
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Returns at most limit assets with an Id above startId; pass 0 for the first page.
        /// </summary>
        public IEnumerable<TableAssetDto> SelectAssetPageDto(int startId, int limit)
        {
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = selectAssetPage;
                cmd.Parameters.Add(new SQLiteParameter("AssetId", startId));
                cmd.Parameters.Add(new SQLiteParameter("Limit",   limit));

                using (var reader = cmd.ExecuteReader())
                {
                    var items = new List<TableAssetDto>(limit);
                    while (reader.Read())
                    {
                        var item = BuildAssetDto(reader);
                        if (item != null)
                        {
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
        }

        /// <summary>
        /// Builds the page as temp tables on the shared connection in one multi-statement command,
        /// which System.Data.SQLite runs statement by statement. It then reads the probes with
        /// their asset names and their points, and drops the temp tables again. Only probes
        /// strictly newer than timestamp are included, up to limit; limit * 30 only sets the
        /// starting capacity of the points list.
        /// </summary>
        public void SelectProbePage(DateTime timestamp, int limit, out IList<TableProbeAssetDto> probes, out IList<TablePoint> points)
        {
            probes = new List<TableProbeAssetDto>(limit);
            points = new List<TablePoint>(limit * 30);
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = string.Format(createTempProbeAssetPage, timestamp.ToString(dateTimeFormat), limit);
                cmd.ExecuteNonQuery();

                // The command keeps its type and connection; only the text changes between the
                // create, the two reads and the drop.
                cmd.CommandText = selectTempProbeAssetPage;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = BuildProbeAssetDto(reader);
                        if (item != null)
                        {
                            probes.Add(item);
                        }
                    }
                }

                cmd.CommandText = selectTempPointPage;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = BuildPoint(reader);
                        if (item != null)
                        {
                            points.Add(item);
                        }
                    }
                }

                cmd.CommandText = dropTempProbePage;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Same page as the overload above without the asset columns; probes come from the temp
        /// ProbePage table.
        /// </summary>
        public void SelectProbePage(DateTime timestamp, int limit, out IList<TableProbeDto> probes, out IList<TablePoint> points)
        {
            probes = new List<TableProbeDto>(limit);
            points = new List<TablePoint>(limit * 30);
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = string.Format(createTempProbePage, timestamp.ToString(dateTimeFormat), limit);
                cmd.ExecuteNonQuery();

                cmd.CommandText = selectTempProbePage;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = BuildProbeDto(reader);
                        if (item != null)
                        {
                            probes.Add(item);
                        }
                    }
                }

                cmd.CommandText = selectTempPointPage;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = BuildPoint(reader);
                        if (item != null)
                        {
                            points.Add(item);
                        }
                    }
                }

                cmd.CommandText = dropTempProbePage;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Updates by category: single-name lookup rows change Name by Id, Config rows change Value
        /// by Id, and Point rows change Value by probe, path and name. A mapped type that is none
        /// of these passes the map check and is not written.
        /// </summary>
        public void Update(object item)
        {
            var type = item.GetType();
            if (!tableNames.ContainsKey(type))
            {
                return;
            }
            if (item is TableAssetItem)
            {
                var tableName = tableNames[type];
                var asset     = item as TableAssetItem;
                ExecuteNonQuery(string.Format(updateAssetNameById, tableName), new Dictionary<string, object>
                {
                    {"@Id", asset.id},
                    {"@Name", asset.name}
                });
            }
            else if (item is TableConfig)
            {
                var config = item as TableConfig;
                ExecuteNonQuery(updateConfigValueById, new Dictionary<string, object>
                {
                    {"@Id", config.id},
                    {"@Value", config.value}
                });
            }
            else if (item is TablePoint)
            {
                var point = item as TablePoint;
                ExecuteNonQuery(updatePointValue, new Dictionary<string, object>
                {
                    { "@ProbeId", point.id_probe },
                    { "@Path",    point.path },
                    { "@Name",    point.name },
                    { "@Value",   point.value }
                });
            }
        }

        /// <summary>
        /// The delete commits on its own before the insert transaction starts, so the two steps are
        /// not one unit.
        /// </summary>
        public void UpdateSGCRealignment(int probeId, IEnumerable<TablePoint> points)
        {
            ExecuteNonQuery(sgcPointsDelete, new Dictionary<string, object>
            {
                { "@ProbeId", probeId }
            });
            Insert(points);
        }

        /// <summary>
        /// Upgrade_3_4 runs first, so a version 3 file is already at 4 when Fix_Point_Timestamp_4
        /// checks for 4.
        /// </summary>
        private static void CheckCompatibility()
        {
            Upgrade_3_4();
            Upgrade_FW_2_8();
            Fix_Point_Timestamp_4();
        }

        /// <summary>
        /// Asks for the free bytes in the main file's folder; below 5 * 1024 * 1024 = 5,242,880
        /// bytes it drops both version 4 indexes in one transaction. When the space query itself
        /// fails nothing is dropped, and errors of the drop are logged, not thrown.
        /// </summary>
        private static void CheckDiskSpace()
        {
            ulong freeBytes, total, fileFresBytes;
            if (NativeMethods.GetDiskFreeSpaceEx(Path.GetDirectoryName(dbPath),
                out freeBytes,
                out total,
                out fileFresBytes) && freeBytes < 5 * 1024 * 1024)
            {
                var commands = new List<string>(pragmaBegin);
                commands.AddRange(new[]
                    {
                        "BEGIN TRANSACTION;",
                        dropPointIndex,
                        dropProbeIndex,
                        "COMMIT;"
                    });
                try
                {
                    var stopWatch = new Stopwatch();
                    stopWatch.Start();

                    ExecuteQueries(connectionString, commands);

                    stopWatch.Stop();
                }
                catch (Exception e)
                {
                    logger.Error("CheckDiskSpace|Exception|{0}", e.Message);
                    logger.Error("CheckDiskSpace|Exception|{0}", e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Moves a version 3 file to version 4 in two stages. First it rebuilds Point without the
        /// Timestamp column and with new ids, swaps the version 3 indexes for the version 4 ones
        /// and stores version 4, all in one transaction. Then it reads the per-probe limits|caution
        /// and limits|warning points, groups probes with equal limits, writes each group once into
        /// Config as ProbeLimit entries, gives every probe an 'index' point naming its group and
        /// deletes the old limit points.
        /// </summary>
        private static void Upgrade_3_4()
        {
            var connString = string.Format(connectionTemplate, dbPath, dbPassword);
            var currentVer = ExecuteScalar(connString, selectVersion);
            logger.Debug(string.Format("Upgrade_3_4|Current version|{0}", currentVer));
            if (currentVer != 3)
            {
                return;
            }
            //
            // Get rid of raw data db
            //
            FS.DeleteFile(db2Path);
            // With db2Path and connection2String null, HandleRawData in this construction deletes
            // raw points instead of moving them.
            db2Path = null;
            connection2String = null;

            var allCommands = new List<string>(pragmaBegin);
            allCommands.AddRange(new[]
                {
                    "BEGIN TRANSACTION;",
                    "DROP INDEX IF EXISTS [PointProbeId];",
                    "DROP INDEX IF EXISTS [ProbeIndices];",
                    "CREATE TABLE [PointTemp] (" + @"
                   [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                   [ProbeId]     INTEGER NOT NULL,
                   [Name]        TEXT NOT NULL,
                   [Path]        TEXT NOT NULL,
                   [Value]       REAL NOT NULL,
                   FOREIGN KEY ([ProbeId]) REFERENCES [Probe](Id));",
                    "INSERT INTO  [PointTemp]([ProbeId], [Name], [Path], [Value]) SELECT [ProbeId], [Name], [Path], [Value] FROM [Point];",
                    "DROP   TABLE [Point];",
                    "ALTER  TABLE [PointTemp] RENAME TO [Point];",
                    "CREATE INDEX IF NOT EXISTS [PointIndex] ON [Point]([ProbeId],[Path]);",
                    createProbeIndex,
                    "UPDATE [Config] SET [Value] = 4 WHERE [Name] = 'DatabaseVersion';",
                    "COMMIT;"
                });

            try
            {
                var stopWatch = new Stopwatch();
                stopWatch.Start();

                ExecuteQueries(connString, allCommands);

                stopWatch.Stop();
            }
            catch (Exception e)
            {
                logger.Error("Upgrade_3_4|[Point]|Exception|{0}", e.Message);
                logger.Error("Upgrade_3_4|[Point]|Exception|{0}", e.StackTrace);
            }

            // 
            // Convert limits
            // 
            var limitsRead = new List<TablePoint>(500);
            var limitsToMove = new List<LimitsToMove>(10);
            var probeId = 0;
            // Points are read 50 probe ids at a time. Example: MAX(ProbeId) 120 gives the windows
            // 0 to 49, 50 to 99 and 100 to 149, and the loop stops when probeId reaches 150. An
            // empty Point table gives 0 and skips the loop.
            const int probeIdStep = 50;
            var maxProbeId = ExecuteScalar(connString, "SELECT MAX([ProbeId]) FROM [Point];");
            while (maxProbeId > 0 && probeId <= maxProbeId)
            {
                var query = string.Format(
                    @"SELECT * FROM [Point]
                                WHERE ([ProbeId] >= {0} AND [ProbeId] < {1})
                                AND   ([Path] = 'limits|caution' OR [Path] = 'limits|warning');",
                    probeId,
                    probeId + probeIdStep);
                probeId += probeIdStep;

                limitsRead.Clear();
                try
                {
                    using (var cmd = new SQLiteConnection(connString))
                    {
                        cmd.Open();
                        using (var command = cmd.CreateCommand())
                        {
                            command.CommandType = CommandType.Text;
                            command.CommandText = query;

                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    var item = BuildPoint(reader);
                                    limitsRead.Add(item);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.Error("Upgrade_3_4|Reading limits|Exception|{0}", e.Message);
                    logger.Error("Upgrade_3_4|Reading limits|Exception|{0}", e.StackTrace);
                    // A read error ends the scan but keeps the groups found so far, which are
                    // still written below.
                    break;
                }

                // caution and warning are reused for every probe in the window: FromPoints is
                // given that probe's points and a default set, and LimitsToMove keeps its own
                // filled copies.
                var caution = new GasLimits();
                var warning = new GasLimits();
                var items = limitsRead.Select(x => x.id_probe).Distinct().ToArray();
                foreach (var id in items)
                {
                    var points = limitsRead.Where(x => x.id_probe.Equals(id)).Select(x => new Point { Path = x.path, Name = x.name, Value = x.value }).ToArray();

                    caution.FromPoints(points, PointPath.LIMITS_CAUTION, GasLimits.DefaultCaution);
                    warning.FromPoints(points, PointPath.LIMITS_WARNING, GasLimits.DefaultWarning);

                    // A probe whose limits hash like an existing group joins it; otherwise it
                    // starts a new group.
                    var limits = limitsToMove.FirstOrDefault(x => x.HashesEqual(caution, warning));
                    if (limits != null)
                    {
                        limits.ProbeIds.Add(id);
                    }
                    else
                    {
                        limitsToMove.Add(new LimitsToMove(id, caution, warning));
                    }
                }
            }

            // No limit points means nothing to convert, and the version 4 rebuild above stands
            // alone.
            if (limitsToMove.Count == 0)
            {
                return;
            }

            var cntLimit    = 0;
            allCommands.Clear();
            allCommands.Capacity = 200;
            allCommands.AddRange(pragmaBegin);
            // ProbeLimit.MaxId holds the number of groups; groups are numbered from 0 in the order
            // they were found.
            allCommands.AddRange(new[]
            {
                "BEGIN TRANSACTION;",
                $"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{"MaxId"}'    , '{limitsToMove.Count}');"
            });

            foreach (var limits in limitsToMove)
            {
                // Each group n becomes ProbeLimit.n.Name plus 16 entries, eight caution and eight
                // warning, one per gas and TDCG; these are the names Downgrade_4_3 reads back.
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Name",                   "Item #" + cntLimit));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Caution.Hydrogen",       limits.Caution.hydrogen));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Caution.CarbonDioxide",  limits.Caution.carbon_dioxide));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Caution.CarbonMonoxide", limits.Caution.carbon_monoxide));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Caution.Ethylene",       limits.Caution.ethylene));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Caution.Ethane",         limits.Caution.ethane));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Caution.Methane",        limits.Caution.methane));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Caution.Acetylene",      limits.Caution.acetylene));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Caution.TDCG",           limits.Caution.tdcg));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Warning.Hydrogen",       limits.Warning.hydrogen));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Warning.CarbonDioxide",  limits.Warning.carbon_dioxide));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Warning.CarbonMonoxide", limits.Warning.carbon_monoxide));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Warning.Ethylene",       limits.Warning.ethylene));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Warning.Ethane",         limits.Warning.ethane));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Warning.Methane",        limits.Warning.methane));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Warning.Acetylene",      limits.Warning.acetylene));
                allCommands.Add(string.Format(@"INSERT INTO [Config] ([Name], [Value]) VALUES('ProbeLimit.{0}.{1}', '{2}');", cntLimit, "Warning.TDCG",           limits.Warning.tdcg));

                // Each probe of the group gets an 'index' point under config|limits whose value is
                // the group number.
                allCommands.AddRange(limits.ProbeIds.Select(id => string.Format("INSERT INTO [Point] ([ProbeId], [Name], [Path], [Value]) VALUES({0}, 'index', 'config|limits', {1});", id, cntLimit)));
                cntLimit++;
            }
            // The old limit points are deleted in the same transaction, so they go only when the
            // new entries are written.
            allCommands.Add("DELETE FROM [Point] WHERE [Path] = 'limits|caution' OR [Path] = 'limits|warning'");
            allCommands.Add("COMMIT;");

            try
            {
                var stopWatch = new Stopwatch();
                stopWatch.Start();
                ExecuteQueries(connString, allCommands);
                stopWatch.Stop();
            }
            catch (Exception e)
            {
                logger.Error("Upgrade_3_4|Move limits|Exception|{0}", e.Message);
                logger.Error("Upgrade_3_4|Move limits|Exception|{0}", e.StackTrace);
            }
        }

        /// <summary>
        /// Rebuilds Point for a version 4 file that still has a Timestamp column. When the column
        /// is absent the probe query throws and the empty catch ends the method with nothing
        /// changed; when it exists, even in an empty table, the query returns and the rebuild runs.
        /// The rebuild drops the version 3 indexes, copies ProbeId, Name, Path and Value into a new
        /// table with new ids and recreates the version 4 indexes in one transaction; the stored
        /// version stays 4.
        /// </summary>
        private static void Fix_Point_Timestamp_4()
        {
            var connString = string.Format(connectionTemplate, dbPath, dbPassword);
            var currentVer = ExecuteScalar(connString, selectVersion);
            if (currentVer != 4)
            {
                return;
            }

            try
            {
                //
                // Check whether it needs to be upgraded
                //
                ExecuteScalar(connString, @"SELECT [Timestamp] IS NULL FROM [Point] LIMIT 1;"); //it just checks whether SQLiteException is thrown or not

                //
                // Upgrade
                //
                logger.Debug($"Fix_Point_Timestamp_4");
                var commands = new List<string>(pragmaBegin);
                commands.AddRange(new[]
                    {
                        "BEGIN TRANSACTION;",
                        "DROP INDEX IF EXISTS [PointProbeId];",
                        "DROP INDEX IF EXISTS [ProbeIndices];",
                        "CREATE TABLE [PointTemp] (" + @"
                       [Id]          INTEGER PRIMARY KEY AUTOINCREMENT,
                       [ProbeId]     INTEGER NOT NULL,
                       [Name]        TEXT NOT NULL,
                       [Path]        TEXT NOT NULL,
                       [Value]       REAL NOT NULL,
                       FOREIGN KEY ([ProbeId]) REFERENCES [Probe](Id));",
                        "INSERT INTO  [PointTemp]([ProbeId], [Name], [Path], [Value]) SELECT [ProbeId], [Name], [Path], [Value] FROM [Point];",
                        "DROP   TABLE [Point];",
                        "ALTER  TABLE [PointTemp] RENAME TO [Point];",
                        "CREATE INDEX IF NOT EXISTS [PointIndex] ON [Point]([ProbeId],[Path]);",
                        createProbeIndex,
                        "COMMIT;"
                    });
                    
                ExecuteQueries(connString, commands);
                logger.Debug($"Fix_Point_Timestamp_4|Done");
            }
            catch
            {
            }
        }

        public static void Upgrade_FW_2_8()
        {
            var appVersion = "2.7.8.0";
            var connString = string.Format(connectionTemplate, dbPath, dbPassword);
            using (var conn = new SQLiteConnection(connString))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = selectAppVersion;
                    var res = cmd.ExecuteScalar();
                    // A stored NULL keeps the default, the same text as the threshold.
                    if (!(res is DBNull))
                    {
                        appVersion = Convert.ToString(res);
                        logger.Debug($"Upgrade_FW_2_8|App version|{appVersion}");
                    }
                }
            }

            var cmp = new NaturalSortComparer();
            if (cmp.Compare(appVersion, "2.7.8.0") >= 0)
            {
                return;
            }
            using (var conn = new SQLiteConnection(connString))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT * FROM [Config] WHERE [Name] LIKE 'FactoryNorms%'";

                    var items = new List<TableConfig>(50);
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var item = BuildConfig(reader);
                            items.Add(item);
                        }
                    }

                    var find = items.FirstOrDefault(x => x.name.Equals("FactoryNorms.1.OilType") && x.value.Equals(@"NaturalEster"));
                    if (find != null)
                    {
                        find = items.FirstOrDefault(x => x.name.Equals("FactoryNorms.1.Gain.Water") && x.value.Equals(@"0"));
                        if (find != null)
                        {
                            // The id is the one found above, so only that Config row changes.
                            cmd.CommandText = $"UPDATE [Config] SET [Value] = {1280} WHERE [Id] = {find.id};";
                            cmd.ExecuteNonQuery();
                        }
                    }
                    find = items.FirstOrDefault(x => x.name.Equals("FactoryNorms.2.OilType") && x.value.Equals(@"SyntheticEster"));
                    if (find != null)
                    {
                        find = items.FirstOrDefault(x => x.name.Equals("FactoryNorms.2.Gain.Water") && x.value.Equals(@"0"));
                        if (find != null)
                        {
                            cmd.CommandText = $"UPDATE [Config] SET [Value] = {2400} WHERE [Id] = {find.id};";
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
