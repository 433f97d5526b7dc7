/*
 * Caches manufacturer models grouped by their owning name, with one model cache for each name id.
 * CacheManufacturer reads the names first, then builds each name's model cache from a single
 * shared read of the model table. It then subscribes to the name cache's change event, so adding a
 * name creates an empty model cache for it and deleting a name drops that cache. Lookups go either
 * by model id, returning the name and model together as an MfrPair, or by a name string followed
 * by a model string.
 */
using System.Collections.Generic;
using System.Linq;
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;

namespace MiriTo.DAL.BusinessObjects
{
    public class CacheMfrModel : CacheName<TableAssetMfrModel>
    {
        /// <summary>
        /// Name id whose models this cache holds; it is set on every model created here.
        /// </summary>
        readonly int id_owner;

        /// <summary>
        /// Reads the store itself; used when a name is added after startup.
        /// </summary>
        public CacheMfrModel(IDataStore store, CacheAsset assets, int id_owner) : base (store, assets, false) 
        { 
            this.id_owner = id_owner;
            UpdateCache();
        }
        /// <summary>
        /// Filters the shared model list instead of reading the store once per name.
        /// </summary>
        public CacheMfrModel(IDataStore store, CacheAsset assets, int id_owner, IEnumerable<TableAssetMfrModel> models) : base (store, assets, false)
        {
            this.id_owner = id_owner;
            Items = models.Where(Selector).ToList();
            SortItems();
        }

        protected override bool Selector(TableAssetMfrModel table)
        {
            return table.id_owner == id_owner;
        }
        protected override TableAssetMfrModel Create(string name)
        {
            return new TableAssetMfrModel { id_owner = id_owner, name = name };
        }
        public override bool DeleteEnabled(int index)
        {
            TableAssetMfrModel table = Items[index];
            // Deletable only while no cached asset refers to this model id.
            return !Assets.Items.Any(x => x.id_mfr_model == table.id);
        }
    }

    public class MfrPair
    {
        public TableAssetMfrName Name;
        public TableAssetMfrModel Model;
    }

    public class CacheManufacturer
    {
        readonly CacheMfrName Names;
        readonly Dictionary<int, CacheMfrModel> Models;

        readonly IDataStore Store;
        readonly CacheAsset Assets;

        public CacheManufacturer(IDataStore store, CacheAsset assets)
        {
            Store = store;
            Assets = assets;

            // Capacity is the name row count plus five, leaving room for a few added names before
            // the dictionary resizes.
            Models = new Dictionary<int, CacheMfrModel>(Store.RowCount<TableAssetMfrName>() + 5);
            Names = new CacheMfrName(Store, assets, Models);

            var models = Store.Select<TableAssetMfrModel>().ToList();
            foreach (TableAssetMfrName name in Names.Items)
            {
                Models.Add(name.id, new CacheMfrModel(Store, Assets, name.id, models));
            }

            // Subscribed after the initial fill, so the loop above raises no events and adds no
            // duplicate keys.
            Names.TableChange += new CacheMfrName.ChangeEventHandler(Names_ListChange);
        }

        void Names_ListChange(CacheMfrName.ChangeType change, int index)
        {
            // For a deletion this read still works because CacheMfrName raises the event before
            // the row is removed.
            TableAssetMfrName mfr_name = Names.ElementAt(index);
            switch (change)
            {
                case CacheMfrName.ChangeType.ItemAdded:
                    Models.Add(mfr_name.id, new CacheMfrModel(Store, Assets, mfr_name.id));
                    return;
                case CacheMfrName.ChangeType.ItemDeleting:
                    Models.Remove(mfr_name.id);
                    return;
            }
        }
        public MfrPair Find(int id_mfr_model)
        {
            // Scans every name's model cache and pairs the first match with its owner name;
            // returns null when no model has that id.
            return (
                from m in Models.Values.Select(m => m.Find(id_mfr_model)).Where(mm => mm != null)
                select new MfrPair { Name = Names.Find(m.id_owner), Model = m })
                .FirstOrDefault();
        }

        public CacheMfrName MfrName { get { return Names; } }
        public CacheMfrModel MfrModel(string mfrName)
        {
            TableAssetMfrName mfr_name = Names.Find(mfrName);
            if (mfr_name == null) return null;
            return Models[mfr_name.id];
        }

        public TableAssetMfrModel FindModel(string mfrName, string mfrModel)
        {
            TableAssetMfrName mfr_name = Names.Find(mfrName);
            if (mfr_name == null) return null;
            return Models[mfr_name.id].Find(mfrModel);
        }

        public List<TableAssetMfrModel> MfrModelItems
        {
            get
            {
                // The capacity is the number of names, not the number of models; the list grows as
                // needed.
                var tables = new List<TableAssetMfrModel>(Models.Values.Count);
                foreach (var v in Models.Values)
                    tables.AddRange(v.Items);
                return tables;
            }
        }
    }
}
