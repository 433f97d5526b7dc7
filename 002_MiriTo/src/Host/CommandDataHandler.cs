/*
 * Gives command handlers a one-shot TCP data channel. Each Send or Receive call opens a listener
 * on the current RNDIS address and the data port, waits a bounded time for a single client, copies
 * the stream across, then stops the listener. Errors are logged and swallowed, so callers get no
 * failure signal.
 */
namespace MiriTo.Host
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using NLog;
    using MiriTo.Host.BusinessObjects;
    using MiriTo.Host.Helpers;

    internal abstract class CommandDataHandler : CommandHandler
    {
        private static readonly Logger logger = LogManager.GetLogger("CommandDataHandler");
        /// <summary>
        /// Passed to the listener's Pending check as the wait for a client; if none arrives in
        /// time, the transfer is skipped without an error.
        /// </summary>
        protected const int Pending = 3000;

        /// <summary>
        /// Protected and writable, so a subclass can change the port before calling Send or
        /// Receive.
        /// </summary>
        protected int TcpPort = NetConfig.TcpDataPort;

        protected void Send(Stream stream)
        {
            // A null stream returns before any listener is opened.
            if (stream == null)
            {
                return;
            }

            try
            {
                // Rewinds so the whole stream is sent, even if the caller left the position at its
                // end after writing.
                stream.Position = 0;

                TcpListener l = new TcpListener(IPAddress.Parse(Rndis.CurrentIpAddress), TcpPort);
                l.Start();
                try
                {
                    // At most one client is accepted per call.
                    if (l.Pending(Pending))
                    {
                        TcpClient c = l.AcceptTcpClient();
                        c.GetStream().Send(stream);
                        c.GetStream().Close();
                        c.Close();
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(string.Format("CommandDataHandler|Send|Exception|{0}", ex.Message));
                    logger.Error(string.Format("CommandDataHandler|Send|Exception|{0}", ex.StackTrace));
                }
                // Sits after the inner catch so the port is released even when the transfer
                // throws.
                l.Stop();
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("CommandDataHandler|Send|Exception|{0}", ex.Message));
                logger.Error(string.Format("CommandDataHandler|Send|Exception|{0}", ex.StackTrace));
            }
        }

        protected void Receive(Stream stream)
        {
            if (stream == null)
            {
                return;
            }

            try
            {
                TcpListener l = new TcpListener(IPAddress.Parse(Rndis.CurrentIpAddress), TcpPort);
                l.Start();
                try
                {
                    if (l.Pending(Pending))
                    {
                        TcpClient c = l.AcceptTcpClient();
                        c.GetStream().Receive(stream);
                        c.GetStream().Close();
                        c.Close();
                        // Rewinds the filled stream so the caller reads it from the start; this
                        // only happens when a client connected.
                        stream.Position = 0;
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(string.Format("CommandDataHandler|Receive|Exception|{0}", ex.Message));
                    logger.Error(string.Format("CommandDataHandler|Receive|Exception|{0}", ex.StackTrace));
                }

                l.Stop();
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("CommandDataHandler|Receive|Exception|{0}", ex.Message));
                logger.Error(string.Format("CommandDataHandler|Receive|Exception|{0}", ex.StackTrace));
            }
        }
    }
}
