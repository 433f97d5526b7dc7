using System;

namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// Names of the equipment a sample is taken from; the database keeps each name in its own
    /// table and the asset as the set of their ids.
    /// </summary>
    [Serializable]
    public class Asset
    {
        public EquipmentType EquipType;
        public string Equipment = string.Empty;
        public string Location = string.Empty;
        public string SamplingPoint = string.Empty;
        public string MfrName = string.Empty;
        public string MfrModel = string.Empty;
        public string Serial = string.Empty;
    }
}
