/*
 * Collects the host's port numbers, subnet strings and TCP settings as mutable static fields and
 * hands out rotating TCP data ports. The static constructor lets the appSettings entry replace the
 * broadcast address and otherwise keeps the declared value.
 */
using System.Configuration;

namespace MiriTo.Host.BusinessObjects
{
	public static class NetConfig
	{
		/// <summary>
		/// The program's .config file may set the broadcast address (appSettings key
		/// "NetConfig.BroadcastIP"); on this machine it points at 127.0.0.1.
		/// </summary>
		static NetConfig()
		{
			// Static field initializers run before this body, so the ?? fallback sees the declared
			// default rather than null.
			BroadcastIP = ConfigurationManager.AppSettings["NetConfig.BroadcastIP"] ?? BroadcastIP;
		}

		public static int UdpTXIn       = 10111;
		public static int UdpTXOut      = 10112;
		public static int UdpTXSync     = 10113;
		public static int UdpTXFirst    = 10114;
		public static int UdpTXLast     = 10122;
		
		public static int TcpCmdPort    = 10101;
		public static int TcpCommand    = 10123;
		
		private static int tcpPort = 10102;
		private static int tcpPortMin = 10102;
		private static int tcpPortMax = 10202;
		
		public static int SubnetMin = 25;
		public static int SubnetMax = 45;
		
		public static string SubnetIPv1   = "169.254";
		public static string SubnetIPv2   = "192.168";
		public static string SubnetMask16 = "255.255.0.0";
		public static string SubnetMask30 = "255.255.255.252";
		
		public static string LocalIPv1    = "169.254.25.17";
		public static string BroadcastIP  = "169.254.255.255";

		public static int TcpBufferSize = 65536;
		public static int TcpDataAvailableTimeout = 100;
		/// <summary>
		/// Each read advances the shared counter before returning it. Starting from 10102, the
		/// first call yields 10103; after 10202 has been returned, the next call wraps to 10102.
		/// </summary>
		public static int TcpDataPort
		{
			get
			{
				if (++tcpPort > tcpPortMax) tcpPort = tcpPortMin;
				return tcpPort;
			}
		}
	}
}
