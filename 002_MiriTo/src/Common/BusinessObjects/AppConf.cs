using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using NLog;

using MiriTo.DAL.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.Resources;


namespace MiriTo.Common.BusinessObjects
{
	/// <summary>
	/// Contains all the configurations for the application.
	/// Each time an instance a appconfig or debug property is changed, then it is reflected in this class.
	/// </summary>
	internal static partial class AppConf
	{
		/// <summary>
		/// Backing store for every setting and list in this class. Load must assign it before any
		/// list is built, because the list constructors read their keys from it straight away.
		/// </summary>
		private static CacheConfig cacheConfig;

		private const int FilterWarningCount = 15;
		private const int FilterChangeCount = 20;
		private const int ProbeServiceCount = 9500;
		private const int ProbeServiceYears = 5;


		/// <summary>
		/// Order matters here: the cache first, then the lists, which load their items from the
		/// cache in their constructors, and Initialize last, because it reads the lists' counts.
		/// </summary>
		public static void Load(Database database)
		{
			cacheConfig = database.Config;

			MoistSensors = new MoistSensorList();

			ProbeLimits = new ResultLimitList("ProbeLimit");
			ResultLimits = new ResultLimitList("ResultLimit");
			
			FactoryNorms = new ResultNormList("FactoryNorms");
			CustomerNorms = new ResultNormList("CustomerNorms");
			
			ErrorLimits = new AmbientLimitsList("ErrorLimits");

			// Fills in only what is missing. On a device that already has settings, every branch
			// below is skipped except the one-time hydrogen migration check.
			Initialize();
		}

		/// <summary>
		/// Seeds first-start defaults and runs the hydrogen calibration migration. Each block is
		/// guarded by an emptiness or key check, so calling this again never creates duplicates.
		/// </summary>
		private static void Initialize()
		{
			// Initialize Moist Sensors...
			if (MoistSensors.Count == 0)
			{
				// At this point we need to create a profile.
				// This profile represents the defaults and is empty values.

				var id = MoistSensors.CreateNew("default", 30, 0.81f);
				// CreateNew returns a list index, not an Id, and SetCurrent expects an index. The
				// two only match while nothing has been removed.
				MoistSensors.SetCurrent(id);
			}

			// Initialize Result Limits...
			if (ResultLimits.Count == 0)
			{
				// At this point we need to create a profile.
				// This profile represents the defaults and is empty values.

				var id = ResultLimits.CreateNew("default", GasLimits.DefaultCaution, GasLimits.DefaultWarning);
				ResultLimits.SetCurrent(id);
			}

			// Initialize Factory Limits...
			if (FactoryNorms.Count == 0)
			{
				// Mineral oil's index is kept so it becomes the current norm. Only the two ester
				// entries get non-zero gain and offset; the others read 0 for every gas.
				var id = FactoryNorms.CreateNew(Res.OilType_MineralOil, OilType.MineralOil);

				FactoryNorms.CreateNew(Res.OilType_NaturalEster, OilType.NaturalEster, GasNorm.DefaultFR3Gain, GasNorm.DefaultFR3Offset);
				FactoryNorms.CreateNew(Res.OilType_SyntheticEster, OilType.SyntheticEster, GasNorm.DefaultMidelGain, GasNorm.DefaultMidelOffset);

				FactoryNorms.CreateNew(Res.OilType_OtherOil, OilType.OtherOil);

				FactoryNorms.SetCurrent(id);
			}

			// Intialize Custom Limits...
			if (CustomerNorms.Count == 0)
			{
				// Customer norms start with the same four oil types but no gain or offset, so
				// every gas reads 0 until it is edited.
				var id = CustomerNorms.CreateNew(Res.OilType_MineralOil, OilType.MineralOil);

				CustomerNorms.CreateNew(Res.OilType_NaturalEster, OilType.NaturalEster);
				CustomerNorms.CreateNew(Res.OilType_SyntheticEster, OilType.SyntheticEster);

				CustomerNorms.CreateNew(Res.OilType_OtherOil, OilType.OtherOil);

				CustomerNorms.SetCurrent(id);
			}

			// Intialize Error Limits...
			if (ErrorLimits.Count == 0)
			{
				// Standard is always the current error limit set. The default set depends on the
				// region, so a Japan device defaults to the Japan entry.
				int standard = ErrorLimits.CreateNewStandard();
				ErrorLimits.CreateNewIndia();
				int japan = ErrorLimits.CreateNewJapan();

				ErrorLimits.SetCurrent(standard);
				// SetDefault also takes an index. All three entries are created in this call, so
				// index and Id coincide.
				ErrorLimits.SetDefault(Region.IsJapan() ? japan : standard);
			}


			// Get the service date set.
			if (!cacheConfig.ContainsKey("ServiceDate"))
			{
				// The ServiceDate getter parses the stored text, so the key must exist before
				// CheckProbeService is read. ProbeServiceDone also resets ProbeCount to 0.
				ProbeServiceDone();
			}

			// Ensure a value to prevent crashes down the line.
			if (!cacheConfig.ContainsKey("CreationDateTime"))
			{
				// Stored as UTC text in the format the CreationDateTime getter parses.
				CreationDateTime = DateTime.UtcNow;
			}

			// This is used for updates/transfers and needs to be generated the first time the app is started.
			if (!cacheConfig.ContainsKey("Guid"))
			{
				// Written once. Later starts keep the same value because the key then exists.
				Guid = System.Guid.NewGuid().ToString();
			}


			// La versión 2.1.9.0 tenía problemas de alineamiento en la estructura
			// que guardaba los calibrados del sensor H2. Para aquellas máquinas
			// que hayan sido actualizadas a versiones posteriores manteniendo
			// nuestro fichero de configuración, hay que restaurar los valores
			// que guarda dicha estructura.
			if (new NaturalSortComparer().Compare("2.1.9.0", AppVersion) < 0)
			{
				// realign becomes true only if at least one legacy HydrImprove key is present.
				bool realign = false;
				SGCData data = new SGCData();

				if (cacheConfig.ContainsKey("HydrImprove.Oil"))
				{
					cacheConfig.Get("HydrImprove.Oil");

					// Each legacy value goes into the matching H2 factory field of the SGCData
					// structure before it is realigned.
					data.ConsFactory = HydrImproveOil;
					realign = true;
				}
				if (cacheConfig.ContainsKey("HydrImprove.SystemCheck"))
				{
					data.SGCFfactory = HydrImproveSystemCheck;
					realign = true;
				}

				if (realign)
				{
					// One-time guard: once HydrImproveRestored is stored as true, later starts
					// never realign again.
					if (HydrImproveRestored.Equals(false))
					{
						// Realign must run before ToAppConf so that the values written back are
						// the realigned ones.
						data.Realign();
						data.ToAppConf();

						HydrImproveRestored = true;
						H2SGCFfactorySet = true;
						// The factory flag is set only when the legacy Oil key exists and its
						// stored text is not exactly "1.6". The comparison is on the raw string,
						// not on a parsed float.
						H2ConsFactorySet = cacheConfig.ContainsKey("HydrImprove.Oil") &&
										  !cacheConfig.Get("HydrImprove.Oil").Equals("1.6");
					}
				}
			}
		}

