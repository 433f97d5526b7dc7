// Stand-in for OpenNETCF.WindowsCE.DeviceNotificationArgs of the OpenNETCF Smart Device Framework
// (Compact Framework only, no package): a device came or went.
using System;

namespace OpenNETCF.WindowsCE
{
    public class DeviceNotificationArgs : EventArgs
    {
    }
}
