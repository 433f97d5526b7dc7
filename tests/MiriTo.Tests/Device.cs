using System;
using System.IO;
using MiriTo.Common;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Common.BusinessObjects;
using Xunit;

namespace MiriTo.Tests
{
    /// <summary>
    /// Starts the program's data layer the way the shell does, on a fresh data folder of the
    /// device, and removes what the tests created when they are done.
    /// </summary>
    public sealed class Device : IDisposable
    {
        private readonly bool disk = Directory.Exists(FlashFx.FlashFxDisk);
        private readonly bool app = Directory.Exists(FlashFx.AppExecFolder);

        public static void Reset()
        {
            if (Database.Instance.Store != null)
                Database.Instance.Close();
            if (Directory.Exists(FlashFx.AppDataFolder))
                Directory.Delete(FlashFx.AppDataFolder, true);
            FlashFx.CheckFolders();
        }

        /// <summary>
        /// A program opens its database once: the screens' asset lists (AssetBinder), which the
        /// saving of a run fills, are made anew for each database opened here.
        /// </summary>
        public static void Open(bool checkCompatibility)
        {
            Database.Instance.Open(checkCompatibility);
            AppConf.Load(Database.Instance);
            MiriTo.Shell.BusinessObjects.AssetBinder.Rebind();
        }

        public void Dispose()
        {
            Database.Instance.Close();
            Directory.Delete(app ? FlashFx.AppDataFolder : FlashFx.AppExecFolder, true);
            if (!disk)
                Directory.Delete(FlashFx.FlashFxDisk, true);
            Instrument.Remove();
        }
    }

    [CollectionDefinition("Device")]
    public class DeviceCollection : ICollectionFixture<Device>
    {
    }
}
