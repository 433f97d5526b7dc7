using System;
using System.IO;
using Microsoft.Win32;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;

namespace SmallParts.Tests
{
    /// <summary>
    /// The device folders that Startup, Upgrade and the shell use, as MONO_IOMAP maps their CE
    /// paths: /eMMC3, /USBDisk, /Temp, /Windows (the shell's font) and the token file /.mirito.
    /// Made anew for a test, with a stand-in state folder of its own, and removed after it.
    /// </summary>
    internal sealed class Device : IDisposable
    {
        private static readonly string[] Folders = { "/eMMC3", "/USBDisk", "/Temp", "/Windows" };
        private bool ident;

        public Device()
        {
            StateFolder = StubState.NewFolder();
            Dispose();
            foreach (string folder in Folders)
            {
                Directory.CreateDirectory(folder);
            }
        }

        public string StateFolder { get; private set; }

        /// <summary>
        /// Firmware 2.7.0.0 of unit 801234 with user data, as MiriTo.exe leaves it.
        /// </summary>
        public void InstallFirmware()
        {
            File.WriteAllText("/.mirito", "version:2.7.0.0\nserial:801234\n");
            Write("/eMMC3/MiriTo/version.txt", "2.7.0.0");
            Write("/eMMC3/MiriTo/AppData/Config/AppData.xml", "user data");
            Directory.CreateDirectory("/eMMC3/MiriTo/AppData/Logs");
            Write("/eMMC3/Startup/version.txt", "2.7.0.0");
            Directory.CreateDirectory("/eMMC3/USBReconn");
        }

        /// <summary>
        /// Puts a program built beside the tests at a device path, with the files it loads.
        /// </summary>
        public void Install(string target, params string[] files)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            for (int i = 0; i < files.Length; i++)
            {
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, files[i]);
                File.Copy(file, i == 0 ? target : Path.Combine(Path.GetDirectoryName(target), files[i]), true);
            }
        }

        /// <summary>
        /// Puts every program built beside the tests into a device folder, MiriTo.exe with the
        /// libraries it loads among them, and gives the device's registry the key Ident that the
        /// shell's start reads.
        /// </summary>
        public void InstallAll(string folder)
        {
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            }
            if (Registry.LocalMachine.OpenSubKey("Ident") == null)
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey("Ident"))
                    key.SetValue("Name", "TS-4900");
                ident = true;
            }
        }

        /// <summary>
        /// upgrade_X.zip and its .md5 on the stick, password-protected and stamped as CreateBackup
        /// makes a package.
        /// </summary>
        public string MakePackage(string version)
        {
            string folder = "/Temp/package_" + version;
            Write(folder + "/MiriTo/version.txt", version);
            Write(folder + "/AppData/Config/AppData.xml", "defaults of " + version);
            Write(folder + "/Startup/version.txt", version);
            string zip = "/USBDisk/MiriTo2/Upgrade/upgrade_" + version + ".zip";
            Directory.CreateDirectory(Path.GetDirectoryName(zip));
            Potm potm = new Potm("801234");
            ZipHelper.PackZip(folder, zip, potm);
            GC.SuppressFinalize(potm);
            File.Delete(potm.Filestamp);
            File.WriteAllText(Path.ChangeExtension(zip, "md5"), MD5Helper.GetMD5Hash(zip) + "\n");
            Directory.Delete(folder, true);
            return zip;
        }

        /// <summary>
        /// A Potm deletes its stamp file, named to the second, when it is finalized: one of a test
        /// before must not take the file of a Potm made in the same second.
        /// </summary>
        private static void CollectPotms()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        public static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        public void Dispose()
        {
            CollectPotms();
            foreach (string folder in Folders)
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
            File.Delete("/.mirito");
            if (ident)
            {
                Registry.LocalMachine.DeleteSubKey("Ident");
            }
        }
    }
}
