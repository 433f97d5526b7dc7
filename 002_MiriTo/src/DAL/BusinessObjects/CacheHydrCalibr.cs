/*
 * Keeps up to three recent hydrogen calibration results for each measurement type: Oil, Gas and
 * SystemCheck. Each result comes from three points named kc, peak and conc, stored under the
 * HYDR_CALIBR path of a probe. The constructor loads probes from the store, splits them by type
 * and lets each inner table prune the list and load the survivors. Add writes three TablePoint
 * rows and evicts the first cached entry once three are held. Pruning, eviction and clearing
 * delete probes through Database.Instance.Probes only when AppConf.DebugKeepH2Calibr is false.
 */
using System.Collections.Generic;
using System.Linq;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.Dto;
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;

namespace MiriTo.DAL.BusinessObjects
{
    public class HydrCalibrData
    {
        public int probe_id;
        public float kc;
        public float peak;
        public float conc;
    }

    public class CacheHydrCalibr
    {
        /// <summary>
        /// Holds the results of one measurement type in insertion order; index 0 is the next to be
        /// evicted.
        /// </summary>
        private class CacheHydrCalibrTable
        {
            private readonly Database database;
            private readonly List<HydrCalibrData> cache;

            public int Count
            {
                get { return cache.Count; }
            }

            public CacheHydrCalibrTable(IList<TableProbe> probes)
            {
                database = Database.Instance;
                cache = new List<HydrCalibrData>(3);

                // Pruning runs first and removes entries from the passed list, so only the
                // surviving probes are loaded below.
                RemoveOldProbes(probes);
                foreach (var probe in probes)
                {
                    var points = database.Store.SelectPoints(probe.id, PointPath.HYDR_CALIBR).ToList();
                    // A probe with fewer than three points is not cached. Any of the three names
                    // missing from its points reads as 0.
                    if (points.Count >= 3)
                    {
                        var data = new HydrCalibrData
                        {
                            probe_id = probe.id,
                            kc = points.FirstOrDefault(PointName.HydrKc),
                            peak = points.FirstOrDefault(PointName.HydrPeak),
                            conc = points.FirstOrDefault(PointName.HydrConc)
                        };
                        cache.Add(data);
                    }
                }
            }

            /// <summary>
            /// When this is false, the removals below only drop probes from memory and leave their
            /// database rows in place.
            /// </summary>
            bool DeleteH2Calibr { get { return AppConf.DebugKeepH2Calibr.Equals(false); } }

            private void RemoveOldProbes(IList<TableProbe> probes)
            {
                //remove probes with error flag
                if (probes.Count == 0)
                {
                    return;
                }
                // ToArray snapshots the matches so the list can be modified inside the loop.
                foreach (var probe in probes.Where(x => x.errors.Equals(true)).ToArray())
                {
                    if (DeleteH2Calibr)
                    {
                        database.Probes.Delete(probe.id);
                    }
                    probes.Remove(probe);
                }

                //remove incomplete probes
                if (probes.Count < 3)
                {
                    return;
                }
                foreach (var probe in probes.Select(x => x).ToArray())
                {
                    if (database.Store.SelectPoints(probe.id, PointPath.HYDR_CALIBR).Count() < 3)
                    {
                        if (DeleteH2Calibr)
                        {
                            database.Probes.Delete(probe.id);
                        }
                        probes.Remove(probe);
                    }
                }

                //remove old probes for max 3 in the cache
                while (probes.Count > 3)
                {
                    if (DeleteH2Calibr)
                    {
                        database.Probes.Delete(probes.First().id);
                    }
                    probes.RemoveAt(0);
                }
            }

            public void Add(int probe_id, float kc, float peak, float conc)
            {
                // More than two means three are held, so the first entry is evicted before adding,
                // capping the cache at three.
                if (Count > 2)
                {
                    if (DeleteH2Calibr)
                    {
                        database.Probes.Delete(cache[0].probe_id);
                    }
                    cache.RemoveAt(0);
                }

                // The three points are written under the caller's probe id. No probe row is
                // created here.
                database.Store.Insert(new TablePoint { id_probe = probe_id, path = PointPath.HYDR_CALIBR, name = PointName.HydrKc, value = kc });
                database.Store.Insert(new TablePoint { id_probe = probe_id, path = PointPath.HYDR_CALIBR, name = PointName.HydrPeak, value = peak });
                database.Store.Insert(new TablePoint { id_probe = probe_id, path = PointPath.HYDR_CALIBR, name = PointName.HydrConc, value = conc });

                cache.Add(new HydrCalibrData { probe_id = probe_id, kc = kc, peak = peak, conc = conc });
            }

            /// <summary>
            /// Empties the cache, and unless calibrations are kept, deletes each cached probe
            /// first.
            /// </summary>
            public void Clear()
            {
                foreach (var data in cache)
                {
                    if (DeleteH2Calibr)
                    {
                        database.Probes.Delete(data.probe_id);
                    }
                }
                cache.Clear();
            }

            public HydrCalibrData[] ConsFactorSampels()
            {
                // Returns copies, so callers cannot alter the cached entries.
                var arr = new HydrCalibrData[cache.Count];
                for (var i = 0; i < arr.Length; i++)
                {
                    arr[i] = new HydrCalibrData
                    {
                        probe_id = cache[i].probe_id,
                        kc = cache[i].kc,
                        peak = cache[i].peak,
                        conc = cache[i].conc
                    };
                }
                return arr;
            }
        }

        private readonly Dictionary<MeasType, CacheHydrCalibrTable> Dict;

        public CacheHydrCalibr()
        {
            // Probes whose MeasType is not one of the three keys below are ignored.
            var campaignProbes = Database.Instance.Store.SelectHydrCalibr().ToList();

            var dict = new Dictionary<MeasType, CacheHydrCalibrTable>();
            dict.Add(MeasType.Oil, new CacheHydrCalibrTable(campaignProbes.Where(x => x.measType.Equals(MeasType.Oil)).ToList()));
            dict.Add(MeasType.Gas, new CacheHydrCalibrTable(campaignProbes.Where(x => x.measType.Equals(MeasType.Gas)).ToList()));
            dict.Add(MeasType.SystemCheck, new CacheHydrCalibrTable(campaignProbes.Where(x => x.measType.Equals(MeasType.SystemCheck)).ToList()));
            Dict = dict;
        }

        public void Add(int probe_id, MeasType meas_type, float kc, float peak, float conc)
        {
            // Indexing throws KeyNotFoundException for a MeasType outside the three registered
            // keys; the same holds for the other accessors.
            Dict[meas_type].Add(probe_id, kc, peak, conc);
        }

        public int CountSamples(MeasType sample)
        {
            return Dict[sample].Count;
        }

        public void ClearSamples(MeasType sample)
        {
            Dict[sample].Clear();
        }

        public void Reset()
        {
            // Clears every type's table, with the same deletions as ClearSamples.
            foreach (var table in Dict)
            {
                table.Value.Clear();
            }
        }

        public HydrCalibrData[] ConsFactorSampels(MeasType sample)
        {
            return Dict[sample].ConsFactorSampels();
        }
    }
}
