/*
 * Holds a named set of search criteria for assets and probes. Each criterion has a sentinel
 * meaning "not set": None, a null or empty string, -1, or DateTime.MinValue and MaxValue. Reset
 * restores every sentinel, and the constructor calls it. Two private counts split the active
 * criteria into an asset group and a probe group. Count, IsFilterAsset, IsFilterProbe and ShowAll
 * are all derived from these two counts.
 */
using MiriTo.Common.BusinessObjects;

namespace MiriTo.DAL.BusinessObjects
{
    public class ProbeFilter
    {
        /// <summary>
        /// The name is set only by the constructor, and Reset leaves it unchanged.
        /// </summary>
        public string Name { get; private set; }
        public EquipmentType EquipType { get; set; }
        public string EquipName { get; set; }
        public string MfrName { get; set; }
        public string Location { get; set; }
        public string SampPoint { get; set; }
        public string Serial { get; set; }
        public MeasType MeasType { get; set; }
        public OilType OilType { get; set; }
        public string Comment { get; set; }
        public int LastProbes { get; set; }
        public System.DateTime DateStart { get; set; }
        public System.DateTime DateEnd { get; set; }
        public bool IsApplied { get; set; }

        /// <summary>
        /// These static fields are neither readonly nor const, so any code can reassign them.
        /// </summary>
        public static string ViewResults = "ViewResults";
        public static string ExportToCsv = "ExportToCsv";

        public ProbeFilter(string name)
        {
            this.Name = name;
            this.Reset();
        }

        public void Reset()
        {
            this.EquipType = EquipmentType.None;
            this.EquipName = null;
            this.MfrName = null;
            this.Location = null;
            this.SampPoint = null;
            this.Serial = null;
            this.MeasType = MeasType.None;
            this.OilType = OilType.None;
            this.Comment = null;
            // -1 marks this as unset. CountProbe counts it only when above zero, so 0 is treated
            // as unset too.
            this.LastProbes = -1;
            // MinValue and MaxValue leave the date range open at both ends. Each bound counts as a
            // criterion only once it is moved off its extreme.
            this.DateStart = System.DateTime.MinValue;
            this.DateEnd = System.DateTime.MaxValue;
            // IsApplied is only a flag and is never included in Count.
            this.IsApplied = false;
        }

        /// <summary>
        /// Counts the six asset criteria that are set. An empty string counts as unset, just like
        /// null.
        /// </summary>
        private int CountAsset
        {
            get
            {
                var n = 0;
                if (this.EquipType != EquipmentType.None)
                    n++;
                if (!string.IsNullOrEmpty(this.EquipName))
                    n++;
                if (!string.IsNullOrEmpty(this.MfrName))
                    n++;
                if (!string.IsNullOrEmpty(this.Location))
                    n++;
                if (!string.IsNullOrEmpty(this.SampPoint))
                    n++;
                if (!string.IsNullOrEmpty(this.Serial))
                    n++;
                return n;
            }
        }

        /// <summary>
        /// Counts the six probe criteria that are set. For example, MeasType set, LastProbes 5 and
        /// DateEnd moved off MaxValue give 3.
        /// </summary>
        private int CountProbe
        {
            get
            {
                var n = 0;
                if (this.MeasType != MeasType.None)
                    n++;
                if (this.OilType != OilType.None)
                    n++;
                if (!string.IsNullOrEmpty(this.Comment))
                    n++;
                if (this.LastProbes > 0)
                    n++;
                if (this.DateStart != System.DateTime.MinValue)
                    n++;
                if (this.DateEnd != System.DateTime.MaxValue)
                    n++;
                return n;
            }
        }

        /// <summary>
        /// EquipName "X" plus LastProbes 10 gives Count 2, with IsFilterAsset and IsFilterProbe
        /// true and ShowAll false.
        /// </summary>
        public int Count { get { return this.CountAsset + this.CountProbe; } }
        public bool IsFilterAsset { get { return this.CountAsset > 0; } }
        public bool IsFilterProbe { get { return this.CountProbe > 0; } }
        public bool ShowAll { get { return this.Count == 0; } }
    }
}
