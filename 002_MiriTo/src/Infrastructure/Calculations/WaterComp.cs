/*
 * Corrects acetylene readings for water. Each call caches the first cycle's acetylene and water
 * and refits a zero correction from all cached pairs. It then subtracts that correction from every
 * cycle's acetylene and adjusts a gain correction in AppConf when the corrected ratio is near
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;

namespace MiriTo.Infrastructure.Calculations
{
	internal static class WaterComp
	{
		private static readonly Database database;
		private static readonly CacheCompData cache;

		static WaterComp()
		{
			database = Database.Instance;
			cache = new CacheCompData(database.Store);
		}

		public static void Calc(List<ConcData> conc)
		{
			// First throws on an empty list. first is an element of conc, so the loop below
			// corrects it too, and the ratio uses the corrected value.
			ConcData first = conc.First();
			cache.Add(first.acetylene, first.water);
			ReCalcZcorr();

			foreach (ConcData item in conc)
				item.acetylene -= AppConf.WaterCompZcorr;

			// A gain outside -0.2 to 10 is reset to 0 before any adjustment. Example: a ratio of
			// 0.005 lowers the gain by 0.1. A zero water value gives an infinite or NaN ratio,
			// which fails the test.
			if (AppConf.WaterCompKcorr < -0.2f || AppConf.WaterCompKcorr > 10f)
				AppConf.WaterCompKcorr = 0f;

			float ratio = first.acetylene / first.water;
			if (Math.Abs(ratio) < 0.01f)
				AppConf.WaterCompKcorr -= 20f * ratio;
		}

		private static void ReCalcZcorr()
		{
			float sumWater = 0f;
			float sumWater2 = 0f;
			float sumAcetylene = 0f;
			float sumWaterAcetylene = 0f;

			WaterCompData[] samples = cache.Samples;
			float minWater = samples.Min(s => s.water);
			float maxWater = samples.Max(s => s.water);

			for (int i = 0; i < samples.Length; i++)
			{
				sumWater += samples[i].water;
				sumWater2 += samples[i].water * samples[i].water;
				sumAcetylene += samples[i].acetylene;
				sumWaterAcetylene += samples[i].water * samples[i].acetylene;
			}

			// This is the least-squares intercept of acetylene against water; with one sample, or
			// with identical water values, det is 0 and zcorr is 0.
			float det = samples.Length * sumWater2 - sumWater * sumWater;
			float zcorr = Math.Abs(det) > 1e-20 ? (sumAcetylene * sumWater2 - sumWater * sumWaterAcetylene) / det : 0f;

			// The stored correction moves toward zcorr by weight. Example: water from 100 to 500
			// gives 2*(400-100)=600 and exp(-500/600)≈0.43. When min is at least 0.8 of max,
			// weight is 0 and nothing changes.
			float weight = 2f * (0.8f * maxWater - minWater);
			weight = weight > 1e-20 ? (float)Math.Exp(-maxWater / weight) : 0f;

			AppConf.WaterCompZcorr += weight * (zcorr - AppConf.WaterCompZcorr);
		}
	}
}
