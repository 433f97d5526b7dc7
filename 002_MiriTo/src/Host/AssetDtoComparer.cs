using System.Collections.Generic;
using MiriTo.Host.Dto;

namespace MiriTo.Host
{
    /// <summary>
    /// Compares assets by their names and equipment type, the keys an asset is stored under; the
    /// id is compared too unless ignoreId is set (ids from the PC need not match the device's).
    /// </summary>
    internal class AssetDtoComparer : IEqualityComparer<AssetDto>
    {
        private readonly bool ignoreId;

        public AssetDtoComparer(bool ignoreId)
        {
            this.ignoreId = ignoreId;
        }

        public bool Equals(AssetDto x, AssetDto y)
        {
            if (x == null || y == null)
            {
                return x == y;
            }

            return (ignoreId || x.Id == y.Id)
                && x.EquipType == y.EquipType
                && x.Equipment == y.Equipment
                && x.Location == y.Location
                && x.SamplingPoint == y.SamplingPoint
                && x.Serial == y.Serial
                && x.MfrName == y.MfrName
                && x.MfrModel == y.MfrModel;
        }

        public int GetHashCode(AssetDto obj)
        {
            int hash = ignoreId ? 0 : obj.Id;
            foreach (string name in new[] { obj.Equipment, obj.Location, obj.SamplingPoint, obj.Serial, obj.MfrName, obj.MfrModel })
            {
                hash = hash * 31 + (name == null ? 0 : name.GetHashCode());
            }

            return hash * 31 + (int)obj.EquipType;
        }
    }
}
