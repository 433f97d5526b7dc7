/*
 * Converts gas readings, error codes, gas limit thresholds and per-gas coefficients to and from
 * flat lists of Point records, and holds the XML-serializable classes for errors, limits and
 * coefficients. Each type's ToPoints writes one Point per field under a path the caller chooses.
 * The matching FromPoints filters a point list by that path and reads the values back by name.
 * Collection overloads write every item's points under one shared path and rebuild the items by
 * position, so the i-th value of each name belongs to the i-th item. ErrorData derives status
 * flags from its code list, while GasLimits and GasNorm keep their values in a fixed-size float
 * array behind named properties and an indexer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MiriTo.Common.BusinessObjects
{
    public static class ConcDataExtensions
    {
        /// <summary>
        /// Emits eleven points, one per ConcData field, all under the given path; FromPoints must
        /// be given the same path to find them again.
        /// </summary>
        public static ICollection<Point> ToPoints(this ConcData data, string path)
        {
            return new List<Point>()
            { 
                new Point() { Path = path, Name = PointName.HYDROGEN, Value = data.hydrogen },
                new Point() { Path = path, Name = PointName.WATER, Value = data.water },
                new Point() { Path = path, Name = PointName.CARBONDIOXIDE, Value = data.carbon_dioxide },
                new Point() { Path = path, Name = PointName.CARBONMONOXIDE, Value = data.carbon_monoxide },
                new Point() { Path = path, Name = PointName.ETHYLENE, Value = data.ethylene },
                new Point() { Path = path, Name = PointName.ETHANE, Value = data.ethane },
                new Point() { Path = path, Name = PointName.METHANE, Value = data.methane },
                new Point() { Path = path, Name = PointName.ACETYLENE, Value = data.acetylene },
                new Point() { Path = path, Name = PointName.VAPOUR, Value = data.vapour },
                new Point() { Path = path, Name = PointName.ETHANOL, Value = data.ethanol },
                new Point() { Path = path, Name = PointName.BLANK, Value = data.blank }
            };
        }

        /// <summary>
        /// Concatenates each item's points in enumeration order under one shared path. For example,
        /// two readings give 22 points: two HYDROGEN, two WATER and so on. After this, only the
        /// order of the repeated names tells which value came from which reading; an empty
        /// collection gives an empty list.
        /// </summary>
        public static ICollection<Point> ToPoints(this ICollection<ConcData> data, string path)
        {
            var points = new List<Point>();

            foreach (var item in data)
            {
                points.AddRange(item.ToPoints(path));
            }

            return points;
        }

        /// <summary>
        /// Points under other paths are ignored, so one list can carry several objects side by
        /// side. Every field is overwritten with what FirstOrDefault yields for its name, including
        /// names absent from the filtered list.
        /// </summary>
        public static void FromPoints(this ConcData data, ICollection<Point> points, string path)
        {
            // String == is an ordinal, case-sensitive comparison, so "a" and "A" are different
            // paths.
            var pts = points.Where(x => x.Path == path).ToList();

            data.hydrogen = pts.FirstOrDefault(PointName.HYDROGEN);
            data.water = pts.FirstOrDefault(PointName.WATER);
            data.carbon_dioxide = pts.FirstOrDefault(PointName.CARBONDIOXIDE);
            data.carbon_monoxide = pts.FirstOrDefault(PointName.CARBONMONOXIDE);
            data.ethylene = pts.FirstOrDefault(PointName.ETHYLENE);
            data.ethane = pts.FirstOrDefault(PointName.ETHANE);
            data.methane = pts.FirstOrDefault(PointName.METHANE);
            data.acetylene = pts.FirstOrDefault(PointName.ACETYLENE);

            data.vapour = pts.FirstOrDefault(PointName.VAPOUR);
            data.ethanol = pts.FirstOrDefault(PointName.ETHANOL);
            data.blank = pts.FirstOrDefault(PointName.BLANK);
        }

        /// <summary>
        /// Rebuilds the whole collection from points written by the collection ToPoints under the
        /// same path. Values are grouped per name and paired by position. For example, with
        /// hydrogen values [1, 2] and water values [5, 6], the result is two readings: (1, 5) and
        /// (2, 6).
        /// </summary>
        public static void FromPoints(this ICollection<ConcData> data, ICollection<Point> points, string path)
        {
            var pts = points.Where(x => x.Path == path).ToList();
            var h2 = pts.Where(x => x.Name.Equals(PointName.HYDROGEN)).Select(x => x.Value).ToList();
            var h2o = pts.Where(x => x.Name.Equals(PointName.WATER)).Select(x => x.Value).ToList();
            var co2 = pts.Where(x => x.Name.Equals(PointName.CARBONDIOXIDE)).Select(x => x.Value).ToList();
            var co = pts.Where(x => x.Name.Equals(PointName.CARBONMONOXIDE)).Select(x => x.Value).ToList();
            var c2h4 = pts.Where(x => x.Name.Equals(PointName.ETHYLENE)).Select(x => x.Value).ToList();
            var c2h6 = pts.Where(x => x.Name.Equals(PointName.ETHANE)).Select(x => x.Value).ToList();
            var ch4 = pts.Where(x => x.Name.Equals(PointName.METHANE)).Select(x => x.Value).ToList();
            var c2h2 = pts.Where(x => x.Name.Equals(PointName.ACETYLENE)).Select(x => x.Value).ToList();
            var vapour = pts.Where(x => x.Name.Equals(PointName.VAPOUR)).Select(x => x.Value).ToList();
            var ethanol = pts.Where(x => x.Name.Equals(PointName.ETHANOL)).Select(x => x.Value).ToList();
            var blank = pts.Where(x => x.Name.Equals(PointName.BLANK)).Select(x => x.Value).ToList();

            // The number of readings is the number of HYDROGEN values; every other name must have
            // at least that many values or indexing throws ArgumentOutOfRangeException, and any
            // extra values are dropped.
            var count = h2.Count;

            // Existing items are replaced rather than merged; with no HYDROGEN point under the
            // path, the collection ends up empty.
            data.Clear();

            for (int i = 0; i < count; i++)
            {
                data.Add(new ConcData()
                {
                    hydrogen = h2[i],
                    water = h2o[i],
                    carbon_dioxide = co2[i],
                    carbon_monoxide = co[i],
                    ethylene = c2h4[i],
                    ethane = c2h6[i],
                    methane = ch4[i],
                    acetylene = c2h2[i],
                    vapour = vapour[i],
                    ethanol = ethanol[i],
                    blank = blank[i]
                });
            }
        }
    }

    /// <summary>
    /// Holds the active error codes; code_list is the only state, and every flag below is
    /// recomputed from it on each read.
    /// </summary>
    [Serializable]
    public sealed class ErrorData
    {
        /// <summary>
        /// Read-only attribute that mirrors display_error, so the serialized flag follows the
        /// filter-block rule below.
        /// </summary>
        [XmlAttribute]
        public bool error { get { return display_error; } }

        /// <summary>
        /// Each code is written as its own "error" element; being a List, it keeps order and
        /// duplicates.
        /// </summary>
        [XmlElement("error")]
        public List<ErrorCode> code_list = new List<ErrorCode>();
        /// <summary>
        /// Codes counted as ambient by ambient_error, non_ambient_error and IsAmbient.
        /// H2O_LOWER_T0, read by low_moist_error, is not in this set, so it counts as non-ambient.
        /// </summary>
        readonly static ErrorCode[] ambient = new ErrorCode[]
        {     
            ErrorCode.H2_UPPER_T0,
            ErrorCode.CO2_UPPER_T0,
            ErrorCode.CO_LOWER_T0,
            ErrorCode.CO_UPPER_T0,
            ErrorCode.C2H4_LOWER_T0,
            ErrorCode.C2H4_UPPER_T0,
            ErrorCode.C2H6_LOWER_T0,
            ErrorCode.C2H6_UPPER_T0,
            ErrorCode.CH4_LOWER_T0,
            ErrorCode.CH4_UPPER_T0,
            ErrorCode.C2H2_LOWER_T0,
            ErrorCode.C2H2_UPPER_T0,
            ErrorCode.VAPOR_LOWER_T0,
            ErrorCode.VAPOR_UPPER_T0
        };

        /// <summary>
        /// Each of these flags is true when its code is anywhere in the list, whatever other codes
        /// are present.
        /// </summary>
        public bool mic_error { get { return code_list.Contains(ErrorCode.MIC_STUCK); } }
        public bool mic_repair_error { get { return code_list.Contains(ErrorCode.MIC_REPAIR_FAIL); } }
        public bool low_moist_error { get { return code_list.Contains(ErrorCode.H2O_LOWER_T0); } }
        public bool system_check_error { get { return code_list.Contains(ErrorCode.SYSTEM_CHECK); } }
        public bool system_check_flush_error { get { return code_list.Contains(ErrorCode.SYSTEM_CHECK_FLUSH); } }
        public bool system_check_h2lim_error { get { return code_list.Contains(ErrorCode.SYSTEM_CHECK_H2LIM); } }

        /// <summary>
        /// Private; used only by display_error.
        /// </summary>
        bool filter_block_error { get { return code_list.Contains(ErrorCode.FILTER_BLOCK); } }

        /// <summary>
        /// Decides the overall error flag from how many codes are present, so a lone FILTER_BLOCK
        /// does not raise it.
        /// </summary>
        bool display_error
        {
            get
            {
                switch (code_list.Count())
                {
                    case 0:
                        return false;
                    case 1:
                        // With exactly one code, [FILTER_BLOCK] gives false and [MIC_STUCK] gives
                        // true.
                        return !filter_block_error;
                    default:
                        // Two or more codes always give true, even [FILTER_BLOCK, FILTER_BLOCK],
                        // since duplicates are counted.
                        return true;
                }
            }
        }

        public void Clear() { code_list.Clear(); }

        /// <summary>
        /// True if any code is in the ambient set, for example [CO_UPPER_T0].
        /// </summary>
        public bool ambient_error { get { return code_list.Intersect(ambient).Any(); } }
        /// <summary>
        /// True if any code lies outside both the ambient set and FILTER_BLOCK; Except removes
        /// duplicates, so repeats do not matter. For example, [CO_UPPER_T0, FILTER_BLOCK] gives
        /// ambient_error true and non_ambient_error false.
        /// </summary>
        public bool non_ambient_error { get { return code_list.Except(ambient.Concat(new ErrorCode[] { ErrorCode.FILTER_BLOCK })).Any(); } }

        /// <summary>
        /// Static, so a single code can be classified without an ErrorData instance.
        /// </summary>
        public static bool IsAmbient(ErrorCode code) { return ambient.Contains(code); }
    }

    public static class ErrorDataExtensions
    {
        /// <summary>
        /// One point per code in list order, keeping duplicates, with the enum's integer value as
        /// Value; an empty list gives no points.
        /// </summary>
        public static ICollection<Point> ToPoints(this ErrorData data)
        {
            return data.code_list.Select(code => new Point()
                                                    {
                                                        Path = PointPath.ERROR,
                                                        Name = PointName.ERROR_CODE,
                                                        Value = (int)code
                                                    })
                                 .ToList();
        }

        /// <summary>
        /// Replaces the codes rather than appending to them, because the list is cleared first. The
        /// name is not checked, so every point under the ERROR path is read as a code.
        /// </summary>
        public static void FromPoints(this ErrorData data, ICollection<Point> points)
        {
            data.Clear();

            var pts = points.Where(x => x.Path.Equals(PointPath.ERROR)).ToList();

            foreach (var p in pts)
            {
                // Value goes through int before ErrorCode, so any fraction is truncated; enum
                // casts do not validate, so numbers with no named code are still added.
                data.code_list.Add((ErrorCode)(int)p.Value);
            }
        }
    }

    /// <summary>
    /// Eight per-gas thresholds stored in fdata. Indexes 0 to 7 follow the property order below,
    /// from hydrogen to tdcg.
    /// </summary>
    [Serializable]
    public sealed class GasLimits
    {
        /// <summary>
        /// The array reference is readonly but its elements are not; the properties, the indexer,
        /// CopyFrom and GetHashCode all work on this one array.
        /// </summary>
        readonly float[] fdata = new float[8];

        [XmlAttribute] public float hydrogen { get { return fdata[0]; } set { fdata[0] = value; } }
        [XmlAttribute] public float carbon_dioxide { get { return fdata[1]; } set { fdata[1] = value; } }
        [XmlAttribute] public float carbon_monoxide { get { return fdata[2]; } set { fdata[2] = value; } }
        [XmlAttribute] public float ethylene { get { return fdata[3]; } set { fdata[3] = value; } }
        [XmlAttribute] public float ethane { get { return fdata[4]; } set { fdata[4] = value; } }
        [XmlAttribute] public float methane { get { return fdata[5]; } set { fdata[5] = value; } }
        [XmlAttribute] public float acetylene { get { return fdata[6]; } set {fdata[6] = value; } }
        [XmlAttribute] public float tdcg { get { return fdata[7]; } set { fdata[7] = value; } }

        /// <summary>
        /// Index 0 is hydrogen and 7 is tdcg; any other index throws IndexOutOfRangeException. The
        /// order differs from GasNorm, where index 1 is water rather than carbon_dioxide.
        /// </summary>
        public float this[int index]
        {
            get { return fdata[index]; }
            set { fdata[index] = value; }
        }

        /// <summary>
        /// Shared static instance whose setters are still public. Each caution value sits below the
        /// matching warning value, for example hydrogen 50 against 100 and tdcg 720 against 1500.
        /// </summary>
        public static readonly GasLimits DefaultCaution = new GasLimits()
        {
            hydrogen = 50,
            carbon_dioxide = 5000,
            carbon_monoxide = 350,
            ethylene = 50,
            ethane = 50,
            methane = 100,
            acetylene = 3,
            tdcg = 720
        };

        public static readonly GasLimits DefaultWarning = new GasLimits()
        {
            hydrogen = 100,
            carbon_dioxide = 8000,
            carbon_monoxide = 570,
            ethylene = 100,
            ethane = 100,
            methane = 200,
            acetylene = 5,
            tdcg = 1500
        };

        /// <summary>
        /// Copies the elements into this instance's own array, so later changes on either side are
        /// not shared; a null argument throws NullReferenceException.
        /// </summary>
        public void CopyFrom(GasLimits data) { data.fdata.CopyTo(fdata, 0); }

        /// <summary>
        /// Folds the elements in index order as hash = hash * 23 + element hash, starting from 17,
        /// so the same values in a different order usually give a different result.
        /// </summary>
        public override int GetHashCode()
        {
            return fdata.Aggregate(17, (int current, float f) => current * 23 + f.GetHashCode());
        }
    }

    public static class GasLimitsExtensions
    {
        /// <summary>
        /// Eight points, TDCG included and WATER left out, matching the fields GasLimits has.
        /// </summary>
        public static ICollection<Point> ToPoints(this GasLimits data, string path)
        {
            return new List<Point>()
            {
                new Point(){ Path = path, Name = PointName.HYDROGEN, Value = data.hydrogen },
                new Point(){ Path = path, Name = PointName.CARBONDIOXIDE, Value = data.carbon_dioxide },
                new Point(){ Path = path, Name = PointName.CARBONMONOXIDE, Value = data.carbon_monoxide },
                new Point(){ Path = path, Name = PointName.ETHYLENE, Value = data.ethylene },
                new Point(){ Path = path, Name = PointName.ETHANE, Value = data.ethane },
                new Point(){ Path = path, Name = PointName.METHANE, Value = data.methane },
                new Point(){ Path = path, Name = PointName.ACETYLENE, Value = data.acetylene },
                new Point(){ Path = path, Name = PointName.TDCG, Value = data.tdcg },
            };
        }

        /// <summary>
        /// Passes the matching field of def to FirstOrDefault for every gas, so def, such as
        /// DefaultCaution or DefaultWarning, is read for all eight fields and must not be null.
        /// </summary>
        public static void FromPoints(this GasLimits data, ICollection<Point> points, string path, GasLimits def)
        {
            var pts = points.Where(x => x.Path == path).ToList();

            data.hydrogen = pts.FirstOrDefault(PointName.HYDROGEN, def.hydrogen);
            data.carbon_dioxide = pts.FirstOrDefault(PointName.CARBONDIOXIDE, def.carbon_dioxide);
            data.carbon_monoxide = pts.FirstOrDefault(PointName.CARBONMONOXIDE, def.carbon_monoxide);
            data.ethylene = pts.FirstOrDefault(PointName.ETHYLENE, def.ethylene);
            data.ethane = pts.FirstOrDefault(PointName.ETHANE, def.ethane);
            data.methane = pts.FirstOrDefault(PointName.METHANE, def.methane);
            data.acetylene = pts.FirstOrDefault(PointName.ACETYLENE, def.acetylene);
            data.tdcg = pts.FirstOrDefault(PointName.TDCG, def.tdcg);
        }
    }

    /// <summary>
    /// Eight per-gas coefficients indexed in property order: hydrogen, water, carbon_dioxide,
    /// carbon_monoxide, ethylene, ethane, methane, acetylene. There is no tdcg entry.
    /// </summary>
    [Serializable]
    public sealed class GasNorm
    {
        /// <summary>
        /// Same array layout and rules as in GasLimits, but with water at index 1.
        /// </summary>
        readonly float[] fdata = new float[8];

        [XmlAttribute]
        public float hydrogen { get { return fdata[0]; } set { fdata[0] = value; } }

        [XmlAttribute]
        public float water { get { return fdata[1]; } set { fdata[1] = value; } }

        [XmlAttribute]
        public float carbon_dioxide { get { return fdata[2]; } set { fdata[2] = value; } }

        [XmlAttribute]
        public float carbon_monoxide { get { return fdata[3]; } set { fdata[3] = value; } }

        [XmlAttribute]
        public float ethylene { get { return fdata[4]; } set { fdata[4] = value; } }

        [XmlAttribute]
        public float ethane { get { return fdata[5]; } set { fdata[5] = value; } }

        [XmlAttribute]
        public float methane { get { return fdata[6]; } set { fdata[6] = value; } }

        [XmlAttribute]
        public float acetylene { get { return fdata[7]; } set { fdata[7] = value; } }

        public float this[int index]
        {
            get { return fdata[index]; }
            set { fdata[index] = value; }
        }

        /// <summary>
        /// All zeros; SetDefault copies from it.
        /// </summary>
        public static readonly GasNorm Default = new GasNorm()
        {
            hydrogen = 0.00F,
            water = 0.00F,
            carbon_dioxide = 0.00F,
            carbon_monoxide = 0.00F,
            ethylene = 0.00F,
            ethane = 0.00F,
            methane = 0.00F,
            acetylene = 0.00F
        };

        /// <summary>
        /// Gain and offset sets come in pairs; in both offset sets, carbon_dioxide is the only
        /// nonzero entry (360 and 153).
        /// </summary>
        public static readonly GasNorm DefaultMidelGain = new GasNorm()
        {
            hydrogen = 0.00F,
            water = 2400.00F,
            carbon_dioxide = 33.64F,
            carbon_monoxide = 12.91F,
            ethylene = -13.03F,
            ethane = -21.56F,
            methane = 15.92F,
            acetylene = 83.92F
        };

        public static readonly GasNorm DefaultMidelOffset = new GasNorm()
        {
            hydrogen = 0.00F,
            water = 0.00F,
            carbon_dioxide = 360.00F,
            carbon_monoxide = 0.00F,
            ethylene = 0.00F,
            ethane = 0.00F,
            methane = 0.00F,
            acetylene = 0.00F
        };

        public static readonly GasNorm DefaultFR3Gain = new GasNorm()
        {
            hydrogen = 0.00F,
            water = 1280.00F,
            carbon_dioxide = 22.00F,
            carbon_monoxide = 2.04F,
            ethylene = 4.17F,
            ethane = -15.61F,
            methane = 4.17F,
            acetylene = 37.93F
        };

        public static readonly GasNorm DefaultFR3Offset = new GasNorm()
        {
            hydrogen = 0.00F,
            water = 0.00F,
            carbon_dioxide = 153.00F,
            carbon_monoxide = 0.00F,
            ethylene = 0.00F,
            ethane = 0.00F,
            methane = 0.00F,
            acetylene = 0.00F
        };

        /// <summary>
        /// Copies values, so this instance never shares the static Default's array.
        /// </summary>
        public void SetDefault() { CopyFrom(Default); }

        /// <summary>
        /// Zeroes the array in place, keeping the same array instance.
        /// </summary>
        public void Clear() { Array.Clear(fdata, 0, fdata.Length); }

        public void CopyFrom(GasNorm data) { data.fdata.CopyTo(fdata, 0); }

        /// <summary>
        /// Takes only the eight gases GasNorm stores, so a ConcData reading can be held as a
        /// GasNorm; its vapour, ethanol and blank are ignored.
        /// </summary>
        public void CopyFrom(ConcData data)
        {
            hydrogen = data.hydrogen;
            water = data.water;
            carbon_dioxide = data.carbon_dioxide;
            carbon_monoxide = data.carbon_monoxide;
            ethylene = data.ethylene;
            ethane = data.ethane;
            methane = data.methane;
            acetylene = data.acetylene;
        }
    }

    public static class GasNormExtensions
    {
        /// <summary>
        /// Eight points under the given path, in the same order as the properties.
        /// </summary>
        public static ICollection<Point> ToPoints(this GasNorm data, string path)
        {
            return new List<Point>()
            {
                new Point() { Path = path, Name = PointName.HYDROGEN, Value = data.hydrogen },
                new Point() { Path = path, Name = PointName.WATER, Value = data.water },
                new Point() { Path = path, Name = PointName.CARBONDIOXIDE, Value = data.carbon_dioxide },
                new Point() { Path = path, Name = PointName.CARBONMONOXIDE, Value = data.carbon_monoxide },
                new Point() { Path = path, Name = PointName.ETHYLENE, Value = data.ethylene },
                new Point() { Path = path, Name = PointName.ETHANE, Value = data.ethane },
                new Point() { Path = path, Name = PointName.METHANE, Value = data.methane },
                new Point() { Path = path, Name = PointName.ACETYLENE, Value = data.acetylene },
            };
        }

        /// <summary>
        /// Same concatenation as the ConcData overload, with eight points per item, so three items
        /// give 24 points.
        /// </summary>
        public static ICollection<Point> ToPoints(this ICollection<GasNorm> data, string path)
        {
            var points = new List<Point>();

            foreach (var item in data)
            {
                points.AddRange(item.ToPoints(path));
            }

            return points;
        }

        /// <summary>
        /// Like the ConcData version, this overwrites all eight fields from the points under the
        /// path, using FirstOrDefault per name.
        /// </summary>
        public static void FromPoints(this GasNorm data, ICollection<Point> points, string path)
        {
            var pts = points.Where(x => x.Path == path).ToList();

            data.hydrogen = pts.FirstOrDefault(PointName.HYDROGEN);
            data.water = pts.FirstOrDefault(PointName.WATER);
            data.carbon_dioxide = pts.FirstOrDefault(PointName.CARBONDIOXIDE);
            data.carbon_monoxide = pts.FirstOrDefault(PointName.CARBONMONOXIDE);
            data.ethylene = pts.FirstOrDefault(PointName.ETHYLENE);
            data.ethane = pts.FirstOrDefault(PointName.ETHANE);
            data.methane = pts.FirstOrDefault(PointName.METHANE);
            data.acetylene = pts.FirstOrDefault(PointName.ACETYLENE);
        }

        /// <summary>
        /// Rebuilds by position exactly like the ConcData collection overload: the i-th value of
        /// each gas forms the i-th GasNorm.
        /// </summary>
        public static void FromPoints(this ICollection<GasNorm> data, ICollection<Point> points, string path)
        {
            var pts = points.Where(x => x.Path == path).ToList();
            var h2 = pts.Where(x => x.Name.Equals(PointName.HYDROGEN)).Select(x => x.Value).ToList();
            var h2o = pts.Where(x => x.Name.Equals(PointName.WATER)).Select(x => x.Value).ToList();
            var co2 = pts.Where(x => x.Name.Equals(PointName.CARBONDIOXIDE)).Select(x => x.Value).ToList();
            var co = pts.Where(x => x.Name.Equals(PointName.CARBONMONOXIDE)).Select(x => x.Value).ToList();
            var c2h4 = pts.Where(x => x.Name.Equals(PointName.ETHYLENE)).Select(x => x.Value).ToList();
            var c2h6 = pts.Where(x => x.Name.Equals(PointName.ETHANE)).Select(x => x.Value).ToList();
            var ch4 = pts.Where(x => x.Name.Equals(PointName.METHANE)).Select(x => x.Value).ToList();
            var c2h2 = pts.Where(x => x.Name.Equals(PointName.ACETYLENE)).Select(x => x.Value).ToList();

            // Item count comes from the HYDROGEN values; each other gas needs at least that many
            // values or indexing throws.
            var count = h2.Count;

            // Clears the existing items so the result holds only the rebuilt ones.
            data.Clear();

            for (int i = 0; i < count; i++)
            {
                data.Add(new GasNorm()
                {
                    hydrogen = h2[i],
                    water = h2o[i],
                    carbon_dioxide = co2[i],
                    carbon_monoxide = co[i],
                    ethylene = c2h4[i],
                    ethane = c2h6[i],
                    methane = ch4[i],
                    acetylene = c2h2[i]
                });
            }
        }
    }
}
