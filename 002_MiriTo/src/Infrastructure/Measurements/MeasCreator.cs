/*
 * Builds the measurement service that fits AppConf.MeasMode and appData.measType, and keeps it in
 * one of three static slots: oil/gas, system check or system test. ActiveService returns the first
 * filled slot, and DestroyService cancels and clears every filled slot. NoPga mode wins over the
 * sample type in all three factories, so in that mode they never throw. Outside NoPga mode, a type
 * that does not fit the factory throws an Exception naming the type.
 */
namespace MiriTo.Infrastructure.Measurements
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Infrastructure.Interfaces;

    internal static class MeasCreator
    {
        private static readonly AppData appData = AppData.Instance;
        public static OilGasService OilGasService { get; private set; }
        public static SystemCheckService SystemCheckService { get; private set; }
        public static BaseService SystemTestService { get; private set; }

        /// <summary>
        /// Slots are checked in a fixed order, so if more than one is filled the oil/gas service
        /// wins, then system check, then system test; null when all are empty.
        /// </summary>
        public static IMeasService ActiveService
        {
            get
            {
                if (OilGasService != null) { return OilGasService; }
                if (SystemCheckService != null) { return SystemCheckService; }
                if (SystemTestService != null) { return SystemTestService; }
                return null;
            }
        }

        /// <summary>
        /// Each filled slot is canceled before it is cleared; a BaseService's Cancel blocks for 500
        /// ms, so clearing several slots adds up.
        /// </summary>
        public static void DestroyService()
        {
            if (OilGasService != null) { OilGasService.Cancel(); OilGasService = null; }
            if (SystemCheckService != null) { SystemCheckService.Cancel(); SystemCheckService = null; }
            if (SystemTestService != null) { SystemTestService.Cancel(); SystemTestService = null; }
        }

        /// <summary>
        /// Overwrites the OilGasService slot without canceling any service already stored there;
        /// only DestroyService cancels.
        /// </summary>
        public static OilGasService CreateOilGas()
        {
            if (AppConf.MeasMode.Equals(MeasMode.NoPga)) { OilGasService = new NoPgaMeasurementService(); }
            else if (appData.measType.IsOil()) { OilGasService = new OilMeasurementService(); }
            else if (appData.measType.IsGas()) { OilGasService = new GasMeasurementService(); }
            else { throw new Exception(string.Format("MeasCreator.CreateOilGas SampleType '{0}' is wrong.\nMust be Oil or Gas", appData.measType)); }
            return OilGasService;
        }

        /// <summary>
        /// Same pattern as CreateOilGas, but only a SystemCheck type is accepted outside NoPga
        /// mode.
        /// </summary>
        public static SystemCheckService CreateSystemCheck()
        {
            if (AppConf.MeasMode.Equals(MeasMode.NoPga)) { SystemCheckService = new NoPgaSystemCheckService(); }
            else if (appData.measType.IsSystemCheck()) { SystemCheckService = new SystemCheckService(); }
            else { throw new Exception(string.Format("MeasCreator.CreateSystemCheck SampleType '{0}' is wrong.\nMust be SystemCheck", appData.measType)); }
            return SystemCheckService;
        }

        /// <summary>
        /// Outside NoPga mode, SystemFlush is tested before LeakTest; any other type throws.
        /// </summary>
        public static BaseService CreateSystemTest()
        {
            if (AppConf.MeasMode.Equals(MeasMode.NoPga)) { SystemTestService = new NoPgaTestService(); }
            else if (appData.measType.IsSystemFlush()) { SystemTestService = new SystemFlushService(); }
            else if (appData.measType.IsLeakTest()) { SystemTestService = new LeakTestService(); }
            else { throw new Exception(string.Format("MeasCreator.CreateSystemTest '{0}' is wrong.\nMust be SystemFlush or LeakTest", appData.measType)); }
            return SystemTestService;
        }
    }
}
