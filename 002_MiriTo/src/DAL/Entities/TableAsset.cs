/*
 * Asset entities: TableId gives each row an integer id, and TableAsset links an asset to one row
 * of each name table by id. The TableAssetItem subclasses are those name tables, differing only in
 * their extra columns.
 */
using System;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.DAL.Entities
{
    public class TableId
    {
        public int id { get; set; }
    }

    public class TableAsset : TableId
    {
        public int id_serial { get; set; }
        public int id_equipment { get; set; }
        public int id_location { get; set; }
        public int id_samp_point { get; set; }
        public int id_mfr_model { get; set; }
    }

    public class TableAssetItem : TableId
    {
        public string name { get; set; }
    }

    public class TableAssetLocation : TableAssetItem
    {
    }

    public class TableAssetSampPoint : TableAssetItem
    {
    }

    public class TableAssetSerial : TableAssetItem
    {

    }

    public class TableAssetMfrName : TableAssetItem
    {

    }

    public class TableAssetMfrModel : TableAssetItem
    {
        public int id_owner { get; set; }
    }

    public class TableAssetEquipment : TableAssetItem
    {
        public string type { get; set; }

        public EquipmentType Type
        {
            // The setter stores the enum name, which the getter parses back. Parsing throws when
            // type is null or not a valid EquipmentType.
            get { return (EquipmentType)Enum.Parse(typeof (EquipmentType), type); }
            set { type = value.ToString(); }
        }
    }
}
