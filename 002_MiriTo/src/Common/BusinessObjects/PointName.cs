/*
 * Defines the string names that tag Point values, plus PGA, a lookup from unsigned integer keys to
 * some of those names. Names are compared elsewhere with string Equals, which is ordinal and
 * case-sensitive. So the assigned value, not the field identifier, is what must match. Several
 * fields hold values that differ in form from their identifiers.
 */
using System;
using System.Collections.Generic;

namespace MiriTo.Common.BusinessObjects
{
    public static class PointName
    {
        /// <summary>
        /// Fields are null only until the static constructor runs, which happens before any outside
        /// access, so readers always see the assigned strings.
        /// </summary>
        public static readonly string TI;
        public static readonly string T_MIN;
        public static readonly string INTERFACE_STATUS;
        public static readonly string SYSTEM_STATUS;
        public static readonly string SERIAL_NO;
        public static readonly string SW_REVISION;
        public static readonly string AUX_IN_OUT;
        public static readonly string TOI;
        public static readonly string ANI;
        public static readonly string SPV;
        public static readonly string CHE;
        public static readonly string TK_RAW;
        public static readonly string PI;
        public static readonly string RHOWU;
        public static readonly string IRL;
        public static readonly string IR_SOURCE;
        public static readonly string TKI;
        public static readonly string TMI;
        public static readonly string TWU;
        public static readonly string PKI;
        public static readonly string MIC1;
        public static readonly string MIC2;
        public static readonly string OIL_AVG;
        public static readonly string HUM_AVG;
        public static readonly string H2MAX_SEARCH_SEC;
        public static readonly string CONFIGURATION;
        public static readonly string PUMP_STATE;
        public static readonly string FILTER_RELAX_TIME;
        public static readonly string FILTER_INT_TIME;
        public static readonly string TUBE_FLUSH_TIME;
        public static readonly string CHAMBER_FLUSH_TIME;
        public static readonly string MEAS_REP_TIME;
        public static readonly string IR_READY_TIME;
        public static readonly string CHOPPER_READY_TIME;
        public static readonly string OUTPUT_X_O2_LW;
        public static readonly string OUTPUT_X_O2_SW;
        public static readonly string REPORT_BLOCK_0;
        public static readonly string REPORT_BLOCK_1;
        public static readonly string REPORT_BLOCK_2;
        public static readonly string REPORT_BLOCK_3;

        /// <summary>
        /// None of the fields declared from here on is a value in PGA.
        /// </summary>
        public static readonly string HYDROGEN;
        public static readonly string WATER;
        public static readonly string CARBONDIOXIDE;
        public static readonly string CARBONMONOXIDE;
        public static readonly string ETHYLENE;
        public static readonly string ETHANE;
        public static readonly string METHANE;
        public static readonly string ACETYLENE;
        public static readonly string VAPOUR;
        public static readonly string ETHANOL;
        public static readonly string BLANK;
        public static readonly string CAP_WATER;
        public static readonly string PAS_WATER;
        /// <summary>Water activity</summary>
        public static readonly string AW;
        public static readonly string GOOD;
        public static readonly string RELAT_SAT;
        public static readonly string DELTA_ETHY_LIN;
        public static readonly string TEMP;
        public static readonly string W_NHC;
        public static readonly string EXTR_TEMP;
        public static readonly string NORM_TEMP;
        public static readonly string NORM_PRES;
        public static readonly string ZW_OIL;
        public static readonly string KW_OIL;
        public static readonly string B_EXCH;
        public static readonly string C_OFFSET;
        public static readonly string HYDR_CONSUM;
        public static readonly string TDCG;
        public static readonly string ROGERS1;
        public static readonly string ROGERS2;
        public static readonly string ROGERS3;
        public static readonly string ROGERS4;
        public static readonly string SHL;
        public static readonly string TDH;
        public static readonly string KEY_GAS;
        public static readonly string ETRA_PATTERN;
        public static readonly string ERROR_CODE;

