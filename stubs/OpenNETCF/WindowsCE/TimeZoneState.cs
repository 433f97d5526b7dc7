// Stand-in for OpenNETCF.WindowsCE.TimeZoneState of the OpenNETCF Smart Device Framework (Compact
// Framework only, no package): whether the device's zone is on standard or daylight time.
namespace OpenNETCF.WindowsCE
{
    public enum TimeZoneState
    {
        Standard = 1,
        Daylight = 2
    }
}
