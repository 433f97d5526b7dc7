/*
 * Caches manufacturer-name rows and lets a name be deleted only when no asset uses any model filed
 * under it. Insert and Delete notify TableChange subscribers. The deletion notice is sent before
 * the base removal, so a handler can still read the row at that index.
 */
using System.Collections.Generic;
using System.Linq;
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;

namespace MiriTo.DAL.BusinessObjects
{
    public class CacheMfrName : CacheName<TableAssetMfrName>
    {
        readonly Dictionary<int, CacheMfrModel> Models;
        public CacheMfrName(IDataStore store, CacheAsset assets, Dictionary<int, CacheMfrModel> models) : base (store, assets) { Models = models; }

        public override bool DeleteEnabled(int index)
        {
            TableAssetMfrName table = Items[index];
            // A name with no model cache is always deletable. Otherwise it is deletable only when
            // no asset's id_mfr_model matches one of its model ids.
            if (!Models.ContainsKey(table.id)) return true;
            var ids_mfr_model = Models[table.id].Items.Select(x => x.id).ToList();
            return Assets.Items.Select(x => x.id_mfr_model).Intersect(ids_mfr_model).Count() == 0;
        }

        public delegate void ChangeEventHandler (ChangeType change, int index);
        public enum ChangeType { ItemAdded, ItemDeleting }
        public event ChangeEventHandler TableChange;

        public override int Insert(string name)
        {
            int index = base.Insert(name);
            if (index >= 0) RaiseEvent(ChangeType.ItemAdded, index);
            return index;
        }
        public override void Delete(int index)
        {
            if (index >= 0 && index < Count) RaiseEvent(ChangeType.ItemDeleting, index);
            base.Delete(index);
        }
        private void RaiseEvent(ChangeType change, int index)
        {
            ChangeEventHandler event_handler = TableChange;
            if (event_handler != null) event_handler(change, index);
        }
    }
}
