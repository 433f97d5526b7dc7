/*
 * Provides name/value settings that are loaded from the store once in the constructor and then
 * read from the in-memory list. Typed getters parse the stored text with Convert, falling back to
 * the caller's default when the name is missing or its value is empty. Typed setters turn values
 * into text with ToString and share one Set that writes through to IDataStore and keeps the list
 * in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;

namespace MiriTo.DAL.BusinessObjects
{
    public class CacheConfig
    {
        private readonly IDataStore Store;
        private readonly List<TableConfig> Items;

        public CacheConfig(IDataStore store)
        {
            Store = store;
            Items = Store.Select<TableConfig>().ToList();
        }

        public bool ContainsKey(string name)
        {
            // string.Equals makes this an ordinal, case-sensitive match.
            return Items.Any(x => x.name.Equals(name));
        }

        private TableConfig Element(string name)
        {
            return Items.FirstOrDefault(x => x.name.Equals(name));
        }

        private string GetValue(string name)
        {
            // Element returns null for an unknown name, so this must only run after ContainsKey
            // has succeeded.
            return Element(name).value;
        }

        public string Get(string name)
        {
            return Get(name, string.Empty);
        }

        public string Get(string name, string @default)
        {
            return ContainsKey(name) ? GetValue(name) : @default;
        }

        public bool GetBool(string name, bool @default)
        {
            var value = Get(name);
            // A missing or empty value yields the default, but non-empty text that Convert cannot
            // parse throws FormatException.
            return !string.IsNullOrEmpty(value) ? Convert.ToBoolean(value) : @default;
        }

        public int GetInt(string name, int @default)
        {
            var value = Get(name);
            return !string.IsNullOrEmpty(value) ? Convert.ToInt32(value) : @default;
        }

        public float GetFloat(string name, float @default)
        {
            var value = Get(name);
            return !string.IsNullOrEmpty(value) ? Convert.ToSingle(value) : @default;
        }

        public void Set(string name, string value)
        {
            if (ContainsKey(name))
            {
                // This is the same object held in Items, so the cache changes before Store.Update
                // persists it.
                var entity = Element(name);
                entity.value = value;
                Store.Update(entity);
            }
            else
            {
                var entity = new TableConfig { name = name, value = value };
                Store.Insert(entity);
                Items.Add(entity);
            }
        }

        public void Set(string name, bool value)
        {
            Set(name, value.ToString());
        }

        public void Set(string name, int value)
        {
            Set(name, value.ToString());
        }

        public void Set(string name, float value)
        {
            // Both this ToString and Convert.ToSingle in GetFloat use the current culture, so
            // stored floats read back only under the same culture.
            Set(name, value.ToString());
        }

        public void Remove(string name)
        {
            var entity = Element(name);
            // Removing an unknown name is a no-op.
            if (entity != null)
            {
                Store.Delete(entity);
                Items.Remove(entity);
            }
        }
    }
}
