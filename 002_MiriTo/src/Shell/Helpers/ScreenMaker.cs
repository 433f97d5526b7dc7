/*
 * Runs each concrete presenter that implements IScreenCapture, one at a time, and asks it to
 * capture its own screen under a numbered group and a numbered description. Start finds these
 * types by reflection and sorts them into seven groups by type name. It then switches the shared
 * AppConf into capture mode with the standard gas format and fills AppData with fixed sample
 * values through InitAppData. Next it starts each presenter through ViewManager and triggers the
 * capture. Last, it puts the gas format back and turns capture mode off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.Interfaces;
using MiriTo.UI.MVP;

namespace MiriTo.Shell.Helpers
{
    /// <summary>
    /// Holds no state of its own; everything it changes lives in AppConf and the AppData singleton.
    /// </summary>
    internal static class ScreenMaker
    {
        /// <summary>
        /// The order matters: it sets the config and sample data, then calls ScreenCapture.Init,
        /// then runs the capture loop, then restores the config.
        /// </summary>
        public static void Start()
        {
            // GetInterfaces also returns interfaces inherited from base types, so subclasses count
            // too. Each type that matches is later built with Activator.CreateInstance, which
            // needs a parameterless constructor.
            var types = System.Reflection.Assembly.GetExecutingAssembly().GetTypes()
                .Where(x => x.IsAbstract.Equals(false) && x.GetInterfaces().Contains(typeof(IScreenCapture)))
                .ToList();

            #region Presenters
            // Entries are compared with Type.Name, which has no namespace. A listed name with no
            // matching type adds nothing. Capture order inside a group follows the order GetTypes
            // returns, not the order of these arrays.
            var group1 = new[]
            {
                "MainPresenter",
                "SelfTestPresenter",
                "SetupPresenter",
                "SetupLocalPresenter",
                "SetupIconsPresenter",
                "GasLimitsEditPresenter",
                "TimeZoneSelectPresenter",
                "SetupNumberFormatPresenter",
                "MoistSensorSelectPresenter",
                "GasLimitsSetupSelectPresenter",
                "CustomerSetupOilTypePresenter",
                "SystemPresenter",
                "LanguageSelectPresenter",
                "AboutPresenter",
                "PCSyncPresenter",
                "WelcomePresenter",
                "GoodbyePresenter"
            };

            var group2 = new[]
            {
                "SelectRecordPresenter",
                "ResultsPresenter",
                "ResultAdvancedPresenter",
                "ResultAdvancedSavedPresenter",
                "ViewResultNewMeasStoredPresenter",
                "ViewResultStoredPresenter",
                "AnalysisPresenter",
                "AnalysisSavedPresenter",
                "GasLimitsViewPresenter",
                "GasLimitsViewSavedPresenter",
                "DiagnosisPresenter",
                "DiagnosisSavedPresenter",
                "KeyGasInstructionPresenter",
                "KeyGasInstructionSavedPresenter",
                "KeyGasPresenter",
                "KeyGasSavedPresenter",
                "RogerInstructionPresenter",
                "RogerInstructionSavedPresenter",
                "RogersRatiosPresenter",
                "RogersRatiosSavedPresenter",
                "DuvalInstructionPresenter",
                "DuvalInstructionSavedPresenter",
                "DuvalsTrianglePresenter",
                "DuvalsTriangleSavedPresenter",
                "ETRADiagramInstructionPresenter",
                "ETRADiagramInstructionSavedPresenter",
                "ETRADiagramPresenter",
                "ETRADiagramSavedPresenter",
                "NoETRADiagnosisInstructionPresenter",
                "NoETRADiagnosisInstructionSavedPresenter",
                "ETRAGasPatternInstructionPresenter",
                "ETRAGasPatternInstructionSavedPresenter",
                "ETRAGasPatternPresenter",
                "ETRAGasPatternSavedPresenter",
                "NoAnalysisInstructionPresenter"
            };

            var group3 = new[]
            {
                "EquipTypePresenter",
                "LocationSelectPresenter",
                "EquipmentSelectPresenter",
                "SampPointSelectPresenter",
                "MfrNameSelectPresenter",
                "MfrModelSelectPresenter",
                "SerialSelectPresenter",
                "OptionDetailsPresenter",
                "CustomerOilTypePresenter",
                "GasLimitsMeasDetailsSelectPresenter"
            };

            var group4 = new[]
            {
                "InstallOilBottleInstruction",
                "InstallGasBottleInstruction",
                "OilMeasStageOnePresenter",
                "InjectOilInstruction",
                "InjectGasInstruction",
                "OilMeasStageTwoPresenter",
                "ViewResultNewMeasPresenter",
                "FilterChangePresenter",
                "InjectTimeoutInstruction",
                "CleanUpInstruction",
                "TypePurgeTimePresenter",
                "TempProbePresenter",
                "ErrorCheckZeroPresenter",
                "ErrorCheckFinalPresenter",
                "ErrorCheckCautionAmbientPresenter",
                "ErrorCheckCautionAmbientFinalPresenter",
                "ErrorCheckResolvePresenter",
                "OilTempEqualPresenter",
                "MicRepairPresenter",
                "LowMoistInstruction"
            };

            var group5 = new[]
            {
                "InstallSystemCheckBottleInstruction",
                "SystemCheckStageOnePresenter",
                "InjectSystemCheckInstruction",
                "SystemCheckStageTwoPresenter",
                "SystemCheckResultPresenter",
                "SystemCheckResultRetryPresenter",
                "SystemCheckGasTubeCanceledPresenter",
                "SystemCheckBottleCleanUpPresenter",
                "SystemCheckBottleCanceledPresenter",
                "SystemCheckInstallBottleInstruction",
                "SystemCheckStageThreePresenter",
                "SystemCheckStageThreePurgingPresenter",
                "SystemCheckCompletedPresenter",
                "SystemCheckDetailsPresenter",
                "SystemCheckCaseTempInstruction",
                "SystemCheckFlushErrorInstruction"
            };

            var group6 = new[]
            {
                "SystemFlushInstruction",
                "LeakTestInstruction",
                "TypeFlushTimePresenter",
                "SystemFlushPresenter",
                "LeakTestPresenter",
                "SystemFlushResultInstruction",
                "LeakTestResultInfoPresenter"
            };

            var group7 = new[]
            {
                "SetFilterAssetItemsPresenter",
                "SetFilterProbeItemsPresenter",
                "EquipmentResultPresenter",
                "EquipTypeResultsPresenter",
                "DateSpanPresenter",
                "MfrNameResultPresenter",
                "LocationResultPresenter",
                "SampPointResultPresenter",
                "SerialResultPresenter",
                "FilterResultsPresenter",
                "FilterMeasTypeListSelectPresenter",
                "FilterOilTypeListSelectPresenter",
                "FilterViewAllPresenter",
                "SelectRecordPresenter",
                "ErrorCheckSavedPresenter",
                "ErrorCheckResolveSavedPresenter",
                "NoAnalysisInstructionSavedPresenter"
            };
            #endregion

            # region screen groups and descriptions
            // The keys "01" to "07" are passed to CaptureScreen as the group id. A type whose name
            // is in no array is never captured. SelectRecordPresenter appears in both group2 and
            // group7, so it is captured under both "02" and "07".
            var typeLists = new Dictionary<string, IEnumerable<Type>>()
            {
                { "01", types.Where(x => group1.Contains(x.Name)).ToArray() },
                { "02", types.Where(x => group2.Contains(x.Name)).ToArray() },
                { "03", types.Where(x => group3.Contains(x.Name)).ToArray() },
                { "04", types.Where(x => group4.Contains(x.Name)).ToArray() },
                { "05", types.Where(x => group5.Contains(x.Name)).ToArray() },
                { "06", types.Where(x => group6.Contains(x.Name)).ToArray() },
                { "07", types.Where(x => group7.Contains(x.Name)).ToArray() },
            };

            // Collects the distinct CaptureName prefixes in the order they are first seen. A
            // prefix's position in this list is its description number. The list is shared across
            // all groups, so a prefix first met in "01" keeps the same number in later groups. The
            // 10 is only the starting capacity.
            var namesDescr = new List<string>(10);
            #endregion

            #region prepare
            // The user's gas format is saved here so it can be put back after the loop.
            var oldGasValue = AppConf.GasFormat;
            AppConf.GasFormat = GasFormat.Standard;
            AppConf.ScreenCapture = true;

            // Fills AppData before ScreenCapture.Init and before any presenter starts, so every
            // screen shows the same data.
            InitAppData();

            ScreenCapture.Init();
            #endregion

            foreach (var typeGroup in typeLists)
            {
                foreach (var type in typeGroup.Value)
                {
                    var item = Activator.CreateInstance(type) as IScreenCapture;
                    if (item != null)
                    {
                        // Takes the text before the first underscore. For example,
                        // "Analysis_Saved" gives "Analysis", and a name with no underscore is used
                        // whole.
                        var descriptionKey = item.CaptureName.Split(new char[] { '_' })[0];

                        // The prefix is added only the first time it is seen, so its index never
                        // changes for later screens.
                        if (namesDescr.Any(x => x == descriptionKey) == false)
                            namesDescr.Add(descriptionKey);

                        // Whatever presenter is running is stopped before the new instance starts.
                        // If the type does not derive from Presenter, the "as" cast passes null.
                        ViewManager.StopPresenter();
                        ViewManager.StartPresenter(item as Presenter);

                        // FindIndex is zero-based. The first prefix ever added gets 0, the next
                        // new one gets 1, and so on.
                        item.CaptureScreen(typeGroup.Key, namesDescr.FindIndex(x => x == descriptionKey));
                    }
                }
            }

            // This restores the values changed in the prepare step.
            AppConf.GasFormat = oldGasValue;
            AppConf.ScreenCapture = false;
        }

        /// <summary>
        /// Resets the AppData singleton and fills it with fixed oil-measurement results, asset
        /// fields and two errors, so captured screens have content to show.
        /// </summary>
        private static void InitAppData()
        {
            var Data = AppData.Instance;

            // Cleanup runs before ApplyConfig, so the config is applied to a cleared instance and
            // leftover results do not leak into the screens.
            Data.Cleanup();

            Data.ApplyConfig();

            // These fields are set as a mineral oil measurement.
            Data.measType = MeasType.Oil;
            Data.oilType = OilType.MineralOil;
            // The concentrations and the totals below are written as fixed literals. Nothing in
            // InitAppData derives any one of them from the others.
            Data.resultData.conc.hydrogen = 0.51663f;
            Data.resultData.conc.water = 16.533f;
            Data.resultData.conc.carbon_dioxide = 344.922f;
            Data.resultData.conc.carbon_monoxide = 6.77331f;
            Data.resultData.conc.ethylene = 7.95133f;
            Data.resultData.conc.ethane = 7.24803f;
            Data.resultData.conc.methane = 3.99933f;
            Data.resultData.conc.acetylene = 0.24633f;
            Data.resultData.conc.ethanol = 0.0000f;

            Data.resultData.tdcg = 26.73488f;
            Data.resultData.tdh = 19.44509f;
            Data.resultData.shl = 0.1058f;
            Data.resultData.relat_sat = 8.646f;

			// The asset fields are short numbered placeholder strings for the asset-selection and
			// result screens.
			Data.asset.EquipType = EquipmentType.Transformer;
            Data.asset.Equipment = "equip_1";
            Data.asset.Location = "loc_1";
            Data.asset.MfrName = "mfr_1";
            Data.asset.MfrModel = "mdl_1";
            Data.asset.SamplingPoint = "sp_1";
            Data.asset.Serial = "sn_1";

            // Records one hydrogen and one carbon dioxide error code, giving the error-related
            // screens something to display.
            Data.AddError(ErrorCode.H2_LOWER_T0);
            Data.AddError(ErrorCode.CO2_UPPER_T0);
        }
    }
}
