/*
 * Holds one set of fourteen float readings in a private array, each exposed as an XML attribute
 * property, with an in-place copy, a reset and a fixed-width text form.
 */
using System;
using System.Xml.Serialization;

namespace MiriTo.Common.BusinessObjects
{
    [Serializable]
    [XmlRoot("misc")]
    public class MiscData
    {
        /// <summary>
        /// Indexed 0 to 13 in property order; all start at 0.
        /// </summary>
        private readonly float[] fdata = new float[14];

        [XmlAttribute]
        public float ti { get { return fdata[0]; } set { fdata[0] = value; } }
        [XmlAttribute]
        public float toi { get { return fdata[1]; } set { fdata[1] = value; } }
        [XmlAttribute]
        public float tki { get { return fdata[2]; } set { fdata[2] = value; } }
        [XmlAttribute]
        public float tmi { get { return fdata[3]; } set { fdata[3] = value; } }
        [XmlAttribute]
        public float twu { get { return fdata[4]; } set { fdata[4] = value; } }
        [XmlAttribute]
        public float rhowu { get { return fdata[5]; } set { fdata[5] = value; } }
        [XmlAttribute]
        public float pi { get { return fdata[6]; } set { fdata[6] = value; } }
        [XmlAttribute]
        public float pki { get { return fdata[7]; } set { fdata[7] = value; } }
        [XmlAttribute]
        public float ani { get { return fdata[8]; } set { fdata[8] = value; } }
        [XmlAttribute]
        public float irl { get { return fdata[9]; } set { fdata[9] = value; } }
        [XmlAttribute]
        public float che { get { return fdata[10]; } set { fdata[10] = value; } }
        [XmlAttribute]
        public float spv { get { return fdata[11]; } set { fdata[11] = value; } }
        [XmlAttribute]
        public float mic1 { get { return fdata[12]; } set { fdata[12] = value; } }
        [XmlAttribute]
        public float mic2 { get { return fdata[13]; } set { fdata[13] = value; } }

        /// <summary>
        /// Copies all fourteen values into this array element by element, so the two instances stay
        /// independent afterwards; a null argument throws.
        /// </summary>
        public void CopyFrom(MiscData data)
        {
            data.fdata.CopyTo(fdata, 0);
        }

        public void Clear()
        {
            // Zeros the values in place rather than replacing the array.
            Array.Clear(fdata, 0, fdata.Length);
        }

        public override string ToString()
        {
            // Prints each value with two decimals in the current culture, left-aligned and padded
            // to ten characters: ti of 3.14159 prints as "ti=3.14" followed by six spaces. Longer
            // values are not cut.
            return string.Format("ti={0,-10:F2} toi={1,-10:F2} tki={2,-10:F2} tmi={3,-10:F2} twu={4,-10:F2} rhowu={5,-10:F2} pi={6,-10:F2} pki={7,-10:F2} ani={8,-10:F2} irl={9,-10:F2} che={10,-10:F2} spv={11,-10:F2} mic1={12,-10:F2} mic2={13,-10:F2}", ti, toi, tki, tmi, twu, rhowu, pi, pki, ani, irl, che, spv, mic1, mic2);
        }
    }
}
