/*
 * Defines numeric error codes and a separate ErrorCondition grouping. Members from H2_LOWER_T0 to
 * ERROR_46 take implicit values 0 to 46 in declaration order. Explicit codes follow at 100 to 103
 * and 430 to 431, and None sits at int.MaxValue.
 */
namespace MiriTo.Common.BusinessObjects
{
    public enum ErrorCode
    {
        /// <summary>
        /// Compound error codes exceeding byte limit for protocol (0x8000).
        /// </summary>
        H2_LOWER_T0 = 0,
        H2_UPPER_T0,
        H2O_LOWER_T0,
        H2O_UPPER_T0,
        H2O_SAT,
        CO2_LOWER_T0,
        CO2_UPPER_T0,
        CO_LOWER_T0,
        CO_UPPER_T0,
        C2H4_LOWER_T0,
        C2H4_UPPER_T0,
        C2H6_LOWER_T0,
        C2H6_UPPER_T0,
        CH4_LOWER_T0,
        CH4_UPPER_T0,
        C2H2_LOWER_T0,
        C2H2_UPPER_T0,
        VAPOR_LOWER_T0,
        VAPOR_UPPER_T0,
        VAPOR_UPPER_T6,

        PKI_LOWER,
        PKI_UPPER,

        PKRAW_LOWER,
        PKRAW_UPPER,

        FILTER_BLOCK,
        FILTER_UNKNOWN,
        FILTER_OVERUSED,

        OILTEMP_LOWER,
        TKI_LOWER,
        TKI_UPPER,

        TMI_LOWER,
        TMI_UPPER,

        TWU_LOWER,
        TWU_UPPER,

        IRLOOP_LOWER,
        IRLOOP_UPPER,

        CHPERR_LOWER,
        CHPERR_UPPER,

        SUPVOLT_LOWER,
        SUPVOLT_UPPER,

        SF6_STRONG,
        SF6_WEAK,

        H2O_GOOD,

        MIC_STUCK,

        /// <summary>
        /// Implicit numbering runs without gaps from 0, so ERROR_44, ERROR_45 and ERROR_46 land on
        /// 44, 45 and 46. Inserting a member anywhere above shifts every later value.
        /// </summary>
        ERROR_44,
        ERROR_45,
        ERROR_46,

        /// <summary>
        /// Explicit values start here. LEAK_TEST (101) is listed before SYSTEM_CHECK (100), so
        /// declaration order is not numeric order for this block.
        /// </summary>
        LEAK_TEST = 101,
        SYSTEM_CHECK = 100,
        SYSTEM_CHECK_FLUSH = 102,
        SYSTEM_CHECK_H2LIM = 103,

        MIC_REPAIR_SUCCESS = 430,
        MIC_REPAIR_FAIL = 431,

        /// <summary>
        /// No error get or set.
        /// </summary>
        None = int.MaxValue,
    }

    /// <summary>
    /// Four conditions, split by gas versus hardware and caution versus warning, numbered 0 to 3.
    /// </summary>
    public enum ErrorCondition
    {
        GasCaution = 0,
        GasWarning,
        HardwareCaution,
        HardwareWarning
    }
}
