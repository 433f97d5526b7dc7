/*
 * Delete helpers that never throw. A null, empty or missing path counts as success, and any
 * exception during deletion is swallowed and returned as false.
 */
using System.IO;

namespace MiriTo.Common.Helpers
{
    public static class FS
    {
        public static bool DeleteFile(string path)
        {
            try { if (!string.IsNullOrEmpty(path) && File.Exists(path)) File.Delete(path); }
            catch { return false; }

            return true;
        }

        public static bool DeleteDirectory(string path, bool recursive)
        {
            try { if (!string.IsNullOrEmpty(path) && Directory.Exists(path)) Directory.Delete(path, recursive); }
            catch { return false; }

            return true;
        }
    }
}
