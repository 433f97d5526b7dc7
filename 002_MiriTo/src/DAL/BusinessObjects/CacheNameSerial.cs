/*
 * Caches serial rows and allows deleting one only while no cached asset refers to its id through
 * id_serial.
 */
using System.Linq;
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;

namespace MiriTo.DAL.BusinessObjects
{
    public class CacheNameSerial : CacheName<TableAssetSerial>
    {
        public CacheNameSerial(IDataStore store, CacheAsset assets) : base (store, assets) { }

        public override bool DeleteEnabled(int index)
        {
            TableAssetSerial table = Items[index];
            return !Assets.Items.Any(x => x.id_serial == table.id);
        }
    }
}
