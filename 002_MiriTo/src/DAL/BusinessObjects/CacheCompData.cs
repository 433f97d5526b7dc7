/*
 * Keeps a rolling buffer of at most 24 acetylene/water readings on top of CacheTable, ordered by
 * id. The readings are handed out as newly built WaterCompData objects.
 */
using System.Linq;
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;

namespace MiriTo.DAL.BusinessObjects
{
    public class CacheCompData : CacheTable<TableCompData>
    {
        private const int COMP_BUFFER_POINTS = 24;

        public CacheCompData(IDataStore store) : base(store, true)
        {
        }

        protected override void SortItems()
        {
            // This id ordering decides which entry sits at index 0 and is dropped first by Add.
            Items.Sort((x, y) => x.id.CompareTo(y.id));
        }

        public WaterCompData[] Samples
        {
            get
            {
                // Each call builds new WaterCompData objects, so changing them does not touch the
                // cached rows.
                return
                    Items.Select(s => new WaterCompData { acetylene = s.acetylene, water = s.water }).
                    ToArray();
            }
        }

        public void Add(float acetylene, float water)
        {
            Insert(new TableCompData { acetylene = acetylene, water = water });
            // Deletes from the front until 24 remain; for example, the 25th insert triggers one
            // deletion.
            while (Count > COMP_BUFFER_POINTS)
            {
                Delete(0);
            }
        }
    }
}
