/*
 * A probe row as stored, with enum values kept as name strings; wrapper properties convert them on
 * each access.
 */
using System;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.DAL.Entities
{
    public class TableProbe : TableId
    {
        public int id_asset { get; set; }
        public string meas_type { get; set; }
        public string oil_type { get; set; }
        public string calc_method { get; set; }
        public DateTime date_time { get; set; }
        public bool errors { get; set; }
        public int hydr_calibr { get; set; }
        public string comment { get; set; }
        public string app_serial { get; set; }
        public string app_version { get; set; }
        public string pga_serial { get; set; }
        public string pga_version { get; set; }

        public MeasType measType
        {
            // Parsing runs on every get and throws when the column is null or does not name a
            // MeasType. The setter writes the name that the getter reads back.
            get { return (MeasType)Enum.Parse(typeof(MeasType), meas_type); }
            set { meas_type = value.ToString(); }
        }

        public OilType oilType
        {
            get { return (OilType)Enum.Parse(typeof(OilType), oil_type); }
            set { oil_type = value.ToString(); }
        }

        public CalcMethod calcMethod
        {
            get { return (CalcMethod)Enum.Parse(typeof(CalcMethod), calc_method); }
            set { calc_method = value.ToString(); }
        }

        public H2Calibration h2Calibr
        {
            // Unlike the string columns, hydr_calibr holds the numeric enum value, cast in both
            // directions without a range check.
            get { return (H2Calibration)hydr_calibr; }
            set { hydr_calibr = (int)value; }
        }
    }
}
