/*
 * Keeps one static host for PC synchronization and picks a UDP or TCP host from
 * AppConf.PCSyncMode. Start keeps the current host when its kind, and for TCP its auto or manual
 * setting, already fits the configured mode; otherwise it stops that host and starts a new one.
 * Stop shuts down the host and clears it.
 */
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.Host.BusinessObjects;

namespace MiriTo.Host
{
    public static class PCSyncHost
    {
        private static readonly Logger logger = LogManager.GetLogger("PCSyncHost");

        private static IHost host;
        // Hack: to prevent tcp*-*tcp* switching on bad network
        public static PCSyncMode Mode { get; private set; }
        /// <summary>
        /// False while no host exists, so after Stop or a failed Start it reports not ready.
        /// </summary>
        public static bool IsReady { get { return host != null && host.IsReady; } }

        public static void Start()
        {
            Mode = AppConf.PCSyncMode;
            logger.Debug("Start|Mode|" + Mode);

            if (host is UdpHost && Mode == PCSyncMode.Udp)
            {
                return;
            }

            TcpHost tcphost = host as TcpHost;

            if (tcphost != null)
            {
                if (tcphost.IsAutoMode && Mode == PCSyncMode.TcpAuto)
                {
                    return;
                }

                if (!tcphost.IsAutoMode && Mode == PCSyncMode.TcpManual)
                {
                    return;
                }   
            }

            // Close connection and start again
            Stop();

            // TcpAuto and TcpManual both create a TcpHost; only Udp creates a UdpHost.
            host = (Mode != PCSyncMode.Udp) ? (IHost)new TcpHost() : new UdpHost();

            try
            {
                host.Start();
            }
            catch (System.Exception ex)
            {
                logger.Error("Start|Failed|" + ex);
                // Whatever the host started before it failed is stopped, and the next Start tries again.
                Stop();
            }
        }

        public static void Stop()
        {
            logger.Debug("Stop|Mode|" + AppConf.PCSyncMode);

            if (host != null)
            {
                host.Stop();
                host = null;
            }
        }

        public static void Restart()
        {
            // Stop clears the host first, so Start always builds a new one even when the mode is
            // unchanged.
            Stop();
            Start();
        }
    }
}
