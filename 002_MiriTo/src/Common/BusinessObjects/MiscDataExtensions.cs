/*
 * Converts MiscData to and from name-value points under a path the caller passes in. A single item
 * yields fourteen points in property order, and a collection yields those blocks one item after
 * another, so each name repeats once per item. Reading a collection back depends on that layout:
 * values are grouped by name in point order, and the i-th value of each name goes into the i-th
 * rebuilt item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiriTo.Common.BusinessObjects
{
    public static class MiscDataExtensions
    {
        public static ICollection<Point> ToPoints(this MiscData data, string path)
        {
            return new List<Point>()
            {
                new Point() { Path = path, Name = PointName.TI, Value = data.ti },
                new Point() { Path = path, Name = PointName.TOI, Value = data.toi },
                new Point() { Path = path, Name = PointName.TKI, Value = data.tki },
                new Point() { Path = path, Name = PointName.TMI, Value = data.tmi },
                new Point() { Path = path, Name = PointName.TWU, Value = data.twu },
                new Point() { Path = path, Name = PointName.RHOWU, Value = data.rhowu },
                new Point() { Path = path, Name = PointName.PI, Value = data.pi },
                new Point() { Path = path, Name = PointName.PKI, Value = data.pki },
                new Point() { Path = path, Name = PointName.ANI, Value = data.ani },
                new Point() { Path = path, Name = PointName.IRL, Value = data.irl },
                new Point() { Path = path, Name = PointName.CHE, Value = data.che },
                new Point() { Path = path, Name = PointName.SPV, Value = data.spv },
                new Point() { Path = path, Name = PointName.MIC1, Value = data.mic1 },
                new Point() { Path = path, Name = PointName.MIC2, Value = data.mic2 },
            };
        }

        /// <summary>
        /// Items are emitted in enumeration order: two items give 28 points, TI to MIC2 for the
        /// first, then TI to MIC2 for the second.
        /// </summary>
        public static ICollection<Point> ToPoints(this ICollection<MiscData> data, string path)
        {
            List<Point> points = new List<Point>();
            foreach (var item in data)
            {
                points.AddRange(ToPoints(item, path));
            }
            return points;
        }

        public static void FromPoints(this MiscData data, ICollection<Point> points, string path)
        {
            // String == accepts a null Path; only points with exactly this path are read.
            var list = points.Where(x => x.Path == path).ToList();
            data.ti = list.FirstOrDefault(PointName.TI);
            data.toi = list.FirstOrDefault(PointName.TOI);
            data.tki = list.FirstOrDefault(PointName.TKI);
            data.tmi = list.FirstOrDefault(PointName.TMI);
            data.twu = list.FirstOrDefault(PointName.TWU);
            data.rhowu = list.FirstOrDefault(PointName.RHOWU);
            data.pi = list.FirstOrDefault(PointName.PI);
            data.pki = list.FirstOrDefault(PointName.PKI);
            data.ani = list.FirstOrDefault(PointName.ANI);
            data.irl = list.FirstOrDefault(PointName.IRL);
            data.che = list.FirstOrDefault(PointName.CHE);
            data.spv = list.FirstOrDefault(PointName.SPV);
            data.mic1 = list.FirstOrDefault(PointName.MIC1);
            data.mic2 = list.FirstOrDefault(PointName.MIC2);
        }

        public static void FromPoints(this ICollection<MiscData> data, ICollection<Point> points, string path)
        {
            // Matches the path exactly, as in the single-item version; the Name.Equals calls below
            // need a non-null Name on each of these points.
            var list = points.Where(x => x.Path == path).ToList();
            var ti = list.Where(x => x.Name.Equals(PointName.TI)).Select(x => x.Value).ToList();
            var toi = list.Where(x => x.Name.Equals(PointName.TOI)).Select(x => x.Value).ToList();
            var tki = list.Where(x => x.Name.Equals(PointName.TKI)).Select(x => x.Value).ToList();
            var tmi = list.Where(x => x.Name.Equals(PointName.TMI)).Select(x => x.Value).ToList();
            var twu = list.Where(x => x.Name.Equals(PointName.TWU)).Select(x => x.Value).ToList();
            var rhowu = list.Where(x => x.Name.Equals(PointName.RHOWU)).Select(x => x.Value).ToList();
            var pi = list.Where(x => x.Name.Equals(PointName.PI)).Select(x => x.Value).ToList();
            var pki = list.Where(x => x.Name.Equals(PointName.PKI)).Select(x => x.Value).ToList();
            var ani = list.Where(x => x.Name.Equals(PointName.ANI)).Select(x => x.Value).ToList();
            var irl = list.Where(x => x.Name.Equals(PointName.IRL)).Select(x => x.Value).ToList();
            var che = list.Where(x => x.Name.Equals(PointName.CHE)).Select(x => x.Value).ToList();
            var spv = list.Where(x => x.Name.Equals(PointName.SPV)).Select(x => x.Value).ToList();
            var mic1 = list.Where(x => x.Name.Equals(PointName.MIC1)).Select(x => x.Value).ToList();
            var mic2 = list.Where(x => x.Name.Equals(PointName.MIC2)).Select(x => x.Value).ToList();

            // The number of TI values sets how many items are built. With no TI point the
            // collection ends up empty, extra values of other names are ignored, and a name with
            // fewer values than TI makes the list indexer throw ArgumentOutOfRangeException.
            int count = ti.Count;
            // Clearing comes after all values are gathered but before any Add, so a throw inside
            // the loop leaves the collection holding only the items built so far.
            data.Clear();
            for (int i = 0; i < count; ++i)
            {
                // With points from two items, ti is [a, b] and so on, and count is 2: item 0 takes
                // each name's first value and item 1 each name's second value, which keeps the
                // original order.
                data.Add(new MiscData()
                {
                    ti = ti[i],
                    toi = toi[i],
                    tki = tki[i],
                    tmi = tmi[i],
                    twu = twu[i],
                    rhowu = rhowu[i],
                    pi = pi[i],
                    pki = pki[i],
                    ani = ani[i],
                    irl = irl[i],
                    che = che[i],
                    spv = spv[i],
                    mic1 = mic1[i],
                    mic2 = mic2[i],
                });
            }
        }
    }
}
