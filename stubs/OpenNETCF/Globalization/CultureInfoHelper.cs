// Stand-in for OpenNETCF.Globalization.CultureInfoHelper of the OpenNETCF Smart Device Framework
// (Compact Framework only, no package): the cultures come from this machine's runtime.
using System.Globalization;

namespace OpenNETCF.Globalization
{
    public static class CultureInfoHelper
    {
        public static CultureInfo[] GetInstalledCultures()
        {
            return CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
        }

        /// <summary>
        /// The locales the system supports, as Windows CE lists them: specific cultures ("en-US"),
        /// no neutral ones ("en").
        /// </summary>
        public static CultureInfo[] GetSupportedCultures()
        {
            return CultureInfo.GetCultures(CultureTypes.SpecificCultures);
        }
    }
}
