using MiriTo.Common.BusinessObjects;

namespace MiriTo.Tests
{
    /// <summary>
    /// Cycle data as the analyser reports it, written into AppData the way the services add it.
    /// Pressure and temperature equal the normal ones, so the calculations' ratios are 1.
    /// </summary>
    internal static class Samples
    {
        // Carrier, wick, sample and two trailing cycles: H2, H2O, CO2, CO, C2H4, C2H6, CH4, C2H2.
        public static readonly float[][] OilCycles =
        {
            new float[] { 1, 5000, 400, 2, 1, 1, 1, 0.5f },
            new float[] { 20, 6000, 900, 10, 30, 20, 25, 4 },
            new float[] { 15, 7000, 1000, 12, 32, 22, 27, 5 },
            new float[] { 5, 6500, 700, 5, 10, 8, 9, 2 },
            new float[] { 3, 6200, 600, 2, 6, 5, 6, 1 }
        };

        public static readonly float[] CycleMinutes = { 1, 3, 4, 6, 8 };

        public static ConcData Conc(float[] gases)
        {
            return new ConcData
            {
                hydrogen = gases[0], water = gases[1], carbon_dioxide = gases[2], carbon_monoxide = gases[3],
                ethylene = gases[4], ethane = gases[5], methane = gases[6], acetylene = gases[7]
            };
        }

        /// <summary>
        /// A cycle whose sensor readings all lie inside the standard error limits.
        /// </summary>
        public static CycleData Cycle(float[] gases, float minutes)
        {
            CycleData cycle = new CycleData();
            cycle.conc_lw = Conc(gases);
            cycle.conc_sw = Conc(gases);
            cycle.misc.ti = minutes;
            cycle.misc.toi = 293.15f;
            cycle.misc.pi = 101.3f;
            cycle.misc.pki = 96f;
            cycle.misc.tki = cycle.misc.tmi = cycle.misc.twu = 300f;
            cycle.misc.spv = 85f;
            cycle.misc.mic1 = cycle.misc.mic2 = 0.5f;
            return cycle;
        }

        public static AppData OilRun()
        {
            AppData data = AppData.Instance;
            data.Cleanup();
            data.measType = MeasType.Oil;
            data.oilType = OilType.MineralOil;
            data.comment = "after repair";
            data.asset.EquipType = EquipmentType.Transformer;
            data.asset.Equipment = "T1";
            data.asset.Location = "North yard";
            data.asset.SamplingPoint = "Bottom valve";
            data.asset.MfrName = "Maker";
            data.asset.MfrModel = "M-40";
            data.asset.Serial = "SN-7";
            data.ClearMeasData();

            for (int i = 0; i < OilCycles.Length; i++)
                data.Add(Cycle(OilCycles[i], CycleMinutes[i]));

            float[] humidity = { 60, 75, 82 };
            for (int i = 0; i < humidity.Length; i++)
                data.Add(new MoistData { t_min = 0.6f + i, t_oil_avg = 293.15f, hum_avg = humidity[i] });

            return data;
        }
    }
}
