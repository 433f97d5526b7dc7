/*
 * Base types for command handlers: each takes a request Command and returns a reply Command, and
 * the TCP variant gives subclasses a listener and client.
 */
using System.Net.Sockets;
using MiriTo.Common;
using MiriTo.Common.Helpers;
using MiriTo.Host.BusinessObjects;
using MiriTo.Host.Helpers;
using MiriTo.Shell.BusinessObjects;

namespace MiriTo.Host
{
	internal abstract class CommandHandler
	{
		public abstract MiriTo.Host.BusinessObjects.Command Execute(MiriTo.Host.BusinessObjects.Command cmd);
	}

	internal abstract class CommandTcpHandler : CommandHandler
	{
		protected TcpListener listener;
		protected TcpClient client;
	}
}