		#region General
		public static bool ScreenCapture { get; set; }
		#endregion


		#region Maintanance Log
		/// <summary>
		/// Returns True if the oil filter needs to be changed.
		/// An action in the UI needs to clear this variable using the method "FilterChanged".
		/// </summary>
		public static bool CheckFilter
		{
			// True from the 20th probe use after the filter was last changed, for example
			// FilterCount 20 or more.
			get { return FilterChangeCount <= FilterCount; }
		}

		/// <summary>
		/// Returns True if the oil filter needs to be cheked and changed if needed.
		/// </summary>
		public static bool CheckFilterWarning
		{
			// The warning starts 5 uses before the change threshold, at FilterCount 15.
			get { return FilterWarningCount <= FilterCount; }
		}

		/// <summary>
		/// Returns the amount of times required before needing to check hte filter.
		/// </summary>
		public static int CheckFilterWarningCount
		{
			// Uses left before a change is due, for example FilterCount 17 gives 3. The value goes
			// negative once the count passes 20.
			get { return FilterChangeCount - FilterCount; }
		}

		/// <summary>
		/// If either the ProbeCount is greater than 9500 or the probe has not been serviced in
		/// 5 years, then this value will return true.
		/// An action in the UI needs to clear this variable using the method "ProbeServiceDone".
		/// </summary>
		public static bool CheckProbeService
		{
			get
			{
				// Strictly greater: 9500 uses do not trigger a service yet, 9501 do.
				if (ProbeCount > ProbeServiceCount)
					return true;

				// Compares dates only. The service becomes due on the day after the fifth
				// anniversary of ServiceDate.
				return DateTime.UtcNow.Date > ServiceDate.AddYears(ProbeServiceYears);
			}
		}

		/// <summary>
		/// Clears the Oil Filter Change flag.
		/// </summary>
		public static void FilterChanged()
		{
			FilterCount = 0;
		}

		/// <summary>
		/// Clears the Probe Servie Flag.
		/// </summary>
		public static void ProbeServiceDone()
		{
			ProbeCount = 0;
			// Only the date is kept, matching the yyyy-MM-dd format the setter writes.
			ServiceDate = DateTime.UtcNow.Date;
		}

		/// <summary>
		/// Increments the number of times the probe has been used.
		/// </summary>
		public static void IncrementProbeCount()
		{
			// One probe use counts toward all three counters. FilterChanged resets only
			// FilterCount and ProbeServiceDone resets only ProbeCount, so ProbeTotalCount is never
			// reset here.
			FilterCount++;
			ProbeCount++;
			ProbeTotalCount++;
		}
		#endregion MaintenanceLog



		#region AppConfig Properties

