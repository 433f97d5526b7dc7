using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// Holds the result of one measurement: concentration sets, gas norms, fifteen scalar values
    /// and two diagnosis codes.
    /// </summary>
    [Serializable]
    public class ResultData
    {
        public ConcData conc = new ConcData();
        public ConcData conc_lw = new ConcData();
        public ConcData conc_sw = new ConcData();
        public GasNorm norm_calc = new GasNorm();
        public GasNorm norm_factory = new GasNorm();
        public GasNorm norm_customer = new GasNorm();

        /// <summary>
        /// Backing store for the fifteen float properties, indexed from aw at 0 to tdh at 14.
        /// CopyFrom and Clear work on the whole array, so a new scalar needs a new index and a
        /// larger array.
        /// </summary>
        private readonly float[] fdata = new float[15];

        [XmlAttribute]
        public float aw { get { return fdata[0]; } set { fdata[0] = value; } }

        [XmlAttribute]
        public float good { get { return fdata[1]; } set { fdata[1] = value; } }

        [XmlAttribute]
        public float temp { get { return fdata[2]; } set { fdata[2] = value; } }

        [XmlAttribute]
        public float cap_water { get { return fdata[3]; } set { fdata[3] = value; } }

        [XmlAttribute]
        public float pas_water { get { return fdata[4]; } set { fdata[4] = value; } }

        [XmlAttribute]
        public float relat_sat { get { return fdata[5]; } set { fdata[5] = value; } }

        [XmlAttribute]
        public float delta_ethy_lin { get { return fdata[6]; } set { fdata[6] = value; } }

        [XmlAttribute]
        public float w_nhc { get { return fdata[7]; } set { fdata[7] = value; } }

        [XmlAttribute]
        public float tdcg { get { return fdata[8]; } set { fdata[8] = value; } }

        [XmlAttribute]
        public float rogers1 { get { return fdata[9]; } set { fdata[9] = value; } }

        [XmlAttribute]
        public float rogers2 { get { return fdata[10]; } set { fdata[10] = value; } }

        [XmlAttribute]
        public float rogers3 { get { return fdata[11]; } set { fdata[11] = value; } }

        [XmlAttribute]
        public float rogers4 { get { return fdata[12]; } set { fdata[12] = value; } }

        [XmlAttribute]
        public float shl { get { return fdata[13]; } set { fdata[13] = value; } }

        [XmlAttribute]
        public float tdh { get { return fdata[14]; } set { fdata[14] = value; } }

        [XmlAttribute]
        public DiagnosisKeyGas key_gas { get; set; }

        [XmlAttribute]
        public DiagnosisETRAPattern etra_pattern { get; set; }

        /// <summary>
        /// Copies into the existing nested objects rather than replacing them, so references
        /// already taken to conc or the norms stay valid. data must not be null.
        /// </summary>
        public void CopyFrom(ResultData data)
        {
            conc.CopyFrom(data.conc);
            conc_lw.CopyFrom(data.conc_lw);
            conc_sw.CopyFrom(data.conc_sw);
            norm_calc.CopyFrom(data.norm_calc);
            norm_factory.CopyFrom(data.norm_factory);
            norm_customer.CopyFrom(data.norm_customer);

            // Both arrays hold fifteen elements, so CopyTo always fits.
            data.fdata.CopyTo(fdata, 0);
            key_gas = data.key_gas;
            etra_pattern = data.etra_pattern;
        }

        public void Clear()
        {
            Array.Clear(fdata, 0, fdata.Length);
            conc.Clear();
            conc_lw.Clear();
            conc_sw.Clear();
            norm_calc.Clear();
            norm_factory.Clear();
            norm_customer.Clear();

            key_gas = DiagnosisKeyGas.None;
            etra_pattern = DiagnosisETRAPattern.None;
        }

        public override string ToString()
        {
            // Prints aw through shl as fixed-width columns with two decimals.
            return String.Format("aw={0,-10:F2} good={1,-10:F2} temp={2,-10:F2} cap_water={3,-10:F2} pas_water={4,-10:F2} relat_sat={5,-10:F2} delta_ethy_lin={6,-10:F2} w_nhc={7,-10:F2} tdcg={8,-10:F2} rogers1={9,-10:F2} rogers2={10,-10:F2} rogers3={11,-10:F2} rogers4={12,-10:F2} shl={13,-10:F2}", aw, good, temp, cap_water, pas_water, relat_sat, delta_ethy_lin, w_nhc, tdcg, rogers1, rogers2, rogers3, rogers4, shl);
        }
    }

    public static class ResultDataExtensions
    {
        /// <summary>
        /// w_nhc and temp are always emitted. The other scalars and both diagnosis codes are
        /// emitted only for oil measurements, the codes as their int values.
        /// </summary>
        public static ICollection<Point> ToPoints(this ResultData data)
        {
            string path = PointPath.RES;
            var points = new List<Point> {
                new Point { Path = path, Name = PointName.W_NHC, Value = data.w_nhc },
                new Point { Path = path, Name = PointName.TEMP, Value = data.temp }
            };

            if (AppData.Instance.measType.IsOil())
            {
                points.AddRange(new [] {
                    new Point { Path = path, Name = PointName.AW, Value = data.aw },
                    new Point { Path = path, Name = PointName.GOOD, Value = data.good },
                    new Point { Path = path, Name = PointName.CAP_WATER, Value = data.cap_water },
                    new Point { Path = path, Name = PointName.PAS_WATER, Value = data.pas_water },
                    new Point { Path = path, Name = PointName.RELAT_SAT, Value = data.relat_sat },
                    new Point { Path = path, Name = PointName.DELTA_ETHY_LIN, Value = data.delta_ethy_lin },
                    new Point { Path = path, Name = PointName.TDCG, Value = data.tdcg },
                    new Point { Path = path, Name = PointName.ROGERS1, Value = data.rogers1 },
                    new Point { Path = path, Name = PointName.ROGERS2, Value = data.rogers2 },
                    new Point { Path = path, Name = PointName.ROGERS3, Value = data.rogers3 },
                    new Point { Path = path, Name = PointName.ROGERS4, Value = data.rogers4 },
                    new Point { Path = path, Name = PointName.SHL, Value = data.shl },
                    new Point { Path = path, Name = PointName.TDH, Value = data.tdh },
                    new Point { Path = path, Name = PointName.KEY_GAS, Value = (int)data.key_gas },
                    new Point { Path = path, Name = PointName.ETRA_PATTERN, Value = (int)data.etra_pattern }
                });
            }

            // The main concentrations keep zero values; every set added after them drops its
            // zero-valued points.
            points.AddRange(data.conc.ToPoints(path));
            points.AddRange(data.conc_lw.ToPoints(PointPath.RES_LW).Where(p => !p.Value.Equals(0f)));
            points.AddRange(data.conc_sw.ToPoints(PointPath.RES_SW).Where(p => !p.Value.Equals(0f)));
            points.AddRange(data.norm_calc.ToPoints(path + PointPath.NORM_CALC).Where(p => !p.Value.Equals(0f)));
            points.AddRange(data.norm_factory.ToPoints(path + PointPath.NORM_FACTORY).Where(p => !p.Value.Equals(0f)));
            points.AddRange(data.norm_customer.ToPoints(path + PointPath.NORM_CUSTOMER).Where(p => !p.Value.Equals(0f)));

            return points;
        }

        /// <summary>
        /// Reads every scalar whatever the measurement type, so values that ToPoints did not write
        /// come back as FirstOrDefault's fallback.
        /// </summary>
        public static void FromPoints(this ResultData data, ICollection<Point> points)
        {
            string path = PointPath.RES;
            // A prefix match keeps the nested norm paths built from path below.
            var pRes = points.Where(x => x.Path.StartsWith(path)).ToList();

            data.w_nhc = pRes.FirstOrDefault(PointName.W_NHC);
            data.temp = pRes.FirstOrDefault(PointName.TEMP);

            data.aw = pRes.FirstOrDefault(PointName.AW);
            data.good = pRes.FirstOrDefault(PointName.GOOD);
            data.cap_water = pRes.FirstOrDefault(PointName.CAP_WATER);
            data.pas_water = pRes.FirstOrDefault(PointName.PAS_WATER);
            data.relat_sat = pRes.FirstOrDefault(PointName.RELAT_SAT);
            data.delta_ethy_lin = pRes.FirstOrDefault(PointName.DELTA_ETHY_LIN);
            data.tdcg = pRes.FirstOrDefault(PointName.TDCG);
            data.rogers1 = pRes.FirstOrDefault(PointName.ROGERS1);
            data.rogers2 = pRes.FirstOrDefault(PointName.ROGERS2);
            data.rogers3 = pRes.FirstOrDefault(PointName.ROGERS3);
            data.rogers4 = pRes.FirstOrDefault(PointName.ROGERS4);
            data.shl = pRes.FirstOrDefault(PointName.SHL);
            data.tdh = pRes.FirstOrDefault(PointName.TDH);

            // Point values come back as float, and the int cast truncates before the enum
            // conversion.
            data.key_gas = (DiagnosisKeyGas)(int)pRes.FirstOrDefault(PointName.KEY_GAS);
            data.etra_pattern = (DiagnosisETRAPattern)(int)pRes.FirstOrDefault(PointName.ETRA_PATTERN);

            data.conc.FromPoints(pRes, path);
            data.conc_lw.FromPoints(pRes, PointPath.RES_LW);
            data.conc_sw.FromPoints(pRes, PointPath.RES_SW);
            data.norm_calc.FromPoints(pRes, path + PointPath.NORM_CALC);
            data.norm_factory.FromPoints(pRes, path + PointPath.NORM_FACTORY);
            data.norm_customer.FromPoints(pRes, path + PointPath.NORM_CUSTOMER);
        }
    }
}
