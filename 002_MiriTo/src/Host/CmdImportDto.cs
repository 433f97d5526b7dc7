/*
 * Receives a data transfer object pushed by a client and writes its contents into the local
 * database on a background thread. Execute picks the object class from the "Type" value, takes an
 * id from TcpHost.DtoId, queues ReceiveDto on the thread pool and returns the TCP port and that id
 * at once. The client can then poll CmdStatusDto with the id, which reads the state ReceiveDto
 * records in TcpHost.DtoStatus. ReceiveDto fills a memory stream, deserializes it and calls the
 * matching Apply overload. The asset Apply inserts lookup values and asset rows and writes the
 * database ids back; the probe Apply reuses it for its assets, then stores probes, points and a
 * limits-set index.
 */
using System;
using System.IO;
using System.Linq;
using MiriTo.Host.BusinessObjects;
using MiriTo.Host.Dto;
using MiriTo.DAL.BusinessObjects;
using MiriTo.DAL.Entities;
using MiriTo.Common.BusinessObjects;
using NLog;

namespace MiriTo.Host
{
    internal class CmdImportDto : CommandDataHandler
    {
        private static Logger logger = LogManager.GetLogger("CmdImportDto");

        /// <summary>
        /// These fields carry state from Execute to the pool thread running ReceiveDto, so Execute
        /// sets all three before queuing the work item.
        /// </summary>
        private int dtoId;
        private string dtoType;
        private AbstractDto adto;

        public override Command Execute(Command cmd)
        {
            // This id is returned to the client and is the key under which ReceiveDto records
            // Progress, Success or Failure in TcpHost.DtoStatus.
            dtoId = TcpHost.DtoId;
            dtoType = cmd.GetValueOrNull("Type");
            adto = CreateDto();

            // A missing or unrecognised Type gives a Failure ack, and no receive work is queued.
            if (adto == null)
            {
                return new Command2 { { "Ack", "Failure" } };
            }

            // The receive runs on a pool thread so the reply carrying the port and id can reach
            // the client before the payload is sent.
            System.Threading.ThreadPool.QueueUserWorkItem(ReceiveDto);

            return new Command2 {
				{ "Ack", "Success" },
				{ "TcpPort", TcpPort.ToString () },
				{ "Id", dtoId.ToString () } };
        }

        /// <summary>
        /// Maps the Type text to an empty instance by exact, case-sensitive match; a null or
        /// unknown Type falls to default and yields null.
        /// </summary>
        AbstractDto CreateDto()
        {
            switch (dtoType)
            {
                case "AssetPageDto": return new AssetPageDto();
                case "ProbeAssetPageDto": return new ProbeAssetPageDto();
                default: return null;
            }
        }

        void ReceiveDto(object obj)
        {
			// StartedRNDIS is raised for the duration of the transfer and lowered at the end of
			// the method.
			MiriTo.Shell.BusinessObjects.PCSync.StartedRNDIS = true;

            using (var ms = new MemoryStream())
            {
                Receive(ms);

                try
                {
                    TcpHost.DtoStatus[dtoId] = TcpHost.DtoState.Progress;

                    // BinaryReader decodes strings as UTF-16 here, so the sender must encode its
                    // strings the same way.
                    using (var rdr = new BinaryReader(ms, System.Text.Encoding.Unicode))
                    {
                        adto.Read(rdr);
                    }

                    // The as-cast gives null on a mismatch, and each Apply overload returns early
                    // on null.
                    if (dtoType == "AssetPageDto")
                    {
                        Apply(adto as AssetPageDto);
                    }

                    if (dtoType == "ProbeAssetPageDto")
                    {
                        Apply(adto as ProbeAssetPageDto);
                    }

                    // Success is recorded only after Apply returns; any exception from parsing or
                    // applying records Failure instead.
                    TcpHost.DtoStatus[dtoId] = TcpHost.DtoState.Success;
                }
                catch (Exception ex)
                {
                    TcpHost.DtoStatus[dtoId] = TcpHost.DtoState.Failure;
                }
            }

			MiriTo.Shell.BusinessObjects.PCSync.StartedRNDIS = false;
        }

