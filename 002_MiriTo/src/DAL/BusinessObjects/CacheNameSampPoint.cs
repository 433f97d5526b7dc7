/*
 * Caches sampling-point rows and allows deleting one only while no cached asset refers to its id
 * through id_samp_point.
 */
using System.Linq;
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;

namespace MiriTo.DAL.BusinessObjects
{
    public class CacheNameSampPoint : CacheName<TableAssetSampPoint>
    {
        public CacheNameSampPoint(IDataStore store, CacheAsset assets) : base (store, assets) { }

        public override bool DeleteEnabled(int index)
        {
            TableAssetSampPoint table = Items[index];
            return !Assets.Items.Any(x => x.id_samp_point == table.id);
        }
    }
}
