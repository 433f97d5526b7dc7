/*
 * Builds, once per process, the device's list of time zones in west-to-east order, with names
 * shown in GMT form. It finds the zone the device is currently set to and lets the UI switch zones
 * by list index. The static constructor fills the parallel zones and zoneNames arrays and sets
 * CurrentIndex. ChangeTimeZone, IsDateBack and ReplaceEmail all index into those arrays, so
 * indices must come from TimeZoneNames. IsDateBack lets a caller check, before switching, whether
 * the new zone would put the local date on an earlier day. ReplaceEmail maps the current zone to a
 * region and the region to a support contact address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenNETCF.WindowsCE;
using System.Windows.Forms;

namespace MiriTo.Shell.Helpers
{
    static class TimeZoneHelper
    {
        /// <summary>
        /// Shown names, parallel to zones: the same index refers to the same zone in both arrays.
        /// </summary>
        static readonly string[] zoneNames;
        static readonly TimeZoneInformation[] zones;
        /// <summary>
        /// Region code to contact address.
        /// </summary>
        static readonly Dictionary<string, string> dictEmails;
        /// <summary>
        /// Shown zone name to region code.
        /// </summary>
        static readonly Dictionary<string, string> dictRegions;

        /// <summary>
        /// Runs once, on first use of the class. It reads the device's zone at that moment, and
        /// afterwards only ChangeTimeZone moves CurrentIndex.
        /// </summary>
        static TimeZoneHelper()
        {
            dictEmails = new Dictionary<string, string>
            {
                { "NAM", "support.nam@service.example" },
                { "LAM", "support.lam@service.example" },
                { "ERCIS", "support.ercis@service.example" },
                { "SSA", "support.ercis@service.example" },
                { "INDIA", "support.ind@service.example" },
                { "CEAP", "support.ceap@service.example" }
            };

            dictRegions = new Dictionary<string, string>
            {
                { "(GMT-12:00) International Date Line West", "NAM" },
                { "(GMT-11:00) Midway Island, Samoa", "NAM" },
                { "(GMT-10:00) Hawaii", "NAM" },
                { "(GMT-09:00) Alaska", "NAM" },
                { "(GMT-08:00) Pacific Time (US & Canada)", "NAM" },
                { "(GMT-08:00) Tijuana, Baja California", "LAM" },
                { "(GMT-07:00) Mountain Time (US & Canada)", "NAM" },
                { "(GMT-07:00) Chihuahua, La Paz, Mazatlan", "LAM" },
                { "(GMT-07:00) Arizona", "NAM" },
                { "(GMT-06:00) Central Time (US & Canada)", "NAM" },
                { "(GMT-06:00) Saskatchewan", "NAM" },
                { "(GMT-06:00) Guadalajara, Mexico City, Monterrey", "LAM" },
                { "(GMT-06:00) Central America", "LAM" },
                { "(GMT-05:00) Eastern Time (US & Canada)", "NAM" },
                { "(GMT-05:00) Indiana (East)", "NAM" },
                { "(GMT-05:00) Bogota, Lima, Quito, Rio Branco", "LAM" },
                { "(GMT-04:30) Caracas", "LAM" },
                { "(GMT-04:00) Atlantic Time (Canada)", "NAM" },
                { "(GMT-04:00) La Paz", "LAM" },
                { "(GMT-04:00) Santiago", "LAM" },
                { "(GMT-04:00) Manaus", "LAM" },
                { "(GMT-03:30) Newfoundland", "NAM" },
                { "(GMT-03:00) Brasilia", "LAM" },
                { "(GMT-03:00) Georgetown", "NAM" },
                { "(GMT-03:00) Greenland", "NAM" },
                { "(GMT-03:00) Buenos Aires", "LAM" },
                { "(GMT-03:00) Montevideo", "LAM" },
                { "(GMT-02:00) Mid-Atlantic", "SSA" },
                { "(GMT-01:00) Azores", "ERCIS" },
                { "(GMT-01:00) Cape Verde Is.", "SSA" },
                { "(GMT) Greenwich Mean Time : Dublin, Edinburgh, Lisbon, London", "ERCIS" },
                { "(GMT) Monrovia, Reykjavik", "ERCIS" },
                { "(GMT) Casablanca", "MENAT" },
                { "(GMT+01:00) Belgrade, Bratislava, Budapest, Ljubljana, Prague", "ERCIS" },
                { "(GMT+01:00) Sarajevo, Skopje, Warsaw, Zagreb", "ERCIS" },
                { "(GMT+01:00) Brussels, Copenhagen, Madrid, Paris", "ERCIS" },
                { "(GMT+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna", "ERCIS" },
                { "(GMT+01:00) West Central Africa", "SSA" },
                { "(GMT+02:00) Minsk", "ERCIS" },
                { "(GMT+02:00) Cairo", "MENAT" },
                { "(GMT+02:00) Helsinki, Kyiv, Riga, Sofia, Tallinn, Vilnius", "ERCIS" },
                { "(GMT+02:00) Athens, Bucharest, Istanbul", "ERCIS" },
                { "(GMT+02:00) Jerusalem", "ERCIS" },
                { "(GMT+02:00) Harare, Pretoria", "SSA" },
                { "(GMT+02:00) Amman", "MENAT" },
                { "(GMT+02:00) Beirut", "MENAT" },
                { "(GMT+02:00) Windhoek", "SSA" },
                { "(GMT+03:00) Moscow, St. Petersburg, Volgograd", "ERCIS" },
                { "(GMT+03:00) Kuwait, Riyadh", "NAM" },
                { "(GMT+03:00) Nairobi", "SSA" },
                { "(GMT+03:00) Baghdad", "MENAT" },
                { "(GMT+03:00) Tbilisi", "ERCIS" },
                { "(GMT+03:30) Tehran", "MENAT" },
                { "(GMT+04:00) Abu Dhabi, Muscat", "MENAT" },
                { "(GMT+04:00) Yerevan", "ERCIS" },
                { "(GMT+04:00) Baku", "ERCIS" },
                { "(GMT+04:30) Kabul", "MENAT" },
                { "(GMT+05:00) Ekaterinburg", "ERCIS" },
                { "(GMT+05:00) Karachi, Tashkent", "CEAP" },
                { "(GMT+05:00) Islamabad", "MENAT" },
                { "(GMT+05:30) Chennai, Kolkata, Mumbai, New Delhi", "INDIA" },
                { "(GMT+05:30) Sri Jayawardenepura", "INDIA" },
                { "(GMT+05:45) Kathmandu", "INDIA" },
                { "(GMT+06:00) Astana, Dhaka", "CEAP" },
                { "(GMT+06:00) Almaty, Novosibirsk", "CEAP" },
                { "(GMT+06:30) Yangon (Rangoon)", "CEAP" },
                { "(GMT+07:00) Bangkok, Hanoi, Jakarta", "CEAP" },
                { "(GMT+07:00) Krasnoyarsk", "ERCIS" },
                { "(GMT+08:00) Beijing, Chongqing, Hong Kong, Urumqi", "CEAP" },
                { "(GMT+08:00) Kuala Lumpur, Singapore", "CEAP" },
                { "(GMT+08:00) Taipei", "CEAP" },
                { "(GMT+08:00) Perth", "CEAP" },
                { "(GMT+08:00) Irkutsk, Ulaan Bataar", "CEAP" },
                { "(GMT+09:00) Seoul", "CEAP" },
                { "(GMT+09:00) Osaka, Sapporo, Tokyo", "CEAP" },
                { "(GMT+09:00) Yakutsk", "ERCIS" },
                { "(GMT+09:30) Darwin", "CEAP" },
                { "(GMT+09:30) Adelaide", "CEAP" },
                { "(GMT+10:00) Canberra, Melbourne, Sydney", "CEAP" },
                { "(GMT+10:00) Brisbane", "CEAP" },
                { "(GMT+10:00) Hobart", "CEAP" },
                { "(GMT+10:00) Vladivostok", "ERCIS" },
                { "(GMT+10:00) Guam, Port Moresby", "CEAP" },
                { "(GMT+11:00) Magadan, Solomon Is., New Caledonia", "CEAP" },
                { "(GMT+12:00) Fiji, Kamchatka, Marshall Is.", "CEAP" },
                { "(GMT+12:00) Auckland, Wellington", "CEAP" },
                { "(GMT+13:00) Nuku'alofa", "CEAP" }
            };

            // Enumerates every zone the device knows about.
            TimeZoneCollection coll = new TimeZoneCollection();
            coll.Initialize();
            TimeZoneInformation[] tzA = coll.Cast<TimeZoneInformation>().OrderByDescending(t => t.Bias).ToArray();
            // Splits the zones by the prefix of their display name. A zone whose name starts with
            // none of "(UTC-", "(UTC)" or "(UTC+" is left out of the list.
            var negB = tzA.Where(t => t.DisplayName.StartsWith("(UTC-"));
            // Descending text order puts the largest negative offset first: "(UTC-12:00)" sorts
            // before "(UTC-05:00)", giving west to east.
            negB = negB.OrderByDescending(t => t.DisplayName).ToArray();
            var posB = tzA.Where(t => t.DisplayName.StartsWith("(UTC+"));
            // Ascending text order continues eastward: "(UTC+01:00)" comes before "(UTC+13:00)".
            posB = posB.OrderBy(t => t.DisplayName).ToArray();
            var zeroB = tzA.Where(t => t.DisplayName.StartsWith("(UTC)"));
            zeroB = zeroB.OrderBy(t => t.DisplayName).ToArray();

            // Negative offsets, then zero, then positive; the display-name sorts decide the order
            // within each group.
            TimeZoneInformation[] tzInfo = negB.Concat(zeroB).Concat(posB).ToArray();
            zones = tzInfo;
            // new char[1] holds a single null character, so TrimEnd strips trailing nulls from
            // each name; UTC is then shown as GMT.
            zoneNames = tzInfo.Select(tz => tz.DisplayName.TrimEnd(new char[1])).ToArray();
            zoneNames = zoneNames.Select(x => x.Replace("UTC", "GMT")).ToArray();

            for (int i = 0; i < zoneNames.Length; i++)
            {
                TimeZoneInformation ttz = zones[i];
                string dispName = ttz.DisplayName;
                try
                {
                    string stdName = ttz.StandardName;
                }
                catch
                {
                }
            }

            // If the lookup throws, the error is logged and the index search runs on whatever tzi
            // holds.
            TimeZoneInformation tzi = new TimeZoneInformation();
            try
            {
                DateTimeHelper.GetTimeZoneInformation(ref tzi);
            }
            catch (Exception e)
            {
                NLog.LogManager.GetLogger("TimeZoneHelper")
                    .Error(string.Format("GetTimeZoneInformation|{0}|{1}", e.Message, GetTimeZoneName(tzi)));
            }
            // -1 when no listed zone matches the current one.
            CurrentIndex = FindIndex(tzi);
            var sName = GetTimeZoneName(tzi);
        }

        public static int CurrentIndex { get; private set; }

        public static string[] TimeZoneNames
        {
            get { return zoneNames; }
        }

        public static string CurrentTimeZoneName
        {
            get 
            {
                // With no matching zone, a single space is returned instead of a name.
                if (CurrentIndex >= 0)
                    return zoneNames[CurrentIndex];
                else
                    return " ";
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison. A null first name makes Equals throw, which is caught
        /// and reported as no match.
        /// </summary>
        static private bool areStringsEqual(string name1, string name2)
        {
            bool bReturn = false;

            try
            {
                if (name1.Equals(name2))
                {
                    bReturn = true;
                }
                else
                {
                    bReturn = false;
                }
            }
            catch 
            {
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Returns the index of the first zone, in list order, whose standard, display or daylight
        /// name equals the matching name of tzi. Any one of the three is enough.
        /// </summary>
        static int FindIndex(TimeZoneInformation tzi)
        {
            int idx = 0;
            bool bMatchStd;
            bool bMatchDisp = false;
            bool bMatchDL = false;

            foreach (TimeZoneInformation z in zones)
            {
                try { bMatchStd = areStringsEqual(z.StandardName, tzi.StandardName); }
                catch { bMatchStd = false; }
                try { bMatchDisp = areStringsEqual(z.DisplayName, tzi.DisplayName); }
                catch { bMatchDisp = false; }
                try { bMatchDL = areStringsEqual(z.DaylightName, tzi.DaylightName); }
                catch { bMatchDL = false; }
                if (bMatchStd || bMatchDisp || bMatchDL)
                {
                    break;
                }
                idx++;
            }
            // idx reaches zones.Length only when the loop ran to the end without a break.
            if (idx >= zones.Length)
            {
                return -1;
            }
            return idx;
        }

        /// <summary>
        /// Picks a name for log and error text: the standard name, else the display name, else the
        /// daylight name, else a fixed fallback.
        /// </summary>
        static string GetTimeZoneName(TimeZoneInformation tzi)
        {
            string sName = null;
            try
            {
                sName = tzi.StandardName;
            }
            catch
            {
                sName = null;
            }
            // Only null falls through to the next name. An empty standard name skips the display
            // and daylight names and ends as "Unknown time zone".
            if (sName == null)
            {
                try
                {
                    sName = tzi.DisplayName;
                }
                catch
                {
                    sName = null;
                }
			}
			if (sName ==null)
			{
				try
				{
                    sName = tzi.DaylightName;
                }
				catch
				{
					sName = null;
				}
			}
			if (sName == null || sName.Length == 0)
			{
				sName = "Unknown time zone";
			}
			return sName;
		}

		/// <summary>
		/// Switches the device to zones[index]; index must be below TimeZoneNames.Length. A
		/// negative index, or the current one, does nothing.
		/// </summary>
		public static void ChangeTimeZone(int index)
		{
			if (index < 0 || index == CurrentIndex)
			{
				return;
			}
			TimeZoneInformation tzi = new TimeZoneInformation();
			int oldOffs = 0;
			int newOffs = 0;

			// CurrentIndex is updated before the zone is set, so it holds the new index even when
			// SetTimeZoneInformation fails.
			CurrentIndex = index;
            TimeZoneInformation tzNew = zones[index];
            var logger = NLog.LogManager.GetLogger("TimeZoneHelper");

			try
			{
				TimeZoneState state = DateTimeHelper.GetTimeZoneInformation(ref tzi);
				oldOffs = tzi.Bias + (state.Equals(TimeZoneState.Daylight) ? tzi.DaylightBias : tzi.StandardBias);
				newOffs = tzNew.Bias + (state.Equals(TimeZoneState.Daylight) ? tzNew.DaylightBias : tzNew.StandardBias);
			}
			catch (Exception e)
			{
				logger
                    .Error(string.Format("(A)GetTimeZoneInformation|{0}|{1}", e.Message, GetTimeZoneName(tzi)));
			}

			DateTime dt = DateTimeHelper.LocalTime;
			dt.AddMinutes(oldOffs - newOffs);
			try
			{
				// On failure the error is logged and shown in a message box; no exception leaves
				// this method.
				DateTimeHelper.SetTimeZoneInformation(tzNew);
                logger.Info(string.Format("Time zone changed|{0}", GetTimeZoneName(tzNew)));
			}
			catch (Exception ex)
			{
                logger.Error(string.Format("Error setting time zone|{0}|{1}", ex.Message, GetTimeZoneName(tzNew)));
				MessageBox.Show("Error setting timezone to " + GetTimeZoneName(tzNew));
			}
		}

        /// <summary>
        /// Reports whether switching to zones[idxNew] would move the local date to an earlier day.
        /// Returns false for a negative index or the current index.
        /// </summary>
        public static bool IsDateBack(int idxNew)
        {
            if (idxNew < 0 || idxNew == CurrentIndex)
            {
                return false;
            }
            TimeZoneInformation tzNew = zones[idxNew];
            TimeZoneInformation tzi = new TimeZoneInformation();
            int oldOffs = 0;
            int newOffs = 0;

            // Calculate the new local time
            try
            {
                TimeZoneState state = DateTimeHelper.GetTimeZoneInformation(ref tzi);
                // Bias values are in minutes, with UTC = local + bias, so each offset is Bias plus
                // the daylight or standard bias. Both zones use the current zone's daylight state.
                // Example: old Bias -60 (GMT+1) and new Bias 300 (GMT-5), both with standard bias
                // 0, give oldOffs - newOffs = -360, so local time moves back six hours.
                oldOffs = tzi.Bias + (state.Equals(TimeZoneState.Daylight) ? tzi.DaylightBias : tzi.StandardBias);
                newOffs = tzNew.Bias + (state.Equals(TimeZoneState.Daylight) ? tzNew.DaylightBias : tzNew.StandardBias);
            }
            catch (Exception e)
            {
                // If the lookup throws before the offsets are set, both stay 0, the shift is zero
                // and the result is false.
                NLog.LogManager.GetLogger("TimeZoneHelper")
                    .Error(string.Format("GetTimeZoneInformation|{0}|{1}", e.Message, GetTimeZoneName(tzi)));
            }

            // Check if new time is earlier
            DateTime dtLocal = DateTimeHelper.LocalTime;
            var dtLocalNew = dtLocal.AddMinutes(oldOffs - newOffs);
            // Only dates are compared. 03:00 minus six hours is 21:00 the day before, so the
            // result is true; 12:00 minus six hours stays on the same day and gives false.
            DateTime dateLocalNew = new DateTime(dtLocalNew.Year, dtLocalNew.Month, dtLocalNew.Day);
            DateTime dateLocal = new DateTime(dtLocal.Year, dtLocal.Month, dtLocal.Day);
            return dateLocalNew < dateLocal;
        }

        /// <summary>
        /// Replaces every occurrence of the generic regional contact address in text with the
        /// address of the current zone's region. The text comes back unchanged when it is null or
        /// empty, lacks that address, no zone is current, no region key contains the zone name, or
        /// the region has no address entry, as with MENAT.
        /// </summary>
        public static string ReplaceEmail(string text)
        {
            if (string.IsNullOrEmpty(text) || !text.Contains("regional.service@service.example"))
            {
                return text;
            }
            if (CurrentIndex < 0)
            {
                return text;
            }
            // This uses the shown name, already in "GMT" form. A key matches only if it
            // contains this text, and the keys use "GMT".
            var name = zoneNames[CurrentIndex];

            // Example: a current name of "(GMT-05:00) Eastern Time (US & Canada)" is contained in
            // the identical key, which gives NAM.
            var region = (from x in dictRegions where x.Key.Contains(name) select x.Value ).FirstOrDefault();
            if (!string.IsNullOrEmpty(region))
            {
                var email = (from x in dictEmails where x.Key.Equals(region) select x.Value).FirstOrDefault();
                if (!string.IsNullOrEmpty(email))
                {
                    return text.Replace("regional.service@service.example", email);
                }
            }
            return text;
        }
	}
}
