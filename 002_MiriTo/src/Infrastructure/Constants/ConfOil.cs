/*
 * Fixed timing and PGA settings for each measurement cycle of the revD hardware. CycleConf is a
 * plain bag of public fields, and CycleConfConst holds one static instance per cycle. ConfOilRevD,
 * ConfGasRevD and ConfSysCheckRevD expose these instances through properties. Every property hands
 * back the same shared static object, and the static fields are neither readonly nor copied. A
 * write through any returned instance or a reassignment of a field therefore changes what every
 * later caller sees.
 */
namespace MiriTo.Infrastructure.Constants
{
    // Delphi ported configuration of oil measurement
    internal sealed class CycleConf
    {
        /// <summary>
        /// The eleven filter step durations. Every preset below sets time_filter10 to 0, and most
        /// larger presets use 2800 for steps 04 to 07 and 09.
        /// </summary>
        public float time_filter01;
        public float time_filter02;
        public float time_filter03;
        public float time_filter04;
        public float time_filter05;
        public float time_filter06;
        public float time_filter07;
        public float time_filter08;
        public float time_filter09;
        public float time_filter10;
        public float time_filter11;
        /// <summary>
        /// The two flush durations vary between presets that otherwise match. The tube flush is 0
        /// in oil_2_d, gas_d and system_check_d, and the chamber flush is 0 only in system_check_d.
        /// </summary>
        public float time_tube_flush;
        public float time_chamber_flush;
        public float time_meas_repeat;
        /// <summary>
        /// Stored as float although every preset assigns a whole number.
        /// </summary>
        public float pga_config;                      // PGA-csatorna konfiguráció
        public ushort pga_status_start;               // Mérés indulását jelző státusz bit
        public ushort pga_status_read;                // A mérés olvasást jelző státusz bit

        // total sum of runtime for a cycle in seconds
        public int total_seconds;

    }




    // Known configurations for revD hardware
    internal sealed class ConfOilRevD : IConfOil
    {
        /// <summary>
        /// Maps each oil cycle role to a preset. Zero and Interim point to oil_0_d and oil_1_d,
        /// which hold identical values, so either returns the same settings.
        /// </summary>
        public CycleConf Zero { get { return CycleConfConst.oil_0_d; } }
        public CycleConf Interim { get { return CycleConfConst.oil_1_d; } }
        /// <summary>
        /// Main and GasWashout differ only in flush timing. Main uses tube 0 and chamber 1500,
        /// while GasWashout uses 500 and 3500. This gives 236 and 261 total seconds.
        /// </summary>
        public CycleConf Main { get { return CycleConfConst.oil_2_d; } }
        public CycleConf GasWashout { get { return CycleConfConst.oil_3_d; } }
        /// <summary>
        /// Interferent matches GasWashout in every timing field and in total_seconds, and differs
        /// only in pga_config (21899 instead of 21897).
        /// </summary>
        public CycleConf Interferent { get { return CycleConfConst.oil_4_d; } }
    }


    // Known configurations for revD hardware
    internal sealed class ConfGasRevD : IConfGas
    {
        /// <summary>
        /// The gas cycle exposes only Zero, backed by gas_d.
        /// </summary>
        public CycleConf Zero { get { return CycleConfConst.gas_d; } }
    }

    // Known configurations for revD hardware
    internal sealed class ConfSysCheckRevD : IConfGas
    {
        /// <summary>
        /// Uses the IConfGas shape, so the system check is reached through the same single Zero
        /// property as the gas cycle.
        /// </summary>
        public CycleConf Zero { get { return CycleConfConst.system_check_d; } }
    }

    // Constants from Delphi
    // choices to experiment with them to optimize
    internal static class CycleConfConst
    {
        /// <summary>
        /// Short cycle preset with 91 total seconds. Filter 07 at 1400 is its longest step, and it
        /// has the 500/1500 tube and chamber flush.
        /// </summary>
        public static CycleConf oil_0_d = new CycleConf
        {
            time_filter01 = 800.0f,
            time_filter02 = 500.0f,
            time_filter03 = 100.0f,
            time_filter04 = 100.0f,
            time_filter05 = 100.0f,
            time_filter06 = 100.0f,
            time_filter07 = 1400.0f,
            time_filter08 = 100.0f,
            time_filter09 = 100.0f,
            time_filter10 = 0.0f,
            time_filter11 = 800.0f,
            time_tube_flush = 500.0f,
            time_chamber_flush = 1500.0f,
            time_meas_repeat = 0.0f,
            pga_config = 21899.0f,
            pga_status_start = 41602,           //$A282
            pga_status_read = 9732,             // $2604
            total_seconds = 91
        };


        // Measurement configuration of the gases in the transformer oil
        public static CycleConf oil_1_d = new CycleConf
        {
            time_filter01 = 800.0f,
            time_filter02 = 500.0f,
            time_filter03 = 100.0f,
            time_filter04 = 100.0f,
            time_filter05 = 100.0f,
            time_filter06 = 100.0f,
            time_filter07 = 1400.0f,
            time_filter08 = 100.0f,
            time_filter09 = 100.0f,
            time_filter10 = 0.0f,
            time_filter11 = 800.0f,
            time_tube_flush = 500.0f,
            time_chamber_flush = 1500.0f,
            time_meas_repeat = 0.0f,
            pga_config = 21899.0f,
            pga_status_start = 41602,           //$A282
            pga_status_read = 9732,             // $2604
            total_seconds = 91
        };

