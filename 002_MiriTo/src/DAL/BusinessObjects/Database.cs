/*
 * Reads and writes measurement records through one shared database object: Open creates the data
 * store and the caches built on it, and every other member reads or writes through those caches
 * and the store. SaveAppData turns the shared application state into a probe row, an optional
 * asset row and many named points. SelectAppData does the reverse and rebuilds that same state
 * from one probe. ExportToZip walks the filtered probes page by page, reloads each one into the
 * shared state, and writes one CSV row per probe. When the debug flag is on it also writes a
 * fixed-width text block per oil probe, then zips both files.
 */
namespace MiriTo.DAL.BusinessObjects
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    using Ionic.Zip;

    using MiriTo.Common;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Common.Helpers;
    using MiriTo.DAL.Entities;
    using MiriTo.DAL.Interfaces;
    using MiriTo.DAL.SQLite;
    using MiriTo.Infrastructure.Calculations;
    using MiriTo.Shell.BusinessObjects;

    /// <summary>
    /// Only one instance exists, reached through Instance. Open must run before any member that
    /// touches Store or the caches. Most methods read or overwrite the shared AppData instance, so
    /// a load done here replaces whatever state was held before.
    /// </summary>
    public class Database
    {
        #region Constants

        // --- using  logic of ScadaResults.csv file fields name ---

        private const string csvHeaderTpl = "equipnum@sampledate@serialnum@apprtype@tank@location" +
                                            "@h2@h2|high@h2|highhigh" +
                                            "@h2o@co2@co2|high@co2|highhigh" +
                                            "@co@co|high@co|highhigh" +
                                            "@c2h4@c2h4|high@c2h4|highhigh" +
                                            "@c2h6@c2h6|high@c2h6|highhigh" +
                                            "@ch4@ch4|high@ch4|highhigh" +
                                            "@c2h2@c2h2|high@c2h2|highhigh" +
                                            "@relsaturation" +
                                            "@tdcg@tdcg|high@tdcg|highhigh" +
                                            "@tdh@extrtemp@comments@trxserial" +
                                            "@Manufacturer@Model" +
                                            "@normtemp";

        // --- using #, F2 between and after fields ---

        private const string csvFormatTpl = "#{0}#@#{1}#@#{2}#@#{3}#@#{4}#@#{5}" +
                                            "#@#{6:F2}#@#{7:F2}#@#{8:F2}" +
                                            "#@#{9:.000}#@#{10:F2}#@#{11:F2}#@#{12:F2}" +
                                            "#@#{13:F2}#@#{14:F2}#@#{15:F2}#@#{16:F2}" +
                                            "#@#{17:F2}#@#{18:F2}#@#{19:F2}#@#{20:F2}" +
                                            "#@#{21:F2}#@#{22:F2}#@#{23:F2}#@#{24:F2}" +
                                            "#@#{25:F2}#@#{26:F2}#@#{27:F2}#@#{28:F2}" +
                                            "#@#{29:F2}" +
                                            "#@#{30:F2}#@#{31:F2}#@#{32:F2}#@#{33:F2}" +
                                            "#@#{34}#@#{35}#@#{36}#@#{37}" +
                                            "#@#{38}#";

        /// <summary>
        /// Placeholder for the list separator in both templates. InitTemplates swaps it for the
        /// configured CSV list separator before any row is written.
        /// </summary>
        private const string tplListSeparator = "@";
        /// <summary>
        /// Placeholder that wraps each value in csvFormatTpl. InitTemplates swaps it for the
        /// configured content quote. With a quote of " and a separator of ;, the row starts as
        /// "eq";"date";...
        /// </summary>
        private const string tplContentQuote = "#";

        #endregion

        #region Fields

        /// <summary>
        /// Shared application state. SaveAppData reads it, SelectAppData clears and refills it, and
        /// both export builders format whatever it holds at the moment they run.
        /// </summary>
        private readonly AppData appData = AppData.Instance;

        /// <summary>
        /// Set only by InitTemplates, so these stay null until an export starts.
        /// </summary>
        private string csvHeader;
        private string csvFormat;
        /// <summary>
        /// Built with only the decimal separator set. The remaining number settings keep the
        /// culture-independent defaults of a new NumberFormatInfo.
        /// </summary>
        private NumberFormatInfo formatProvider;

        /// <summary>
        /// Column labels of the raw rows in the text dump. There are 40 labels, and position i must
        /// line up with values[i] filled per sample in CreateExportTxtString.
        /// </summary>
        private readonly string[] txtRaw = { "H2", "H2O", "CO2", "CO", "C2H4", "C2H6", "CH4", "C2H2", "VAPOR", "BLANK",
                                                "BLANK", "PKI[kPa]", "PK_RAW[kPa]", "T_OIL", "TKI[K]", "TMI[K]", "TWU[K]",
                                                "RHOWU", "T[min]", "ANLG_IN", "IR_LOOP", "CHP_ERR", "SUP_VOLT", "H2", "H2Oe",
                                                "CO2e", "COe", "C2H4e", "C2H6e", "CH4e", "C2H2e", "VAPORe", "BLANK", "BLANK",
                                                "BLANK", "MIC1", "MIC2", "T_HUM[s]", "T_OIL_AVG[K]", "HUM_AVG[]" };

        /// <summary>
        /// Column labels of the result row in the text dump, also 40 long. Slots the code skips
        /// print as 0.000 under these labels.
        /// </summary>
        private readonly string[] txtRes = { "H2", "H2O", "CO2", "CO", "C2H4", "C2H6", "CH4", "C2H2", "BLANK", "BLANK",
                                                "BLANK", "BLANK", "DATE", "TIME", "TDCG", "ROG1", "ROG2", "ROG3", "ROG4", "TN",
                                                "BLANK", "KCORR", "ZCORR", "H2", "H2Oe", "CO2e", "COe", "C2H4e", "C2H6e", "CH4e",
                                                "C2H2e", "BLANK", "BLANK", "BLANK", "BETA1", "BLANK", "BLANK", "ZW_OIL", "KW_OIL", "C_OIL" };

        /// <summary>
        /// Column labels of the extended-concentration row. Only the first 11 slots get values; the
        /// other slots print as zero.
        /// </summary>
        private readonly string[] txtExt = { "H2w", "H2Ow", "CO2w", "COw", "C2H4w", "C2H6w", "CH4w", "C2H2w", "BLANK",
                                                "BLANK", "BLANK", "BLANK", "BLANK", "BLANK", "BLANK", "BLANK", "BLANK", "BLANK",
                                                "BLANK", "BLANK", "BLANK", "BLANK", "BLANK", "BLANK", "BLANK", "BLANK", "BLANK",
                                                "BLANK", "BLANK", "BLANK", "BLANK", "BLANK", "BLANK", "BLANK", "BLANK", "BLANK",
                                                "BLANK", "BLANK", "BLANK", "BLANK" };

        /// <summary>
        /// Counts text blocks written during one export. ExportToZip resets it,
        /// CreateExportTxtString advances it, and ExportToZip also uses it as the loop bound and
        /// the progress numerator.
        /// </summary>
        private int txt_count;

        #endregion

        #region Singleton

        /// <summary>
        /// Lazy-initialized singleton
        /// </summary>
        private class Nested
        {
            // Explicit static constructor to tell C# compiler not to mark type as beforefieldinit
            static Nested()
            {
            }

            // note: internal so this cannot be instantiated outside of this unit
            internal static readonly Database instance = new Database();
        }

        /// <summary>
        /// Gets database instance 
        /// </summary>
        public static Database Instance
        {
            // The first read runs Nested's static initializer, which builds the single instance.
            get { return Nested.instance; }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain the object.
        /// </summary>
        private Database()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Database Interface 
        /// </summary>
        public IDataStore Store { get; private set; }

        /// <summary>
        /// Cache Asset
        /// </summary>
        public CacheAsset Assets { get; private set; }

        /// <summary>
        /// Cache Config
        /// </summary>
        public CacheConfig Config { get; private set; }

        /// <summary>
        /// Cache Probes
        /// </summary>
        public ProbeProxy Probes { get; private set; }

        /// <summary>
        /// Cache Asset - dictionary pgaLocation
        /// </summary>
        public CacheNameLocation Location { get; private set; }

        /// <summary>
        /// Cache Asset - dictionary pgaSampPoint
        /// </summary>
        public CacheNameSampPoint SampPoint { get; private set; }

        /// <summary>
        /// Cache Asset - dictionary pgaEquipment
        /// </summary>
        public CacheNameEquipment Equipment { get; private set; }

        /// <summary>
        /// Cache Asset - dictionary pgaSerial
        /// </summary>
        public CacheNameSerial Serial { get; private set; }

        /// <summary>
        /// Cache Asset - dictionary pgaMfrName, pgaMfrModel
        /// </summary>
        public CacheManufacturer Mfr { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Opens database connection
        /// </summary>
        /// <param name="checkCompatibility"></param>
        public void Open(bool checkCompatibility)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // Everything built below takes this store. Replacing Store without calling Open again
            // would leave the caches bound to the previous one.
            Store = new DataStore(FlashFx.DatabasePath, FlashFx.Database2Path, checkCompatibility, true);

            // Assets is created before the name caches because each of them is handed this cache.
            Assets = new CacheAsset(this.Store);
            Config = new CacheConfig(this.Store);
            Probes = new ProbeProxy(this.Store);

            // These caches resolve the names behind an asset's foreign keys, which SelectAsset and
            // CreateTableAsset use.
            Location = new CacheNameLocation(this.Store, this.Assets);
            SampPoint = new CacheNameSampPoint(this.Store, this.Assets);
            Equipment = new CacheNameEquipment(this.Store, this.Assets);
            Serial = new CacheNameSerial(this.Store, this.Assets);
            Mfr = new CacheManufacturer(this.Store, this.Assets);

            sw.Stop();
        }

        /// <summary>
        /// Closes database connection
        /// </summary>
        public void Close()
        {
            // After this Store is null, so Open must be called again before any method that reads
            // Store.
            this.Store.DoneWithConnection();
            this.Store = null;
        }

        /// <summary>
        /// Starts results processing
        /// </summary>
        /// <param name="id_owner"></param>
        /// <returns></returns>
        public ConcData SelectResultConcData(int id_owner)
        {
            var sw = new Stopwatch();
            sw.Start();

            // Only points stored under the RES path for this owner are loaded. Each table row is
            // mapped to a Point before ConcData parses the list.
            var points_res = Store.SelectPoints(id_owner, PointPath.RES)
                                    .Select(t => new Point { Path = t.path, Name = t.name, Value = t.value })
                                    .ToList();

            ConcData resultData = new ConcData();
            // The same path is passed to FromPoints, so it parses the RES points it was given.
            resultData.FromPoints(points_res, PointPath.RES);

            sw.Stop();

            return resultData;
        }

        /// <summary>
        ///  Starts leaktest processing of application state and pga result
        /// </summary>
        /// <param name="id_owner"></param>
        /// <returns></returns>
        public LeakData SelectResultLeakData(int id_owner)
        {
            // load point list

            var points_res = Store.SelectPoints(id_owner, PointPath.LEAK_TEST)
                                   .Select(t => new Point { Path = t.path, Name = t.name, Value = t.value })
                                   .ToList();

            LeakData resultData = new LeakData();
            // Leak-test points are parsed here without a path argument, unlike the concentration
            // case.
            resultData.FromPoints(points_res);
            return resultData;
        }

        /// <summary>
        /// Starts save of application state and pga result
        /// </summary>
        public void SaveAppData()
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // An asset row is built only for an oil or gas measurement without H2 calibration. In
            // every other case the probe is saved with id_asset -1.
            TableAsset tableAsset = this.appData.h2Calibr.Equals(H2Calibration.None) && this.appData.measType.IsOilOrGas()
                                        ? this.CreateTableAsset()
                                        : null;

            // An id of -1 comes from CreateTableAsset when no stored asset matches all five keys,
            // so only a new combination is inserted.
            if (tableAsset != null && tableAsset.id == -1)
            {
                this.Assets.Insert(tableAsset);
            }

            TableProbe probe = this.CreateTableProbe();
            // The asset id is read after the insert above, so a new asset's id is the one linked
            // to the probe.
            probe.id_asset = tableAsset != null ? tableAsset.id : -1;

            // Inserted before the points are built, because each point is stamped with probe.id.
            this.Probes.Insert(probe);

            // PointHelper flattens the shared application state into path/name/value triples. Each
            // triple is tied to the probe saved above.
            var tablePoints = PointHelper.AppDataToPoints()
                                   .Select(point => new TablePoint
                                                        {
                                                            id_probe = probe.id,
                                                            path = point.Path,
                                                            name = point.Name,
                                                            value = point.Value
                                                        }).ToList();

            // OCA will not display a tank of raw avg is a NaN
            foreach (var point in tablePoints)
            {
                // Each NaN value is stored as 0, so no NaN is ever written as a point value.
                if (float.IsNaN(point.value))
                {
                    point.value = 0;
                }
            }

            // The point list is written in one call, after every value has been converted.
            this.Store.Insert(tablePoints);

            if (this.appData.measType.IsOilOrGas())
            {
                // An existing limits entry matches only when both the caution and the warning
                // snapshot give hash codes equal to the current ones.
                var limits = AppConf.ProbeLimits.FirstOrDefault(
                        x => x.Caution.Snap.GetHashCode()
                           .Equals(this.appData.caution.GetHashCode()) && x.Warning.Snap.GetHashCode()
                                       .Equals(this.appData.warning.GetHashCode()));

                // With no match, a new entry is created and named after the current count. For
                // example, 3 existing entries give "Item #3". The position stored here is what
                // SelectAppData later reads back through ElementAt.
                int index = limits != null ? AppConf.ProbeLimits.FindIndex(limits)
                                : AppConf.ProbeLimits.CreateNew(string.Format("Item #{0}", AppConf.ProbeLimits.Count), this.appData.caution, this.appData.warning);

                // This Index point is the only link between the probe and its limit set.
                Store.Insert(new TablePoint { id_probe = probe.id, path = PointPath.CONFIG_LIMITS, name = PointName.Index, value = index });
            }

            // update appData and probe ID
            this.appData.id = probe.id;
            // appData.id must be set before SaveToResults and before UpdateAppDataResult or
            // UpdateSGCRealigh, which address points by this id.
            this.appData.SaveToResults();

            // disabled view results & export menus if gas results are not valid
            if (probe.id_asset > 0 && probe.measType.IsOilOrGas())
            {
                // For probes linked to an asset and saved without H2 calibration, the view-results
                // and CSV-export filters are switched off.
                if (probe.h2Calibr.Equals(H2Calibration.None))
                {
                    this.Store.FilterGet(ProbeFilter.ViewResults).IsApplied = false;
                    this.Store.FilterGet(ProbeFilter.ExportToCsv).IsApplied = false;
                }
            }

            sw.Stop();
        }

        /// <summary>
        /// Starts select of application state and pga result
        /// </summary>
        /// <param name="id"></param>
        public void SelectAppData(int id)
        {
            this.SelectAppData(id, false);
        }

        /// <summary>
        /// Starts select of application state and pga result
        /// </summary>
        /// <param name="id"></param>
        /// <param name="onlyResult"></param>
        public void SelectAppData(int id, bool onlyResult)
        {
            // Cleared first so that values missing from this probe's points do not survive from
            // the previous probe.
            this.appData.Cleanup();

            var sw = new Stopwatch();
            sw.Start();

            // load selected probe header properties
            TableProbe probe = this.Store.ProbeSelect(id);

            // load point list

            var points = onlyResult ? this.SelectPoints(probe.id, PointPath.RES) : this.SelectPoints(probe.id);

            // In result-only mode the RES list is extended with the CALC points, so calculation
            // data is still loaded. Adding works because SelectPoints returns a List.
            if (onlyResult)
            {
                foreach (Point point in this.SelectPoints(probe.id, PointPath.CALC))
                {
                    points.Add(point);
                }
            }

            // Header fields come from the probe row, and the rest of the state comes from the
            // points below.
            this.appData.id = probe.id;
            this.appData.measType = probe.measType;
            this.appData.oilType = probe.oilType;
            this.appData.calcMethod = probe.calcMethod;
            this.appData.h2Calibr = probe.h2Calibr;
            this.appData.dateTime = probe.date_time;
            this.appData.comment = probe.comment;

            // Fills the shared state from the points, including calcData.extr_temp, which the oil
            // recalculation reads next.
            PointHelper.AppDataFromPoints(points);

            // Oil results are recomputed from the loaded results and the extraction temperature
            // rather than used as stored.
            if (this.appData.measType.IsOil())
                Calc.RecalculateOil(appData.resultData, appData.calcData.extr_temp);

            // This reads the Index point that SaveAppData writes for oil and gas probes. Probes
            // without it keep the limits that Cleanup left.
            Point caution = this.SelectPoints(probe.id, PointPath.CONFIG_LIMITS).FirstOrDefault(x => x.Name.Equals(PointName.Index));

            if (caution != null)
            {
                // The stored float is cast to int and used as a position in ProbeLimits.
                AppConf.ResultLimit limits = AppConf.ProbeLimits.ElementAt((int)caution.Value);

                this.appData.caution.CopyFrom(limits.Caution.Snap);
                this.appData.warning.CopyFrom(limits.Warning.Snap);
            }

            // -1 is the value SaveAppData stores when no asset was linked.
            if (probe.id_asset != -1)
            {
                SelectAsset(probe.id_asset, this.appData.asset);
            }

            sw.Stop();
        }

        /// <summary>
        /// Selects list of named probe points
        /// </summary>
        /// <param name="id_probe"></param>
        /// <returns></returns>
        public ICollection<Point> SelectPoints(int id_probe)
        {
            // All points of the probe are loaded, and the result is a List, so callers may add to
            // it.
            return Store.SelectPoints(id_probe).Select(t => new Point { Path = t.path, Name = t.name, Value = t.value }).ToList();
        }

        /// <summary>
        /// Selects list of named probe points
        /// </summary>
        /// <param name="id_probe"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public ICollection<Point> SelectPoints(int id_probe, string path)
        {
            return Store.SelectPoints(id_probe, path).Select(t => new Point { Path = t.path, Name = t.name, Value = t.value }).ToList();
        }

        /// <summary>
        /// Selects list of named probe points
        /// </summary>
        /// <param name="id_probe"></param>
        /// <param name="pathArray"></param>
        /// <returns></returns>
        public ICollection<Point> SelectPoints(int id_probe, string[] pathArray)
        {
            return Store.SelectPoints(id_probe, pathArray).Select(t => new Point { Path = t.path, Name = t.name, Value = t.value }).ToList();
        }

        /// <summary>
        /// Initializes entities of specified asset
        /// </summary>
        /// <param name="id_asset"></param>
        /// <param name="asset"></param>
        public void SelectAsset(int id_asset, Asset asset)
        {
            // Each foreign key of the asset is resolved through its own cache. The name and model
            // come back together as a pair from the Mfr cache.
            TableAsset tblAsset = this.Assets.Find(id_asset);
            TableAssetEquipment tblEquipment = this.Equipment.Select(tblAsset.id_equipment);
            TableAssetLocation tblLocation = this.Location.Find(tblAsset.id_location);
            TableAssetSampPoint tblSampPoint = this.SampPoint.Find(tblAsset.id_samp_point);
            TableAssetSerial tblSerial = this.Serial.Find(tblAsset.id_serial);

            // One model id gives both the manufacturer name and the model name.
            MfrPair pair = this.Mfr.Find(tblAsset.id_mfr_model);

            asset.Equipment = tblEquipment.name;
            asset.EquipType = tblEquipment.Type;

            asset.Location = tblLocation.name;
            asset.SamplingPoint = tblSampPoint.name;
            asset.MfrName = pair.Name.name;
            asset.MfrModel = pair.Model.name;
            asset.Serial = tblSerial.name;
        }

        /// <summary>
        /// Updates db probe values that referenced gas results in app state
        /// </summary>
        public void UpdateAppDataResult()
        {
            // Loads the stored RES points for the current probe, so appData.id must already point
            // at a saved probe.
            List<TablePoint> resultPoints = this.Store.SelectPoints(this.appData.id, PointPath.RES).ToList();

            TablePoint keyGasPoint = resultPoints.FirstOrDefault(t => t.name.Equals(PointName.KEY_GAS));

            // Compared as ints. For example, a stored 2.0 against a key gas of 2 causes no write.
            // A missing point is skipped and not created.
            if (keyGasPoint != null && (int)keyGasPoint.value != (int)this.appData.resultData.key_gas)
            {
                keyGasPoint.value = (int)this.appData.resultData.key_gas;
                this.Store.Update(keyGasPoint);
            }

            TablePoint etraPatternPoint = resultPoints.FirstOrDefault(t => t.name.Equals(PointName.ETRA_PATTERN));

            if (etraPatternPoint != null && (int)etraPatternPoint.value != (int)this.appData.resultData.etra_pattern)
            {
                etraPatternPoint.value = (int)this.appData.resultData.etra_pattern;
                this.Store.Update(etraPatternPoint);
            }
        }

        /// <summary>
        /// Updates db probe values of sgc realignment and errors in app state
        /// </summary>
        public void UpdateSGCRealigh()
        {
            // Both lists are stamped with appData.id, the probe loaded or saved last.
            TablePoint[] sgcPoints = this.appData.sgcData.ToPoints()
                                   .Select(x => new TablePoint { id_probe = this.appData.id, name = x.Name, path = x.Path, value = x.Value })
                                   .ToArray();

            TablePoint[] errorPoints = this.appData.errorData.ToPoints()
                                   .Select(x => new TablePoint { id_probe = this.appData.id, name = x.Name, path = x.Path, value = x.Value })
                                   .ToArray();

            // Error points go in first, then the realignment points. The whole list is handed to
            // the store in one call.
            List<TablePoint> points = new List<TablePoint>();
            points.AddRange(errorPoints);
            points.AddRange(sgcPoints);

            this.Store.UpdateSGCRealignment(this.appData.id, points);
        }

        #endregion

        #region Private methods

        private TableProbe CreateTableProbe()
        {
            // For a system check, the error flag is the system-check or fatal error. For any other
            // measurement type it is the error flag of errorData.
            bool errors = this.appData.measType.IsSystemCheck() ? this.appData.IsSystemCheckError || this.appData.IsFatalError : this.appData.errorData.error;

            // The enums are stored by name through ToString. id_asset starts at -1 and is
            // overwritten by SaveAppData.
            return new TableProbe
                       {
                           id_asset = -1,
                           meas_type = this.appData.measType.ToString(),
                           oil_type = this.appData.oilType.ToString(),
                           calc_method = this.appData.calcMethod.ToString(),
                           errors = errors,
                           h2Calibr = this.appData.h2Calibr,
                           date_time = this.appData.dateTime,
                           comment = this.appData.comment,
                           app_serial = AppConf.AppSerial,
                           app_version = AppConf.AppVersion,
                           pga_serial = AppConf.PgaSerial,
                           pga_version = AppConf.PgaVersion
                       };
        }

        private TableAsset CreateTableAsset()
        {
            var asset = this.appData.asset;

            // Builds the asset key from the asset names held in the shared state.
            return CreateTableAsset(asset.Equipment, asset.EquipType, asset.Location, asset.SamplingPoint, asset.MfrName, asset.MfrModel, asset.Serial);
        }

        public TableAsset CreateTableAsset(string name, EquipmentType type, string location, string sampPoint, string mfrName, string mfrModel, string serial)
        {
            // Equipment is looked up by type and name together, so the same name under another
            // type is a separate row.
            TableAssetEquipment tableEquipment = this.Equipment.Select(type, name);

            if (tableEquipment == null)
            {
                // The binder's type is set before Insert, so the new row gets this type. The row
                // is then read back to get its id.
                AssetBinder.Equipment.EquipType = type;

                AssetBinder.Equipment.Insert(name);
                tableEquipment = this.Equipment.Select(type, name);
            }

            // The same pattern repeats for location, sampling point and serial: find by name,
            // insert if missing, then find again to get the stored row.
            TableAssetLocation tableLocation = this.Location.Find(location);

            if (tableLocation == null)
            {
                AssetBinder.Location.Insert(location);
                tableLocation = this.Location.Find(location);
            }

            TableAssetSampPoint tableSampPoint = this.SampPoint.Find(sampPoint);

            if (tableSampPoint == null)
            {
                AssetBinder.SampPoint.Insert(sampPoint);
                tableSampPoint = this.SampPoint.Find(sampPoint);
            }

            // Models are found by manufacturer and model name together.
            TableAssetMfrModel tableMfrModel = this.Mfr.FindModel(mfrName, mfrModel);

            if (tableMfrModel == null)
            {
                // The manufacturer name is inserted only if the binder lacks it. This keeps one
                // name row for many models.
                if (AssetBinder.MfrName.FindIndex(mfrName) == -1)
                {
                    AssetBinder.MfrName.Insert(mfrName);
                }

                // The binder is told the manufacturer first, so the new model is filed under that
                // name.
                AssetBinder.MfrModel.Name = mfrName;
                AssetBinder.MfrModel.Insert(mfrModel);

                tableMfrModel = this.Mfr.FindModel(mfrName, mfrModel);
            }

            TableAssetSerial tableSerial = this.Serial.Find(serial);

            if (tableSerial == null)
            {
                AssetBinder.Serial.Insert(serial);
                tableSerial = this.Serial.Find(serial);
            }

            // An existing asset is reused only when all five ids match.
            var tableAsset = this.Assets.Find(tableSerial.id, tableEquipment.id, tableLocation.id, tableSampPoint.id, tableMfrModel.id);

            // A new asset has id -1 and is not stored here. SaveAppData inserts it when it sees
            // -1.
            if (tableAsset == null)
            {
                tableAsset = new TableAsset
                {
                    id = -1,
                    id_equipment = tableEquipment.id,
                    id_location = tableLocation.id,
                    id_samp_point = tableSampPoint.id,
                    id_mfr_model = tableMfrModel.id,
                    id_serial = tableSerial.id
                };
            }

            return tableAsset;
        }
        #endregion

        #region Csv Backup Format

        /// <summary>
        /// Initializes templates for export
        /// </summary>
        private void InitTemplates()
        {
            // number format provider
            this.formatProvider = new NumberFormatInfo { NumberDecimalSeparator = AppConf.CsvDecimalSymbol };

            // init templates
            this.csvHeader = csvHeaderTpl.Replace(tplListSeparator, AppConf.CsvListSeparator);
            // The separator is replaced before the quote. For example, with ; and ", "#{0}#@#{1}"
            // becomes "\"{0}\";\"{1}\"". The {9:.000} water field prints 0.5 as .500, because the
            // format has no integer digit.
            this.csvFormat = csvFormatTpl.Replace(tplListSeparator, AppConf.CsvListSeparator).Replace(tplContentQuote, AppConf.CsvContentQuote);
        }

        /// <summary>
        /// Exports to csv probes in type order DGA-PD-SGC
        /// </summary>
        /// <param name="progress">progress handler</param>
        public void ExportToZip(ProgressHelper progress)
        {
            // Templates are rebuilt on every export, so the current separator, quote and decimal
            // settings apply.
            this.InitTemplates();
            // Reset so block numbers in the text dump start at 1 for each export.
            this.txt_count = 0;

            string pathCsvRaw = Path.Combine(FlashFx.TempFolder, "pga.csv");
            string pathTxtRaw = Path.Combine(FlashFx.TempFolder, "pga.txt");

            // Both files are opened with AppendText below, so old content is removed first.
            FS.DeleteFile(pathCsvRaw);
            FS.DeleteFile(pathTxtRaw);

            int offset = 0;

            // Both writers stay open for the whole loop, and each probe adds its lines in the same
            // pass.
            using (StreamWriter swTxt = File.AppendText(pathTxtRaw))
            using (StreamWriter swCsv = File.AppendText(pathCsvRaw))
            {
                swCsv.WriteLine(this.csvHeader);

                // The export filter is reset to all equipment types and limited to the configured
                // number of recent probes before it is applied and counted.
                ProbeFilter filter = this.Store.FilterGet(ProbeFilter.ExportToCsv);
                filter.Reset();
                filter.EquipType = EquipmentType.None;
                filter.LastProbes = AppConf.CsvNumLines;
                this.Store.FilterApply(filter.Name);

                var count = this.Store.FilterCountItems(filter.Name);
                // Items are read in pages of 100, starting at offset 0.
                var items = this.Store.FilterGetItems(filter.Name, 0, 100).ToArray();

                progress.Report(0, string.Format("Total items {0}", count));

                // The loop stops on an empty page, once txt_count reaches count, or on cancel.
                // With count 0 it never runs, so the progress division below is never reached.
                while (items.Length != 0 && this.txt_count < count)
                {
                    if (progress.IsCancelled) break;

                    foreach (var p in items)
                    {
                        if (progress.IsCancelled || this.txt_count >= count) break;

                        // The full point set is loaded only when the text dump is on. Otherwise
                        // results plus calculation data are enough. Each call overwrites the
                        // shared state with this probe.
                        this.SelectAppData(p.id, !AppConf.DebugPgaTxt);
                        swCsv.WriteLine(this.CreateExportString());

                        // txt
                        if (AppConf.DebugPgaTxt && p.measType.IsOil())
                        {
                            foreach (var record in this.CreateExportTxtString())
                            {
                                swTxt.WriteLine(record);
                            }
                        }

                        // Progress covers 0 to 80 across the loop. For example, txt_count 25 of
                        // count 100 reports 20.
                        progress.Report((int)((this.txt_count * 80f) / count), string.Format("Item {0} out of {1} ", this.txt_count, count));
                    }

                    // The next page starts after the rows already returned.
                    offset += items.Length;
                    items = this.Store.FilterGetItems(filter.Name, offset, 100).ToArray();
                }

                swTxt.Flush();
                swCsv.Flush();
            }

            // The zips are built only if the loop was not cancelled, and progress moves through 82
            // and 90.
            if (!progress.IsCancelled)
            {
                progress.Report(82, "Create Pga.csv");

                using (ZipFile archive = new ZipFile())
                {
                    archive.AddFile(pathCsvRaw, string.Empty);
                    archive.Save(FlashFx.PgaCsvZipPath);
                }

                progress.Report(90, "Create Pga.txt");

                // The text dump is zipped with a password taken from Potm, which is built from the
                // app serial, and with its file-stamp file added.
                if (AppConf.DebugPgaTxt)
                {
                    using (ZipFile archive = new ZipFile())
                    {
                        Potm potm = new Potm(AppConf.AppSerial);

                        // The password is set before the files are added, so the entries added
                        // afterwards are protected.
                        archive.Password = potm.Password;
                        archive.AddFile(potm.Filestamp, string.Empty);
                        archive.AddFile(pathTxtRaw, string.Empty);
                        archive.Save(FlashFx.PgaTxtZipPath);
                    }
                }
            }

            if (!progress.IsCancelled)
            {
                progress.Report(92, "Export to csv completed");
            }
            else
            {
                // On cancel, both temporary files and both zip outputs are deleted.
                if (File.Exists(pathCsvRaw)) File.Delete(pathCsvRaw);
                if (File.Exists(pathTxtRaw)) File.Delete(pathTxtRaw);
                if (File.Exists(FlashFx.PgaCsvZipPath)) File.Delete(FlashFx.PgaCsvZipPath);
                if (File.Exists(FlashFx.PgaTxtZipPath)) File.Delete(FlashFx.PgaTxtZipPath);
            }
        }

        /// <summary>
        /// Create export raw string
        /// </summary>
        /// <returns>list of export strings</returns>
        private IEnumerable<string> CreateExportTxtString()
        {
            List<string> exportList = new List<string>();

            // The block header line carries a pre-incremented number, so the first block is #1.
            // The T and Z in the date format are written as literal characters.
            exportList.Add(string.Format(
                            "// #{0}, {1}, {2}, {3}",
                            ++this.txt_count,
                            this.appData.dateTime.ToString("yyyy-MM-ddTHH:mm:ssZ"),
                            this.appData.asset.Equipment,
                            this.appData.asset.EquipType));

            // A second comment line gives the exchange coefficient and offset to 3 decimals, plus
            // the app serial.
            exportList.Add(string.Format("// beta_exch = {0:F3}, C_off = {1:F3}, serial {2}", this.appData.calcData.b_exch, this.appData.calcData.c_offset, AppConf.AppSerial));

            StringBuilder sb = new StringBuilder();

            // Labels are right-aligned in 15-character columns, the same width as the numbers, so
            // columns line up.
            foreach (var item in this.txtRaw)
            {
                sb.AppendFormat("{0,15}", item);
            }

            exportList.Add(sb.ToString());

            int index = 0;
            float[] values;

            for (int i = 0; i < this.appData.measData.misc.Count; i++)
            {
                ConcData gcLW = this.appData.measData.conc_lw[i];
                ConcData gcSW = this.appData.measData.conc_sw[i];
                MiscData misc = this.appData.measData.misc[i];
                // Moisture data is read only for the first three samples. Later rows get a default
                // MoistData.
                MoistData moist_n2 = i < 3 ? this.appData.measData.moist[i] : new MoistData();

                index = 0;

                // Each row holds 40 slots in txtRaw order: 11 long-wave values, 12 misc values, 12
                // short-wave values, then 5 more.
                values = new float[this.txtRaw.Length];
                values[index++] = gcLW.hydrogen;
                values[index++] = gcLW.water;
                values[index++] = gcLW.carbon_dioxide;
                values[index++] = gcLW.carbon_monoxide;
                values[index++] = gcLW.ethylene;
                values[index++] = gcLW.ethane;
                values[index++] = gcLW.methane;
                values[index++] = gcLW.acetylene;
                values[index++] = gcLW.vapour;
                values[index++] = gcLW.blank;
                values[index++] = gcLW.blank;

                // Slots 11 to 22 hold the misc readings under PKI[kPa] through SUP_VOLT.
                values[index++] = misc.pki;
                values[index++] = misc.pi;
                values[index++] = misc.toi;
                values[index++] = misc.tki;
                values[index++] = misc.tmi;
                values[index++] = misc.twu;
                values[index++] = misc.rhowu;
                values[index++] = misc.ti;
                values[index++] = misc.ani;
                values[index++] = misc.irl;
                values[index++] = misc.che;
                values[index++] = misc.spv;

                // Slots 23 to 34 hold short-wave concentrations, the last three all taken from
                // blank.
                values[index++] = gcSW.hydrogen;
                values[index++] = gcSW.water;
                values[index++] = gcSW.carbon_dioxide;
                values[index++] = gcSW.carbon_monoxide;
                values[index++] = gcSW.ethylene;
                values[index++] = gcSW.ethane;
                values[index++] = gcSW.methane;
                values[index++] = gcSW.acetylene;
                values[index++] = gcSW.vapour;
                values[index++] = gcSW.blank;
                values[index++] = gcSW.blank;
                values[index++] = gcSW.blank;

                // Slots 35 to 39 hold the two mic values and the three moisture values.
                values[index++] = misc.mic1;
                values[index++] = misc.mic2;
                values[index++] = moist_n2.t_min;
                values[index++] = moist_n2.t_oil_avg;
                values[index++] = moist_n2.hum_avg;

                sb = new StringBuilder();

                foreach (var value in values)
                {
                    // Each value prints with 3 decimals in a 15-wide column using the export
                    // decimal separator. For example, 12.5 becomes nine spaces followed by 12.500.
                    sb.AppendFormat(this.formatProvider, "{0,15:F3}", value);
                }

                exportList.Add(sb.ToString());
            }

            // The result block starts with its own header row in txtRes order.
            sb = new StringBuilder();

            foreach (var item in this.txtRes)
            {
                sb.AppendFormat("{0,15}", item);
            }

            exportList.Add(sb.ToString());

            ConcData resLW = this.appData.resultData.conc_lw;
            ConcData resSW = this.appData.resultData.conc_sw;

            ResultData rd = this.appData.resultData;
            CalcData cd = this.appData.calcData;

            index = 0;

            // Sized like txtRaw, which also has 40 slots. Slots skipped with index++ stay 0.
            values = new float[this.txtRaw.Length];
            values[index++] = resLW.hydrogen;
            values[index++] = resLW.water;
            values[index++] = resLW.carbon_dioxide;
            values[index++] = resLW.carbon_monoxide;
            values[index++] = resLW.ethylene;
            values[index++] = resLW.ethane;
            values[index++] = resLW.methane;
            values[index++] = resLW.acetylene;
            values[index++] = resLW.vapour;
            values[index++] = resLW.blank;
            values[index++] = resLW.blank;
            // Slot 11 is skipped, and slots 12 and 13, under DATE and TIME, are written as 0.
            index++;
            values[index++] = 0;
            values[index++] = 0;
            values[index++] = rd.tdcg;
            values[index++] = rd.rogers1;
            values[index++] = rd.rogers2;
            values[index++] = rd.rogers3;
            values[index++] = rd.rogers4;
            values[index++] = cd.norm_temp;
            // Slots 20 to 22, under BLANK, KCORR and ZCORR, are left at 0.
            index++;
            index++;
            index++;

            values[index++] = resSW.hydrogen;
            values[index++] = resSW.water;
            values[index++] = resSW.carbon_dioxide;
            values[index++] = resSW.carbon_monoxide;
            values[index++] = resSW.ethylene;
            values[index++] = resSW.ethane;
            values[index++] = resSW.methane;
            values[index++] = resSW.acetylene;
            values[index++] = resSW.vapour;
            values[index++] = resSW.blank;
            values[index++] = resSW.blank;

            // After the 11 short-wave values index is 34, so slot 33 is overwritten with w_nhc and
            // slot 34, under BETA1, is set to 0.
            values[index - 1] = rd.w_nhc;   // blank replacement
            values[index++] = 0; // blank
            index++;
            index++;
            // Slots 35 and 36 are skipped, so these land in slots 37 to 39 under ZW_OIL, KW_OIL
            // and C_OIL.
            values[index++] = cd.zw_oil;
            values[index++] = cd.kw_oil;
            values[index++] = rd.cap_water;

            sb = new StringBuilder();

            foreach (var value in values)
            {
                sb.AppendFormat(this.formatProvider, "{0,15:F3}", value);
            }

            exportList.Add(sb.ToString());

            sb = new StringBuilder();

            foreach (var item in this.txtExt)
            {
                sb.AppendFormat("{0,15}", item);
            }

            exportList.Add(sb.ToString());

            ConcData concExt = this.appData.resultData.conc;

            index = 0;
            // Only slots 0 to 10 get concentrations. The other 29 slots print as 0.000.
            values = new float[this.txtExt.Length];
            values[index++] = concExt.hydrogen;
            values[index++] = concExt.water;
            values[index++] = concExt.carbon_dioxide;
            values[index++] = concExt.carbon_monoxide;
            values[index++] = concExt.ethylene;
            values[index++] = concExt.ethane;
            values[index++] = concExt.methane;
            values[index++] = concExt.acetylene;
            values[index++] = concExt.vapour;
            values[index++] = concExt.blank;
            values[index++] = concExt.blank;

            sb = new StringBuilder();
            foreach (var value in values)
            {
                sb.AppendFormat(this.formatProvider, "{0,15:F3}", value);
            }

            exportList.Add(sb.ToString());

            // The empty line separates one probe's block from the next.
            exportList.Add(string.Empty);
            return exportList.ToArray();
        }

        /// <summary>
        /// Returns export record string built from application state
        /// </summary>
        /// <returns>export record string</returns>
        private string CreateExportString()
        {
            string equipnum = this.appData.asset.Equipment;
            // Tap changers are exported as transformers with the tank fixed to Diverter. Other
            // equipment keeps its type and uses the sampling point as the tank.
            EquipmentType apprtype = this.appData.asset.EquipType == EquipmentType.TapChanger ? EquipmentType.Transformer : this.appData.asset.EquipType;
            string tank = this.appData.asset.EquipType == EquipmentType.TapChanger ? "Diverter" : this.appData.asset.SamplingPoint;
            string sampledate = this.appData.dateTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
            string serialnum = this.appData.asset.Serial;

            string trxserial = AppConf.AppSerial;
            string location = this.appData.asset.Location;
            string mfr = this.appData.asset.MfrName;
            string model = this.appData.asset.MfrModel;

            // Only carbon dioxide is taken from this raw result. The other gases come from
            // GasOutput.
            ConcData gcResult = this.appData.resultData.conc;

            CalcData calc = this.appData.calcData;
            string comment = this.appData.comment;
            // The caution and warning columns use the currently selected global limits.
            GasLimits gcCaut = AppConf.ResultLimits.Current.Caution.Snap;
            GasLimits gcWarn = AppConf.ResultLimits.Current.Warning.Snap;

            // GasOutput converts the results for the configured gas format and for gas versus oil
            // measurements.
            var output = new GasOutput(this.appData.resultData, this.appData.calcData, AppConf.GasFormat, this.appData.measType.IsGas());

            // 39 arguments fill placeholders {0} to {38} in header order. The last one is the
            // normalisation temperature minus Norm.Temp0.
            return string.Format(
                                this.formatProvider,
                                this.csvFormat,
                                equipnum, sampledate,
                                serialnum, apprtype, tank, location,
                                output.hydrogen, gcCaut.hydrogen, gcWarn.hydrogen,
                                output.water, gcResult.carbon_dioxide, gcCaut.carbon_dioxide, gcWarn.carbon_dioxide,
                                output.carbon_monoxide, gcCaut.carbon_monoxide, gcWarn.carbon_monoxide,
                                output.ethylene, gcCaut.ethylene, gcWarn.ethylene,
                                output.ethane, gcCaut.ethane, gcWarn.ethane,
                                output.methane, gcCaut.methane, gcWarn.methane,
                                output.acetylene, gcCaut.acetylene, gcWarn.acetylene,
                                output.relat_sat,
                                output.tdcg, gcCaut.tdcg, gcWarn.tdcg,
                                output.tdh, calc.extr_temp, comment, trxserial, mfr, model, calc.norm_temp - Norm.Temp0);
        }

        #endregion
    }
}
