// Stand-in for OpenNETCF.WindowsCE.TimeZoneInformation of the OpenNETCF Smart Device Framework
// (Compact Framework only, no package): a time zone as Windows CE describes it. The zone's rules
// are this machine's (TimeZoneInfo); its names are the Windows zone name that TimeZoneCollection
// found it under, and a display name in Windows CE's form "(UTC+01:00) <name>".
using System;

namespace OpenNETCF.WindowsCE
{
    public class TimeZoneInformation
    {
        public TimeZoneInformation()
        {
        }

        internal TimeZoneInformation(string name, TimeZoneInfo info)
        {
            TimeSpan offset = info.BaseUtcOffset;
            Info = info;
            StandardName = name;
            DaylightName = name.Replace("Standard", "Daylight");
            DisplayName = offset == TimeSpan.Zero
                ? "(UTC) " + name
                : string.Format("(UTC{0}{1:hh\\:mm}) {2}", offset < TimeSpan.Zero ? "-" : "+", offset, name);
            // The biases are the minutes added to local time to give UTC; the standard bias stays 0,
            // and the daylight bias is the zone's daylight saving from now on (none: 0).
            Bias = -(int)offset.TotalMinutes;
            foreach (TimeZoneInfo.AdjustmentRule rule in info.GetAdjustmentRules())
            {
                if (rule.DateEnd >= DateTime.Today)
                {
                    DaylightBias = Math.Min(DaylightBias, -(int)rule.DaylightDelta.TotalMinutes);
                }
            }
        }

        public string DisplayName { get; private set; }

        public int Bias { get; private set; }

        public string StandardName { get; private set; }

        public int StandardBias { get; private set; }

        public string DaylightName { get; private set; }

        public int DaylightBias { get; private set; }

        internal TimeZoneInfo Info { get; private set; }
    }
}
