/*
 * Keeps hydrogen calibration samples per measurement type and publishes their average factor as
 * the active and factory factor in AppConf. SetConcSample computes a peak and factor from a
 * reference concentration but stores nothing. Save then caches the sample, recomputes the average
 * and deviation, updates AppConf and records the average in the database. Clear drops the current
 * type's samples and Reset drops every type's; both restore the default factor of 1. One shared
 * instance is created on first use.
 */
using System;
using System.Collections.Generic;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.DAL.Entities;

namespace MiriTo.Infrastructure.Calculations
{
	/// <summary>
	/// При калибровке H2 анализатор измеряет эталонный образец и пересчитывает 
	/// калибровочный коэффициент
	/// </summary>
	internal sealed class HydrogenCalibrate
	{
		private const float ConcSampleDefault = 100f;
		private const float ConsFactorDefault = 1f;

		private readonly CacheHydrCalibr Cache;

		/// <summary>
		/// Nested holds the instance, so it is built on first access; the empty static constructor
		/// keeps the runtime from initializing it earlier.
		/// </summary>
		public static HydrogenCalibrate Instance
		{
			get { return Nested.instance; }
		}

		public float ConcPeak { get; private set; }
		public float ConcSample { get; private set; }
		public float ConsFactor { get; private set; }
		public float KcAvg { get; private set; }
		public float KcDev { get; private set; }
		public bool Modified { get; private set; }

		private readonly AppData appData = AppData.Instance;

		private HydrogenCalibrate()
		{
			Cache = new CacheHydrCalibr();
			SetDefault();

			// Samples already in the cache mark the matching factory flag as set.
			if (CountOilSamples > 0 && !AppConf.H2ConsFactorySet)
				AppConf.H2ConsFactorySet = true;

			if (CountSgcSamples > 0 && !AppConf.H2SGCFfactorySet)
				AppConf.H2SGCFfactorySet = true;
		}

		private void SetDefault()
		{
			Modified = false;
			ConcSample = ConcSampleDefault;
			ConsFactor = ConsFactorDefault;
			KcAvg = ConsFactor;
			KcDev = 0f;
		}

		public void Init()
		{
		}

		public void SetConcSample(float conc)
		{
			Modified = true;
			float peak, factor;
			Calc.HydrogenImprovement(conc, out peak, out factor);
			ConcPeak = peak;
			ConcSample = conc;
			ConsFactor = factor;
		}

		public void Save()
		{
			Modified = false;
			Cache.Add(appData.id, appData.measType, ConsFactor, ConcPeak, ConcSample);
			// The order matters: the sample is cached before averaging so that it counts, and the
			// average is computed before UpdateAppConf writes it.
			CalcKcAvgAndKcDev();
			UpdateAppConf();

			Database.Instance.Store.Insert(new TablePoint()
			{
				id_probe = appData.id,
				path = PointPath.HYDR_CALIBR,
				name = PointName.HydrKcAvg,
				value = KcAvg
			});

			switch (appData.measType)
			{
				case MeasType.Oil:
					AppConf.H2ConsFactorySet = true;
					break;

				case MeasType.SystemCheck:
					AppConf.H2SGCFfactorySet = true;
					break;
			}
		}

		public void Clear()
		{
			Cache.ClearSamples(appData.measType);
			SetDefault();
			UpdateAppConf();
		}

		public void Reset()
		{
			Cache.Reset();
			SetDefault();

			// After SetDefault KcAvg is 1, so all four AppConf factors are reset to 1.
			float consFactor = KcAvg;
			AppConf.H2ConsActive = consFactor;
			AppConf.H2ConsFactory = consFactor;

			float sgcFactor = KcAvg;
			AppConf.H2SGCFactive = sgcFactor;
			AppConf.H2SGCFfactory = sgcFactor;
		}

		public int CountSamples
		{
			get { return Cache.CountSamples(appData.measType); }
		}

		public int CountOilSamples
		{
			get { return Cache.CountSamples(MeasType.Oil); }
		}

		public int CountGasSamples
		{
			get { return Cache.CountSamples(MeasType.Gas); }
		}

		public int CountSgcSamples
		{
			get { return Cache.CountSamples(MeasType.SystemCheck); }
		}

		private void CalcKcAvgAndKcDev()
		{
			HydrCalibrData[] samples = Cache.ConsFactorSampels(appData.measType);
			if (samples.Length == 0)
				return;

			// These are population statistics, dividing by N. Example: kc values 0.9 and 1.1 give
			// an average of 1.0, a variance of 0.01 and a deviation of 0.1. With no samples, the
			// previous values stay.
			KcAvg = 0f;
			foreach (HydrCalibrData sample in samples)
				KcAvg += sample.kc;
			KcAvg /= samples.Length;

			double variance = 0d;
			foreach (HydrCalibrData sample in samples)
			{
				double delta = sample.kc - KcAvg;
				variance += Math.Pow(delta, 2d);
			}
			variance /= samples.Length;

			KcDev = (float)Math.Sqrt(Math.Abs(variance));
		}

		public List<string[]> Results
		{
			get
			{
				HydrCalibrData[] samples = Cache.ConsFactorSampels(appData.measType);
				List<string[]> rows = new List<string[]>(samples.Length);

				// With no samples the list is empty. Otherwise there is one row per sample,
				// numbered from 1, then the average and deviation rows from the last computed
				// values.
				if (samples.Length != 0)
				{
					for (int i = 0; i < samples.Length; i++)
						rows.Add(new string[] { (i + 1).ToString(), samples[i].peak.ToString(), samples[i].kc.ToString() });

					rows.Add(new string[] { "Average", string.Empty, KcAvg.ToString() });
					rows.Add(new string[] { "Standard deviation", string.Empty, KcDev.ToString() });
				}

				return rows;
			}
		}

		private void UpdateAppConf()
		{
			// Gas samples are cached but change no factor. Any other type throws, which stops Save
			// before the database insert.
			switch (appData.measType)
			{
				case MeasType.Oil:
					AppConf.H2ConsFactory = KcAvg;
					AppConf.H2ConsActive = KcAvg;
					break;

				case MeasType.SystemCheck:
					AppConf.H2SGCFfactory = KcAvg;
					AppConf.H2SGCFactive = KcAvg;
					break;

				case MeasType.Gas:
					break;

				default:
					throw new Exception(string.Format("HydrogenCalibrate.UpdateAppConf: invalid sample type {0}", appData.measType));
			}
		}

		private class Nested
		{
			static Nested()
			{
			}

			internal static readonly HydrogenCalibrate instance = new HydrogenCalibrate();
		}
	}
}
