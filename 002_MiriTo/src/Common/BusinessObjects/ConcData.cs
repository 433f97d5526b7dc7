using System;
using System.Xml.Serialization;

namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// Concentrations of the eleven gases in the order the analyser reports them, hydrogen first
    /// and blank last; ElementAt and Index use the same positions.
    /// </summary>
    [Serializable]
    public class ConcData
    {
        /// <summary>
        /// Positions of the gases that the calculations pick by number.
        /// </summary>
        public enum Index
        {
            Ethylene = 4,
            Ethane = 5,
            Methane = 6,
            Acetylene = 7
        }

        private readonly float[] fdata = new float[11];

        [XmlAttribute]
        public float hydrogen { get { return fdata[0]; } set { fdata[0] = value; } }
        [XmlAttribute]
        public float water { get { return fdata[1]; } set { fdata[1] = value; } }
        [XmlAttribute]
        public float carbon_dioxide { get { return fdata[2]; } set { fdata[2] = value; } }
        [XmlAttribute]
        public float carbon_monoxide { get { return fdata[3]; } set { fdata[3] = value; } }
        [XmlAttribute]
        public float ethylene { get { return fdata[4]; } set { fdata[4] = value; } }
        [XmlAttribute]
        public float ethane { get { return fdata[5]; } set { fdata[5] = value; } }
        [XmlAttribute]
        public float methane { get { return fdata[6]; } set { fdata[6] = value; } }
        [XmlAttribute]
        public float acetylene { get { return fdata[7]; } set { fdata[7] = value; } }
        [XmlAttribute]
        public float vapour { get { return fdata[8]; } set { fdata[8] = value; } }
        [XmlAttribute]
        public float ethanol { get { return fdata[9]; } set { fdata[9] = value; } }
        [XmlAttribute]
        public float blank { get { return fdata[10]; } set { fdata[10] = value; } }

        public float ElementAt(int index)
        {
            return fdata[index];
        }

        public void CopyFrom(ConcData data)
        {
            data.fdata.CopyTo(fdata, 0);
        }

        /// <summary>
        /// Takes eleven register words from offset on; each word holds the bits of one IEEE-754
        /// single value.
        /// </summary>
        public void CopyFrom(uint[] words, int offset)
        {
            Buffer.BlockCopy(words, offset * sizeof(uint), fdata, 0, fdata.Length * sizeof(float));
        }

        public void Clear()
        {
            Array.Clear(fdata, 0, fdata.Length);
        }
    }
}
