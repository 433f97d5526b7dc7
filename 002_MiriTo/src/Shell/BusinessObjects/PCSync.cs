/*
 * Keeps the PC-connection flags as empty marker files. Each property reports true while its file
 * exists, and setting it creates or deletes that file, so the state outlives the process.
 */
using System.IO;

namespace MiriTo.Shell.BusinessObjects
{
	public static class PCSync
	{
		#region CONSTANTS

		/// <summary>
		/// Each path starts with a backslash, so it is rooted and does not depend on the working
		/// directory.
		/// </summary>
		private const string allowed = @"\.allowed";
		private const string started_usb = @"\.sync_started_usb";
		private const string started_rndis = @"\.sync_started_rndis";

		#endregion CONSTANTS

		#region PROPERTIES

		/// <summary>
		/// File ".allowed" indicates that connection to PC is allowed
		/// </summary>
		public static bool Allowed
		{
			get { return File.Exists(allowed); }
			set { ChangeState(allowed, value); }
		}

		public static bool StartedUSB
		{
			get { return File.Exists(started_usb); }
			set { ChangeState(started_usb, value); }
		}

		public static bool StartedRNDIS
		{
			get { return File.Exists(started_rndis); }
			set { ChangeState(started_rndis, value); }
		}

		public static bool AllowedRNDIS
		{
			// RNDIS is permitted only while the connection is allowed and no USB sync marker
			// exists.
			get { return Allowed && StartedUSB == false; }
		}

		#endregion PROPERTIES

		#region METHODS

		/// <summary>
		/// Idempotent: it creates only a missing file and deletes only an existing one. The handle
		/// from Create is closed at once so the file can later be deleted.
		/// </summary>
		private static void ChangeState(string file, bool on)
		{
			if (on)
			{
				if (File.Exists(file) == false)
				{
					File.Create(file).Close();
				}
			}
			else
			{
				if (File.Exists(file) == true)
				{
					File.Delete(file);
				}
			}
		}

		#endregion METHODS
	}
}
