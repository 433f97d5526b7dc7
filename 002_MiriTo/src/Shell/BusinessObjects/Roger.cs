/*
 * Computes Rogers gas ratios from the concentrations of the current analysis result and turns them
 * into diagnosis texts. The constructor reads AppData once and fills RatioValue, so a changed
 * result needs a new instance. CalcRogers3Case walks a decision tree over R1, R2 and R5, while
 * CalcRogers4Code packs four ratio bands into a digit code. Both results map to resource texts,
 * with a fallback when the case has no table entry or the concentrations are too low.
 */
using System;
using System.Collections.Generic;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Shell.BusinessObjects
{
	class Roger
	{
		#region PROPERTIES

		/// <summary>
		/// Every entry starts as NaN and the constructor replaces each one. A ratio stays NaN when
		/// its divisor gas is zero.
		/// </summary>
		public readonly Dictionary<RogersRatio, float> RatioValue = new Dictionary<RogersRatio, float>()
        {
            { RogersRatio.CH4_H2, Single.NaN },
            { RogersRatio.C2H2_C2H4, Single.NaN },
            { RogersRatio.C2H4_C2H6, Single.NaN },
            { RogersRatio.C2H6_CH4, Single.NaN },
            { RogersRatio.CO2_CO, Single.NaN },
        };

		public readonly Dictionary<RogersRatio, string> RatioName = new Dictionary<RogersRatio, string>()
        {
            { RogersRatio.CH4_H2, "CH4 / H2 (R1)" },
            { RogersRatio.C2H2_C2H4, "C2H2 / C2H4 (R2)" },
            { RogersRatio.C2H4_C2H6, "C2H4 / C2H6 (R5)" },
			{ RogersRatio.C2H6_CH4, "C2H6 / CH4" },
			{ RogersRatio.CO2_CO, "CO2 / CO" }
		};

		/// <summary>
		/// The keys are the decimal codes from CalcRogers4Code, and the leading zeros only align
		/// digits, so 00100 is 100. Several codes share one text.
		/// </summary>
		public readonly Dictionary<int, string> Rogers4Diagnosis = new Dictionary<int, string>
        {
            { 00000, Resources.Res.Roger4_0000 },
            { 05000, Resources.Res.Roger4_5000 },

            { 01000, Resources.Res.Roger4_1000 },
            { 02000, Resources.Res.Roger4_1000 },
            { 01100, Resources.Res.Roger4_1100 },
            { 02100, Resources.Res.Roger4_1100 },

            { 00100, Resources.Res.Roger4_0100 },
            { 00010, Resources.Res.Roger4_0010 },
            { 01010, Resources.Res.Roger4_1010 },
            { 01020, Resources.Res.Roger4_1020 },

            { 00001, Resources.Res.Roger4_0001 },
            { 00011, Resources.Res.Roger4_0011 },
            { 00021, Resources.Res.Roger4_0011 },
            { 00012, Resources.Res.Roger4_0011 },
            { 00022, Resources.Res.Roger4_0022 },
            { 05001, Resources.Res.Roger4_5001 },
            { 05002, Resources.Res.Roger4_5001 },
        };

		private readonly Dictionary<Rogers3, string> Rogers3Diagnosis = new Dictionary<Rogers3, string>
        {
            { Rogers3.Case0, Resources.Res.Roger3_Case0 },
            { Rogers3.Case1, Resources.Res.Roger3_Case1 },
            { Rogers3.Case2, Resources.Res.Roger3_Case2 },
            { Rogers3.Case3, Resources.Res.Roger3_Case3 },
            { Rogers3.Case4, Resources.Res.Roger3_Case4 },
            { Rogers3.Case5, Resources.Res.Roger3_Case5 },
            { Rogers3.NotInTable, Resources.Res.RogerNoDiagnosis }
        };

		#endregion PROPERTIES

		public Roger()
		{
			ConcData conc = AppData.Instance.resultData.conc;

			RatioValue[RogersRatio.CH4_H2] = CalcRatio(conc.methane, conc.hydrogen);
			RatioValue[RogersRatio.C2H2_C2H4] = CalcRatio(conc.acetylene, conc.ethylene);
			RatioValue[RogersRatio.C2H4_C2H6] = CalcRatio(conc.ethylene, conc.ethane);
			RatioValue[RogersRatio.C2H6_CH4] = CalcRatio(conc.ethane, conc.methane);
			RatioValue[RogersRatio.CO2_CO] = CalcRatio(conc.carbon_dioxide, conc.carbon_monoxide);
		}

		public string GetRoger3Case(Rogers3 case3)
		{
			// Returns the enum's numeric value as text, so Case3 gives "3".
			return case3 == Rogers3.NotInTable ? Resources.Res.RogerNone : string.Format("{0}", (int)case3);
		}

		public string GetRoger4Code(int code)
		{
			// Pads the code to four digits and spaces them out, so code 10 becomes "0010" and then
			// "0 0 1 0". A first digit of 5 comes from the lowest R1 band.
			string code_str = code.ToString("D" + 4);
			return string.Format("{0} {1} {2} {3}", code_str[0], code_str[1], code_str[2], code_str[3]);
		}

		/// <summary>
		/// Calculates ratio of specified values.
		/// If divisor equals to 0 then returns NaN.
		/// </summary>
		/// <param name="val1">Dividend</param>
		/// <param name="val2">Divisor</param>
		public float CalcRatio(float val1, float val2)
		{
			return val2 != 0 ? (val1 / val2) : Single.NaN;
		}

		public Rogers3 CalcRogers3Case()
		{
			float r1 = RatioValue[RogersRatio.CH4_H2];
			float r2 = RatioValue[RogersRatio.C2H2_C2H4];
			float r5 = RatioValue[RogersRatio.C2H4_C2H6];

			#region IF (R2 < 0.1)

			// A NaN ratio fails every comparison, so a missing ratio ends in NotInTable. For
			// example, R1 0.5, R2 0.05 and R5 2 gives Case3.
			if (r2 < 0.1)
			{
				if (r1 >= 0.1 && r1 <= 1)
				{
					if (r5 < 1)
					{
						return Rogers3.Case0;
					}
					else if (r5 >= 1 && r5 <= 3)
					{
						return Rogers3.Case3;
					}
				}
				else if (r1 > 1)
				{
					if (r5 >= 1 && r5 <= 3)
					{
						return Rogers3.Case4;
					}
					else if (r5 > 3)
					{
						return Rogers3.Case5;
					}
				}
				else if (r1 < 0.1 && r5 < 1)
				{
					return Rogers3.Case1;
				}
			}

			#endregion IF (R2 < 0.1)

			#region IF (R2 = 0.1 - 3)

			else if (r2 >= 0.1 && r2 <= 3)
			{
				if (r1 >= 0.1 && r1 <= 1 && r5 > 3)
				{
					return Rogers3.Case2;
				}
			}

			#endregion IF (R2 = 0.1 - 3)

			return Rogers3.NotInTable;
		}

		public int CalcRogers4Code()
		{
			int if_r1;
			int if_r3;
			int if_r5;
			int if_r2;

			#region R1

			// A NaN ratio fails every band test and falls to the else branch, giving 2 for R1, R5
			// and R2 and 1 for R3.
			float r1 = RatioValue[RogersRatio.CH4_H2];

			if (r1 <= 0.1f)
			{
				if_r1 = 5;
			}
			else if (r1 > 0.1f && r1 < 1)
			{
				if_r1 = 0;
			}
			else if (r1 >= 1 && r1 < 3)
			{
				if_r1 = 1;
			}
			else
			{
				if_r1 = 2;
			}

			#endregion R1

			#region R3

			float r3 = RatioValue[RogersRatio.C2H6_CH4];

			if (r3 < 1)
			{
				if_r3 = 0;
			}
			else
			{
				if_r3 = 1;
			}

			#endregion R3

			#region R5

			float r5 = RatioValue[RogersRatio.C2H4_C2H6];

			if (r5 < 1)
			{
				if_r5 = 0;
			}
			else if (r5 >= 1 && r5 < 3)
			{
				if_r5 = 1;
			}
			else
			{
				if_r5 = 2;
			}

			#endregion R5

			#region R2

			float r2 = RatioValue[RogersRatio.C2H2_C2H4];

			if (r2 < 0.5)
			{
				if_r2 = 0;
			}
			else if (r2 >= 0.5 && r2 < 3)
			{
				if_r2 = 1;
			}
			else
			{
				if_r2 = 2;
			}

			#endregion R2

			// For example, R1 2, R3 0.5, R5 0.5 and R2 0.2 give digits 1, 0, 0, 0 and code 1000.
			// R1 0.05 with the others low gives 5000.
			return 1000 * if_r1 + 100 * if_r3 + 10 * if_r5 + if_r2;
		}

		public string GetRogers3Diagnosis(Rogers3 case3)
		{
			return Rogers3Diagnosis[case3];
		}

		public string GetRogers4Diagnosis(int code)
		{
			// Low concentrations override any code, and a code with no table entry also yields the
			// no-diagnosis text.
			return AreGasConcentrationsTooLow() || !Rogers4Diagnosis.ContainsKey(code)
				? Resources.Res.RogerNoDiagnosis
				: Rogers4Diagnosis[code];
		}

		public string GetAdditionalDiagnosis()
		{
			// The low-concentration message takes precedence over the high CO2/CO message. With
			// neither, the result is empty.
			if (AreGasConcentrationsTooLow())
				return Resources.Res.RogerLowConc;

			if (IsInsulationTemperatureHigh())
				return Resources.Res.RogerHightTemp;

			return String.Empty;
		}

		public bool AreGasConcentrationsTooLow()
		{
			// Returns true as soon as any gas is below its limit. The limit is 10 for most gases
			// and 20 for carbon dioxide; for acetylene it is 8 in the China region, otherwise 10.
			ConcData conc = AppData.Instance.resultData.conc;

			// limits
			if (conc.hydrogen < 10) return true;
			if (conc.methane < 10) return true;
			if (conc.ethane < 10) return true;
			if (conc.ethylene < 10) return true;

			float k = AppConf.Region.IsChina() ? 0.8f : 1.0f;
			if (conc.acetylene < k * 10) return true;

			if (conc.carbon_monoxide < 10) return true;
			if (conc.carbon_dioxide < 20) return true;

			return false;
		}

		public bool IsInsulationTemperatureHigh()
		{
			// Uses the CO2/CO ratio alone. A NaN ratio, from zero carbon monoxide, compares false
			// and reports not high.
			return RatioValue[RogersRatio.CO2_CO] > 11f;
		}
	}
}
