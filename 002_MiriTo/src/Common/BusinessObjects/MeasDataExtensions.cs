/*
 * Turns a MeasData into one point list, with conc_lw and conc_sw under their own paths and misc
 * and moist both under the shared measurement path. It rebuilds a MeasData by clearing the lists
 * first and then letting each list read its own path from the points.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiriTo.Common.BusinessObjects
{
    public static class MeasDataExtensions
    {
        public static ICollection<Point> ToPoints(this MeasData data)
        {
            List<Point> points = new List<Point>();
            points.AddRange(data.conc_lw.ToPoints(PointPath.MEAS_LW));
            points.AddRange(data.conc_sw.ToPoints(PointPath.MEAS_SW));
            points.AddRange(data.misc.ToPoints(PointPath.MEAS));
            points.AddRange(data.moist.ToPoints(PointPath.MEAS));
            return points;
        }

        public static void FromPoints(this MeasData data, ICollection<Point> points)
        {
            data.Clear();
            // The prefix filter only narrows the input; each call below then selects its own path
            // from this list.
            var list = points.Where(x => x.Path.StartsWith(PointPath.MEAS)).ToList();
            data.conc_lw.FromPoints(list, PointPath.MEAS_LW);
            data.conc_sw.FromPoints(list, PointPath.MEAS_SW);
            data.misc.FromPoints(list, PointPath.MEAS);
            data.moist.FromPoints(list, PointPath.MEAS);
        }
    }
}
