/*
 * Groups a measurement's readings into four lists, serialized as XML arrays under the given
 * element names, plus CycleData, which holds a single entry for three of those kinds.
 */
using System;
using System.Collections.Generic;

namespace MiriTo.Common.BusinessObjects
{
    [Serializable]
    public class MeasData
    {
        /// <summary>
        /// The 5 is only an initial capacity; every list starts empty.
        /// </summary>
        [System.Xml.Serialization.XmlArray("conc_lw")]
        public List<ConcData> conc_lw = new List<ConcData>(5);

        [System.Xml.Serialization.XmlArray("conc_sw")]
        public List<ConcData> conc_sw = new List<ConcData>(5);

        [System.Xml.Serialization.XmlArray("misc_data")]
        public List<MiscData> misc = new List<MiscData>(5);

        [System.Xml.Serialization.XmlArray("moist_data")]
        public List<MoistData> moist = new List<MoistData>();

        /// <summary>
        /// Empties all four lists in place and keeps the list objects.
        /// </summary>
        public void Clear()
        {
            conc_lw.Clear();
            conc_sw.Clear();
            misc.Clear();
            moist.Clear();
        }
    }

    public class CycleData
    {
        public ConcData conc_lw = new ConcData();
        public ConcData conc_sw = new ConcData();
        public MiscData misc = new MiscData();
    }
}
