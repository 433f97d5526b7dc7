/*
 * Checks one measurement cycle against configured limits and records each breach as an error code
 * on the shared AppData instance. The limit set lim is picked in the static constructor from
 * AppConf.ErrorLimits: oil-type limits for oil measurements, the default set otherwise. It is
 * picked again only when NotifyLimitsChanged is called. The public Check methods may first replace
 * the cycle's data with stored mock values. They then run the gas checks, which act only at step
 * 0, and the sensor checks. Errors from one call accumulate, and nothing here clears them.
 */
using System;
using NLog;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Infrastructure.Calculations
{
	/// <summary>
	/// Проверка результатов измерений на наличие ошибок.
	/// </summary>
	internal static class ErrorCheck
	{
		private static readonly AppConf.AmbientLimitsList limits;
		/// <summary>
		/// The limit set read by every check; it stays unchanged until NotifyLimitsChanged runs, so
		/// call that after measType or oilType changes.
		/// </summary>
		private static AppConf.AmbientLimits lim;

		static ErrorCheck()
		{
			limits = AppConf.ErrorLimits;
			NotifyLimitsChanged();
		}

		public static void NotifyLimitsChanged()
		{
			lim = AppData.Instance.measType.IsOil() ? limits.GetFor(AppData.Instance.oilType) : limits.Default;
		}

		public static void Check(CycleData data, int step)
		{
			// Step also serves as the mock-data index, so step 0 copies stored cycle 0.
			Check(data, step, step);
		}

		public static void Check(CycleData data, int step, int index)
		{
			// The mock copy must come first so the checks below see the substituted values; it
			// overwrites data in place, so the caller gets them too.
			UseMockData(data, index);
			checkConcentrations(data.conc_lw, step);
			checkSensors(data.misc, step);
		}

		public static void CheckH2(CycleData data, int step, int index)
		{
			UseMockData(data, index);
			checkHydrogen(data.conc_lw, step);
		}

		/// <summary>
		/// Stops at the first failing precondition: no factory calibration gives ERROR_46; an
		/// invalid sensor or consumer active value gives ERROR_44. Only when both pass does a minor
		/// realign add ERROR_45.
		/// </summary>
		public static void CheckH2Realign(SGCData sgc, bool minor)
		{
			if (!sgc.IsFactorySet)
			{
				addError(ErrorCode.ERROR_46);
				return;
			}

			if (!sgc.IsSensActiveValid || !sgc.IsConsActiveValid)
			{
				addError(ErrorCode.ERROR_44);
				return;
			}

			if (minor && sgc.IsConsActiveValid)
			{
				addError(ErrorCode.ERROR_45);
			}
		}

		public static void CheckMicStuck(float mic1, float mic2)
		{
			checkMicrophones(mic1, mic2);
		}

		private static void UseMockData(CycleData data, int index)
		{
			// Mock data is used only outside the default measurement mode and only when AppData
			// allows it; index selects which stored cycle is copied into conc_lw, conc_sw and
			// misc.
			if (!AppConf.MeasMode.Equals(MeasMode.Default))
			{
				AppData appData = AppData.Instance;
				if (appData.UseMockData())
				{
					LogManager.GetLogger("ErrorCheck").Debug("UseMockData");
					data.conc_lw.CopyFrom(appData.measData.conc_lw[index]);
					data.conc_sw.CopyFrom(appData.measData.conc_sw[index]);
					data.misc.CopyFrom(appData.measData.misc[index]);
				}
			}
		}

		private static void addError(ErrorCode code)
		{
			AppData.Instance.AddError(code);
		}

		private static void checkConcentrations(ConcData conc, int step)
		{
			checkHydrogen(conc, step);
			checkWater(conc, step);
			checkCarbonDioxide(conc, step);
			checkCarbonMonoxide(conc, step);
			checkEthylene(conc, step);
			checkEthane(conc, step);
			checkMethane(conc, step);
			checkAcetylene(conc, step);
		}

		private static void checkSensors(MiscData misc, int step)
		{
			checkFilters(misc, step);
			checkPressureSensors(misc, step);
			checkTemperatureSensors(misc, step);
			checkIRSource(misc, step);
			checkChopperSpeed(misc, step);
			checkSupplyVoltage(misc, step);
			checkMicrophones(misc, step);
		}

		private static void checkHydrogen(ConcData data, int step)
		{
			// The concentration checks act only at step 0; at any other step they return without
			// checking.
			if (step != 0)
				return;

			float value = data.hydrogen;
			// The limits are exclusive, so a value equal to a limit passes. A low value reports
			// only the lower error and returns, so each gas adds at most one error; the seven
			// checks below work the same way.
			if (value < lim.H2_LOWERLIMIT_T0)
			{
				addError(ErrorCode.H2_LOWER_T0);
				return;
			}

			if (value > lim.H2_UPPERLIMIT_T0)
				addError(ErrorCode.H2_UPPER_T0);
		}

		private static void checkWater(ConcData data, int step)
		{
			if (step != 0)
				return;

			float value = data.water;
			if (value < lim.H2O_LOWERLIMIT_T0)
			{
				addError(ErrorCode.H2O_LOWER_T0);
				return;
			}

			if (value > lim.H2O_UPPERLIMIT_T0)
				addError(ErrorCode.H2O_UPPER_T0);
		}

		private static void checkCarbonDioxide(ConcData data, int step)
		{
			if (step != 0)
				return;

			float value = data.carbon_dioxide;
			if (value < lim.CO2_LOWERLIMIT_T0)
			{
				addError(ErrorCode.CO2_LOWER_T0);
				return;
			}

			if (value > lim.CO2_UPPERLIMIT_T0)
				addError(ErrorCode.CO2_UPPER_T0);
		}

		private static void checkCarbonMonoxide(ConcData data, int step)
		{
			if (step != 0)
				return;

			float value = data.carbon_monoxide;
			if (value < lim.CO_LOWERLIMIT_T0)
			{
				addError(ErrorCode.CO_LOWER_T0);
				return;
			}

			if (value > lim.CO_UPPERLIMIT_T0)
				addError(ErrorCode.CO_UPPER_T0);
		}

		private static void checkEthylene(ConcData data, int step)
		{
			if (step != 0)
				return;

			float value = data.ethylene;
			if (value < lim.C2H4_LOWERLIMIT_T0)
			{
				addError(ErrorCode.C2H4_LOWER_T0);
				return;
			}

			if (value > lim.C2H4_UPPERLIMIT_T0)
				addError(ErrorCode.C2H4_UPPER_T0);
		}

		private static void checkEthane(ConcData data, int step)
		{
			if (step != 0)
				return;

			float value = data.ethane;
			if (value < lim.C2H6_LOWERLIMIT_T0)
			{
				addError(ErrorCode.C2H6_LOWER_T0);
				return;
			}

			if (value > lim.C2H6_UPPERLIMIT_T0)
				addError(ErrorCode.C2H6_UPPER_T0);
		}

		private static void checkMethane(ConcData data, int step)
		{
			if (step != 0)
				return;

			float value = data.methane;
			if (value < lim.CH4_LOWERLIMIT_T0)
			{
				addError(ErrorCode.CH4_LOWER_T0);
				return;
			}

			if (value > lim.CH4_UPPERLIMIT_T0)
				addError(ErrorCode.CH4_UPPER_T0);
		}

		private static void checkAcetylene(ConcData data, int step)
		{
			if (step != 0)
				return;

			float value = data.acetylene;
			if (value < lim.C2H2_LOWERLIMIT_T0)
			{
				addError(ErrorCode.C2H2_LOWER_T0);
				return;
			}

			if (value > lim.C2H2_UPPERLIMIT_T0)
				addError(ErrorCode.C2H2_UPPER_T0);
		}

		private static void checkPressureSensors(MiscData misc, int step)
		{
			// pki uses else-if and pi uses an early return, so each reading adds at most one
			// error.
			float value = misc.pki;
			if (value < lim.PKI_LOWERLIMIT)
				addError(ErrorCode.PKI_LOWER);
			else if (value > lim.PKI_UPPERLIMIT)
				addError(ErrorCode.PKI_UPPER);

			value = misc.pi;
			if (value < lim.PKRAW_LOWERLIMIT)
			{
				addError(ErrorCode.PKRAW_LOWER);
				return;
			}

			if (value > lim.PKRAW_UPPERLIMIT)
				addError(ErrorCode.PKRAW_UPPER);
		}

		private static void checkFilters(MiscData misc, int step)
		{
			// Skipped entirely at step 2, and the block test is also skipped at step 1. Example:
			// pi 950 and pki 940 give a difference of 10, which reports FILTER_BLOCK if
			// FILTER_BLOCKLIMIT is above 10.
			if (step == 2)
				return;

			if (step != 1 && misc.pi - misc.pki < lim.FILTER_BLOCKLIMIT)
				addError(ErrorCode.FILTER_BLOCK);

			if (misc.pi - misc.pki > lim.FILTER_UNKNOWNLIMIT)
				addError(ErrorCode.FILTER_UNKNOWN);
		}

		private static void checkTemperatureSensors(MiscData misc, int step)
		{
			// Oil temperature has only a lower limit; tki, tmi and twu each report at most one
			// error.
			if (misc.toi < lim.OILTEMP_LOWERLIMIT)
				addError(ErrorCode.OILTEMP_LOWER);

			float value = misc.tki;
			if (value < lim.TKI_LOWERLIMIT)
				addError(ErrorCode.TKI_LOWER);
			else if (value > lim.TKI_UPPERLIMIT)
				addError(ErrorCode.TKI_UPPER);

			value = misc.tmi;
			if (value < lim.TMI_LOWERLIMIT)
				addError(ErrorCode.TMI_LOWER);
			else if (value > lim.TMI_UPPERLIMIT)
				addError(ErrorCode.TMI_UPPER);

			value = misc.twu;
			if (value < lim.TWU_LOWERLIMIT)
			{
				addError(ErrorCode.TWU_LOWER);
				return;
			}

			if (value > lim.TWU_UPPERLIMIT)
				addError(ErrorCode.TWU_UPPER);
		}

		private static void checkIRSource(MiscData misc, int step)
		{
			float value = misc.irl;
			if (value < lim.IRLOOP_LOWERLIMIT)
			{
				addError(ErrorCode.IRLOOP_LOWER);
				return;
			}

			if (value > lim.IRLOOP_UPPERLIMIT)
				addError(ErrorCode.IRLOOP_UPPER);
		}

		private static void checkChopperSpeed(MiscData misc, int step)
		{
			float value = misc.che;
			if (value < lim.CHPERR_LOWERLIMIT)
			{
				addError(ErrorCode.CHPERR_LOWER);
				return;
			}

			if (value > lim.CHPERR_UPPERLIMIT)
				addError(ErrorCode.CHPERR_UPPER);
		}

		private static void checkSupplyVoltage(MiscData misc, int step)
		{
			float value = misc.spv;
			if (value < lim.SUPVOLT_LOWERLIMIT)
			{
				addError(ErrorCode.SUPVOLT_LOWER);
				return;
			}

			if (value > lim.SUPVOLT_UPPERLIMIT)
				addError(ErrorCode.SUPVOLT_UPPER);
		}

		private static void checkMicrophones(MiscData misc, int step)
		{
			checkMicrophones(misc.mic1, misc.mic2);
		}

		private static void checkMicrophones(float mic1, float mic2)
		{
			// If either microphone is below the limit, MIC_STUCK is reported once, even when both
			// are low.
			if (mic1 < lim.PGA_MICROPHONE_LIMIT || mic2 < lim.PGA_MICROPHONE_LIMIT)
				addError(ErrorCode.MIC_STUCK);
		}
	}
}
