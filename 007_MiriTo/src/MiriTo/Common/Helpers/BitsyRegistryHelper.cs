/*
 * Reads the Name value under HKLM\Ident once, in the static constructor, and sets two flags from
 * its suffix.
 */
using Microsoft.Win32;

namespace MiriTo.Common.Helpers
{
    static public class BitsyRegistryHelper
    {
        /// <summary>
        /// Check if Bitsy Made in Japan or in China
        /// </summary>
        public static bool IsJapan { get; private set; }
        public static bool IsChina { get; private set; }

        static BitsyRegistryHelper()
        {
            using (var ident = Registry.LocalMachine.OpenSubKey("Ident"))
            {
                // A missing key, or a Name that is not a string, leaves both flags false.
                var name = (ident == null) ? null : ident.GetValue("Name") as string;
                IsJapan = name != null && name.EndsWith("JP");
                IsChina = name != null && name.EndsWith("CN");
            }
        }
    }
}
