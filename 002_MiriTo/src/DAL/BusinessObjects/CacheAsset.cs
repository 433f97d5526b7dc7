/*
 * Looks up cached asset rows from the Items list inherited from CacheTable, either by id or by the
 * full combination of five referenced ids. Deletion by id goes through the inherited
 * Delete(index).
 */
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;

namespace MiriTo.DAL.BusinessObjects
{
    public class CacheAsset : CacheTable<TableAsset>
    {
        public CacheAsset(IDataStore store) : base(store, true)
        {
        }

        public int FindIndex(int id)
        {
            return Items.FindIndex(t => t.id == id);
        }

        public TableAsset Find(int id)
        {
            return Items.Find(t => t.id == id);
        }

        /// <summary>
        /// Matches only when all five ids are equal. Returns null when no row matches.
        /// </summary>
        public TableAsset Find(int id_serial, int id_equipment, int id_location, int id_samp_point, int id_mfr_model)
        {
            return Items.Find(t =>
                t.id_serial == id_serial &&
                t.id_equipment == id_equipment &&
                t.id_location == id_location &&
                t.id_samp_point == id_samp_point &&
                t.id_mfr_model == id_mfr_model);
        }

        public void DeleteById(int id)
        {
            var index = FindIndex(id);
            // An unknown id gives -1 from FindIndex, so deleting it does nothing.
            if (index >= 0)
            {
                Delete(index);
            }
        }
    }
}
