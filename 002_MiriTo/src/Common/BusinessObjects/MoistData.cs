/*
 * Holds three float values in a private array, exposed as XML attributes, with an in-place copy,
 * zeroing and a fixed-width text form.
 */
using System;
using System.Xml.Serialization;

namespace MiriTo.Common.BusinessObjects
{
    [Serializable]
    [XmlRoot("moist")]
    public class MoistData
    {
        private readonly float[] fdata = new float[3];

        [XmlAttribute]
        public float t_min { get { return fdata[0]; } set { fdata[0] = value; } }
        [XmlAttribute]
        public float t_oil_avg { get { return fdata[1]; } set { fdata[1] = value; } }
        [XmlAttribute]
        public float hum_avg { get { return fdata[2]; } set { fdata[2] = value; } }

        /// <summary>
        /// Copies the three values into this array in place; a null argument throws.
        /// </summary>
        public void CopyFrom(MoistData data)
        {
            data.fdata.CopyTo(fdata, 0);
        }

        public void Clear()
        {
            Array.Clear(fdata, 0, fdata.Length);
        }

        public override string ToString()
        {
            // Prints each value with two decimals, left-aligned in ten characters, in the same
            // layout as MiscData.ToString.
            return string.Format("t_min={0,-10:F2} t_oil_avg={1,-10:F2} hum_avg={2,-10:F2}", t_min, t_oil_avg, hum_avg);
        }
    }
}