		#region Local Cache Only
		public static int FilterCount
		{
			get { return cacheConfig.GetInt("FilterCount", 0); }
			set { cacheConfig.Set("FilterCount", value); }
		}
		public static int ProbeCount
		{
			get { return cacheConfig.GetInt("ProbeCount", 0); }
			set { cacheConfig.Set("ProbeCount", value); }
		}
		public static int ProbeTotalCount
		{
			get { return cacheConfig.GetInt("ProbeTotalCount", 0); }
			set { cacheConfig.Set("ProbeTotalCount", value); }
		}
		public static DateTime ServiceDate
		{
			// Invariant culture with an exact format, so the stored text reads back the same
			// whatever the device locale. Text in any other format throws FormatException.
			get { return DateTime.ParseExact(cacheConfig.Get("ServiceDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture); }
			set { cacheConfig.Set("ServiceDate", value.ToString("yyyy-MM-dd")); }
		}
		public static DateTime CreationDateTime
		{
			// Z is a literal in this format and no time zone conversion is done, so writers must
			// pass UTC, as Initialize does.
			get { return DateTime.ParseExact(cacheConfig.Get("CreationDateTime"), "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture); }
			set { cacheConfig.Set("CreationDateTime", value.ToString("yyyy-MM-ddTHH:mm:ssZ")); }
		}
		public static int NoActivityCount
		{
			// Falls back to 14 when the key has never been written.
			get { return cacheConfig.GetInt("NoActivityCount", 14); }
			set { cacheConfig.Set("NoActivityCount", value); }
		}
		public static string Guid
		{
			get { return cacheConfig.Get("Guid"); }
			set { cacheConfig.Set("Guid", value); }
		}

		public static string AppSerial
		{
			get { return cacheConfig.Get("AppSerial"); }
			set { cacheConfig.Set("AppSerial", value); }
		}
		public static string AppVersion
		{
			get { return cacheConfig.Get("AppVersion"); }
			set { cacheConfig.Set("AppVersion", value); }
		}
		public static string PgaSerial
		{
			get { return cacheConfig.Get("PgaSerial"); }
			set { cacheConfig.Set("PgaSerial", value); }
		}
		public static string PgaVersion
		{
			get { return cacheConfig.Get("PgaVersion"); }
			set { cacheConfig.Set("PgaVersion", value); }
		}

		public static string Locale
		{
			get { return cacheConfig.Get("Locale"); }
			set { cacheConfig.Set("Locale", value); }
		}
		#endregion


		#region Region (impossible to change from outside)
		/// <summary>
		/// Defines the operating mode of this machine base on the region settings.
		/// </summary>
		public static AppRegion Region
		{
			// Read-only here. Parsing is case-sensitive, so stored text that is not an AppRegion
			// name throws ArgumentException. A missing key gives AppRegion.Default.
			get { return (AppRegion)Enum.Parse(typeof(AppRegion), cacheConfig.Get("Region", AppRegion.Default.ToString()), false); }
		}
		#endregion



		#region GasFormat
		public static GasFormat GasFormat
		{
			// Same rule as Region: the setter stores the enum name and the getter parses it
			// case-sensitively.
			get { return (GasFormat)Enum.Parse(typeof(GasFormat), cacheConfig.Get("GasFormat", MiriTo.Common.BusinessObjects.GasFormat.Standard.ToString()), false); }
			set { cacheConfig.Set("GasFormat", value.ToString()); }
		}
		
		public static PrinterModel PrinterModel
		{
			// Always returns this one model and is not stored in the cache.
			get { return PrinterModel.MPP5800; }
		}

		public static PCSyncMode PCSyncMode
		{
			// Defaults to Udp when the key is absent.
			get { return (PCSyncMode)Enum.Parse(typeof(PCSyncMode), cacheConfig.Get("PCSync.Mode", MiriTo.Common.BusinessObjects.PCSyncMode.Udp.ToString()), false); }
			set { cacheConfig.Set("PCSync.Mode", value.ToString()); }
		}
		public static string PCSyncLocalIP
		{
			get { return cacheConfig.Get("PCSync.LocalIP"); }
			set { cacheConfig.Set("PCSync.LocalIP", value); }
		}
		public static string PCSyncSubnet
		{
			get { return cacheConfig.Get("PCSync.Subnet"); }
			set { cacheConfig.Set("PCSync.Subnet", value); }
		}
		#endregion


		#region Debug
		public static bool DebugBeta
		{
			get { return cacheConfig.GetBool("Debug.Beta", false); }
			set { cacheConfig.Set("Debug.Beta", value); }
		}
		public static bool DebugCacheViews
		{
			get { return cacheConfig.GetBool("Debug.CacheViews", false); }
			set { cacheConfig.Set("Debug.CacheViews", value); }
		}
		public static bool DebugLogTables
		{
			// Unlike the other debug flags, this one defaults to true.
			get { return cacheConfig.GetBool("Debug.LogTables", true); }
			set { cacheConfig.Set("Debug.LogTables", value); }
		}
		public static bool DebugLegacyLog
		{
			get { return cacheConfig.GetBool("Debug.LegacyLog", false); }
			set { cacheConfig.Set("Debug.LegacyLog", value); }
		}
		public static bool DebugSelfTestDetails
		{
			get { return cacheConfig.GetBool("Debug.SelfTestDetails", false); }
			set { cacheConfig.Set("Debug.SelfTestDetails", value); }
		}
		public static bool DebugSaveToResults
		{
			get { return cacheConfig.GetBool("Debug.SaveToResults", false); }
			set { cacheConfig.Set("Debug.SaveToResults", value); }
		}
		public static bool DebugPgaTxt
		{
			get { return cacheConfig.GetBool("Debug.PgaTxt", false); }
			set { cacheConfig.Set("Debug.PgaTxt", value); }
		}
		public static bool DebugScreenshots
		{
			get { return cacheConfig.GetBool("Debug.Screenshots", false); }
			set { cacheConfig.Set("Debug.Screenshots", value); }
		}
		public static MeasMode MeasMode
		{
			get { return (MeasMode)Enum.Parse(typeof(MeasMode), cacheConfig.Get("Debug.MeasMode", MiriTo.Common.BusinessObjects.MeasMode.Default.ToString()), false); }
			set { cacheConfig.Set("Debug.MeasMode", value.ToString()); }
		}
		public static AppLogLevel LogLevel
		{
			// Logs at Error level unless a level has been stored.
			get { return (AppLogLevel)Enum.Parse(typeof(AppLogLevel), cacheConfig.Get("Debug.LogLevel", AppLogLevel.Error.ToString()), false); }
			set { cacheConfig.Set("Debug.LogLevel", value.ToString()); }
		}
		public static bool DebugKeepH2Calibr
		{
			get { return cacheConfig.GetBool("Debug.KeepH2Calibr", false); }
			set { cacheConfig.Set("Debug.KeepH2Calibr", value); }
		}
		public static bool DebugFastSGCLogToUsb
		{
			get { return cacheConfig.GetBool("Debug.FastSGCLogToUsb", false); }
			set { cacheConfig.Set("Debug.FastSGCLogToUsb", value); }
		}
		public static int DebugFastSGCTotal
		{
			get { return cacheConfig.GetInt("Debug.FastSGCTotal", 5); }
			set { cacheConfig.Set("Debug.FastSGCTotal", value); }
		}
		#endregion		
		

		#region SelfHeatingLimits
		public static bool SHLEnable
		{
			get { return cacheConfig.GetBool("SHL.Enable", true); }
			set { cacheConfig.Set("SHL.Enable", value); }
		}
		public static int SHLWarning1
		{
			// The two self-heating warning levels default to 90 and 100. Nothing here keeps
			// Warning1 below Warning2.
			get { return cacheConfig.GetInt("SHL.Warning1", 90); }
			set { cacheConfig.Set("SHL.Warning1", value); }
		}
		public static int SHLWarning2
		{
			get { return cacheConfig.GetInt("SHL.Warning2", 100); }
			set { cacheConfig.Set("SHL.Warning2", value); }
		}
		#endregion

		#region Hydrogen Improvement
		public static bool HydrImproveEnable
		{
			get { return cacheConfig.GetBool("HydrImprove.Enable", true); }
			set { cacheConfig.Set("HydrImprove.Enable", value); }
		}
		public static bool HydrImproveSensorAlwaysOn
		{
			get { return cacheConfig.GetBool("HydrImprove.SensorAlwaysOn", false); }
			set { cacheConfig.Set("HydrImprove.SensorAlwaysOn", value); }
		}
		public static float HydrImproveOil
		{
			// A float that GetFloat returns. Initialize separately checks the raw stored text of
			// this key against "1.6".
			get { return cacheConfig.GetFloat("HydrImprove.Oil", 1.0f); }
			set { cacheConfig.Set("HydrImprove.Oil", value); }
		}
		public static float HydrImproveGas
		{
			get { return cacheConfig.GetFloat("HydrImprove.Gas", 1.0f); }
			set { cacheConfig.Set("HydrImprove.Gas", value); }
		}
		public static float HydrImproveSystemCheck
		{
			get { return cacheConfig.GetFloat("HydrImprove.SystemCheck", 1.0f); }
			set { cacheConfig.Set("HydrImprove.SystemCheck", value); }
		}
		public static float HydrImproveKcMin
		{
			get { return cacheConfig.GetFloat("HydrImprove.KcMin", 0.5f); }
			set { cacheConfig.Set("HydrImprove.KcMin", value); }
		}
		public static float HydrImproveKcMax
		{
			get { return cacheConfig.GetFloat("HydrImprove.KcMax", 3.0f); }
			set { cacheConfig.Set("HydrImprove.KcMax", value); }
		}
		public static bool HydrImproveRestored
		{
			// Set only by the migration in Initialize. It must stay true afterwards, or the
			// realignment would be applied a second time.
			get { return cacheConfig.GetBool("HydrImprove.Restored", false); }
			set { cacheConfig.Set("HydrImprove.Restored", value); }
		}
		#endregion



		#region H2 Sensor

		/// <summary>
		/// Parámetro de factoría que se aplica a los tres cálculos de la señal del
		/// sensor de H2 durante la ejecución del SystemCheck (S.C.G.) para poder
		/// concluir si el sensor está conectado o no.
		/// Inicialmente es la estimación del cálculo observado en el primer prototipo
		/// de la máquina, por lo que se necesita ajustar dicho parámetro a partir
		/// de los resultados obtenidos por las máquinas salientes de la línea de
		/// producción y que funcionan correctamente.
		/// Debe ser guardado en el MONO.
		/// </summary>
		public static float H2SGCFfactory
		{
			get { return cacheConfig.GetFloat("H2.SGCFfactory", 1.0f); }
			set { cacheConfig.Set("H2.SGCFfactory", value); }
		}

		/// <summary>
		/// Parámetro que resulta de aplicar el offset del sensor a la variable
		/// 'H2SGCFfactory' y que será utilizado durante la ejecución del SystemCheck 
		/// (S.C.G.) para poder concluir si el sensor está conectado o no.
		/// Dicha variable no está asociado a ningún LOG, únicamente es utilizado
		/// internamente como detalle informativo durante la ejecución del medidor.
		/// </summary>
		public static float H2SGCFactive
		{
			get { return cacheConfig.GetFloat("H2.SGCFactive", 1.0f); }
			set { cacheConfig.Set("H2.SGCFactive", value); }
		}

		/// <summary>
		/// Parámetro de factoría que multiplica el cálculo de la concentración de 
		/// H2 disuelto (durante la ejecución del medidor de H2 o del medidor de
		/// SF6) y que inicialmente vale 1. Se utiliza en casos muy excepcionales, 
		/// cuando la medida está claramente sesgada. 
		/// (Ejemplo: Debido a las fluctuaciones que presenta el sensor al inicio 
		/// de los tiempos de medición, en algunas muestras de baja concentración 
		/// se puede estar cometiendo un error del 15% (sólo en dichas muestras de 
		/// baja concentración de H2). Con este parámetro corrector visible sólo en 
		/// pga, se puede modificar de forma puntual y temporal esa variable, para
		/// realizar pruebas y conclusiones concretas.
		/// Debe ser guardado en el MONO.
		/// </summary>
		public static float H2ConsFactory
		{
			get { return cacheConfig.GetFloat("H2.ConsFactory", 1.0f); }
			set { cacheConfig.Set("H2.ConsFactory", value); }
		}

		/// <summary>
		/// Parámetro que resulta de aplicar el offset proveniente del resultado del
		/// test de funcionamiento ejecutado por el sensor de SF6.
		/// Internamente la variable 'H2ConsFactory' es reemplazada por el valor de 
		/// esta variable.
		/// Durante toda la vida de la máquina no adquiere ningún valor distinto de
		/// la unidad y no está asociada a ningún LOG. Únicamente es utilizada de 
		/// manera interna y como detalle informativo.
		/// </summary>
		public static float H2ConsActive
		{
			get { return cacheConfig.GetFloat("H2.ConsActive", 1.0f); }
			set { cacheConfig.Set("H2.ConsActive", value); }
		}

		/// <summary>
		/// Parámetro que se actualiza con el resultado de la ejecución del medidor 
		/// de H2 disuelto. Múltiples ejecuciones del medidor producen varios 
		/// resultados.
		/// Sirve como base para crear una regresión lineal del sensor, que 
		/// posteriormente nos indicará si es necesario ajustar 
		/// 'H2ConsActive' o 'H2SGCFactive'.
		/// No se utiliza ningún MONO para guardar este valor ya que sólo es 
		/// conveniente mantenerlo vivo durante los últimos medidores en una 
		/// sesión de ajuste. No obstante, se añade un LOG para saber el último 
		/// valor que dio en el último medidor ejecutado antes de salir de la 
		/// aplicación (o bien de la apagarla).
		/// </summary>
		public static float H2GasKc
		{
			get { return cacheConfig.GetFloat("H2.GasKc", 1.0f); }
			set { cacheConfig.Set("H2.GasKc", value); }
		}

		/// <summary>
		/// Variable de uso interno. No se utiliza ningún MONO para guardar este 
		/// valor, tampoco se añade un LOG para saber el último valor que tuvo ya
		/// que de momento no brinda ninguna información útil. 
		/// Dicho valor se crea en el primer paso del medidor o en el primer paso 
		/// del SysCheck (en función del que se haya ejecutado) y posteriormente 
		/// es utilizado en la finalización del mismo medidor o del SystemCheck.
		/// En función del mensaje visualizado al final de la prueba se concluirá 
		/// si el sensor está o no presente.
		/// </summary>
		public static float H2SensActive
		{
			get { return cacheConfig.GetFloat("H2.SensActive", 1.0f); }
			set { cacheConfig.Set("H2.SensActive", value); }
		}

		/// <summary>
		/// Parámetro que indica el modo de uso en el que la máquina está preparada 
		/// en lo que respecta al sensor de H2.
		/// Está asociado a un MONO para guardar en qué modo de uso se encontraba 
		/// la máquina.
		/// </summary>
		public static H2UserExperience H2UserExperience
		{
			get { return (H2UserExperience)Enum.Parse(typeof(H2UserExperience), cacheConfig.Get("H2.UserExperience", MiriTo.Common.BusinessObjects.H2UserExperience.Disabled.ToString()), false); }
			set { cacheConfig.Set("H2.UserExperience", value.ToString()); }
		}

		/// <summary>
		/// Tiempo de espera (en minutos) entre ejecuciones del medidor
		/// de H2 disuelto.
		/// </summary>
		public static int H2FlushTime
		{
			// In minutes, per the summary above. Defaults to 5.
			get { return cacheConfig.GetInt("H2.FlushTime", 5); }
			set { cacheConfig.Set("H2.FlushTime", value); }
		}
		
		/// <summary>
		/// True si se tiene información del offset de factoría para el test del sensor de H2 en  
		/// H2SGCFfactory; false en caso contrario
		/// </summary>
		public static bool H2SGCFfactorySet
		{
			get { return cacheConfig.GetBool("H2.SGCFfactorySet", false); }
			set { cacheConfig.Set("H2.SGCFfactorySet", value); }
		}

		/// <summary>
		/// True si se tiene disponible el offset de factoría para el medidor de H2 en  
		/// H2ConsFactory; false en caso contrario
		/// </summary>
		public static bool H2ConsFactorySet
		{
			get { return cacheConfig.GetBool("H2.ConsFactorySet", false); }
			set { cacheConfig.Set("H2.ConsFactorySet", value); }
		}
		#endregion



		#region Water Compensation
		public static bool WaterCompEnable
		{
			get { return cacheConfig.GetBool("WaterComp.Enable", false); }
			set { cacheConfig.Set("WaterComp.Enable", value); }
		}
		public static float WaterCompKcorr
		{
			get { return cacheConfig.GetFloat("WaterComp.Kcorr", 0.0f); }
			set { cacheConfig.Set("WaterComp.Kcorr", value); }
		}
		public static float WaterCompZcorr
		{
			get { return cacheConfig.GetFloat("WaterComp.Zcorr", 0.0f); }
			set { cacheConfig.Set("WaterComp.Zcorr", value); }
		}
		public static float Kcorr
		{
			// Reads as 0 while water compensation is disabled, whatever WaterCompKcorr holds, so
			// callers can use it without checking the enable flag.
			get { return WaterCompEnable ? WaterCompKcorr : 0.0f; }
		}
		#endregion



		#region Direct Moisture Settings
		public static bool DirectMoistureEnable
		{
			get { return cacheConfig.GetBool("DirectMoisture.Enable", true); }
			set { cacheConfig.Set("DirectMoisture.Enable", value); }
		}
		public static float DirectMoistureBexch
		{
			get { return cacheConfig.GetFloat("DirectMoisture.Bexch", 0.07f); }
			set { cacheConfig.Set("DirectMoisture.Bexch", value); }
		}
		public static float DirectMoistureCoffset
		{
			get { return cacheConfig.GetFloat("DirectMoisture.Coffset", 2.0f); }
			set { cacheConfig.Set("DirectMoisture.Coffset", value); }
		}
		#endregion

		#region CSV Export
		public static string CsvDecimalSymbol
		{
			get { return cacheConfig.Get("Csv.DecimalSymbol", "."); }
			set { cacheConfig.Set("Csv.DecimalSymbol", value); }
		}
		public static string CsvListSeparator
		{
			get { return cacheConfig.Get("Csv.ListSeparator", ","); }
			set { cacheConfig.Set("Csv.ListSeparator", value); }
		}
		public static string CsvContentQuote
		{
			get { return cacheConfig.Get("Csv.ContentQuote", string.Empty); }
			set { cacheConfig.Set("Csv.ContentQuote", value); }
		}
		public static int CsvNumLines
		{
			get { return cacheConfig.GetInt("Csv.NumLines", 100); }
			set { cacheConfig.Set("Csv.NumLines", value); }
		}
		#endregion



		#region ValvEx2 Hidden Parameters
		public static int SystemFlushTime
		{
			get { return cacheConfig.GetInt("SystemFlushTime", 20); }
			set { cacheConfig.Set("SystemFlushTime", value); }
		}
		#endregion



		#region Temperature Control
		public static float TempCtrlSlopeThreshold
		{
			get { return cacheConfig.GetFloat("TempCtrl.SlopeThreshold", 0.15f); }
			set { cacheConfig.Set("TempCtrl.SlopeThreshold", value); }
		}
		public static float TempCtrlOilTooHot
		{
			get { return cacheConfig.GetFloat("TempCtrl.OilTooHot", 30.0f); }
			set { cacheConfig.Set("TempCtrl.OilTooHot", value); }
		}
		public static float TempCtrlBoardFanMax
		{
			// The stored key uses the name "Bitsy" while the property is named Board. Renaming
			// either side would orphan values that are already saved.
			get { return cacheConfig.GetFloat("TempCtrl.BitsyFanMax", 40.0f); }
			set { cacheConfig.Set("TempCtrl.BitsyFanMax", value); }
		}
		public static float TempCtrlBoardFanMin
		{
			get { return cacheConfig.GetFloat("TempCtrl.BitsyFanMin", 35.0f); }
			set { cacheConfig.Set("TempCtrl.BitsyFanMin", value); }
		}
		public static float TempCtrlCellFanMax
		{
			get { return cacheConfig.GetFloat("TempCtrl.CellFanMax", 35.0f); }
			set { cacheConfig.Set("TempCtrl.CellFanMax", value); }
		}
		public static float TempCtrlCellFanMin
		{
			get { return cacheConfig.GetFloat("TempCtrl.CellFanMin", 33.0f); }
			set { cacheConfig.Set("TempCtrl.CellFanMin", value); }
		}
		public static float TempCtrlCellStopIrHeat
		{
			get { return cacheConfig.GetFloat("TempCtrl.CellStopIrHeat", 33.0f); }
			set { cacheConfig.Set("TempCtrl.CellStopIrHeat", value); }
		}
		public static float TempCtrlCellStartIrHeat
		{
			get { return cacheConfig.GetFloat("TempCtrl.CellStartIrHeat", 31.0f); }
			set { cacheConfig.Set("TempCtrl.CellStartIrHeat", value); }
		}
		public static float TempCtrlSlopeDelta
		{
			get { return cacheConfig.GetFloat("TempCtrl.SlopeDelta", 50.0f); }
			set { cacheConfig.Set("TempCtrl.SlopeDelta", value); }
		}
		public static float TempCtrlCellDelta
		{
			get { return cacheConfig.GetFloat("TempCtrl.CellDelta", 2.0f); }
			set { cacheConfig.Set("TempCtrl.CellDelta", value); }
		}
		
		public static bool TempCtrlShowIconFanIr
		{
			get { return cacheConfig.GetBool("TempCtrl.ShowIconFanIr", true); }
			set { cacheConfig.Set("TempCtrl.ShowIconFanIr", value); }
		}
		public static bool TempCtrlShowIconSyringe
		{
			get { return cacheConfig.GetBool("TempCtrl.ShowIconSyringe", true); }
			set { cacheConfig.Set("TempCtrl.ShowIconSyringe", value); }
		}

		public static bool TempCtrlEnable
		{
			get { return cacheConfig.GetBool("TempCtrl.Enable", true); }
			set { cacheConfig.Set("TempCtrl.Enable", value); }
		}
		public static float TempCtrlSlopeInit
		{
			get { return cacheConfig.GetFloat("TempCtrl.SlopeInit", 150.0f); }
			set { cacheConfig.Set("TempCtrl.SlopeInit", value); }
		}

		public static int TempCtrlTimerPeriod
		{
			// These four periods are constants and are not stored in the cache.
			get { return 10; }
		}
		public static int TempCtrlTracePeriod
		{
			get { return 30; }
		}
		public static int TempCtrlDebugPeriod
		{
			get { return 60; }
		}
		public static int TempCtrlErrorPeriod
		{
			get { return 300; }
		}
		#endregion
		#endregion
		


		#region Moist Sensors
		public static MoistSensorList MoistSensors { get; private set; }
		#endregion

		
		#region Result Limits
		public static ResultLimitList ProbeLimits { get; private set; }
		public static ResultLimitList ResultLimits { get; private set; }
		#endregion


		#region Result Norms
		public static ResultNormList FactoryNorms { get; private set; }
		public static ResultNormList CustomerNorms { get; private set; }
		#endregion
		
		
		#region Ambient Limits
		public static AmbientLimitsList ErrorLimits { get; private set; }
		#endregion
		

		#region Conf List
		/// <summary>
		/// Persists a list of items in the cache under a key prefix. List keys are "{path}.MaxId"
		/// and "{path}.CurrentId"; each item's keys are "{path}.{id}.{field}". Ids are never
		/// reused, because MaxId only ever grows.
		/// </summary>
		public class ConfList<T> : IEnumerable<T> where T : ConfListItem, new()
		{
			protected readonly string path;

			protected readonly List<T> items;

			private readonly string maxId;
			private readonly string currentId;

			protected ConfList(string path)
			{
				this.path = path;
				this.items = new List<T>();

				this.maxId = string.Format("{0}.MaxId", path);
				this.currentId = string.Format("{0}.CurrentId", path);

				// Items must be loaded before the CurrentId check below, because that check
				// searches them.
				LoadItems();

				// Make sure that the current ID exists, otherwise fix it.
				if (!items.Any(x => x.Id == CurrentId) && Count > 0)
				{
					CurrentId = items.ElementAt(items.Count - 1).Id;
				}
			}

			private void LoadItems()
			{
				// Scans every Id ever issued, from 0 to MaxId - 1. Ids whose item was removed have
				// no Name any more, so Init rejects them and gaps are skipped.
				int count = MaxId;
				for (int i = 0; i < count; i++)
				{
					T item = new T();
					if (item.Init(this.path, i))
					{	// It's a valid item so add it to the list.
						items.Add(item);
					}
				}
			}

			/// <summary>
			/// Returns the number of items in the list.
			/// </summary>
			public int Count
			{
				get { return items.Count; }
			}

			protected int CurrentId
			{
				// -1 means no item is current, and Current then returns null.
				get { return cacheConfig.GetInt(currentId, -1); }
				set { cacheConfig.Set(currentId, value); }
			}

			protected int MaxId
			{
				get { return cacheConfig.GetInt(maxId, 0); }
				set { cacheConfig.Set(maxId, value); }
			}

			/// <summary>
			/// Returns the current object or NULL if the current ID doesn't exist in the list.
			/// </summary>
			public T Current
			{
				// Returns null when no item has the current Id, for example after the current item
				// was removed.
				get { return items.FirstOrDefault(i => i.Id == CurrentId); }
			}

			/// <summary>
			/// Returns the item a the specified index.
			/// </summary>
			public T ElementAt(int index)
			{
				// Takes a list position, not an Id. Positions shift after a removal, while Ids
				// stay the same.
				return items.ElementAt(index);
			}

			public void RemoveAt(int index)
			{
				if ((index < 0) || (index >= Count))
				{
					LogManager.GetLogger("ConfList").Error(string.Format("RemoveAt|invalid index '{0}'|count {1}", index, Count));
				}

				T item = items.ElementAt(index);

				// Removing the current item leaves no current item. Nothing else is picked as
				// current here.
				if (item.Id == CurrentId)
				{	// Being removed so set current to null.
					CurrentId = -1;
				}

				// Remove from list first and then from the database.
				items.RemoveAt(index);

				item.Remove();
			}

			public int FindIndex(T item)
			{
				// Matches by Id, so a separate instance that points at the same stored item is
				// found too. Returns -1 if no item has that Id.
				return items.FindIndex(x => x.Id == item.Id);
			}

			public void SetCurrent(int index)
			{
				// Converts a position to an Id. Any out-of-range position, including -1, clears
				// the current item.
				CurrentId = (index >= 0 && index < items.Count) ? ElementAt(index).Id : -1;
			}

			public IEnumerator<T> GetEnumerator()
			{
				return items.GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
		#endregion

		#region Conf List Item
		public abstract class ConfListItem
		{
			protected ConfListItem()
			{
			}

			public int Id { get; protected set; }

			public abstract bool Init(string path, int id);

			public abstract void Remove();
		}
		#endregion

		#region MoistSensorList
		/// <summary>
		/// Moisture sensor profiles, stored under the "MoistSensor" prefix.
		/// </summary>
		public class MoistSensorList : ConfList<MoistSensor>
		{
			public MoistSensorList()
				: base("MoistSensor")
			{
			}

			public int CreateNew(string name, float kw, float zw)
			{
				// MaxId++ is a post-increment: the new item gets the old MaxId as its Id, and the
				// stored MaxId grows by one. For example, MaxId 3 gives Id 3 and stores 4. The
				// return value is the list position.
				MoistSensor sensor = new MoistSensor(path, MaxId++, name, kw, zw);

				items.Add(sensor);
				return items.IndexOf(sensor);
			}
		}
		#endregion


		#region ResultLimitList
		public class ResultLimitList : ConfList<ResultLimit>
		{
			public ResultLimitList(string path)
				: base(path)
			{
			}

			public int CreateNew(string name, GasLimits caution, GasLimits warning)
			{
				// Every gas is copied into the cache at creation, so these values no longer depend
				// on later changes to the GasLimits defaults.
				ResultLimit limit = new ResultLimit(path, MaxId++, name)
				{
					Caution =
					{
						Hydrogen = caution.hydrogen,
						CarbonDioxide = caution.carbon_dioxide,
						CarbonMonoxide = caution.carbon_monoxide,
						Ethylene = caution.ethylene,
						Ethane = caution.ethane,
						Methane = caution.methane,
						Acetylene = caution.acetylene,
						TDCG = caution.tdcg
					},
					Warning =
					{
						Hydrogen = warning.hydrogen,
						CarbonDioxide = warning.carbon_dioxide,
						CarbonMonoxide = warning.carbon_monoxide,
						Ethylene = warning.ethylene,
						Ethane = warning.ethane,
						Methane = warning.methane,
						Acetylene = warning.acetylene,
						TDCG = warning.tdcg
					}
				};

				items.Add(limit);
				return items.IndexOf(limit);
			}
		}
		#endregion

		
		#region ResultNorms
		/// <summary>
		/// A result norm for one oil type, with Gain and Offset gas sets and a LimitsId that points
		/// at an ErrorLimits item.
		/// </summary>
		public class ResultNorm : ConfListItem
		{
			private string name;
			private string type;

			private string limits;

			public ResultNorm()
			{
			}

			public ResultNorm(string path, int id, string name, OilType type)
			{
				Init(path, id);

				Name = name;
				OilType = type;
			}

			public override bool Init(string path, int id)
			{
				Id = id;

				this.name = string.Format("{0}.{1}.{2}", path, id, "Name");
				this.type = string.Format("{0}.{1}.{2}", path, id, "OilType");

				// The LimitsId key is built here, but Remove does not delete it.
				this.limits = string.Format("{0}.{1}.{2}", path, id, "LimitsId");

				Gain = new Set(path, id, "Gain");
				Offset = new Set(path, id, "Offset");

				// An item is valid only while its Name key is present.
				return !string.IsNullOrEmpty(Name);
			}

			public override void Remove()
			{
				cacheConfig.Remove(this.name);
				cacheConfig.Remove(this.type);

				Gain.Remove();
				Offset.Remove();
			}

			public string Name
			{
				get { return cacheConfig.Get(this.name); }
				set { cacheConfig.Set(this.name, value); }
			}

			public OilType OilType
			{
				// Parsing is case-sensitive. A stored text that is missing or is not an OilType
				// name throws.
				get { return (OilType)Enum.Parse(typeof(OilType), cacheConfig.Get(this.type), false); }
				set { cacheConfig.Set(this.type, value.ToString()); }
			}

			public int LimitsId
			{
				// An unset LimitsId reads as 0, which is the Id of the first ErrorLimits entry
				// ever created.
				get { return cacheConfig.GetInt(this.limits, 0); }
				set { cacheConfig.Set(this.limits, value); }
			}

			public Set Gain { get; private set; }
			public Set Offset { get; private set; }


			/// <summary>
			/// The norm gas set includes water and has no TDCG, unlike the result limit set, so its
			/// indexes are not interchangeable with ResultLimit.Set.
			/// </summary>
			public class Set
			{
				private readonly string hydrogen;
				private readonly string water;
				private readonly string carbon_dioxide;
				private readonly string carbon_monoxide;
				private readonly string ethylene;
				private readonly string ethane;
				private readonly string methane;
				private readonly string acetylene;

				public Set(string path, int id, string name)
				{
					this.hydrogen = string.Format("{0}.{1}.{2}.Hydrogen", path, id, name);
					this.water = string.Format("{0}.{1}.{2}.Water", path, id, name);
					this.carbon_dioxide = string.Format("{0}.{1}.{2}.CarbonDioxide", path, id, name);
					this.carbon_monoxide = string.Format("{0}.{1}.{2}.CarbonMonoxide", path, id, name);
					this.ethylene = string.Format("{0}.{1}.{2}.Ethylene", path, id, name);
					this.ethane = string.Format("{0}.{1}.{2}.Ethane", path, id, name);
					this.methane = string.Format("{0}.{1}.{2}.Methane", path, id, name);
					this.acetylene = string.Format("{0}.{1}.{2}.Acetylene", path, id, name);
				}

				/// <summary>
				/// Overwrites all eight stored values from the given structure.
				/// </summary>
				public void Init(GasNorm data)
				{
					this.Hydrogen = data.hydrogen;
					this.Water = data.water;
					this.CarbonDioxide = data.carbon_dioxide;
					this.CarbonMonoxide = data.carbon_monoxide;
					this.Ethylene = data.ethylene;
					this.Ethane = data.ethane;
					this.Methane = data.methane;
					this.Acetylene = data.acetylene;
				}

				public void Remove()
				{
					cacheConfig.Remove(this.hydrogen);
					cacheConfig.Remove(this.water);
					cacheConfig.Remove(this.carbon_dioxide);
					cacheConfig.Remove(this.carbon_monoxide);
					cacheConfig.Remove(this.ethylene);
					cacheConfig.Remove(this.ethane);
					cacheConfig.Remove(this.methane);
					cacheConfig.Remove(this.acetylene);
				}

				/// <summary>
				/// Returns a "snapshot" of this structure.
				/// </summary>
				public GasNorm Snap
				{
					get
					{
						return new GasNorm
						{
							hydrogen = this.Hydrogen,
							water = this.Water,
							carbon_dioxide = this.CarbonDioxide,
							carbon_monoxide = this.CarbonMonoxide,
							ethylene = this.Ethylene,
							ethane = this.Ethane,
							methane = this.Methane,
							acetylene = this.Acetylene
						};
					}
				}

				/// <summary>
				/// Index order is hydrogen, water, CO2, CO, ethylene, ethane, methane, acetylene.
				/// Water at index 1 shifts every later gas compared with ResultLimit.Set.
				/// Out-of-range indexes return 0.
				/// </summary>
				public float Get(int index)
				{
					switch (index)
					{
						case 0: return this.Hydrogen;
						case 1: return this.Water;
						case 2: return this.CarbonDioxide;
						case 3: return this.CarbonMonoxide;
						case 4: return this.Ethylene;
						case 5: return this.Ethane;
						case 6: return this.Methane;
						case 7: return this.Acetylene;
					}
					return 0.0f;
				}

				/// <summary>
				/// Uses the same index order as Get. An index outside 0 to 7 changes nothing.
				/// </summary>
				public void Change(int index, float val)
				{
					switch (index)
					{
						case 0: this.Hydrogen = val; break;
						case 1: this.Water = val; break;
						case 2: this.CarbonDioxide = val; break;
						case 3: this.CarbonMonoxide = val; break;
						case 4: this.Ethylene = val; break;
						case 5: this.Ethane = val; break;
						case 6: this.Methane = val; break;
						case 7: this.Acetylene = val; break;
					}
				}


				public float Hydrogen
				{
					// Unset norm values read as 0, so a norm with no stored gain gives a gain of
					// 0, not 1.
					get { return cacheConfig.GetFloat(this.hydrogen, 0.0f); }
					set { cacheConfig.Set(this.hydrogen, value); }
				}
				public float Water
				{
					get { return cacheConfig.GetFloat(this.water, 0.0f); }
					set { cacheConfig.Set(this.water, value); }
				}
				public float CarbonDioxide
				{
					get { return cacheConfig.GetFloat(this.carbon_dioxide, 0.0f); }
					set { cacheConfig.Set(this.carbon_dioxide, value); }
				}
				public float CarbonMonoxide
				{
					get { return cacheConfig.GetFloat(this.carbon_monoxide, 0.0f); }
					set { cacheConfig.Set(this.carbon_monoxide, value); }
				}
				public float Ethylene
				{
					get { return cacheConfig.GetFloat(this.ethylene, 0.0f); }
					set { cacheConfig.Set(this.ethylene, value); }
				}
				public float Ethane
				{
					get { return cacheConfig.GetFloat(this.ethane, 0.0f); }
					set { cacheConfig.Set(this.ethane, value); }
				}
				public float Methane
				{
					get { return cacheConfig.GetFloat(this.methane, 0.0f); }
					set { cacheConfig.Set(this.methane, value); }
				}
				public float Acetylene
				{
					get { return cacheConfig.GetFloat(this.acetylene, 0.0f); }
					set { cacheConfig.Set(this.acetylene, value); }
				}
			}
		}
		#endregion


		#region NormList
		public class ResultNormList : ConfList<ResultNorm>
		{
			public ResultNormList(string path)
				: base(path)
			{
			}

			public int CreateNew(string name, OilType type)
			{
				ResultNorm norm = new ResultNorm(path, MaxId++, name, type);

				items.Add(norm);
				return items.IndexOf(norm);
			}

			public int CreateNew(string name, OilType type, GasNorm gain, GasNorm offset)
			{
				ResultNorm norm = new ResultNorm(path, MaxId++, name, type);
				// Writes all eight gases of both sets, so the ester norms are stored in full when
				// they are created.
				norm.Gain.Init(gain);
				norm.Offset.Init(offset);

				items.Add(norm);
				return items.IndexOf(norm);
			}
		}
		#endregion


		#region AmbientLimitsList
		public class AmbientLimitsList : ConfList<AmbientLimits>
		{
			private readonly string defaultId;

			public AmbientLimitsList(string path)
				: base(path)
			{
				// DefaultId is kept under its own key next to CurrentId, so the current set and
				// the default set can differ.
				this.defaultId = string.Format("{0}.DefaultId", path);
			}

			/// <returns>Returns the index of the new item.</returns>
			public int CreateNew(string name, OilType type)
			{
				// Public entries are always created writable; only the built-in entries below are
				// flagged Readonly.
				return CreateNew(name, type, false);
			}

			private int CreateNew(string name, OilType type, bool preDefined)
			{
				AmbientLimits limits = new AmbientLimits(path, MaxId++, name, type, preDefined);

				items.Add(limits);
				return items.IndexOf(limits);
			}


			/// <summary>
			/// Creates a Standard entry.
			/// </summary>
			/// <returns>Returns the index of the new item.</returns>
			public int CreateNewStandard()
			{
				return CreateNew("Standard", OilType.None, true);
			}

			/// <summary>
			/// Creates an India entry with new values for H2 and C2H6.
			/// </summary>
			/// <returns>Returns the index of the new item.</returns>
			public int CreateNewIndia()
			{
				int index = CreateNew("India", OilType.None, true);
				// The new item is fetched by the position that CreateNew returned. Only the two
				// overridden limits are stored; every other limit reads its getter default.
				AmbientLimits limits = items.ElementAt(index);

				limits.H2_UPPERLIMIT_T0 = 10.0f;
				limits.C2H6_UPPERLIMIT_T0 = 20.0f;

				return index;
			}

			/// <summary>
			/// Creates a Japan entry with new values for C2H4, C2H6 and CH4.
			/// </summary>
			/// <returns>Returns the index of the new item.</returns>
			public int CreateNewJapan()
			{
				int index = CreateNew("Japan", OilType.None, true);
				AmbientLimits limits = items.ElementAt(index);

				// Only these three limits are stored; all other limits read their getter defaults.
				limits.C2H4_UPPERLIMIT_T0 = 20.0f;
				limits.C2H6_UPPERLIMIT_T0 = 20.0f;
				limits.CH4_UPPERLIMIT_T0 = 20.0f;

				return index;
			}


			public AmbientLimits GetFor(OilType type)
			{
				// The limits set is chosen through the first customer norm for this oil type. If
				// that norm's LimitsId matches no item, the result is null rather than Default.
				ResultNorm norm = CustomerNorms.FirstOrDefault(x => x.OilType.Equals(type));
				if (norm != null)
				{
					return items.FirstOrDefault(x => x.Id == norm.LimitsId);
				}

				// NOTE: All configurations for ErrorLimits should be "OilType.None"
				// rendering the "type" parameter useless.
				return Default;
			}


			public void SetDefault(int index)
			{
				// An out-of-range position stores Id 0, not -1.
				DefaultId = (index >= 0 && index < items.Count) ? ElementAt(index).Id : 0;
			}

			public AmbientLimits Default
			{
				// Returns null if no item has DefaultId.
				get { return items.FirstOrDefault(i => i.Id == DefaultId); }
			}

			protected int DefaultId
			{
				// 0 when unset, which is also the Id of the first entry ever created.
				get { return cacheConfig.GetInt(defaultId, 0); }
				set { cacheConfig.Set(defaultId, value); }
			}
		}
		#endregion
	}
}
