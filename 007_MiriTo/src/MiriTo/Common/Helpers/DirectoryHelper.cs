/*
 * Copies or empties whole directory trees. The public string overloads wrap their paths in
 * DirectoryInfo and hand them to private recursive workers that descend one subfolder at a time.
 */
using System.IO;

namespace MiriTo.Common.Helpers
{
    public class DirectoryHelper
    {
        public static void CopyAll(string source, string target)
        {
            DirectoryHelper.TransferAll(new DirectoryInfo(source), new DirectoryInfo(target));
        }

        public static void ClearAll(string source)
        {
            DirectoryHelper.ClearAll(new DirectoryInfo(source));
        }

        private static void TransferAll(DirectoryInfo source, DirectoryInfo target)
        {
            // Copying a folder onto itself does nothing. The test ignores case, so "C:\A" and
            // "c:\a" count as the same folder.
            if (source.FullName.ToLower().Equals(target.FullName.ToLower()))
                return;

            if (!Directory.Exists(target.FullName))
                Directory.CreateDirectory(target.FullName);

            foreach (FileInfo file in source.GetFiles())
                file.CopyTo(Path.Combine(target.FullName, file.Name), true);
            foreach (DirectoryInfo directory in source.GetDirectories())
            {
                // CreateSubdirectory returns the existing folder when it is already there, so
                // existing target subfolders are merged into and overwritten file by file.
                DirectoryInfo target1 = target.CreateSubdirectory(directory.Name);
                DirectoryHelper.TransferAll(directory, target1);
            }
        }

        /// <summary>
        /// Removes every file and subfolder but leaves the source folder itself in place. Each
        /// subfolder is emptied first because the argument-less DirectoryInfo.Delete fails on a
        /// non-empty folder.
        /// </summary>
        private static void ClearAll(DirectoryInfo source)
        {
            foreach(FileInfo file in source.GetFiles())
                file.Delete();
            foreach(DirectoryInfo directory in source.GetDirectories())
            {
                DirectoryHelper.ClearAll(directory);
                directory.Delete();
            }
        }
    }
}
