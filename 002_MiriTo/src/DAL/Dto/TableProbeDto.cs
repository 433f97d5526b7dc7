/*
 * Has the same probe fields as TableProbeAssetDto without the joined asset columns, using enums
 * and a bool where TableProbe stores strings and an int.
 */
using System;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.DAL.Dto
{
    public class TableProbeDto
    {
        public int Id { get; set; }
        public int AssetId { get; set; }
        public MeasType MeasType { get; set; }
        public OilType OilType { get; set; }
        public CalcMethod CalcMethod { get; set; }
        public DateTime Timestamp { get; set; }
        public bool Errors { get; set; }
        public bool HydrCalibr { get; set; }
        public string Comment { get; set; }
        public string AppSerial { get; set; }
        public string AppVersion { get; set; }
        public string PgaSerial { get; set; }
        public string PgaVersion { get; set; }
    }
}
