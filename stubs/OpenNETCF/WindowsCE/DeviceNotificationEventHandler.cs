// Stand-in for OpenNETCF.WindowsCE.DeviceNotificationEventHandler of the OpenNETCF Smart Device
// Framework (Compact Framework only, no package): the handler of DeviceStatusMonitor's event.
namespace OpenNETCF.WindowsCE
{
    public delegate void DeviceNotificationEventHandler(object sender, DeviceNotificationArgs e);
}
