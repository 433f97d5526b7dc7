// Stand-in for the device's RNDIS link, the USB network that Windows CE brings up towards the PC,
// compiled into MiriTo. Here the link is this machine's own network: it is ready while an interface
// of this machine is up with an IPv4 address (the loopback one counts, as the PC may be this machine),
// it reports that address and mask, and a change of this machine's addresses raises StateChanged.
// The address of the manual mode is not applied: nothing here changes this machine's network settings.
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using OpenNETCF.WindowsCE;

namespace MiriTo.Host.Helpers
{
    public class Rndis : IDisposable
    {
        private bool started;

        public Rndis()
        {
            IsAutoMode = true;
        }

        public Rndis(string localIP, string subnetMask)
        {
            IsAutoMode = false;
        }

        public bool IsAutoMode { get; private set; }

        public bool IsReady
        {
            get { return started && Current() != null; }
        }

        public event DeviceNotification StateChanged;

        public static string CurrentIpAddress
        {
            get { UnicastIPAddressInformation address = Current(); return address == null ? string.Empty : address.Address.ToString(); }
        }

        public static string CurrentSubnetMask
        {
            get { UnicastIPAddressInformation address = Current(); return address == null ? string.Empty : address.IPv4Mask.ToString(); }
        }

        public void Start()
        {
            started = true;
            NetworkChange.NetworkAddressChanged += OnAddressChanged;
        }

        public void Dispose()
        {
            NetworkChange.NetworkAddressChanged -= OnAddressChanged;
            started = false;
        }

        private void OnAddressChanged(object sender, EventArgs e)
        {
            DeviceNotification handler = StateChanged;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// The first IPv4 address of an interface that is up, else the loopback one.
        /// </summary>
        private static UnicastIPAddressInformation Current()
        {
            UnicastIPAddressInformation loopback = null;

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                bool isLoopback = nic.NetworkInterfaceType == NetworkInterfaceType.Loopback;
                if (!isLoopback && nic.OperationalStatus != OperationalStatus.Up)
                {
                    continue;
                }

                foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.AddressFamily != AddressFamily.InterNetwork)
                    {
                        continue;
                    }

                    if (!isLoopback)
                    {
                        return address;
                    }

                    loopback = loopback ?? address;
                }
            }

            return loopback;
        }
    }
}
