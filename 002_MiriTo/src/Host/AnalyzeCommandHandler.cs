/*
 * Two command handlers that ignore the request and answer with a reply keyed by "Ack": one signals
 * an unknown command, the other reports the device's identity, software version and whether sync
 * is enabled.
 */
using System;
using MiriTo.Host.BusinessObjects;

namespace MiriTo.Host
{
	/// <summary>
	/// Неизвестный метод
	/// </summary>
	internal class CmdUnknownMethod : CommandHandler
	{
		public override MiriTo.Host.BusinessObjects.Command Execute(MiriTo.Host.BusinessObjects.Command cmd)
		{
			return new MiriTo.Host.BusinessObjects.Command() { {"Ack", "Unknown"} };
		}
	}

	/// <summary>
	/// Статус устройства
	/// </summary>
	internal class CmdDeviceStatus : CommandHandler
	{
		/// <summary>
		/// Получить информацию о версии программного обеспечения и об устройстве.
		/// </summary>
		public override MiriTo.Host.BusinessObjects.Command Execute(MiriTo.Host.BusinessObjects.Command cmd)
		{
			// The values are read from AppConf and PCSync on each call, so the reply reflects the
			// settings at that moment.
			return new MiriTo.Host.BusinessObjects.Command2()
			{
				{"Ack", "Success"},
				{"Guid", MiriTo.Common.BusinessObjects.AppConf.Guid},
				{"Serial", MiriTo.Common.BusinessObjects.AppConf.AppSerial},
				{"Version", MiriTo.Common.BusinessObjects.AppConf.AppVersion},
				{"SyncEnable", MiriTo.Shell.BusinessObjects.PCSync.AllowedRNDIS.ToString()}
			};
		}
	}
}
