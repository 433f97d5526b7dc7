/*
 * Base for the in-memory table caches: Items mirrors the store rows that pass Selector, ordered by
 * SortItems. Each change writes to the store first and then changes Items, so if the store call
 * throws, the list stays as it was.
 */
using System.Collections.Generic;
using System.Linq;
using MiriTo.DAL.Interfaces;

namespace MiriTo.DAL.BusinessObjects
{
    public abstract class CacheTable <Table> where Table : new()
    {
        public List<Table> Items { get; set; }

        protected readonly IDataStore Store;

        protected CacheTable(IDataStore store) : this(store, false) { }
        protected CacheTable(IDataStore store, bool updateCache)
        {
            Store = store;
            if (updateCache) UpdateCache();
        }

        public virtual bool DeleteEnabled(int index) { return true; }

        protected virtual bool Selector(Table table) { return true; }
        protected virtual void SortItems() { }
        /// <summary>
        /// Replaces Items completely, then sorts the new list.
        /// </summary>
        protected void UpdateCache()
        {
            Items = Store.Select<Table>().Where(Selector).ToList();
            SortItems();
        }

        public Table ElementAt(int index)
        {
            return Items[index];
        }

        /// <summary>
        /// Appends at the end without calling SortItems, so a new row stays last until the next
        /// sort.
        /// </summary>
        public virtual void Insert(Table table) { Insert(table, Count); }
        protected void Insert(Table table, int index)
        {
            Store.Insert(table);
            Items.Insert(index, table);
        }

        public virtual void Delete(int index)
        {
            Table table = Items[index];
            Store.Delete(table);
            // Removes the first entry equal to the row read at index.
            Items.Remove(table);
        }

        public virtual void Update(int index) { Store.Update(Items[index]); }

        public int Count { get { return Items.Count; } }
    }
}
