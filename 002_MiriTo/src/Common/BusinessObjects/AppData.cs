using System;
using System.IO;
using System.Xml.Serialization;
using MiriTo.Common.Helpers;

namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// The run in hand, shared by the services, the calculations, the database and the screens:
    /// the sample details, the measured cycles, the results and the errors. Saved as XML by
    /// Serializer: the details to FlashFx.AppDataPath, the whole run to the results folder.
    /// </summary>
    [Serializable]
    public class AppData
    {
        public static readonly AppData Instance = new AppData();

        private const int DefaultPurgeTime = 5;

        public int id;
        public MeasType measType;
        public OilType oilType;
        public CalcMethod calcMethod;
        public H2Calibration h2Calibr;
        public DateTime dateTime;
        public string comment = string.Empty;
        public int purgeTime = DefaultPurgeTime;

        public Asset asset = new Asset();
        public CalcData calcData = new CalcData();
        public MeasData measData = new MeasData();
        public ResultData resultData = new ResultData();
        public ErrorData errorData = new ErrorData();
        public SGCData sgcData = new SGCData();
        public LeakData leakData = new LeakData();
        public GasLimits caution = new GasLimits();
        public GasLimits warning = new GasLimits();

        /// <summary>
        /// Set when the user leaves a measurement without the system flush it asked for.
        /// </summary>
        [XmlIgnore]
        public bool SystemFlushRequried;

        /// <summary>
        /// Public for the XML serializer only; the program uses Instance.
        /// </summary>
        public AppData()
        {
        }

        /// <summary>
        /// A run that got to its calculation, without a stuck microphone or too little moisture.
        /// </summary>
        public bool IsMeasSucceed
        {
            get { return calcMethod != CalcMethod.None && !IsFatalError; }
        }

        /// <summary>
        /// The errors that stop a run: a stuck microphone or too little moisture.
        /// </summary>
        public bool IsFatalError
        {
            get { return errorData.mic_error || errorData.low_moist_error; }
        }

        public bool IsSystemCheckError
        {
            get { return errorData.system_check_error; }
        }

        public bool IsSystemCheckH2LimError
        {
            get { return errorData.system_check_h2lim_error; }
        }

        public bool IsSystemCheckH2FlushError
        {
            get { return errorData.system_check_flush_error; }
        }

        public void Add(CycleData data)
        {
            measData.conc_lw.Add(data.conc_lw);
            measData.conc_sw.Add(data.conc_sw);
            measData.misc.Add(data.misc);
        }

        public void Add(MoistData data)
        {
            measData.moist.Add(data);
        }

        /// <summary>
        /// A code is listed once, however often the checks find it.
        /// </summary>
        public void AddError(ErrorCode code)
        {
            if (!errorData.code_list.Contains(code))
                errorData.code_list.Add(code);
        }

        /// <summary>
        /// Takes the settings a calculation uses from the configuration: moisture sensor, direct
        /// moisture factors, hydrogen sensor factors (consumption for oil, test gas for gas and
        /// system check) and the current gas limits.
        /// </summary>
        public void ApplyConfig()
        {
            AppConf.MoistSensor sensor = AppConf.MoistSensors.Current;
            calcData.kw_oil = sensor.KWoil;
            calcData.zw_oil = sensor.ZWoil;
            calcData.b_exch = AppConf.DirectMoistureBexch;
            calcData.c_offset = AppConf.DirectMoistureCoffset;

            sgcData.FromAppConf();
            calcData.hydr_consum = measType.IsOil() ? sgcData.ConsActive : measType.IsSampleMeas() ? sgcData.SGCFactive : 1f;

            AppConf.ResultLimit limits = AppConf.ResultLimits.Current;
            caution.CopyFrom(limits.Caution.Snap);
            warning.CopyFrom(limits.Warning.Snap);
        }

        /// <summary>
        /// Starts a run: its data, results and errors are cleared, the time is taken and the
        /// configuration applied.
        /// </summary>
        public void ClearMeasData()
        {
            measData.Clear();
            resultData.Clear();
            errorData.Clear();
            leakData.Clear();
            calcMethod = CalcMethod.None;
            dateTime = DateTime.UtcNow;
            ApplyConfig();
        }

        /// <summary>
        /// Back to an empty run with the sample details last saved by SaveMeasDetails.
        /// </summary>
        public void Cleanup()
        {
            measData.Clear();
            resultData.Clear();
            errorData.Clear();
            leakData.Clear();
            sgcData.Reset();
            id = 0;
            calcMethod = CalcMethod.None;
            h2Calibr = H2Calibration.None;
            purgeTime = DefaultPurgeTime;
            SystemFlushRequried = false;

            AppData details = File.Exists(FlashFx.AppDataPath) ? Serializer.Load<AppData>(FlashFx.AppDataPath) : new AppData();
            measType = details.measType;
            oilType = details.oilType;
            comment = details.comment;
            asset = details.asset;
            calcData.extr_temp = details.calcData.extr_temp;
            calcData.norm_temp = details.calcData.norm_temp;
        }

        /// <summary>
        /// Keeps the sample details for the next run, also over a restart.
        /// </summary>
        public void SaveMeasDetails()
        {
            Serializer.Save(this, FlashFx.AppDataPath);
        }

        /// <summary>
        /// Writes the whole run as XML to the results folder, when the debug setting asks for it.
        /// </summary>
        public void SaveToResults()
        {
            if (AppConf.DebugSaveToResults)
                Serializer.Save(this, FlashFx.AppDataResultsPath);
        }

        /// <summary>
        /// Replaces the measured cycles with those of the measurement-mode file, a run saved by
        /// SaveToResults; false when there is no such file.
        /// </summary>
        public bool UseMockData()
        {
            if (!File.Exists(FlashFx.MockDataPath))
                return false;

            MeasData mock = Serializer.Load<AppData>(FlashFx.MockDataPath).measData;
            measData.Clear();
            measData.conc_lw.AddRange(mock.conc_lw);
            measData.conc_sw.AddRange(mock.conc_sw);
            measData.misc.AddRange(mock.misc);
            measData.moist.AddRange(mock.moist);
            return true;
        }
    }
}
