using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// Constants of one calculation: the extraction and normal conditions chosen with the sample,
    /// and the sensor factors taken from the configuration by AppData.ApplyConfig.
    /// </summary>
    [Serializable]
    public class CalcData
    {
        /// <summary>
        /// Values for a probe that stored none: extraction at 22 °C, normal 20 °C and 101.3 kPa.
        /// </summary>
        public const float DefaultExtrTemp = 22f;
        public const float DefaultNormTemp = 293.15f;
        public const float DefaultNormPres = 101.3f;

        [XmlAttribute]
        public float extr_temp = DefaultExtrTemp;
        [XmlAttribute]
        public float norm_temp = DefaultNormTemp;
        [XmlAttribute]
        public float norm_pres = DefaultNormPres;
        [XmlAttribute]
        public float kw_oil;
        [XmlAttribute]
        public float zw_oil;
        [XmlAttribute]
        public float b_exch;
        [XmlAttribute]
        public float c_offset;
        [XmlAttribute]
        public float hydr_consum = 1f;
    }

    public static class CalcDataExtensions
    {
        public static ICollection<Point> ToPoints(this CalcData data)
        {
            string path = PointPath.CALC;
            return new List<Point>()
            {
                new Point() { Path = path, Name = PointName.EXTR_TEMP, Value = data.extr_temp },
                new Point() { Path = path, Name = PointName.NORM_TEMP, Value = data.norm_temp },
                new Point() { Path = path, Name = PointName.NORM_PRES, Value = data.norm_pres },
                new Point() { Path = path, Name = PointName.KW_OIL, Value = data.kw_oil },
                new Point() { Path = path, Name = PointName.ZW_OIL, Value = data.zw_oil },
                new Point() { Path = path, Name = PointName.B_EXCH, Value = data.b_exch },
                new Point() { Path = path, Name = PointName.C_OFFSET, Value = data.c_offset },
                new Point() { Path = path, Name = PointName.HYDR_CONSUM, Value = data.hydr_consum }
            };
        }

        /// <summary>
        /// Only points on the calc path are read; the extraction and normal conditions fall back
        /// to their defaults when a probe stored none.
        /// </summary>
        public static void FromPoints(this CalcData data, ICollection<Point> points)
        {
            var pts = points.Where(x => x.Path == PointPath.CALC).ToList();

            data.extr_temp = pts.FirstOrDefault(PointName.EXTR_TEMP, CalcData.DefaultExtrTemp);
            data.norm_temp = pts.FirstOrDefault(PointName.NORM_TEMP, CalcData.DefaultNormTemp);
            data.norm_pres = pts.FirstOrDefault(PointName.NORM_PRES, CalcData.DefaultNormPres);
            data.kw_oil = pts.FirstOrDefault(PointName.KW_OIL);
            data.zw_oil = pts.FirstOrDefault(PointName.ZW_OIL);
            data.b_exch = pts.FirstOrDefault(PointName.B_EXCH);
            data.c_offset = pts.FirstOrDefault(PointName.C_OFFSET);
            data.hydr_consum = pts.FirstOrDefault(PointName.HYDR_CONSUM, 1f);
        }
    }
}
