/*
 * Holds one leak test's figures as three nested groups: ten integer times, ten float values and
 * four boolean flags, each kept in a private fixed-size array behind named XML-attribute
 * properties. The extension class turns a LeakData into a list of 24 points under the leak-test
 * path and rebuilds it from such a list. FromPoints first calls Clear, which replaces the three
 * group objects with new instances, so a reference to a group taken before the call no longer
 * reflects the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MiriTo.Common.BusinessObjects
{
    [Serializable]
    public sealed class LeakData
    {
        /// <summary>
        /// Ten integer slots that start from the preset values in idata rather than zeros, so a new
        /// or cleared LeakData carries those presets until they are overwritten.
        /// </summary>
        public class Times
        {
            private readonly int[] idata = { 11, 22, 23, 28, 63, 73, 103, 105, 108, 120 };

            [XmlAttribute]
            public int T_0 { get { return idata[0]; } set { idata[0] = value; } }
            [XmlAttribute]
            public int T_1 { get { return idata[1]; } set { idata[1] = value; } }
            [XmlAttribute]
            public int T_2 { get { return idata[2]; } set { idata[2] = value; } }
            [XmlAttribute]
            public int T_3 { get { return idata[3]; } set { idata[3] = value; } }
            [XmlAttribute]
            public int T_4 { get { return idata[4]; } set { idata[4] = value; } }
            [XmlAttribute]
            public int T_5 { get { return idata[5]; } set { idata[5] = value; } }
            [XmlAttribute]
            public int T_6 { get { return idata[6]; } set { idata[6] = value; } }
            [XmlAttribute]
            public int T_7 { get { return idata[7]; } set { idata[7] = value; } }
            [XmlAttribute]
            public int T_8 { get { return idata[8]; } set { idata[8] = value; } }
            [XmlAttribute]
            public int T_9 { get { return idata[9]; } set { idata[9] = value; } }

            /// <summary>
            /// Copies all ten values element by element into this instance's own readonly array,
            /// which keeps its identity; a null argument throws when its array is read.
            /// </summary>
            public void CopyFrom(Times data)
            {
                data.idata.CopyTo(idata, 0);
            }
        }

        public class Leaks
        {
            /// <summary>
            /// All ten values start at 0.
            /// </summary>
            private readonly float[] fdata = new float[10];

            [XmlAttribute]
            public float P_0 { get { return fdata[0]; } set { fdata[0] = value; } }
            [XmlAttribute]
            public float P_1 { get { return fdata[1]; } set { fdata[1] = value; } }
            [XmlAttribute]
            public float P_2 { get { return fdata[2]; } set { fdata[2] = value; } }
            [XmlAttribute]
            public float P_3 { get { return fdata[3]; } set { fdata[3] = value; } }
            [XmlAttribute]
            public float P_4 { get { return fdata[4]; } set { fdata[4] = value; } }
            [XmlAttribute]
            public float P_5 { get { return fdata[5]; } set { fdata[5] = value; } }
            [XmlAttribute]
            public float P_6 { get { return fdata[6]; } set { fdata[6] = value; } }
            [XmlAttribute]
            public float P_7 { get { return fdata[7]; } set { fdata[7] = value; } }
            [XmlAttribute]
            public float P_8 { get { return fdata[8]; } set { fdata[8] = value; } }
            [XmlAttribute]
            public float P_9 { get { return fdata[9]; } set { fdata[9] = value; } }

            /// <summary>
            /// Copies the source's ten values into this array in place.
            /// </summary>
            public void CopyFrom(Leaks data)
            {
                data.fdata.CopyTo(fdata, 0);
            }
        }

        public class Result
        {
            /// <summary>
            /// Index order is Success, Leak, WeakPump, Blockage; all four start false.
            /// </summary>
            private readonly bool[] bdata = new bool[4];

            [XmlAttribute]
            public bool Success { get { return bdata[0]; } set { bdata[0] = value; } }
            [XmlAttribute]
            public bool Leak { get { return bdata[1]; } set { bdata[1] = value; } }
            [XmlAttribute]
            public bool WeakPump { get { return bdata[2]; } set { bdata[2] = value; } }
            [XmlAttribute]
            public bool Blockage { get { return bdata[3]; } set { bdata[3] = value; } }

            /// <summary>
            /// Copies all four flags in place.
            /// </summary>
            public void CopyFrom(Result data)
            {
                data.bdata.CopyTo(bdata, 0);
            }
        }

        /// <summary>
        /// Public and replaceable: Clear assigns new instances, so callers should read these fields
        /// again after Clear or FromPoints instead of keeping an earlier group.
        /// </summary>
        public Times times;
        public Leaks leaks;
        public Result result;

        public LeakData()
        {
            // Clear builds the three groups, so the fields are non-null once construction ends.
            Clear();
        }

        /// <summary>
        /// Restores defaults by replacing each group: times goes back to its presets, leaks to
        /// zeros and result to all false.
        /// </summary>
        public void Clear()
        {
            times = new Times();
            leaks = new Leaks();
            result = new Result();
        }

        /// <summary>
        /// Copies values into the existing groups instead of sharing them, so later changes to data
        /// do not reach this instance; data and its three groups must be non-null.
        /// </summary>
        public void CopyFrom(LeakData data)
        {
            times.CopyFrom(data.times);
            leaks.CopyFrom(data.leaks);
            result.CopyFrom(data.result);
        }
    }

    public static class LeakDataExtensions
    {
        /// <summary>
        /// Emits 24 points, all under the leak-test path: T_0 to T_9 from times, P_0 to P_9 from
        /// leaks, then the four flags, each turned by Convert.ToSingle into 1 for true and 0 for
        /// false. The flags are listed as RESULT, LEAK, BLOCKAGE, WEAK_PUMP, which is not their
        /// array order.
        /// </summary>
        public static ICollection<Point> ToPoints(this LeakData data)
        {
            string path = PointPath.LEAK_TEST;
            return new List<Point>()
            {
                new Point() { Path = path, Name = PointName.T_0, Value = data.times.T_0 },
                new Point() { Path = path, Name = PointName.T_1, Value = data.times.T_1 },
                new Point() { Path = path, Name = PointName.T_2, Value = data.times.T_2 },
                new Point() { Path = path, Name = PointName.T_3, Value = data.times.T_3 },
                new Point() { Path = path, Name = PointName.T_4, Value = data.times.T_4 },
                new Point() { Path = path, Name = PointName.T_5, Value = data.times.T_5 },
                new Point() { Path = path, Name = PointName.T_6, Value = data.times.T_6 },
                new Point() { Path = path, Name = PointName.T_7, Value = data.times.T_7 },
                new Point() { Path = path, Name = PointName.T_8, Value = data.times.T_8 },
                new Point() { Path = path, Name = PointName.T_9, Value = data.times.T_9 },

                new Point() { Path = path, Name = PointName.P_0, Value = data.leaks.P_0 },
                new Point() { Path = path, Name = PointName.P_1, Value = data.leaks.P_1 },
                new Point() { Path = path, Name = PointName.P_2, Value = data.leaks.P_2 },
                new Point() { Path = path, Name = PointName.P_3, Value = data.leaks.P_3 },
                new Point() { Path = path, Name = PointName.P_4, Value = data.leaks.P_4 },
                new Point() { Path = path, Name = PointName.P_5, Value = data.leaks.P_5 },
                new Point() { Path = path, Name = PointName.P_6, Value = data.leaks.P_6 },
                new Point() { Path = path, Name = PointName.P_7, Value = data.leaks.P_7 },
                new Point() { Path = path, Name = PointName.P_8, Value = data.leaks.P_8 },
                new Point() { Path = path, Name = PointName.P_9, Value = data.leaks.P_9 },

                new Point() { Path = path, Name = PointName.RESULT, Value = Convert.ToSingle(data.result.Success) },
                new Point() { Path = path, Name = PointName.LEAK, Value = Convert.ToSingle(data.result.Leak) },
                new Point() { Path = path, Name = PointName.BLOCKAGE, Value = Convert.ToSingle(data.result.Blockage) },
                new Point() { Path = path, Name = PointName.WEAK_PUMP, Value = Convert.ToSingle(data.result.WeakPump) },
            };
        }

        /// <summary>
        /// Inverse of ToPoints: after Clear, it keeps only points whose Path equals the leak-test
        /// path and fills every property by name lookup, so points on other paths are ignored.
        /// </summary>
        public static void FromPoints(this LeakData data, ICollection<Point> points)
        {
            // Replaces the groups before filling them; see the note on the fields.
            data.Clear();

            string path = PointPath.LEAK_TEST;
            // Path.Equals is called on each point, so every point in the input needs a non-null
            // Path.
            var list = points.Where(x => x.Path.Equals(path)).ToList();

            // The (int) cast drops any fractional part toward zero, so 12.9 becomes 12 and -12.9
            // becomes -12.
            data.times.T_0 = (int)list.FirstOrDefault(PointName.T_0);
            data.times.T_1 = (int)list.FirstOrDefault(PointName.T_1);
            data.times.T_2 = (int)list.FirstOrDefault(PointName.T_2);
            data.times.T_3 = (int)list.FirstOrDefault(PointName.T_3);
            data.times.T_4 = (int)list.FirstOrDefault(PointName.T_4);
            data.times.T_5 = (int)list.FirstOrDefault(PointName.T_5);
            data.times.T_6 = (int)list.FirstOrDefault(PointName.T_6);
            data.times.T_7 = (int)list.FirstOrDefault(PointName.T_7);
            data.times.T_8 = (int)list.FirstOrDefault(PointName.T_8);
            data.times.T_9 = (int)list.FirstOrDefault(PointName.T_9);

            data.leaks.P_0 = list.FirstOrDefault(PointName.P_0);
            data.leaks.P_1 = list.FirstOrDefault(PointName.P_1);
            data.leaks.P_2 = list.FirstOrDefault(PointName.P_2);
            data.leaks.P_3 = list.FirstOrDefault(PointName.P_3);
            data.leaks.P_4 = list.FirstOrDefault(PointName.P_4);
            data.leaks.P_5 = list.FirstOrDefault(PointName.P_5);
            data.leaks.P_6 = list.FirstOrDefault(PointName.P_6);
            data.leaks.P_7 = list.FirstOrDefault(PointName.P_7);
            data.leaks.P_8 = list.FirstOrDefault(PointName.P_8);
            data.leaks.P_9 = list.FirstOrDefault(PointName.P_9);

            // Convert.ToBoolean maps any non-zero value to true, so the 1 and 0 written by
            // ToPoints come back as true and false.
            data.result.Success = Convert.ToBoolean(list.FirstOrDefault(PointName.RESULT));
            data.result.Leak = Convert.ToBoolean(list.FirstOrDefault(PointName.LEAK));
            data.result.Blockage = Convert.ToBoolean(list.FirstOrDefault(PointName.BLOCKAGE));
            data.result.WeakPump = Convert.ToBoolean(list.FirstOrDefault(PointName.WEAK_PUMP));
        }
    }
}
