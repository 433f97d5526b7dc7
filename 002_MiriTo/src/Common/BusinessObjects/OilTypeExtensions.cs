/*
 * Localised display names of OilType values. They are built on first use and rebuilt by
 * NotifyLanguageChanged after the language changes.
 */
using System.Collections.Generic;
using MiriTo.Resources;

namespace MiriTo.Common.BusinessObjects
{
    public static class OilTypeExtensions
    {
        /// <summary>
        /// Localised names, rebuilt when the language changes.
        /// </summary>
        private static Dictionary<OilType, string> names;

        public static void NotifyLanguageChanged()
        {
            names = new Dictionary<OilType, string>()
            {
                { OilType.MineralOil, Res.OilType_MineralOil },
                { OilType.NaturalEster, Res.OilType_NaturalEster },
                { OilType.SyntheticEster, Res.OilType_SyntheticEster },
                { OilType.OtherOil, Res.OilType_OtherOil }
            };
        }

        public static string GetTypeName(this OilType type)
        {
            // The first call builds the dictionary. A type without one of the four entries throws
            // KeyNotFoundException.
            if (names == null)
                NotifyLanguageChanged();

            return names[type];
        }
    }
}
