// Stand-in for OpenNETCF.WindowsCE.DeviceClass of the OpenNETCF Smart Device Framework (Compact
// Framework only, no package): the kind of device a DeviceStatusMonitor watches.
namespace OpenNETCF.WindowsCE
{
    public enum DeviceClass
    {
        StorageDisk
    }
}
