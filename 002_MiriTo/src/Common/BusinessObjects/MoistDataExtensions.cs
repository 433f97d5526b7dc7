/*
 * Converts MoistData records to and from flat Point lists under one path. Each record becomes
 * three points named t_min, oil_avg and hum_avg. The collection overload concatenates those
 * triples in order. The reverse direction keeps only points whose path matches exactly, then fills
 * fields by name or rebuilds whole records by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiriTo.Common.BusinessObjects
{
    public static class MoistDataExtensions
    {
        public static ICollection<Point> ToPoints(this MoistData data, string path)
        {
            return new List<Point>
            {
                new Point
                {
                    Path = path,
                    Name = PointName.T_MIN,
                    Value = data.t_min
                },
                new Point
                {
                    Path = path,
                    Name = PointName.OIL_AVG,
                    Value = data.t_oil_avg
                },
                new Point
                {
                    Path = path,
                    Name = PointName.HUM_AVG,
                    Value = data.hum_avg
                }
            };
        }

        /// <summary>
        /// Output keeps input order at three points per record, so two records give six points:
        /// t_min, oil_avg, hum_avg, t_min, oil_avg, hum_avg.
        /// </summary>
        public static ICollection<Point> ToPoints(this ICollection<MoistData> data, string path)
        {
            var retVal = new List<Point>();
            foreach (var x in data)
            {
                retVal.AddRange(x.ToPoints(path));
            }
            return retVal;
        }

        public static void FromPoints(this MoistData data, ICollection<Point> points, string path)
        {
            // The path match is exact, so points under meas|lw are ignored when path is meas. A
            // name with no point sets its field to 0 rather than keeping the old value.
            var filteredPoints = points.Where(x => x.Path == path).ToList();
            data.t_min = filteredPoints.FirstOrDefault(PointName.T_MIN);
            data.t_oil_avg = filteredPoints.FirstOrDefault(PointName.OIL_AVG);
            data.hum_avg = filteredPoints.FirstOrDefault(PointName.HUM_AVG);
        }

        public static void FromPoints(this ICollection<MoistData> data, ICollection<Point> points, string path)
        {
            var filteredPoints = points.Where(x => x.Path == path).ToList();
            // Records are rebuilt by position: the i-th t_min, oil_avg and hum_avg form record i.
            // So t_min 1, oil_avg 2, hum_avg 3, t_min 4, oil_avg 5, hum_avg 6 give records (1,2,3)
            // and (4,5,6).
            var t_min_list = filteredPoints.Where(x => x.Name.Equals(PointName.T_MIN)).Select(x => x.Value).ToList();
            var t_oil_avg_list = filteredPoints.Where(x => x.Name.Equals(PointName.OIL_AVG)).Select(x => x.Value).ToList();
            var hum_avg_list = filteredPoints.Where(x => x.Name.Equals(PointName.HUM_AVG)).Select(x => x.Value).ToList();

            // The record count comes from t_min alone, so each other list needs at least that many
            // entries. Otherwise indexing throws ArgumentOutOfRangeException after data was
            // already cleared. With no t_min points, data ends empty.
            int count = t_min_list.Count;
            data.Clear();
            for (int i = 0; i < count; i++)
            {
                data.Add(new MoistData
                {
                    t_min = t_min_list[i],
                    t_oil_avg = t_oil_avg_list[i],
                    hum_avg = hum_avg_list[i],
                });
            }
        }
    }
}
