using System.IO;
using MiriTo.Common;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Tests
{
    /// <summary>
    /// Starts the program's data layer the way the shell does, on a fresh device folder.
    /// </summary>
    internal static class Device
    {
        public static void Reset()
        {
            if (Database.Instance.Store != null)
                Database.Instance.Close();
            if (Directory.Exists(FlashFx.AppDataFolder))
                Directory.Delete(FlashFx.AppDataFolder, true);
            FlashFx.CheckFolders();
        }

        public static void Open(bool checkCompatibility)
        {
            Database.Instance.Open(checkCompatibility);
            AppConf.Load(Database.Instance);
        }
    }
}
