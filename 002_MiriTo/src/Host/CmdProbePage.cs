/*
 * Returns a page of probes chosen by a timestamp, each with its stored points plus added default
 * and limit points. GetArgs stores PageSize and DateTime; CreateDto gets the probes and the points
 * for the whole page from the store in one call and hands each probe its matching points.
 * CreateItemDto copies the probe fields, adds CALC defaults for EXTR_TEMP, NORM_TEMP and NORM_PRES
 * when missing, and for oil or gas measurements appends caution and warning limit points picked by
 * the probe's Index point. Failures are logged and give null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.Dto;
using MiriTo.DAL.Entities;
using MiriTo.Host.BusinessObjects;
using MiriTo.Host.Dto;
using MiriTo.DAL.BusinessObjects;

namespace MiriTo.Host
{
    internal class CmdProbePage : CommandDtoHandler
    {
        private static readonly Logger logger = LogManager.GetLogger("CmdProbePage");

        private int limit;
        private DateTime timestamp;

        protected override bool GetArgs(Command cmd)
        {
            limit = cmd.GetIntOrDefault("PageSize");
            timestamp = cmd.GetDateTimeOrDefault("DateTime");

            // Only DateTime is required; PageSize may be absent.
            return cmd.ContainsKey("DateTime");
        }

        protected override AbstractDto CreateDto()
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            try
            {
                IList<TableProbeDto> probes;
                IList<TablePoint> points;

                // A PageSize of zero or less falls back to 20; the points for every probe on the
                // page come back in one list through the out parameter.
                Database.Instance.Store.SelectProbePage(timestamp, limit > 0 ? limit : 20, out probes, out points);

                int pos = 0;
                ProbePageDto dto = new ProbePageDto();
                // The array is sized to the probe count and filled in the order the store returned
                // the probes.
                dto.Items = new ProbeItemDto[probes.Count];

                foreach (TableProbeDto probe in probes)
                {
                    // Points are matched to the probe by id_probe, and ToList builds each probe's
                    // list right away.
                    int probe_id = probe.Id;

                    dto.Items[pos++] = CreateItemDto(probe, 
                        points.Where(x => x.id_probe == probe_id).Select(x => new Point() 
                            {
                                Name = x.name,
                                Path = x.path,
                                Value = x.value
                            }).ToList());
                }

                return dto;
            }
            catch (Exception ex)
            {
                logger.Error(String.Format("CmdProbePage|CreateDto|Exception|{0}", ex.Message));
                logger.Error(String.Format("CmdProbePage|CreateDto|Exception|{0}", ex.StackTrace));
            }

            return null;
        }

        private static ProbeItemDto CreateItemDto(TableProbeDto probe, ICollection<Point> points)
        {
            ProbeItemDto dto = new ProbeItemDto();
            {
                dto.Id = probe.Id;
                dto.AssetId = probe.AssetId;
                dto.MeasType = probe.MeasType;
                dto.OilType = probe.OilType;
                dto.CalcMethod = probe.CalcMethod;
                // ToUniversalTime treats a value whose Kind is Unspecified as local time.
                dto.Timestamp = probe.Timestamp.ToUniversalTime();
                dto.Errors = probe.Errors;
                dto.Comment = probe.Comment;
                dto.AppSerial = probe.AppSerial;
                dto.AppVersion = probe.AppVersion;
                dto.PgaSerial = probe.PgaSerial;
                dto.PgaVersion = probe.PgaVersion;
            }

            //------------------------------------------ Выбор точек для выдачи
            List<Point> dto_points = new List<Point>(points.Count + 20);
            // The capacity above leaves room for the added default and limit points.
            dto_points.AddRange(points);

            // Добавление недостающих температурных точек
            if (!dto_points.Any(x => x.Name.Equals(PointName.EXTR_TEMP)))
            {
                // A point counts as present by Name alone, so an existing EXTR_TEMP under any path
                // stops this CALC default from being added; the two checks below follow the same
                // rule.
                dto_points.Add(new Point()
                    {
                        Name = PointName.EXTR_TEMP,
                        Path = PointPath.CALC,
                        Value = CalcData.DefaultExtrTemp
                    });
            }

            if (!dto_points.Any(x => x.Name.Equals(PointName.NORM_TEMP)))
            {
                dto_points.Add(new Point()
                {
                    Name = PointName.NORM_TEMP,
                    Path = PointPath.CALC,
                    Value = CalcData.DefaultNormTemp
                });
            }

            if (!dto_points.Any(x => x.Name.Equals(PointName.NORM_PRES)))
            {
                dto_points.Add(new Point()
                {
                    Name = PointName.NORM_PRES,
                    Path = PointPath.CALC,
                    Value = CalcData.DefaultNormPres
                });
            }

            //-------------------- Заполнение точек предельных значений для нефти и газа
            if (dto.MeasType.IsOilOrGas())
            {
                // The lookup uses the probe's stored points; its Index point, if any, selects the
                // limit set.
                Point point = points.FirstOrDefault(x => x.Name.Equals(PointName.Index));

                // The Index value is cast to int and used as a position in AppConf.ProbeLimits, so
                // 2.0 picks the third entry; with no Index point the first entry is used, or null
                // when the list is empty.
                MiriTo.Common.BusinessObjects.AppConf.ResultLimit limit = point != null
                    ? MiriTo.Common.BusinessObjects.AppConf.ProbeLimits.ElementAt((int) point.Value)
                    : MiriTo.Common.BusinessObjects.AppConf.ProbeLimits.FirstOrDefault();

                // With no limit set, the item carries only its stored and default points.
                if (limit != null)
                {
                    // Caution thresholds become points under the caution path and warning
                    // thresholds under the warning path, and caution points are added first.
                    ICollection<Point> caution = limit.Caution.Snap.ToPoints(PointPath.LIMITS_CAUTION);
                    ICollection<Point> warning = limit.Warning.Snap.ToPoints(PointPath.LIMITS_WARNING);

                    dto_points.AddRange(caution);
                    dto_points.AddRange(warning);
                }
            }

            // Order is kept: stored points, then defaults, then caution and warning limits.
            dto.Points = dto_points.Select(x => new PointDto
            {
                Name = x.Name,
                Path = x.Path,
                Value = x.Value
            }).ToArray();

            return dto;
        }
    }
}
