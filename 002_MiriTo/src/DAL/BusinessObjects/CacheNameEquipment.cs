/*
 * Holds one name cache per equipment type, all filled from a single read of the equipment table.
 * The nested per-type cache filters that shared list by its type, and new rows take that type on
 * creation. The outer class routes lookups to one type, or searches all four. It can also combine
 * the four lists into one collection of items or of distinct names.
 */
using System.Collections.Generic;
using System.Linq;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;

namespace MiriTo.DAL.BusinessObjects
{
    public class CacheNameEquipment
    {
        class CacheNameEquipType : CacheName<TableAssetEquipment>
        {
            readonly EquipmentType type;
            public CacheNameEquipType(IDataStore store, CacheAsset assets, EquipmentType type, IEnumerable<TableAssetEquipment> equipments)
                : base (store, assets, false)
            {
                this.type = type;
                // Filters the list loaded once by the outer constructor rather than reading the
                // store again for each type.
                Items = equipments.Where(Selector).ToList();
                SortItems();
            }
            protected override bool Selector(TableAssetEquipment table)
            {
                return table.Type == type;
            }
            protected override TableAssetEquipment Create(string name)
            {
                return new TableAssetEquipment { name = name, Type = type };
            }
            public override bool DeleteEnabled(int index)
            {
                TableAssetEquipment table = Items[index];
                // A row is deletable only while no cached asset points to its id through
                // id_equipment.
                return !Assets.Items.Any(x => x.id_equipment == table.id);
            }
            public IEnumerable<string> UniqueNames { get { return Items.Select(t => t.name).Distinct(); } }
        }

        readonly Dictionary<EquipmentType, CacheNameEquipType> Dict;

        public CacheNameEquipment(IDataStore store, CacheAsset assets)
        {
            // Read once here and shared by all four type caches.
            var equipments = store.Select<TableAssetEquipment>().ToList();
            var dict = new Dictionary<EquipmentType, CacheNameEquipType>();
            dict.Add(EquipmentType.Transformer, new CacheNameEquipType(store, assets, EquipmentType.Transformer, equipments));
            dict.Add(EquipmentType.CircuitBreaker, new CacheNameEquipType(store, assets, EquipmentType.CircuitBreaker, equipments));
            dict.Add(EquipmentType.TapChanger, new CacheNameEquipType(store, assets, EquipmentType.TapChanger, equipments));
            dict.Add(EquipmentType.Other, new CacheNameEquipType(store, assets, EquipmentType.Other, equipments));
            Dict = dict;
        }
        public ICacheName Item(EquipmentType type)
        {
            return Dict[type];
        }
        public TableAssetEquipment Select(int id)
        {
            // Asks each type cache in turn and returns the first non-null hit, or null when no
            // type holds the id.
            return Dict.Values.Select(t => t.Find(id)).FirstOrDefault(tt => tt != null);
        }
        public TableAssetEquipment Select(EquipmentType type, string name)
        {
            // A type that is not one of the four keys added in the constructor throws
            // KeyNotFoundException here and in ElementAt.
            return Dict[type].Find(name);
        }
        public TableAssetEquipment ElementAt(EquipmentType type, int index)
        {
            return Dict[type].ElementAt(index);
        }
        public List<string> UniqueNames
        {
            get
            {
                List<string> e = new List<string>();
                e.AddRange(Dict[EquipmentType.Transformer].UniqueNames);
                e.AddRange(Dict[EquipmentType.CircuitBreaker].UniqueNames);
                e.AddRange(Dict[EquipmentType.TapChanger].UniqueNames);
                e.AddRange(Dict[EquipmentType.Other].UniqueNames);
                // A name used under several types appears once, and the result is sorted with the
                // default string comparer.
                return e.Distinct().OrderBy(s => s).ToList();
            }
        }
        public List<TableAssetEquipment> Items
        {
            get
            {
                // The capacity is the number of types (four), not the number of rows; the list
                // grows as rows are added.
                var tables = new List<TableAssetEquipment>(Dict.Values.Count);
                tables.AddRange(Dict[EquipmentType.Transformer].Items);
                tables.AddRange(Dict[EquipmentType.CircuitBreaker].Items);
                tables.AddRange(Dict[EquipmentType.TapChanger].Items);
                tables.AddRange(Dict[EquipmentType.Other].Items);
                return tables;
            }
        }
    }
}
