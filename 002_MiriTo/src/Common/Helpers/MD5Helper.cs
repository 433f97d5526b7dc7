using System.IO;
using System.Security.Cryptography;

namespace MiriTo.Common.Helpers
{
	public static class MD5Helper
	{
		#region GetMD5Hash
		/// <summary>
		/// Opens the file and returns the MD5 hash of its content as a hex string <para/> 
		/// </summary> 
		public static string GetMD5Hash(string file)
		{
			using (FileStream stream = File.OpenRead(file))
				return GetMD5Hash(stream);
		}

		/// <summary>
		/// Hashes the whole stream with <see cref="MD5"/> and returns the result as a hex string <para/> 
		/// </summary> 
		public static string GetMD5Hash(Stream stream)
		{
			using (MD5 md5 = MD5.Create())
			{
				// Rewinds first so the whole content is hashed even after earlier reads; the
				// stream must be seekable.
				stream.Position = 0;
				// Gives 32 uppercase hex characters without dashes.
				return System.BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
			}
		}
		#endregion
	}
}
