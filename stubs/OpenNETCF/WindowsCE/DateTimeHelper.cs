// Stand-in for OpenNETCF.WindowsCE.DateTimeHelper of the OpenNETCF Smart Device Framework (Compact
// Framework only, no package): the device's clock and time zone. This machine's clock is never
// changed: the device's UTC clock is this machine's plus an offset, and its zone one of
// TimeZoneCollection's. Both are kept in $STUBS_STATE_DIR/clock as the lines "offset <seconds>" and
// "zone <standard name>", which can also be set from outside (e.g. a reset clock: a negative
// offset and "zone Pacific Standard Time"). Without them the device has this machine's time and
// zone.
using System;
using System.Globalization;
using System.IO;
using TimeZoneConverter;

namespace OpenNETCF.WindowsCE
{
    public static class DateTimeHelper
    {
        public static DateTime SystemTime
        {
            get
            {
                double offset;
                string zone;
                Load(out offset, out zone);
                return DateTime.UtcNow.AddSeconds(offset);
            }
        }

        public static DateTime LocalTime
        {
            get
            {
                double offset;
                string zone;
                Load(out offset, out zone);
                return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow.AddSeconds(offset), Find(zone).Info);
            }
            set
            {
                double offset;
                string zone;
                Load(out offset, out zone);
                TimeZoneInformation tzi = Find(zone);
                DateTime utc = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(value, DateTimeKind.Unspecified), tzi.Info);
                Save((utc - DateTime.UtcNow).TotalSeconds, tzi.StandardName);
            }
        }

        public static TimeZoneState GetTimeZoneInformation(ref TimeZoneInformation tzi)
        {
            double offset;
            string zone;
            Load(out offset, out zone);
            tzi = Find(zone);
            return tzi.Info.IsDaylightSavingTime(DateTime.UtcNow.AddSeconds(offset)) ? TimeZoneState.Daylight : TimeZoneState.Standard;
        }

        /// <summary>The device's UTC clock stays as it is; its local time follows the new zone.</summary>
        public static void SetTimeZoneInformation(TimeZoneInformation tzi)
        {
            if (tzi == null)
            {
                throw new ArgumentNullException("tzi");
            }
            double offset;
            string zone;
            Load(out offset, out zone);
            Save(offset, tzi.StandardName);
        }

        /// <summary>
        /// The zone of that standard name; without one, the Windows zone of this machine's zone,
        /// or this machine's zone itself when it maps to none.
        /// </summary>
        private static TimeZoneInformation Find(string zone)
        {
            TimeZoneInfo info;
            if (zone != null && TZConvert.TryGetTimeZoneInfo(zone, out info))
            {
                return new TimeZoneInformation(zone, info);
            }
            if (TZConvert.TryIanaToWindows(TimeZoneInfo.Local.Id, out zone) && TZConvert.TryGetTimeZoneInfo(zone, out info))
            {
                return new TimeZoneInformation(zone, info);
            }
            return new TimeZoneInformation(TimeZoneInfo.Local.Id, TimeZoneInfo.Local);
        }

        private static void Load(out double offset, out string zone)
        {
            offset = 0;
            zone = null;
            string path = StubsState.PathOf("clock");
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.StartsWith("offset "))
                {
                    offset = double.Parse(line.Substring(7), CultureInfo.InvariantCulture);
                }
                else if (line.StartsWith("zone "))
                {
                    zone = line.Substring(5);
                }
            }
        }

        private static void Save(double offset, string zone)
        {
            File.WriteAllText(StubsState.PathOf("clock"), string.Format(CultureInfo.InvariantCulture, "offset {0:0.###}\nzone {1}\n", offset, zone));
        }
    }
}
