/*
 * Checks AppConf's moisture sensor list: adding, selecting, renaming and removing entries, and
 * that the list, the current entry and its values survive closing and reopening the database. It
 * also checks one factory norm value on a freshly opened device.
 */
using System.Linq;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using Xunit;

namespace MiriTo.Tests
{
    [Collection("Device")]
    public class AppConfTests
    {
        [Fact]
        public void ListItemsAreAddedRenamedRemovedAndKeptOverARestart()
        {
            Device.Reset();
            Device.Open(false);
            Assert.Equal(1280f, AppConf.FactoryNorms.First(n => n.OilType == OilType.NaturalEster).Gain.Water);

            int index = AppConf.MoistSensors.CreateNew("probe B", 28f, 0.75f);
            AppConf.MoistSensors.SetCurrent(index);
            AppConf.MoistSensors.Current.Name = "probe B2";
            // Removing entry 0, the sensor a new database starts with, leaves the renamed sensor
            // as the current one.
            AppConf.MoistSensors.RemoveAt(0);
            Assert.Equal("probe B2", AppConf.MoistSensors.Current.Name);

            Database.Instance.Close();
            Device.Open(false);

            Assert.Equal(new[] { "probe B2" }, AppConf.MoistSensors.Select(s => s.Name).ToArray());
            Assert.Equal(28f, AppConf.MoistSensors.Current.KWoil);
            // Ids are never reused: the next sensor gets Id 2 though only one is listed.
            AppConf.MoistSensors.CreateNew("probe C", 30f, 0.8f);
            Assert.Equal(2, AppConf.MoistSensors.ElementAt(1).Id);
            // Removing the current sensor leaves no current entry; no other entry is chosen in its
            // place.
            AppConf.MoistSensors.RemoveAt(0);
            Assert.Null(AppConf.MoistSensors.Current);
        }
    }
}