        /// <summary>
        /// Long preset with 236 total seconds and no tube flush. It is the only oil preset with
        /// pga_config 21897 and a zero tube flush.
        /// </summary>
        public static CycleConf oil_2_d = new CycleConf
        {
            time_filter01 = 1500.0f,
            time_filter02 = 500.0f,
            time_filter03 = 1500.0f,
            time_filter04 = 2800.0f,
            time_filter05 = 2800.0f,
            time_filter06 = 2800.0f,
            time_filter07 = 2800.0f,
            time_filter08 = 100.0f,
            time_filter09 = 2800.0f,
            time_filter10 = 0.0f,
            time_filter11 = 1500.0f,
            time_tube_flush = 0.0f,
            time_chamber_flush = 1500.0f,
            time_meas_repeat = 0.0f,
            pga_config = 21897.0f,
            pga_status_start = 41602,           //$A282
            pga_status_read = 9732,             // $2604
            total_seconds = 236
        };

        /// <summary>
        /// Same filter steps as oil_2_d but with a 500 tube flush and a 3500 chamber flush. The
        /// extra time brings the total to 261.
        /// </summary>
        public static CycleConf oil_3_d = new CycleConf
        {
            time_filter01 = 1500.0f,
            time_filter02 = 500.0f,
            time_filter03 = 1500.0f,
            time_filter04 = 2800.0f,
            time_filter05 = 2800.0f,
            time_filter06 = 2800.0f,
            time_filter07 = 2800.0f,
            time_filter08 = 100.0f,
            time_filter09 = 2800.0f,
            time_filter10 = 0.0f,
            time_filter11 = 1500.0f,
            time_tube_flush = 500.0f,
            time_chamber_flush = 3500.0f,
            time_meas_repeat = 0.0f,
            pga_config = 21897.0f,
            pga_status_start = 41602,           //$A282
            pga_status_read = 9732,             // $2604
            total_seconds = 261
        };

        /// <summary>
        /// Identical to oil_3_d except for pga_config, which is 21899.
        /// </summary>
        public static CycleConf oil_4_d = new CycleConf
        {
            time_filter01 = 1500.0f,
            time_filter02 = 500.0f,
            time_filter03 = 1500.0f,
            time_filter04 = 2800.0f,
            time_filter05 = 2800.0f,
            time_filter06 = 2800.0f,
            time_filter07 = 2800.0f,
            time_filter08 = 100.0f,
            time_filter09 = 2800.0f,
            time_filter10 = 0.0f,
            time_filter11 = 1500.0f,
            time_tube_flush = 500.0f,
            time_chamber_flush = 3500.0f,
            time_meas_repeat = 0.0f,
            pga_config = 21899.0f,
            pga_status_start = 41602,           //$A282
            pga_status_read = 9732,             // $2604
            total_seconds = 261
        };

        /// <summary>
        /// Identical to oil_2_d except for pga_config, which is 21899 instead of 21897. The total
        /// stays at 236.
        /// </summary>
        public static CycleConf gas_d = new CycleConf
        {
            time_filter01 = 1500.0f,
            time_filter02 = 500.0f,
            time_filter03 = 1500.0f,
            time_filter04 = 2800.0f,
            time_filter05 = 2800.0f,
            time_filter06 = 2800.0f,
            time_filter07 = 2800.0f,
            time_filter08 = 100.0f,
            time_filter09 = 2800.0f,
            time_filter10 = 0.0f,
            time_filter11 = 1500.0f,
            time_tube_flush = 0.0f,
            time_chamber_flush = 1500.0f,
            time_meas_repeat = 0.0f,
            pga_config = 21899.0f,
            pga_status_start = 41602,           //$A282
            pga_status_read = 9732,             // $2604
            total_seconds = 236
        };

        /// <summary>
        /// Has both flush durations at 0 and its own pga_config of 21768. Its total of 231 is the
        /// lowest among the long presets.
        /// </summary>
        public static CycleConf system_check_d = new CycleConf
        {
            time_filter01 = 1500.0f,
            time_filter02 = 500.0f,
            time_filter03 = 1500.0f,
            time_filter04 = 2800.0f,
            time_filter05 = 2800.0f,
            time_filter06 = 2800.0f,
            time_filter07 = 2800.0f,
            time_filter08 = 100.0f,
            time_filter09 = 2800.0f,
            time_filter10 = 0.0f,
            time_filter11 = 1500.0f,
            time_tube_flush = 0.0f,
            time_chamber_flush = 0.0f,
            time_meas_repeat = 0.0f,
            pga_config = 21768.0f,
            pga_status_start = 41602,           //$A282
            pga_status_read = 9732,             // $2604
            total_seconds = 231
        };
    }
}
