using System;
using System.IO;
using System.Reflection;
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

        /// <summary>
        /// The screens' event invoker (ViewManager's) is made on the screens' UI thread, which runs
        /// a message loop, before any test saves or deletes: the lists' events of a save on a test
        /// thread are then handed to it, and a delete on the screens is not handed to a thread that never takes it.
        /// </summary>
        public Device()
        {
            Screens.Run(delegate { });
        }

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
        /// saving of a run fills, are made anew for each database opened here, and the saved
        /// results' pages (ProbePages, made once) are given its store.
        /// </summary>
        public static void Open(bool checkCompatibility)
        {
            Database.Instance.Open(checkCompatibility);
            AppConf.Load(Database.Instance);
            MiriTo.Shell.BusinessObjects.AssetBinder.Rebind();
            var pages = MiriTo.Shell.BusinessObjects.ProbePages.Instance;
            foreach (var field in new[] { "Store", "Probes" })
                typeof(MiriTo.Shell.BusinessObjects.ProbePages).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(pages, typeof(Database).GetProperty(field).GetValue(Database.Instance));
            pages.Rebind();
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
