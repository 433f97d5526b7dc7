/*
 * Caches location rows and allows deleting one only while no cached asset refers to its id through
 * id_location.
 */
using System.Linq;
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;

namespace MiriTo.DAL.BusinessObjects
{
    public class CacheNameLocation : CacheName<TableAssetLocation>
    {
        public CacheNameLocation(IDataStore store, CacheAsset assets) : base (store, assets) { }

        public override bool DeleteEnabled(int index)
        {
            TableAssetLocation table = Items[index];
            return !Assets.Items.Any(x => x.id_location == table.id);
        }
    }
}
