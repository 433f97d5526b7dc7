/*
 * Extension methods on MeasType. They give localised display names from a lazily built dictionary
 * and checks that group measurement types, so callers can ask, for example, whether a run analyses
 * a sample.
 */
using System.Collections.Generic;
using MiriTo.Resources;

namespace MiriTo.Common.BusinessObjects
{
    public static class MeasTypeExtensions
    {
        /// <summary>
        /// Localised names, rebuilt when the language changes.
        /// </summary>
        private static Dictionary<MeasType, string> names;

        /// <summary>
        /// Call this after the UI language changes. It reads the Res strings current at that moment
        /// and swaps in a fresh dictionary with one assignment.
        /// </summary>
        public static void NotifyLanguageChanged()
        {
            names = new Dictionary<MeasType, string>()
            {
                { MeasType.Oil, Res.MeasType_Oil },
                { MeasType.Gas, Res.MeasType_Gas },
                { MeasType.SystemCheck, Res.MeasType_SystemCheck },
                { MeasType.LeakTest, Res.MeasType_LeakTest },
                { MeasType.SystemFlush, Res.MeasType_SystemFlush }
            };
        }

        public static string GetTypeName(this MeasType type)
        {
            // The names are built on first use. A type without one of the five entries throws
            // KeyNotFoundException.
            if (names == null)
                NotifyLanguageChanged();

            return names[type];
        }

        public static bool IsOil(this MeasType type)
        {
            return type == MeasType.Oil;
        }

        public static bool IsGas(this MeasType type)
        {
            return type == MeasType.Gas;
        }

        /// <summary>
        /// Unlike IsSampleMeas, this leaves out SystemCheck, so a system check counts as a sample
        /// run but not as oil or gas.
        /// </summary>
        public static bool IsOilOrGas(this MeasType type)
        {
            return type == MeasType.Oil || type == MeasType.Gas;
        }

        /// <summary>
        /// The runs that analyse a sample, oil, gas or the test gas of a system check, and so keep
        /// measurement, result, error and hydrogen sensor data.
        /// </summary>
        public static bool IsSampleMeas(this MeasType type)
        {
            return type == MeasType.Oil || type == MeasType.Gas || type == MeasType.SystemCheck;
        }

        public static bool IsSystemCheck(this MeasType type)
        {
            return type == MeasType.SystemCheck;
        }

        public static bool IsLeakTest(this MeasType type)
        {
            return type == MeasType.LeakTest;
        }

        public static bool IsSystemFlush(this MeasType type)
        {
            return type == MeasType.SystemFlush;
        }
    }
}
