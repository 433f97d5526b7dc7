/*
 * Packs a file or folder into a zip, optionally encrypted with a Potm password, and unpacks such
 * zips. When a Potm is given, its empty marker file goes to the archive root beside the content,
 * so Potm.GetPassword(string) can later rebuild the password from the entry name. UnpackZip calls
 * that before extracting and skips entries whose paths could leave the target directory.
 */
using System;
using Ionic.Zip;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Common.Helpers
{
    public class ZipHelper
    {
        #region 压缩解压缩文件
        public static void PackZip(string source, string targetzip)
        {
            ZipHelper.PackZip(source, targetzip, null);
        }

        /// <summary>
        /// A source that is neither an existing file nor an existing directory produces no archive
        /// and no error.
        /// </summary>
        public static void PackZip(string source, string targetzip, Potm potm)
        {
            if (System.IO.File.Exists(source))
            {
                PackFile(source, targetzip, potm);
            }
            else if (System.IO.Directory.Exists(source))
            {
                PackFolder(source, targetzip, potm);
            }
        }
        public static void PackFile(string file, string targetzip, Potm potm)
        {
            using (ZipFile zf = new ZipFile())
            {
                if (potm != null)
                {
                    // Password is set before any AddFile, so both the marker and the content are
                    // encrypted with it. The empty archive path puts the marker at the root under
                    // its bare serial_timestamp name, which is what the unpacking regex looks for.
                    zf.Password = potm.Password;
                    zf.AddFile(potm.Filestamp, String.Empty);
                }

                zf.AddFile(file, String.Empty);
                zf.Save(targetzip);
            }
        }

        public static void PackFolder(string folder, string targetzip, Potm potm)
        {
            using (ZipFile zf = new ZipFile())
            {
                if (potm != null)
                {
                    zf.Password = potm.Password;
                    zf.AddFile(potm.Filestamp, String.Empty);
                }

                // AddDirectory puts the folder's contents at the archive root rather than under
                // the folder's own name.
                zf.AddDirectory(folder);
                zf.Save(targetzip);
            }
        }

        public static bool UnpackZip(string zippath, string targetdir)
        {
            if (!ZipFile.IsZipFile(zippath))
                return false;

            try
            {
                // A null result (nothing matched) or an empty one leaves the archive read without
                // a password.
                string password = Potm.GetPassword(zippath);
                using (ZipFile zf = ZipFile.Read(zippath))
                {
                    if (!String.IsNullOrEmpty(password))
                    {
                        zf.Password = password;
                    }

                    // Entries that fail the path check are skipped silently. A ZipException on one
                    // entry returns false, and entries already extracted stay in targetdir.
                    foreach (ZipEntry ze in zf)
                    {
                        if (!IsEntryWithinTarget(ze.FileName))
                        {
                            continue;
                        }

                        try
                        {
                            ze.Extract(targetdir, ExtractExistingFileAction.OverwriteSilently);
                        }
                        catch (ZipException)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rejects names starting with a slash or backslash, names containing a colon, and names
        /// with a ".." segment. An empty name passes.
        /// </summary>
        private static bool IsEntryWithinTarget(string entryName)
        {
            if (String.IsNullOrEmpty(entryName))
            {
                return true;
            }

            if (entryName.StartsWith("/") || entryName.StartsWith("\\") || entryName.IndexOf(':') >= 0)
            {
                return false;
            }

            foreach (string part in entryName.Split('/', '\\'))
            {
                if (part == "..")
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
