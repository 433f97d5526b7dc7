/*
 * Builds, once per process, a table from locale code to display name for each language the device
 * supports and ships a resource folder for, with English always present. The public members read
 * that table. They list names for a picker and map the stored locale to its name. Through
 * SetLanguage they write the chosen locale back to AppConf and switch the resource culture. The
 * Is...Language flags report which language groups are installed, not which one is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MiriTo.Common.BusinessObjects;
using System.Globalization;
using MiriTo.Resources;
using MiriTo.Common;
using MiriTo.Shell.BusinessObjects;

namespace MiriTo.Shell.Helpers
{
    static class AppLanguage
    {
        /// <summary>
        /// Maps a locale code such as "de-DE" to its display name. It is filled only by the static
        /// constructor, so Keys and Values enumerate in the same order and an index into Languages
        /// picks the matching key in SetLanguage.
        /// </summary>
        static readonly Dictionary<string, string> dict;

        static AppLanguage()
        {
            dict = new Dictionary<string, string>();

            CultureInfo[] cultures = OpenNETCF.Globalization.CultureInfoHelper.GetSupportedCultures().Where(x => !string.IsNullOrEmpty(x.Name)).ToArray();
            string[] cinfo = cultures.Select((l) => { return l.Name.Substring(0, 5); }).ToArray();
            string[] dinfo = Directory.GetDirectories(FlashFx.AppExecFolder, "??-??").Select((s) => { return s.Substring(s.Length - 5); }).ToArray();

            // Only locales present both as a device culture and as a "??-??" folder under the
            // executable folder are offered.
            string[] locales = cinfo.Intersect(dinfo).ToArray();

            dict.Add("en-US", "English");

            foreach (string locale in locales)
            {
                CultureInfo c = cultures.FirstOrDefault((ci) => { return ci.Name.StartsWith(locale); });
                if (c != null)
                {
                    // Keeps the part before the region in parentheses and title-cases it, so
                    // "German (Germany)" and "Deutsch (Deutschland)" give the entry "German
                    // (Deutsch)".
                    string enName = c.EnglishName.Substring(0, c.EnglishName.IndexOf('(')).Trim().ToLower();
                    string natName = c.NativeName.Substring(0, c.NativeName.IndexOf('(')).Trim().ToLower();
                    enName = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(enName);
                    natName = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(natName);

                    dict.Add(locale, string.Format("{0} ({1})", enName, natName));
                }
            }
        }

        public static bool NonEnglishAvailable { get { return dict.Count > 1; } }

        public static string Language
        {
            get
            {
                string locale = AppConf.Locale;

                // A stored locale not in the table shows the first entry, the English one added
                // before any other.
                return dict.ContainsKey(locale) ? dict[locale] : dict.Values.ElementAt(0);
            }
        }

        public static string[] Languages { get { return dict.Values.ToArray(); } }

        public static void SetLanguage(int index)
        {
            AppConf.Locale = dict.Keys.ElementAt(index);
            SetCurrentLocale();
        }

        public static void SetCurrentLocale()
        {
            Res.Culture = new CultureInfo(AppConf.Locale);

            try
            {
                ErrorCheckInfo.NotifyLanguageChanged();
                OilTypeExtensions.NotifyLanguageChanged();
                MeasTypeExtensions.NotifyLanguageChanged();
            }
            catch { }
        }

        public static bool IsAlt1Language { get { return dict.Keys.Intersect(new string[] { "fr-FR", "de-DE", "pt-BR", "es-ES" }).Any(); } }

        public static bool IsAlt2Language { get { return dict.Keys.Intersect(new string[] { "cs-CZ", "pl-PL" }).Any(); } }

        public static bool IsRussianLanguage { get { return dict.Keys.Intersect(new string[] { "ru-RU" }).Any(); } }

        public static bool IsChineseLanguage { get { return dict.Keys.Intersect(new string[] { "zh-CN" }).Any(); } }

        public static bool IsJapaneseLanguage { get { return dict.Keys.Intersect(new string[] { "ja-JP" }).Any(); } }

        public static bool IsKoreanLanguage { get { return dict.Keys.Intersect(new string[] { "ko-KR" }).Any(); } }
    }
}