        /// <summary>
        /// Lookup tables are filled before any asset row is built, because each asset column is
        /// resolved by GetPrimaryKey on those tables. Equipment goes to one table per type, and
        /// only items of the four listed types are inserted there.
        /// </summary>
        static void Apply(AssetPageDto dto)
        {
            if (dto == null)
            {
                return;
            }

            var db = Database.Instance;

            foreach (var etype in new EquipmentType[] {
                EquipmentType.Transformer,
                EquipmentType.CircuitBreaker,
                EquipmentType.TapChanger,
                EquipmentType.Other })
            {
                var equipmentTypeLocal = etype;

                var equipments = dto.Items.Where(x => x.EquipType == equipmentTypeLocal).Select(x => x.Equipment).ToArray();

                db.Equipment.Item(etype).Insert(equipments);
            }

            {
                var items = dto.Items.Select(x => x.Location).ToArray();

                db.Location.Insert(items);
            }

            {
                var items = dto.Items.Select(x => x.SamplingPoint).ToArray();

                db.SampPoint.Insert(items);
            }

            {
                var items = dto.Items.Select(x => x.Serial).ToArray();

                db.Serial.Insert(items);
            }

            //Manufacturers: model depends on manufacturer instance
            foreach (var mfrName in dto.Items.Select(x => x.MfrName).Distinct().ToArray())
            {
                var manufacturerLocal = mfrName;

                // Collects this manufacturer's models, repeats included, so they can go into the
                // model table keyed by that manufacturer.
                var models = dto.Items.Where(x => x.MfrName == manufacturerLocal).Select(x => x.MfrModel).ToArray();

                db.Mfr.MfrName.Insert(manufacturerLocal);
                db.Mfr.MfrModel(manufacturerLocal).Insert(models);
            }

            foreach (var ast in dto.Items)
            {
                try
                {
                    // If any lookup or the insert throws, the item is skipped and its Id is left
                    // unchanged.
                    var asset = new TableAsset
                    {
                        id_equipment = db.Equipment.Item(ast.EquipType).GetPrimaryKey(ast.Equipment),
                        id_location = db.Location.GetPrimaryKey(ast.Location),
                        id_samp_point = db.SampPoint.GetPrimaryKey(ast.SamplingPoint),
                        id_serial = db.Serial.GetPrimaryKey(ast.Serial),
                        id_mfr_model = db.Mfr.MfrModel(ast.MfrName).GetPrimaryKey(ast.MfrModel)
                    };

                    // Find matches on all five keys, so an identical asset already stored is
                    // reused rather than inserted again.
                    var existing = db.Assets.Find(asset.id_serial
                        , asset.id_equipment
                        , asset.id_location
                        , asset.id_samp_point
                        , asset.id_mfr_model);

                    if (existing == null)
                    {
                        db.Assets.Insert(asset);
                    }

                    // Writes the row id back into the incoming item, which lets the probe Apply
                    // link probes to the stored asset.
                    ast.Id = (existing == null) ? asset.id : existing.id;
                }
                catch (Exception ex)
                {
                    //system database constraint failed
                    //ignored
                }
            }

            // Rebinding runs after all inserts, so the shell sees the complete set of new assets.
            MiriTo.Shell.BusinessObjects.AssetBinder.Rebind();
        }

        static void Apply(ProbeAssetPageDto dto)
        {
            if (dto == null)
            {
                return;
            }

            var comparer = new AssetDtoComparer(true);
            var assets = dto.Items.Select(x => x.Asset).Distinct(comparer).ToArray();
            // Distinct keeps one instance per group of equal assets, and only these instances
            // receive database ids from the asset Apply.
            Apply(new AssetPageDto { Items = assets });

            // correct assets ids according to updated
            foreach (var asset in assets)
            {
                var target = asset;

                foreach (var probe in dto.Items.Where(x => comparer.Equals(target, x.Asset)).ToArray())
                {
                    probe.Asset.Id = target.Id;
                }
            }

            var db = Database.Instance;

            foreach (var probe in dto.Items)
            {
                // probe with Idendical timestamp exists
                if (db.Store.AnyProbeWithTimestamp(probe.Timestamp))
                {
                    // A skipped probe has none of its points stored, and its Id is left unchanged.
                    continue;
                }

				var table = new TableProbe {
					id_asset = probe.Asset.Id,
					measType = probe.MeasType,
                    oilType = probe.OilType,
                    calcMethod = probe.CalcMethod,
					date_time = probe.Timestamp,
					errors = probe.Errors,
					comment = probe.Comment,
					app_serial = probe.AppSerial,
					app_version = probe.AppVersion,
					pga_serial = probe.PgaSerial,
					pga_version = probe.PgaVersion
				};

                db.Store.Insert(table);
                // The probe row must be inserted first, because its id becomes id_probe on every
                // point built below.
                probe.Id = table.id;

                // Points under the limits path are kept out of the stored points and used below to
                // build gas limits.
                var pointDtos = probe.Points
                    .Where(x => x.Path.StartsWith(PointPath.LIMITS))
                    .Select(x => x)
                    .ToArray();

				var points = probe.Points
					.Except(pointDtos)
					.Select(x => new TablePoint { id_probe = table.id, name = x.Name, path = x.Path, value = x.Value })
					.ToList();
				
				if (probe.MeasType.IsOilOrGas())
				{
                    // FromPoints fills each set from the matching limit points and receives the
                    // default caution or warning values as its third argument.
                    var caution = new GasLimits();
                    var warning = new GasLimits();

                    var cls = pointDtos.Select(x => new Point { Name = x.Name, Path = x.Path, Value = x.Value }).ToArray();

                    caution.FromPoints(cls, PointPath.LIMITS_CAUTION, GasLimits.DefaultCaution);
                    warning.FromPoints(cls, PointPath.LIMITS_WARNING, GasLimits.DefaultWarning);

                    // update existing limits
                    var res = AppConf.ProbeLimits.FirstOrDefault(x =>
                        x.Caution.Snap.GetHashCode().Equals(caution.GetHashCode()) &&
                        x.Warning.Snap.GetHashCode().Equals(warning.GetHashCode()));

                    // When no set matches, a new one is named from the current count; with three
                    // sets it becomes "Item #3".
                    var index = res != null
                        ? AppConf.ProbeLimits.FindIndex(res)
                        : AppConf.ProbeLimits.CreateNew($"Item #{AppConf.ProbeLimits.Count}", caution, warning);

                    // Removing any existing index point leaves exactly one index point, which
                    // CmdProbeAssetPage reads back to look up these limits.
                    var existing = points.FirstOrDefault(x => x.path == PointPath.CONFIG_LIMITS && x.name == PointName.Index);
                    if (existing != null)
                    {
                        points.Remove(existing);
                    }

                    points.Add(new TablePoint
                    {
                        id_probe = probe.Id,
                        path = PointPath.CONFIG_LIMITS,
                        name = PointName.Index,
                        value = index
                    });
                }

                db.Store.Insert(points);
            }

            // The flag is set after the loop even when every probe was skipped.
            db.Probes.PgaCsvModified = true;

            MiriTo.Shell.BusinessObjects.ProbePages.Instance.Rebind();
        }
    }
}
