// Stand-in for OpenNETCF's DeviceNotification delegate (Compact Framework only): the handler of a
// device's state change, with no arguments.
namespace OpenNETCF.WindowsCE
{
    public delegate void DeviceNotification();
}
