/*
 * Builds a plain-text diagnostic report about the device as a list of lines, then writes it to a
 * file on request. The constructor gathers everything in a fixed order: the header, the language
 * folders beside the executable with their files, the installed and supported cultures, registry
 * values, memory status, space on \FlashFx Disk, and finally the OS lines from GetDeviceInfo.
 * Flush replaces the target file with the collected lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using OpenNETCF.Globalization;
using MiriTo.ThirdParty;

namespace MiriTo.Common.Helpers
{
    internal class UnitInfoHelper
    {
        /// <summary>
        /// Holds the report lines in the order they were added; each entry becomes one output line,
        /// and empty entries separate the sections.
        /// </summary>
        private readonly List<string> log = new List<string>(200);

        public UnitInfoHelper()
        {
            this.log.Add("TX GetInfo");
            this.log.Add("version 1.1.0");

            this.log.Add(System.DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss"));
            this.log.Add(string.Empty);

            this.log.Add("Installed Languages\n");

            // The "??-??" pattern matches five-character folder names with a dash in the middle.
            // Taking the last five characters of each full path leaves just the folder name, which
            // is then reused to list that folder's files.
            foreach (var lang in Directory.GetDirectories(FlashFx.AppExecFolder, "??-??").Select(s => s.Substring(s.Length - 5)).ToArray( ))
            {
                this.log.Add(lang);

                foreach (var file in Directory.GetFiles(Path.Combine(FlashFx.AppExecFolder, lang)).Select(@file => new FileInfo(@file)))
                {
                    this.log.Add(string.Format("\t> {0}, {1:N0} bytes", file.Name, file.Length));
                }
            }

            this.log.Add(string.Empty);

            this.log.Add("Installed Cultures\n");

            foreach (var info in CultureInfoHelper.GetInstalledCultures( ))
            {
                // LCID is printed in lowercase hex with at least two digits, so 9 prints as 0x09
                // and 1033 as 0x409, and the names are left-aligned in fixed-width columns.
                this.log.Add(string.Format("0x{0:x2} {1,-12} {2,-40} {3,-40}", info.LCID, info.Name, info.EnglishName, info.NativeName));
            }

            this.log.Add(string.Empty);

            this.log.Add("Supported Cultures\n");

            foreach (var info in CultureInfoHelper.GetSupportedCultures( ))
            {
                this.log.Add(string.Format("0x{0:x2} {1,-12} {2,-40} {3,-40}", info.LCID, info.Name, info.EnglishName, info.NativeName));
            }

            this.log.Add(string.Empty);


            this.log.Add("System Registry\n");

            using (var key = Registry.LocalMachine.OpenSubKey("Ident"))
            {
                this.log.Add(string.Format("HKLM\\Ident\\Name|{0}", key.GetValue("Name") as string));
            }

            using (var key = Registry.LocalMachine.OpenSubKey("Platform"))
            {
                // Any exception from these reads adds a single error line, and lines already added
                // before the failure stay in the report.
                try
                {
                    this.log.Add(string.Format(@"HKLM\{0}\Name {1}", "Platform", (key.GetValue("Name") as string)));
                    this.log.Add(string.Format(@"HKLM\{0}\BSP Revision {1}", "Platform", key.GetValue("BSP Revision")));
                    this.log.Add(string.Format(@"HKLM\{0}\Kernel Build date {1}", "Platform", key.GetValue("Kernel Build date") as string));
                }
                catch
                {
                    this.log.Add(string.Format(@"Error getting: Name or BSP Revision.or Kernel Build date: {0}", "Platform"));
                }
            }

            this.log.Add(string.Empty);

            this.log.Add("System Memory\n");

            this.log.Add(MemoryStatus.GetStatus( ));

            this.log.Add(string.Empty);

            this.log.Add("\\FlashFx Disk\n");

            // FreeBytesAvailable = available bytes on the free space to the quota
            // TotalNumberOfBytes = Total bytes on the drive
            // TotalNumberOfFreeBytes = Total bytes free on the drive
            ulong FreeBytesAvailable, TotalBytes, TotalFreeBytes;
            // Only the total and total-free counts are reported; the quota-limited available count
            // is read but not logged.
            NativeMethods.GetDiskFreeSpaceEx(@"\FlashFx Disk", out FreeBytesAvailable, out TotalBytes, out TotalFreeBytes);

            this.log.Add(string.Format("Total Disk {0:N0} bytes", TotalBytes));
            this.log.Add(string.Format("Total Free {0:N0} bytes", TotalFreeBytes));

            this.log.Add(string.Empty);

            GetDeviceInfo( );

        }

        /// <summary>
        /// Appends two lines on every call, so calling it again after construction repeats the OS
        /// lines at the end of the report.
        /// </summary>
        public void GetDeviceInfo()
        {
            var ver = System.Environment.OSVersion.Version.ToString();
            this.log.Add("Operating System: Version " + ver);
            var plat = System.Environment.OSVersion.Platform.ToString();
            this.log.Add("Operating System: Platform" + plat);
        }


        public void Flush(string file)
        {
            // Any failure while deleting or writing is swallowed, so the caller gets no sign that
            // the file may be missing or partial.
            try
            {
                // The existing file is deleted first, so AppendText starts an empty file that ends
                // up holding only this report.
                if (File.Exists(file))
                {
                    File.Delete(file);
                }

                using (var writer = File.AppendText(file))
                {
                    foreach (string logLine in this.log)
                    {
                        writer.WriteLine(logLine);
                    }
                }
            }
            catch { }
        }
    }
}
