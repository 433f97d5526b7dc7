// Stand-in for OpenNETCF.WindowsCE.DeviceStatusMonitor of the OpenNETCF Smart Device Framework
// (Compact Framework only, no package). Windows CE tells of the storage disks that come and go;
// the one that comes and goes here is the USB stick, whose folder is \USBDisk (/USBDisk under
// MONO_IOMAP). While monitoring, a timer looks for that folder twice a second and raises
// DeviceNotification, on the timer's thread, when it appears or goes away.
using System;
using System.IO;
using System.Threading;

namespace OpenNETCF.WindowsCE
{
    public class DeviceStatusMonitor : IDisposable
    {
        private const string StickFolder = @"\USBDisk";
        private readonly bool fireAlreadyAttachedEvents;
        private Timer timer;
        private bool attached;

        public DeviceStatusMonitor(DeviceClass deviceClass, bool fireAlreadyAttachedEvents)
        {
            this.fireAlreadyAttachedEvents = fireAlreadyAttachedEvents;
        }

        public event DeviceNotificationEventHandler DeviceNotification;

        public void StartStatusMonitoring()
        {
            // With fireAlreadyAttachedEvents, a stick that is already there is told of as arriving.
            attached = !fireAlreadyAttachedEvents && Directory.Exists(StickFolder);
            timer = new Timer(Poll, null, 500, 500);
        }

        public void StopStatusMonitoring()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        public void Dispose()
        {
            StopStatusMonitoring();
        }

        private void Poll(object state)
        {
            bool now = Directory.Exists(StickFolder);
            if (now == attached)
            {
                return;
            }
            attached = now;
            DeviceNotificationEventHandler handler = DeviceNotification;
            if (handler != null)
            {
                handler(this, new DeviceNotificationArgs());
            }
        }
    }
}
