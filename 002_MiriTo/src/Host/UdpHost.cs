using System;
using System.Net;
using NLog;
using MiriTo.Host.BusinessObjects;

namespace MiriTo.Host
{
    /// <summary>
    /// Host of the UDP mode: no command port is opened; the device holds its UDP port and tells
    /// the PC its status by a broadcast datagram, the DeviceStatus reply as a command message
    /// (Command.ToByteArray), sent to NetConfig.BroadcastIP on port NetConfig.UdpTXOut.
    /// </summary>
    public class UdpHost : IHost
    {
        private static readonly Logger logger = LogManager.GetLogger("UdpHost");

        private static UdpClientEx client;

        public bool IsReady
        {
            get { return client != null; }
        }

        public void Start()
        {
            logger.Debug("Start");
            if (client == null)
            {
                client = new UdpClientEx(new IPEndPoint(IPAddress.Any, NetConfig.UdpTXIn));
            }
        }

        public void Stop()
        {
            logger.Debug("Stop");
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }

        /// <summary>
        /// Sends from the running UDP host's port, or from a port of its own in the TCP modes.
        /// </summary>
        public static void SendDeviceStatusBroadcast()
        {
            try
            {
                byte[] data = new CmdDeviceStatus().Execute(null).ToByteArray();
                IPEndPoint target = new IPEndPoint(IPAddress.Parse(NetConfig.BroadcastIP), NetConfig.UdpTXOut);
                UdpClientEx sender = client ?? new UdpClientEx(new IPEndPoint(IPAddress.Any, 0));

                sender.Send(data, data.Length, target);
                logger.Debug("SendDeviceStatusBroadcast|" + target);

                if (sender != client)
                {
                    sender.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error("SendDeviceStatusBroadcast|Exception|" + ex.Message);
            }
        }
    }
}
