/*
 * Defines Path strings for Point values, matched exactly, so meas does not match meas|lw. Some
 * values start with a bar. Because BrowseName joins Path and Name with a bar, Path |factory|gain
 * and Name hydrogen give |factory|gain|hydrogen.
 */
namespace MiriTo.Common.BusinessObjects
{
    public static class PointPath
    {
        /// <summary>
        /// During a leak test PointHelper keeps only points whose Path equals this value exactly.
        /// </summary>
        public static readonly string CALC = "calc";
        public static readonly string FACTORY_GAIN = "|factory|gain";
        public static readonly string FACTORY_OFFSET = "|factory|offset";
        public static readonly string CUSTOMER_GAIN = "|customer|gain";
        public static readonly string CUSTOMER_OFFSET = "|customer|offset";

        public static readonly string LIMITS = "limits";
        public static readonly string LIMITS_CAUTION = "limits|caution";
        public static readonly string LIMITS_WARNING = "limits|warning";
        public static readonly string CONFIG_LIMITS = "config|limits";

        public static readonly string ERROR = "error";
        public static readonly string MEAS = "meas";
        public static readonly string MEAS_LW = "meas|lw";
        public static readonly string MEAS_SW = "meas|sw";
        
        public static readonly string RES = "res";
        public static readonly string RES_LW = "res|lw";
        public static readonly string RES_SW = "res|sw";
        /// <summary>
        /// These begin with a bar like the gain and offset paths; |factory is also the leading part
        /// of |factory|gain.
        /// </summary>
        public static readonly string NORM_CALC = "|calc";
        public static readonly string NORM_FACTORY = "|factory";
        public static readonly string NORM_CUSTOMER = "|customer";

        public static readonly string LEAK_TEST = "leak_test";
        public static readonly string HYDR_CALIBR = "hydr_calibr";

        public static readonly string SGC = "sgc";
        public static readonly string SGC_FACTORY = "sgc|factory";
        public static readonly string SGC_ACTIVE = "sgc|active";
        public static readonly string SGC_ACTIVE_NOW = "sgc|active|now";
    }
}
