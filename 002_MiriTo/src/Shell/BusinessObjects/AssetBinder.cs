/*
 * Keeps one shared binder for each asset field: location, equipment, sample point, manufacturer
 * name, manufacturer model and serial. Each binder presents one cached name table from the
 * database singleton as an IBindListData list for the UI. Reads go straight to the table. Insert,
 * Delete and Update first change the table and then report the change as ListChanged events raised
 * on the UI thread, with item indices. The equipment and model binders hold no table until the
 * caller picks an equipment type or a manufacturer name.
 */
using MiriTo.UI;
using MiriTo.Shell.Helpers;
using MiriTo.DAL.Interfaces;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Shell.BusinessObjects
{
    /// <summary>
    /// The static constructor runs Rebind, so every binder exists before first use.
    /// </summary>
    static class AssetBinder
    {
        static AssetBinder()
        {
            Rebind();
        }

        /// <summary>
        /// Replaces every binder with a new instance. Handlers attached to ListChanged on the old
        /// instances are not carried over. Equipment.EquipType and MfrModel.Name start unset again,
        /// so callers must reattach and reselect after each call.
        /// </summary>
        public static void Rebind()
        {
            Location = new LocationBinder();
            Equipment = new EquipmentBinder();
            SampPoint = new SampPointBinder();
            MfrName = new MfrNameBinder();
            MfrModel = new MfrModelBinder();
            Serial = new SerialBinder();
        }

        public static AssetItemBinder Location { get; private set; }
        public static EquipmentBinder Equipment { get; private set; }
        public static AssetItemBinder SampPoint { get; private set; }
        public static AssetItemBinder MfrName { get; private set; }
        public static MfrModelBinder MfrModel { get; private set; }
        public static AssetItemBinder Serial { get; private set; }
    }

    /// <summary>
    /// Reads go directly to the wrapped table, and each successful edit is mirrored as a
    /// ListChanged event carrying the affected index.
    /// </summary>
    abstract class AssetItemBinder : IBindListData
    {
        /// <summary>
        /// Taken once, when the binder is constructed.
        /// </summary>
        protected readonly DAL.BusinessObjects.Database database = DAL.BusinessObjects.Database.Instance;

        static readonly NLog.Logger logger = NLog.LogManager.GetLogger("AssetItemBinder");

        protected AssetItemBinder()
        {
        }

        /// <summary>
        /// The table this binder wraps. It may be null in subclasses that load it on demand. Count
        /// and FindIndex treat null as an empty list, while ItemName, ElementAt and the edit
        /// methods need it set.
        /// </summary>
        protected abstract ICacheName cacheTable { get; }

        public int FindIndex(string name)
        {
            // A maker that the database lacks has no model list (MfrModelBinder): an empty one.
            return cacheTable == null ? -1 : cacheTable.FindIndex(name);
        }

        public string ItemName(int index)
        {
            return cacheTable.ItemName(index);
        }

        /// <summary>
        /// The table returns the index of the new entry; a negative result raises no event.
        /// </summary>
        public void Insert(string name)
        {
            int index = cacheTable.Insert(name);
            if (index >= 0) this.ListChanged.FireInUIThread
                (this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        public bool Delete(string name)
        {
            int n = FindIndex(name);
            if (n < 0 || n >= Count)
            {
                logger.Error(string.Format("Delete|name '{0}' not found", name));
            }

            // When the table refuses deletion, no event is raised and nothing is removed.
            if (!cacheTable.DeleteEnabled(n)) return false;

            // The deletion is announced before the entry is removed from the table.
            this.ListChanged.FireInUIThread
                (this, new ListChangedEventArgs(ListChangedType.ItemDeleted, n));

            cacheTable.Delete(n);
            return true;
        }

        public void Update(string oldName, string newName)
        {
            int n = FindIndex(oldName);
            if (n < 0 || n >= Count)
            {
                logger.Error(string.Format("Update|old name '{0}' not found", oldName));
                return;
            }

            // The renamed entry may land at another index m, so the change is reported as a
            // removal at n followed by an addition at m. For example, n = 2 and m = 5 give
            // ItemDeleted(2) then ItemAdded(5).
            int m = cacheTable.Update(oldName, newName);
            this.ListChanged.FireInUIThread
                (this, new ListChangedEventArgs(ListChangedType.ItemDeleted, n));
            this.ListChanged.FireInUIThread
                (this, new ListChangedEventArgs(ListChangedType.ItemAdded, m));
        }

        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Zero while no table is loaded.
        /// </summary>
        public int Count
        {
            get
            {
                return cacheTable == null ? 0 : cacheTable.Count;
            }
        }

        public TextListItem ElementAt(int index)
        {
            string name = cacheTable.ItemName(index);
            return new TextListItem(name);
        }
    }

    /// <summary>
    /// Binds the equipment list of one equipment type, chosen through EquipType.
    /// </summary>
    class EquipmentBinder : AssetItemBinder
    {
        EquipmentType type;
        ICacheName cache;
        public EquipmentType EquipType
        {
            get
            {
                return type;
            }
            set 
            {
                // Reloads when the type changes. It also reloads on the first assignment even if
                // the value equals the default type, because cache is still null then.
                if (type != value || cache == null)
                {
                    type = value;
                    cache = database.Equipment.Item(this.EquipType);
                }
            }
        }

        protected override ICacheName cacheTable
        {
            get { return cache; }
        }
    }

    /// <summary>
    /// Reads database.Location on every access, so it follows whatever table the database holds at
    /// that moment; the manufacturer name, sample point and serial binders work the same way.
    /// </summary>
    class LocationBinder : AssetItemBinder
    {
        protected override ICacheName cacheTable
        {
            get { return database.Location; }
        }
    }

    class MfrNameBinder : AssetItemBinder
    {
        protected override ICacheName cacheTable
        {
            get { return database.Mfr.MfrName; }
        }
    }

    /// <summary>
    /// Binds the model list of one manufacturer, chosen through Name.
    /// </summary>
    class MfrModelBinder : AssetItemBinder
    {
        string name;
        ICacheName cache;
        public string Name
        {
            get
            {
                return name;
            }
            set 
            {
                // Reloads only on a different name. Since name starts null, assigning null loads
                // nothing and the list reads as empty.
                if (name != value)
                {
                    name = value;
                    cache = database.Mfr.MfrModel(this.Name);
                }
            }
        }

        protected override ICacheName cacheTable
        {
            get { return cache; }
        }
    }

    class SampPointBinder : AssetItemBinder
    {
        protected override ICacheName cacheTable
        {
            get { return database.SampPoint; }
        }
    }

    class SerialBinder : AssetItemBinder
    {
        protected override ICacheName cacheTable
        {
            get { return database.Serial; }
        }
    }
}
