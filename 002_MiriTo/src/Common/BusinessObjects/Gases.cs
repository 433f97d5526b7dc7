/*
 * Holds fixed reference values for gas work. These are a standard pressure, two reference
 * temperatures in kelvin, and lower and upper detection limits for each gas. Both limit classes
 * list the same eleven gas names.
 */
namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// Each temperature is its Celsius value plus 273.15: 0 C gives 273.15 and 20 C gives 293.15.
    /// 101.3 matches 1 atm expressed in kPa.
    /// </summary>
    public static class Norm
    {
        /// Standard Pressure = 1 atm
        public const float Pres = 101.3f;
        /// Standard Temperature = 0 C
        public const float Temp0 = 273.15f;
        /// Standard Temperature = 20 C
        public const float Temp20 = 293.15f;
    }

    public static class GasRange
    {
        /// <summary>
        /// Lower detection limits per gas. Acetylene is lowest at 0.5, and most gases share 2.0,
        /// while hydrogen (5.0) and carbon dioxide (40.0) sit higher.
        /// </summary>
        public static class LDL
        {
            public const float hydrogen = 5.0F;
            public const float water = 2.0F;
            public const float carbon_dioxide = 40.0F;
            public const float carbon_monoxide = 2.0F;
            public const float ethylene = 2.0F;
            public const float ethane = 2.0F;
            public const float methane = 2.0F;
            public const float acetylene = 0.5F;
            public const float vapour = 2.0F;
            public const float ethanol = 2.0F;
            public const float blank = 2.0F;
        }

        /// <summary>
        /// Upper detection limits: every gas is 50000 except hydrogen, capped at 5000, ten times
        /// lower.
        /// </summary>
        public static class UDL
        {
            public const float hydrogen = 5000;
            public const float water = 50000;
            public const float carbon_dioxide = 50000;
            public const float carbon_monoxide = 50000;
            public const float ethylene = 50000;
            public const float ethane = 50000;
            public const float methane = 50000;
            public const float acetylene = 50000;
            public const float vapour = 50000;
            public const float ethanol = 50000;
            public const float blank = 50000;
        }
    }
}
