/*
 * A named float value attached to a probe under a path, plus an extension that reads one value by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.DAL.Entities
{
    public class TablePoint : TableId
    {
        public int id_probe { get; set; }
        public string path { get; set; }
        public string name { get; set; }
        public float value { get; set; }
    }

    public static class TablePointExtensions
    {
        public static float FirstOrDefault(this IEnumerable<TablePoint> points, string name)
        {
            var p = points.FirstOrDefault(x => x.name.Equals(name));
            // Gives 0 when no point has that name, so a missing point and a stored 0 look the
            // same.
            return p != null ? p.value : 0;
        }
    }
}
