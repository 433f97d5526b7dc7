/*
 * Extends UdpClient so its socket may send broadcasts and so datagrams are received into one
 * reusable 64 KiB buffer, reporting the sender's endpoint.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace MiriTo.Host.BusinessObjects
{
	public class UdpClientEx : UdpClient
	{
		private const int MaxUDPSize = 0x10000;
		private readonly byte[] _m_Buffer = new byte[MaxUDPSize];

		public UdpClientEx(IPEndPoint localEP)
			: base(localEP)
		{
			Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
		}

		/// <summary>
		/// These hide rather than override the base methods, so calls made through a UdpClient
		/// reference run the base versions. Only one receive may be pending at a time, because
		/// every receive fills the same buffer.
		/// </summary>
		public new IAsyncResult BeginReceive(AsyncCallback requestCallback, object state)
		{
			EndPoint ep = new IPEndPoint(IPAddress.Any, 0);
			return Client.BeginReceiveFrom(_m_Buffer, 0, MaxUDPSize, SocketFlags.None, ref ep, requestCallback, state);
		}

		public new byte[] EndReceive(IAsyncResult asyncResult, ref IPEndPoint remoteEP)
		{
			EndPoint ep = new IPEndPoint(IPAddress.Any, 0);
			var received = Client.EndReceiveFrom(asyncResult, ref ep);
			remoteEP = (IPEndPoint)ep;

			// Shorter datagrams are copied into a new array; a full 65536-byte datagram returns
			// the shared buffer itself, which the next receive overwrites.
			if (received < MaxUDPSize)
			{
				var result = new byte[received];
				Buffer.BlockCopy(_m_Buffer, 0, result, 0, received);
				return result;
			}
			else
			{
				return _m_Buffer;
			}
		}
	}
}