        public static readonly string SGCF;
        public static readonly string CONS;
        public static readonly string SENS;
        public static readonly string T_0;
        public static readonly string T_1;
        public static readonly string T_2;
        public static readonly string T_3;
        public static readonly string T_4;
        public static readonly string T_5;
        public static readonly string T_6;
        public static readonly string T_7;
        public static readonly string T_8;
        public static readonly string T_9;
        public static readonly string P_0;
        public static readonly string P_1;
        public static readonly string P_2;
        public static readonly string P_3;
        public static readonly string P_4;
        public static readonly string P_5;
        public static readonly string P_6;
        public static readonly string P_7;
        public static readonly string P_8;
        public static readonly string P_9;

        public static readonly string RESULT;
        public static readonly string LEAK;
        public static readonly string BLOCKAGE;
        public static readonly string WEAK_PUMP;

        /// <summary>
        /// These fields have mixed-case identifiers but still hold lowercase values: kc, conc,
        /// peak, factory and index.
        /// </summary>
        public static readonly string HydrKc;
        public static readonly string HydrConc;
        public static readonly string HydrPeak;
        public static readonly string HydrKcAvg;
        public static readonly string Index;

        /// <summary>
        /// Looking up a key that is not listed, such as 1, makes the indexer throw
        /// KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        public static readonly Dictionary<uint, string> PGA;

