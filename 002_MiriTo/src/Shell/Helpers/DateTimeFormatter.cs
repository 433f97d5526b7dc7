/*
 * Formats DateTime values as text with fixed patterns: four-digit year, month and day joined by
 * hyphens, and 24-hour hours and minutes.
 */
using System;
using System.Globalization;

namespace MiriTo.Shell.Helpers
{
    static class DateTimeFormatter
    {
        const string FormatDate = "yyyy-MM-dd";
        const string FormatTimeShort = "HH:mm";
        static string FormatDateTime { get { return string.Format("{0} {1}", FormatDate, FormatTimeShort); } }

        public static string ToDateTimeText(this DateTime dt)
        {
            // This is the only method that converts to local time. The others mark the value as
            // UTC without shifting it, so its own clock fields are printed.
            return dt.ToLocalTime().ToString(DateTimeFormatter.FormatDateTime, CultureInfo.InvariantCulture);
        }

        public static string ToDateText(this DateTime dt)
        {
            return DateTime.SpecifyKind(dt, DateTimeKind.Utc).ToString(DateTimeFormatter.FormatDate);
        }

        public static string ToTimeText(this DateTime dt)
        {
            return DateTime.SpecifyKind(dt, DateTimeKind.Utc).ToString(DateTimeFormatter.FormatTimeShort, CultureInfo.InvariantCulture);
        }

        public static string ToLondDateText(this DateTime dt)
        {
            // "D" and the month name in "dd MMMM yyyy" follow the current culture.
            return DateTime.SpecifyKind(dt, DateTimeKind.Utc).ToString("D");
        }

        public static string ToShortDateText(this DateTime dt)
        {
            return DateTime.SpecifyKind(dt, DateTimeKind.Utc).ToString("dd MMMM yyyy");
        }
    }
}
