using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// Hydrogen calibration: factory and active factors, with sensitivity and consumption derived
    /// from them.
    /// </summary>
    [Serializable]
    public class SGCData
    {
        [XmlAttribute]
        public float SGCFfactory { get; set; }
        [XmlAttribute]
        public float SGCFactive { get; set; }
        [XmlAttribute]
        public float ConsFactory { get; set; }
        [XmlAttribute]
        public float ConsActive { get; set; }
        [XmlAttribute]
        public float SensActive { get; set; }

        public SGCData()
        {
            Reset();
        }

        public void CopyFrom(SGCData data)
        {
            SGCFfactory = data.SGCFfactory;
            SGCFactive = data.SGCFactive;
            ConsFactory = data.ConsFactory;
            ConsActive = data.ConsActive;
            SensActive = data.SensActive;
        }

        /// <summary>
        /// All ones is neutral: Realign then gives SensActive 1 and ConsActive equal to
        /// ConsFactory.
        /// </summary>
        public void Reset()
        {
            SGCFfactory = 1;
            SGCFactive = 1;
            ConsFactory = 1;
            ConsActive = 1;
            SensActive = 1;
        }

        public void Realign()
        {
            // SensActive must be set before ConsActive uses it. For example, SGCFfactory 1.2 and
            // SGCFactive 0.8 give SensActive 1.5, and ConsFactory 1.2 then gives ConsActive 0.8. A
            // zero divisor yields infinity or NaN rather than throwing, and IsValid then reports
            // false.
            SensActive = SGCFfactory / SGCFactive;
            ConsActive = ConsFactory / SensActive;
        }

        public void Realign(float hydrogen)
        {
            // Hydrogen 125 gives SGCFactive 0.8, and hydrogen 0 gives infinity.
            SGCFactive = 100 / hydrogen;
            Realign();
        }

        public void FromAppConf()
        {
            SGCFfactory = AppConf.H2SGCFfactory;
            SGCFactive = AppConf.H2SGCFactive;
            ConsFactory = AppConf.H2ConsFactory;
            ConsActive = AppConf.H2ConsActive;
            SensActive = AppConf.H2SensActive;
        }

        public void ToAppConf()
        {
            AppConf.H2SGCFfactory = SGCFfactory;
            AppConf.H2SGCFactive = SGCFactive;
            AppConf.H2ConsFactory = ConsFactory;
            AppConf.H2ConsActive = ConsActive;
            AppConf.H2SensActive = SensActive;
        }

        /// <summary>
        /// The factory flags come from AppConf, not from this instance. Both active range checks
        /// are inclusive.
        /// </summary>
        public bool IsValid { get { return IsFactorySet && IsSensActiveValid && IsConsActiveValid; } }

        public bool IsFactorySet
        {
            get { return AppConf.H2SGCFfactorySet && AppConf.H2ConsFactorySet; }
        }
        public bool IsSensActiveValid
        {
            get { return SensActive >= SGCLimits.SensActiveMin && SensActive <= SGCLimits.SensActiveMax; }
        }
        public bool IsConsActiveValid
        {
            get { return ConsActive >= SGCLimits.ConsActiveMin && ConsActive <= SGCLimits.ConsActiveMax; }
        }
    }

    public static class SGCDataExtensions
    {
        public static ICollection<Point> ToPoints(this SGCData data)
        {
            var points = new List<Point>() {
                new Point {Path = PointPath.SGC_FACTORY, Name = PointName.SGCF, Value = data.SGCFfactory },
                new Point {Path = PointPath.SGC_FACTORY, Name = PointName.CONS, Value = data.ConsFactory },
                new Point {Path = PointPath.SGC_ACTIVE, Name = PointName.SGCF, Value = data.SGCFactive },
                new Point {Path = PointPath.SGC_ACTIVE, Name = PointName.CONS, Value = data.ConsActive },
                new Point {Path = PointPath.SGC_ACTIVE, Name = PointName.SENS, Value = data.SensActive }
            };
            // For manual calibration, the values currently held in AppConf are added as well, and
            // they may differ from this instance.
            if (AppData.Instance.h2Calibr.IsManual())
            {
                points.AddRange(new[] {
                        new Point {Path = PointPath.SGC_ACTIVE_NOW, Name = PointName.SGCF, Value = AppConf.H2SGCFactive},
                        new Point {Path = PointPath.SGC_ACTIVE_NOW, Name = PointName.CONS, Value = AppConf.H2ConsActive },
                        new Point {Path = PointPath.SGC_ACTIVE_NOW, Name = PointName.SENS, Value = AppConf.H2SensActive }
                    });
            }

            return points;
        }

        /// <summary>
        /// Only exact factory and active paths are read. Any missing value falls back to 1, the
        /// same as Reset.
        /// </summary>
        public static void FromPoints(this SGCData data, ICollection<Point> points)
        {
            data.Reset();
            var pSgcFactory = points.Where(x => x.Path.Equals(PointPath.SGC_FACTORY)).ToList();
            var pSgcActive = points.Where(x => x.Path.Equals(PointPath.SGC_ACTIVE)).ToList();
            data.SGCFfactory = pSgcFactory.FirstOrDefault(PointName.SGCF, 1f);
            data.ConsFactory = pSgcFactory.FirstOrDefault(PointName.CONS, 1f);
            data.SGCFactive = pSgcActive.FirstOrDefault(PointName.SGCF, 1f);
            data.ConsActive = pSgcActive.FirstOrDefault(PointName.CONS, 1f);
            data.SensActive = pSgcActive.FirstOrDefault(PointName.SENS, 1f);
        }
    }

    /// <summary>
    /// These are mutable statics, so changing one changes validity for every SGCData.
    /// </summary>
    public static class SGCLimits
    {
        public static float SGCFfactoryMin = 0.7f;
        public static float SGCFfactoryMax = 3f;
        public static float SGCFactiveMin = 0.35f;
        public static float SGCFactiveMax = 10f;
        public static float ConsFactoryMin = 0.5f;
        public static float ConsFactoryMax = 3f;
        public static float ConsActiveMin = 0.35f;
        public static float ConsActiveMax = 10f;
        public static float SensActiveMin = 0.3f;
        public static float SensActiveMax = 2f;
        public static float GasMin = 0.7f;
        public static float GasMax = 3f;
    }
}