        /// <summary>
        /// The runtime runs this once, thread-safely, before the first access to any member.
        /// Assignment order matters only for PGA: its initializer reads the fields and would store
        /// null values if it ran before them.
        /// </summary>
        static PointName()
        {
            TI = "ti";
            // t_min is one of the three names MoistDataExtensions writes and reads, but it has no
            // PGA key.
            T_MIN = "t_min";
            INTERFACE_STATUS = "interface_status";
            SYSTEM_STATUS = "system_status";
            SERIAL_NO = "serial_no";
            SW_REVISION = "sw_revision";
            AUX_IN_OUT = "aux_in_out";
            TOI = "toi";
            ANI = "ani";
            SPV = "spv";
            CHE = "che";
            TK_RAW = "tk_raw";
            PI = "pi";
            RHOWU = "rhowu";
            IRL = "irl";
            IR_SOURCE = "ir_source";
            TKI = "tki";
            TMI = "tmi";
            TWU = "twu";
            PKI = "pki";
            MIC1 = "mic1";
            MIC2 = "mic2";
            // oil_avg and hum_avg are both used by MoistDataExtensions and mapped from keys in
            // PGA. The same Name can therefore come from either source, and only the Path
            // separates them.
            OIL_AVG = "oil_avg";
            HUM_AVG = "hum_avg";
            H2MAX_SEARCH_SEC = "h2max_search_sec";
            // The stored value is pga_config, so lookups by name must use that string.
            CONFIGURATION = "pga_config";
            PUMP_STATE = "pump_state";
            FILTER_RELAX_TIME = "filter_relax_time";
            FILTER_INT_TIME = "filter_int_time";
            TUBE_FLUSH_TIME = "tube_flush_time";
            CHAMBER_FLUSH_TIME = "chamber_flush_time";
            MEAS_REP_TIME = "meas_rep_time";
            IR_READY_TIME = "ir_ready_time";
            CHOPPER_READY_TIME = "chopper_ready_time";
            OUTPUT_X_O2_LW = "output_x_o2_lw";
            OUTPUT_X_O2_SW = "output_x_o2_sw";
            REPORT_BLOCK_0 = "report_block_0";
            REPORT_BLOCK_1 = "report_block_1";
            REPORT_BLOCK_2 = "report_block_2";
            REPORT_BLOCK_3 = "report_block_3";
            HYDROGEN = "hydrogen";
            WATER = "water";
            CARBONDIOXIDE = "carbon_dioxide";
            CARBONMONOXIDE = "carbon_monoxide";
            ETHYLENE = "ethylene";
            ETHANE = "ethane";
            METHANE = "methane";
            ACETYLENE = "acetylene";
            VAPOUR = "vapour";
            ETHANOL = "ethanol";
            BLANK = "blank";
            CAP_WATER = "cap_water";
            PAS_WATER = "pas_water";
            AW = "aw";
            GOOD = "good";
            RELAT_SAT = "relat_sat";
            DELTA_ETHY_LIN = "delta_ethy_lin";
            TEMP = "temp";
            W_NHC = "w_nhc";
            EXTR_TEMP = "extr_temp";
            NORM_TEMP = "norm_temp";
            NORM_PRES = "norm_pres";
            ZW_OIL = "zw_oil";
            KW_OIL = "kw_oil";
            B_EXCH = "b_exch";
            C_OFFSET = "c_offset";
            HYDR_CONSUM = "hyrd_consum";
            TDCG = "tdcg";
            ROGERS1 = "rogers1";
            ROGERS2 = "rogers2";
            ROGERS3 = "rogers3";
            ROGERS4 = "rogers4";
            SHL = "shl";
            TDH = "tdh";
            KEY_GAS = "key_gas";
            ETRA_PATTERN = "etra_pattern";
            ERROR_CODE = "error_code";
            SGCF = "sgcf";
            CONS = "cons";
            SENS = "sens";
            // T_0 through T_9 and P_0 through P_9 hold uppercase values, so a case-sensitive match
            // against t_0 finds nothing.
            T_0 = "T_0";
            T_1 = "T_1";
            T_2 = "T_2";
            T_3 = "T_3";
            T_4 = "T_4";
            T_5 = "T_5";
            T_6 = "T_6";
            T_7 = "T_7";
            T_8 = "T_8";
            T_9 = "T_9";
            P_0 = "P_0";
            P_1 = "P_1";
            P_2 = "P_2";
            P_3 = "P_3";
            P_4 = "P_4";
            P_5 = "P_5";
            P_6 = "P_6";
            P_7 = "P_7";
            P_8 = "P_8";
            P_9 = "P_9";
            RESULT = "result";
            LEAK = "leak";
            BLOCKAGE = "blockage";
            WEAK_PUMP = "weak_pump";

            HydrKc = "kc";
            HydrConc = "conc";
            HydrPeak = "peak";
            // Holds factory, the same word that appears as a segment in PointPath values such as
            // |factory, though here it is used as a Name.
            HydrKcAvg = "factory";
            Index = "index";
            
            // Keys are listed out of numeric order, and Dictionary promises no enumeration order,
            // so entries are meant to be looked up by key. A repeated key would make Add throw
            // here and the whole type fail to initialize.
            PGA = new Dictionary<uint, string>
            {
                {0, INTERFACE_STATUS}, 
                {30, SYSTEM_STATUS}, 
                {28, SERIAL_NO}, 
                {31, SW_REVISION}, 
                {25, AUX_IN_OUT}, 
                {41, TOI}, 
                {50, ANI}, 
                {53, SPV}, 
                {99, CHE}, 
                {119, TK_RAW},
                {122, PI},
                {207, RHOWU},
                {209, IRL},
                {233, IR_SOURCE},
                {253, TKI},
                {254, TMI},
                {255, TWU},
                {257, PKI},
                {348, MIC1},
                {349, MIC2},
                {350, OIL_AVG},
                {351, HUM_AVG},
                {353, H2MAX_SEARCH_SEC},
                {2768, CONFIGURATION},
                {243, PUMP_STATE},
                {2804, FILTER_RELAX_TIME},
                {2805, FILTER_INT_TIME},
                {2816, TUBE_FLUSH_TIME},
                {2820, CHAMBER_FLUSH_TIME},
                {2825, MEAS_REP_TIME},
                {2826, IR_READY_TIME},
                {2827, CHOPPER_READY_TIME},
                {195, OUTPUT_X_O2_LW},
                {333, OUTPUT_X_O2_SW},
                {2, REPORT_BLOCK_0},
                {3, REPORT_BLOCK_1},
                {4, REPORT_BLOCK_2},
                {5, REPORT_BLOCK_3}
            };
        }
    }
}
