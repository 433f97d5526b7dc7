using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using MiriTo.Host.BusinessObjects;

namespace MiriTo.Host.Helpers
{
    /// <summary>
    /// Moves whole messages over a TCP stream. A message has no length prefix: it ends when the
    /// sender closes its side, or when no more data comes within NetConfig.TcpDataAvailableTimeout
    /// after the last bytes.
    /// </summary>
    public static class NetworkExtensions
    {
        public static void Send(this NetworkStream network, byte[] data)
        {
            network.Write(data, 0, data.Length);
            network.Flush();
        }

        /// <summary>
        /// Sends the stream from its current position to its end.
        /// </summary>
        public static void Send(this NetworkStream network, Stream stream)
        {
            byte[] buffer = new byte[NetConfig.TcpBufferSize];
            int count;

            while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                network.Write(buffer, 0, count);
            }

            network.Flush();
        }

        /// <summary>
        /// Waits for the first bytes, then appends what arrives to the stream until the message
        /// ends.
        /// </summary>
        public static void Receive(this NetworkStream network, Stream stream)
        {
            byte[] buffer = new byte[NetConfig.TcpBufferSize];
            int count;

            while ((count = network.Read(buffer, 0, buffer.Length)) > 0)
            {
                stream.Write(buffer, 0, count);

                int start = Environment.TickCount;
                while (!network.DataAvailable && Environment.TickCount - start < NetConfig.TcpDataAvailableTimeout)
                {
                    Thread.Sleep(10);
                }

                if (!network.DataAvailable)
                {
                    break;
                }
            }

            stream.Flush();
        }

        /// <summary>
        /// Waits up to the given milliseconds for a connection to accept.
        /// </summary>
        public static bool Pending(this TcpListener listener, int milliseconds)
        {
            return listener.Server.Poll(milliseconds * 1000, SelectMode.SelectRead);
        }
    }
}
