/*
 * Handles PC requests to copy files off the device, to check for the backup archive and to copy
 * files onto the device. Each copy's Execute replies at once with an Ack and queues the transfer
 * on the thread pool. The worker listens on Rndis.CurrentIpAddress at port NetConfig.TcpCommand
 * and serves one client through the inherited listener and client fields. PCSync.StartedRNDIS is
 * set to true for the transfer and back to false when it ends.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MiriTo.Common;
using MiriTo.Common.Helpers;
using MiriTo.Host.BusinessObjects;
using MiriTo.Host.Helpers;
using MiriTo.Shell.BusinessObjects;

namespace MiriTo.Host 
{
	/// <summary>
	/// Скопировать файл на ПК
	/// передача файла по TCP
	/// </summary>
	internal class CmdCopyFileFromDevice : CommandTcpHandler
	{
		public override MiriTo.Host.BusinessObjects.Command Execute(MiriTo.Host.BusinessObjects.Command cmd)
		{
			const string PGA_CSV_ZIP_RNAME = "\\pga.csv.zip"; 
        const string PGA_TXT_ZIP_RNAME = "\\pga.txt.zip"; 
        const string BACKUP_ZIP_RNAME = "\\backup.zip"; 

			string path = cmd.GetValueOrNull("RemoteFileName");

			// Three fixed remote names map to FlashFx paths; any other value is used unchanged as
			// a local path. For example, "\backup.zip" becomes FlashFx.BackupZipPath.
			switch (path)
			{
				case PGA_CSV_ZIP_RNAME:
					path = FlashFx.PgaCsvZipPath;
					break;

				case PGA_TXT_ZIP_RNAME:
					path = FlashFx.PgaTxtZipPath;
					break;

				case BACKUP_ZIP_RNAME:
					path = FlashFx.BackupZipPath;
					break;
			}

			if (path != null && File.Exists(path))
			{
				// The hash is computed before the transfer is queued, so the reply carries an MD5
				// that the PC can check the received bytes against.
				string md5 = MD5Helper.GetMD5Hash(path);
				
				// Execute returns before any client connects, so the PC connects only after it
				// gets Success.
				ThreadPool.QueueUserWorkItem(SendFile, path);

				return new MiriTo.Host.BusinessObjects.Command() { {"Ack", "Success"}, {"MD5", md5} };
			}

			return new MiriTo.Host.BusinessObjects.Command() { {"Ack", "Failure"} };
		}

		private void SendFile(object obj)
		{
			PCSync.StartedRNDIS = true;

			using (FileStream file = File.OpenRead(obj as string))
			{
				try
				{
					listener = new TcpListener(IPAddress.Parse(Rndis.CurrentIpAddress), NetConfig.TcpCommand);
					listener.Start();
					client = listener.AcceptTcpClient();
					client.GetStream().Send(file);
					client.GetStream().Close();
				}
				catch (Exception)
				{
				}
				finally
				{
					// Errors in the transfer are swallowed, and the socket and listener are closed
					// here either way, so the flag is still reset afterwards.
					if (client != null)
						client.Close();
					if (listener != null)
						listener.Stop();
				}
			}

			PCSync.StartedRNDIS = false;
		}
	}

	/// <summary>
	/// 6.8.3 Создать backup базы данных
	/// </summary>
	internal class CmdCreateDataBackup : CommandTcpHandler
	{
		public override MiriTo.Host.BusinessObjects.Command Execute(MiriTo.Host.BusinessObjects.Command cmd)
		{
			// Only checks whether the archive exists.
			if (File.Exists(FlashFx.BackupZipPath))
				return new MiriTo.Host.BusinessObjects.Command() { {"Ack", "Success"} };

			return new MiriTo.Host.BusinessObjects.Command() { {"Ack", "Failure"} };
		}
	}

	/// <summary>
	/// Скопировать файл на устройство
	/// передача файла по TCP
	/// </summary>
	internal class CmdCopyFileToDevice : CommandTcpHandler
	{
		public override MiriTo.Host.BusinessObjects.Command Execute(MiriTo.Host.BusinessObjects.Command cmd)
		{
			string path = cmd.GetValueOrNull("RemoteFileName");
			bool overwrite = cmd.GetBoolOrDefault("Overwrite");

			// An existing file is deleted when Overwrite is true; otherwise the reply is Failure
			// and no receive starts.
			if (File.Exists(path))
			{
				if (overwrite)
					File.Delete(path);
				else
					return new MiriTo.Host.BusinessObjects.Command() { {"Ack", "Failure"} };
			}

			// ReceiveFile ignores anything that is not this two-element array.
			string[] args = new string[] { path, cmd.GetValueOrNull("MD5") };
			ThreadPool.QueueUserWorkItem(ReceiveFile, args);

			return new MiriTo.Host.BusinessObjects.Command() { {"Ack", "Success"} };
		}

		private void ReceiveFile(object obj)
		{
			string[] args = obj as string[];
			if (args == null || args.Length != 2)
				return;

			PCSync.StartedRNDIS = true;

			string path = args[0];
			string md5 = args[1];

			bool corrupt = false;
			FileStream file;
			try
			{
				file = File.Create(path);
			}
			catch (Exception)
			{
				// The flag is reset here because a failed create returns before the reset at the
				// end.
				PCSync.StartedRNDIS = false;
				return;
			}

			using (file)
			{
				try
				{
					listener = new TcpListener(IPAddress.Parse(Rndis.CurrentIpAddress), NetConfig.TcpCommand);
					listener.Start();
					client = listener.AcceptTcpClient();
					client.GetStream().Receive(file);

					// A null or empty MD5 skips verification.
					if (!string.IsNullOrEmpty(md5) && !MD5Helper.GetMD5Hash(file).Equals(md5))
						corrupt = true;

					file.Flush();

					if (!corrupt)
					{
						// The reply is the int 100 as four bytes, sent only when the file is not
						// marked corrupt.
						byte[] ack = BitConverter.GetBytes(100);
						client.GetStream().Write(ack, 0, ack.Length);
					}
					client.GetStream().Close();
				}
				catch (Exception)
				{
				}
				finally
				{
					if (client != null)
						client.Close();
					if (listener != null)
						listener.Stop();
				}
			}

			// The mismatched file is deleted after the using block has closed it.
			if (corrupt)
				File.Delete(path);

			PCSync.StartedRNDIS = false;
		}
	}
}
