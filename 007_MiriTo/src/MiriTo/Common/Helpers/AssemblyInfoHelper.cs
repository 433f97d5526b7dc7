using System;
using System.Reflection;

namespace MiriTo.Common.Helpers
{
    /// <summary>
    /// Reads attributes of the assembly that contains this helper, which may not be the entry
    /// assembly.
    /// </summary>
    static internal class AssemblyInfoHelper
    {
        public static string Version
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public static string Product
        {
            get
            {
                var customAttr = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                // Returns an empty string when the assembly has no product attribute.
                return customAttr != null && customAttr.Length >= 1 ? (customAttr[0] as AssemblyProductAttribute).Product : string.Empty;
            }
        }

        public static string Copyright
        {
            get
            {
                object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                return customAttributes != null && customAttributes.Length >= 1 ? (customAttributes[0] as AssemblyCopyrightAttribute).Copyright : string.Empty;
            }
        }
    }
}
