/*
 * Holds a probe's fields in typed form, enums instead of TableProbe's strings and a bool
 * HydrCalibr, together with an asset's descriptive fields from a join.
 */
using System;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.DAL.Dto
{
    public class TableProbeAssetDto
    {
        public int Id { get; set; }
        public int AssetId { get; set; }
        public MeasType MeasType { get; set; }
        public OilType OilType { get; set; }
        public CalcMethod CalcMethod { get; set; }
        public DateTime Timestamp { get; set; }
        public bool Errors { get; set; }
        /// <summary>
        /// A bool here, whereas TableProbe stores hydr_calibr as an int cast to H2Calibration.
        /// </summary>
        public bool HydrCalibr { get; set; }
        public string Comment { get; set; }
        public string AppSerial { get; set; }
        public string AppVersion { get; set; }
        public string PgaSerial { get; set; }
        public string PgaVersion { get; set; }

        //Join
        public EquipmentType EquipType { get; set; }
        public string Equipment { get; set; }
        public string Location { get; set; }
        public string MfrName { get; set; }
        public string MfrModel { get; set; }
        public string SamplingPoint { get; set; }
        public string Serial { get; set; }
    }
}
