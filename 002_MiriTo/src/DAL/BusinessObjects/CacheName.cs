/*
 * Extends CacheTable with lookup and maintenance of name-keyed TableAssetItem rows, keeping Items
 * sorted by ordinal name. Single inserts and renames place the item at the position IndexToInsert
 * computes, so the list stays ordered without a full sort. The bulk insert appends and then
 * re-sorts. The CacheAsset reference is only stored here, for derived classes.
 */
using System;
using System.Linq;
using Collection = System.Collections.Generic;
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;

namespace MiriTo.DAL.BusinessObjects
{
    public class CacheName<Table> : CacheTable<Table>, ICacheName where Table : TableAssetItem, new()
    {
        protected CacheAsset Assets { get; private set; }

        public CacheName(IDataStore store, CacheAsset assets)
            : base(store, true)
        {
            Assets = assets;
        }

        protected CacheName(IDataStore store, CacheAsset assets, bool updateCache)
            : base(store, updateCache)
        {
            Assets = assets;
        }

        public int FindIndex(string name)
        {
            return Items.FindIndex(t => t.name == name);
        }

        public string ItemName(int index)
        {
            return Items[index].name;
        }

        public Table Find(int id)
        {
            return Items.Find(t => t.id == id);
        }

        public Table Find(string name)
        {
            return Items.Find(t => t.name == name);
        }

        public int GetPrimaryKey(string name)
        {
            // Find returns null for an unknown name, so this throws NullReferenceException.
            return Find(name).id;
        }

        public Collection::IEnumerable<int> PrimaryKeys
        {
            get { return Items.Select(t => t.id); }
        }

        protected virtual Table Create(string name)
        {
            return new Table { name = name };
        }

        protected override void SortItems()
        {
            Items.Sort((t1, t2) => string.Compare(t1.name, t2.name, StringComparison.Ordinal));
        }

        public override void Delete(int index)
        {
            // Out-of-range indexes, including -1 from a failed FindIndex, are ignored rather than
            // passed to the base class.
            if (index >= 0 && index < Count)
            {
                base.Delete(index);
            }
        }

        /// <summary>
        /// insert new item
        /// </summary>
        /// <returns>new relative index</returns>
        public virtual int Insert(string name)
        {
            // Duplicate names are rejected with -1 and nothing is stored.
            if (FindIndex(name) >= 0)
            {
                return -1;
            }
            var item = Create(name);
            // The index is taken from the current list; for example, inserting B into [A, C] gives
            // 1.
            var index = IndexToInsert(name);
            Insert(item, index);
            return index;
        }

        public virtual void Insert(string[] names)
        {
            // Except drops names already cached and collapses duplicates within the array, so each
            // new name is stored once.
            var items = names.Except(Items.Select(x => x.name)).Select(x => Create(x)).ToArray();
            foreach (var item in items)
            {
                Store.Insert(item);
                Items.Add(item);
            }
            // Appending breaks the order, so a full sort restores it.
            SortItems();
        }

        /// <summary>
        /// rename the item with the old name
        /// </summary>
        /// <returns>new relative index</returns>
        public virtual int Update(string oldName, string newName)
        {
            // An unchanged name returns -1, the same as an unknown old name.
            if (string.Equals(oldName, newName))
            {
                return -1;
            }
            var index = FindIndex(oldName);
            if (index >= 0)
            {
                var item = Items[index];
                item.name = newName;

                base.Update(index);

                // The renamed item is taken out and reinserted at its sorted place; for example,
                // renaming A to E in [A, C, D] gives [C, D, E] and returns 2.
                Items.RemoveAt(index);

                index = IndexToInsert(newName);
                Items.Insert(index, item);
            }
            return index;
        }

        private int IndexToInsert(string name)
        {
            // Finds the first item that sorts strictly after the name, so a new name lands after
            // any equal names. With no such item, Count places it at the end.
            var index = Items.FindIndex(t => string.Compare(name, t.name, StringComparison.Ordinal) < 0);
            return index >= 0 ? index : Count;
        }
    }
}
