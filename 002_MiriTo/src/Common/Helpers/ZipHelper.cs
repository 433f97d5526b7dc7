/*
 * Packs a single file or a whole folder into a zip and extracts archives into a folder. When a
 * Potm is given, packing sets its password and adds its stamp file at the archive root. Unpacking
 * gets the password from Potm.GetPassword, skips entries whose names could land outside the target
 * folder, and returns false instead of throwing.
 */
using System;
using System.IO;
using Ionic.Zip;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Common.Helpers
{
    public class ZipHelper
    {

        public static void PackZip(string source, string targetzip)
        {
           PackZip( source, targetzip, null);
        }

        /// <summary>
        /// Chooses the method by what the path is on disk; a path that is neither an existing file
        /// nor a directory produces no archive and no error.
        /// </summary>
        public static void PackZip(string source, string targetzip, Potm potm)
        {
            if (File.Exists(source))
                PackFile(source, targetzip,potm);
            else if (Directory.Exists(source))
                PackFolder(source, targetzip, potm);
        }

        public static  void PackFile(string file, string targetzip, Potm potm)
        {
            using ( ZipFile zipfile = new ZipFile())
            {
                if (potm != null)
                {
                    zipfile.Password = potm.Password;
                    // An empty in-archive directory puts the stamp file at the root, next to the
                    // payload added after it.
                    zipfile.AddFile(potm.Filestamp, string.Empty);
                }
                
                zipfile.AddFile(file, string.Empty);
                zipfile.Save(targetzip);
            }
        }

        public static  void PackFolder(string folder,string targetzip, Potm potm)
        {
            
            using (ZipFile zip = new ZipFile())
            {
                if (potm != null)
                {
                    zip.Password = potm.Password;
                    zip.AddFile(potm.Filestamp, string.Empty);
                }
                zip.AddDirectory(folder);
                zip.Save(targetzip);
            }
        }


        public static bool UnpackZip(string zippath, string targetdir)
        {
            if (!ZipFile.IsZipFile(zippath))
                return false;

            try
            {
                // A null or empty password leaves the archive to be read without one.
                string pwd = Potm.GetPassword(zippath);
                using (ZipFile zipfile = ZipFile.Read(zippath))
                {
                    if (!string.IsNullOrEmpty(pwd))
                        zipfile.Password = pwd;
                    foreach (ZipEntry entry in zipfile)
                    {
                        if (!StaysInTargetDir(entry.FileName))
                            continue;
                        try
                        {
                            // Existing files are overwritten without prompting; if a later entry
                            // fails, the method returns false and the entries already extracted
                            // stay on disk.
                            entry.Extract(targetdir, ExtractExistingFileAction.OverwriteSilently);
                        }
                        catch (ZipException)
                        {
                            // An entry that cannot be extracted, for example with a wrong or
                            // missing password, fails the whole archive.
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
        /// Treats backslashes as slashes, then rejects names that are rooted, contain a colon or
        /// have a ".." segment; "a\..\b" becomes "a/../b" and fails, while "a/...b" passes because
        /// only an exact ".." segment counts, and empty names pass.
        /// </summary>
        private static bool StaysInTargetDir(string entryName)
        {
            if (string.IsNullOrEmpty(entryName))
                return true;
            string name = entryName.Replace('\\', '/');
            if (name.StartsWith("/") || name.IndexOf(':') >= 0)
                return false;
            foreach (string part in name.Split('/'))
            {
                if (part == "..")
                    return false;
            }
            return true;
        }
    }
}
