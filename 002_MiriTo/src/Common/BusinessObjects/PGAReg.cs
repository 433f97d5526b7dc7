/*
 * Gathers fixed numbers for talking to the PGA. These are register addresses as ushort, a
 * report-mode selector range, and float state values. There are also two probe conversion
 * constants. The addresses are grouped by topic, not sorted, so numeric order differs from
 * declaration order.
 */
namespace MiriTo.Common.BusinessObjects
{
    public static class PGAReg
    {
        public const ushort INTERFACE_STATUS = 0;
        public const ushort SYSTEM_STATUS = 30;
        public const ushort SERIAL_NO = 28;
        public const ushort SW_REVISION = 31;

        public const ushort AUX_IN_OUT = 25;
        public const ushort ADC_TEMP_SENSOR = 41;
        public const ushort ANALOG_IN3 = 50;
        public const ushort SUPPLY_VOLTAGE = 53;
        public const ushort CHOPPER_ERROR = 99;

        public const ushort TK_RAW = 119;
        public const ushort TM_RAW = 120;
        public const ushort TW_RAW = 121;
        public const ushort PK_RAW = 122;
        public const ushort AMBIENT_WATER = 207;
        public const ushort IR_SOURCE_LOOP = 209;
        public const ushort IR_SOURCE = 233;

        public const ushort TKI = 253;
        public const ushort TMI = 254;
        public const ushort TWU = 255;
        public const ushort PKI = 257;

        public const ushort MIC1_RAW = 322;
        public const ushort MIC2_RAW = 324;
        public const ushort MIC1_AVG = 348;
        public const ushort MIC2_AVG = 349;
        public const ushort OIL_AVG = 350;
        public const ushort HUM_AVG = 351;
        public const ushort H2MAX_SEARCH_SEC = 353;

        /// <summary>
        /// Configuration and timing registers sit in a high block from 2768 upward. PUMP_STATE
        /// (243) is grouped with them but lies in the low range.
        /// </summary>
        public const ushort CONFIGURATION = 2768;
        public const ushort PUMP_STATE = 243;
        public const ushort FILTER_RELAX_TIME = 2804;
        public const ushort FILTER_INT_TIME = 2805;
        public const ushort TUBE_FLUSH_TIME = 2816;
        public const ushort CHAMBER_FLUSH_TIME = 2820;
        public const ushort MEAS_REP_TIME = 2825;
        public const ushort IR_READY_TIME = 2826;
        public const ushort CHOPPER_READY_TIME = 2827;

        public const ushort OUTPUT_X_O2_LW = 195;
        public const ushort OUTPUT_X_O2_SW = 333;

        /// <summary>
        /// Equals the eleven gas entries listed in GasRange.LDL and GasRange.UDL.
        /// </summary>
        public const ushort TOTAL_GASES = 11;

        // Report modes
        public const ushort REPORT_TIMING = 1;
        /// <summary>
        /// Block n maps to value n + 2, following REPORT_TIMING at 1: block 0 is 2 and block 3 is
        /// 5.
        /// </summary>
        public const ushort REPORT_BLOCK_0 = 2;
        public const ushort REPORT_BLOCK_1 = 3;
        public const ushort REPORT_BLOCK_2 = 4;
        public const ushort REPORT_BLOCK_3 = 5;

        /// <summary>
        /// These are float values, not ushort register addresses. STATE_PUMP_RESET is 100, while
        /// the two PGA states are 9 and 11.
        /// </summary>
        public const float STATE_PUMP_RESET = 100;
        public const float PGA_STATE_RELAX = 9;
        public const float PGA_STATE_WAIT = 11;

        /// <summary>
        /// PROBE_NORMALIZE equals Norm.Temp0, the Celsius-to-kelvin offset. PROBE_FACTOR is 125/64,
        /// which a float holds exactly.
        /// </summary>
        public const float PROBE_NORMALIZE = 273.15f;
        public const float PROBE_FACTOR = 1.953125f;
    }
}
