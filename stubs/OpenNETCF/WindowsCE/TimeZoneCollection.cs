// Stand-in for OpenNETCF.WindowsCE.TimeZoneCollection of the OpenNETCF Smart Device Framework
// (Compact Framework only, no package): the time zones the device knows. Windows CE lists the
// Windows time zones; here each Windows zone name is mapped by the TimeZoneConverter package to
// the zone of this machine (TimeZoneInfo) that it stands for, and names this machine has no zone
// for are left out.
using System;
using System.Collections;
using TimeZoneConverter;

namespace OpenNETCF.WindowsCE
{
    public class TimeZoneCollection : ArrayList
    {
        public void Initialize()
        {
            Clear();
            foreach (string name in TZConvert.KnownWindowsTimeZoneIds)
            {
                TimeZoneInfo info;
                if (TZConvert.TryGetTimeZoneInfo(name, out info))
                {
                    Add(new TimeZoneInformation(name, info));
                }
            }
        }
    }
}
