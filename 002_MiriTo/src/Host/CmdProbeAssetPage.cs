/*
 * Serves one page of probes, each with its asset and measurement points, selected relative to the
 * DateTime argument. GetArgs stores the page size and timestamp. CreateDto then runs one store
 * query that returns probes and points together, gives each probe the points carrying its id, and
 * builds an item per probe. CreateItemDto adds default calculation points missing from stored
 * probes. For oil or gas measurements it also adds caution and warning limits from the configured
 * set chosen by the stored index point, reversing what CmdImportDto saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.Host.BusinessObjects;
using MiriTo.Host.Dto;
using MiriTo.DAL.Dto;
using MiriTo.DAL.BusinessObjects;
using MiriTo.DAL.Entities;

namespace MiriTo.Host
{
    class CmdProbeAssetPage : CommandDtoHandler
    {
        static Logger logger = LogManager.GetLogger("CmdProbeAssetPage");

        private int limit;
		private DateTime timestamp;

        /// <summary>
        /// PageSize is optional; DateTime is required, and the method returns false when it is
        /// absent.
        /// </summary>
        protected override bool GetArgs(Command cmd)
        {
            limit = cmd.GetIntOrDefault("PageSize");
			timestamp = cmd.GetDateTimeOrDefault("DateTime");

            return cmd.ContainsKey("DateTime");
        }
         
        protected override AbstractDto CreateDto()
        {
            var stopwatch = Stopwatch.StartNew();

            try
            {
                IList<TableProbeAssetDto> probes;
                IList<TablePoint> points;

                // A page size of zero or less becomes 20; for example, an absent PageSize reads as
                // 0 and the query is asked for 20 probes.
                Database.Instance.Store.SelectProbePage(timestamp, limit > 0 ? limit : 20, out probes, out points);

                var count = 0;

                // The array has one slot per returned probe, filled in query order through count.
                var pageDto = new ProbeAssetPageDto
                {
                    Items = new ProbeAssetDto[probes.Count]
                };

                foreach (var probe in probes)
                {
                    var probe_id = probe.Id;

                    // Each probe scans the whole point list for its own id, so the work grows with
                    // probes times points.
                    pageDto.Items[count++] = CreateItemDto(probe, points.Where(x => x.id_probe == probe_id).Select(x => new Point { 
                        Name = x.name, Path = x.path, Value = x.value }).ToList());
                }

                return pageDto;
            }
            catch (Exception ex)
            {
                // Any failure is logged and CreateDto returns null instead of a partial page.
                logger.Error($"CmdProbeAssetPage|CreateDto|Exception|{ex.Message}");
                logger.Error($"CmdProbeAssetPage|CreateDto|Exception|{ex.StackTrace}");
            }

            return null;
        }

        static ProbeAssetDto CreateItemDto(TableProbeAssetDto probe, ICollection<Point> points)
        {
            var dto = new ProbeAssetDto
            {
                Id = probe.Id,
                MeasType = probe.MeasType,
                OilType = probe.OilType,
                CalcMethod = probe.CalcMethod,
                Timestamp = probe.Timestamp.ToUniversalTime(),
                Errors = probe.Errors,
                Comment = probe.Comment,
                AppSerial = probe.AppSerial,
                AppVersion = probe.AppVersion,
                PgaSerial = probe.PgaSerial,
                PgaVersion = probe.PgaVersion
            };

            dto.Asset = new AssetDto
            {
                Id = probe.AssetId,
                EquipType = probe.EquipType,
                Equipment = probe.Equipment,
                Location = probe.Location,
                MfrName = probe.MfrName,
                MfrModel = probe.MfrModel,
                SamplingPoint = probe.SamplingPoint,
                Serial = probe.Serial
            };

            // The extra capacity leaves room for the default and limit points added below.
            var unpacked = new List<Point>(points.Count + 20);

            unpacked.AddRange(points);

            // if it's old, one of the next values could be missing, so add predefine values
            if (!unpacked.Any(x => x.Name.Equals(PointName.EXTR_TEMP)))
            {
                unpacked.Add(new Point { Name = PointName.EXTR_TEMP, Path = PointPath.CALC, Value = CalcData.DefaultExtrTemp });
            }

            if (!unpacked.Any(x => x.Name.Equals(PointName.NORM_TEMP)))
            {
                unpacked.Add(new Point { Name = PointName.NORM_TEMP, Path = PointPath.CALC, Value = CalcData.DefaultNormTemp });
            }

            if (!unpacked.Any(x => x.Name.Equals(PointName.NORM_PRES)))
            {
                unpacked.Add(new Point { Name = PointName.NORM_PRES, Path = PointPath.CALC, Value = CalcData.DefaultNormPres });
            }

            // for transfomers limits are calculated by pre-defined polynom
            // so add gas limits from table to pass through points to host
            if (dto.MeasType.IsOilOrGas())
            {
                var idxPoint = points.FirstOrDefault(x => x.Name.Equals(PointName.Index));
                // The index value is used as a position in ProbeLimits. Without an index point the
                // first set is used; an empty list adds no limits. An index past the end makes
                // ElementAt throw, which CreateDto catches and turns into a null page.
                var limits = idxPoint != null ? AppConf.ProbeLimits.ElementAt((int)idxPoint.Value) : AppConf.ProbeLimits.FirstOrDefault();

                if (limits != null)
                {
                    var caution = limits.Caution.Snap.ToPoints(PointPath.LIMITS_CAUTION);
                    var warning = limits.Warning.Snap.ToPoints(PointPath.LIMITS_WARNING);

                    unpacked.AddRange(caution);
                    unpacked.AddRange(warning);
                }
            }

            // Copies every collected point into the transfer type sent to the host.
            dto.Points = unpacked.Select(x => new PointDto
            {
                Name = x.Name,
                Path = x.Path,
                Value = x.Value
            }).ToArray();

            return dto;
        }
    }
}
