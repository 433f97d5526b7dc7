/*
 * Computes an MD5 digest and returns it as uppercase hex with no dashes, either from a file path
 * or from an open stream.
 */
using System.IO;
using System.Security.Cryptography;

namespace MiriTo.Common.Helpers
{
    public static class MD5Helper
    {
        public static string GetMD5Hash(string file)
        {
            using (var stream = File.OpenRead(file))
                return GetMD5Hash(stream);
        }

        public static string GetMD5Hash(Stream stream)
        {
            using (var md5 = MD5.Create())
            {
                // Rewinds so the whole stream is hashed, so the stream must be seekable.
                stream.Position = 0;
                return System.BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
            }
        }
    }
}
