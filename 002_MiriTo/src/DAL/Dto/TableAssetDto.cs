/*
 * Carries an asset as text for each referenced part plus its equipment type, in place of the id
 * columns TableAsset stores.
 */
using MiriTo.Common.BusinessObjects;

namespace MiriTo.DAL.Dto
{
    public class TableAssetDto
    {
        public int Id { get; set; }
        public EquipmentType EquipType { get; set; }
        public string Equipment { get; set; }
        public string Location { get; set; }
        public string MfrName { get; set; }
        public string MfrModel { get; set; }
        public string SamplingPoint { get; set; }
        public string Serial { get; set; }
    }
}
