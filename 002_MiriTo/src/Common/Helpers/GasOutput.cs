/*
 * Turns one ResultData into rounded numbers and display texts, with precision set by GasFormat.
 * The constructor first picks the two format strings. It then rounds each gas with concRound and
 * copies the rounded values into a temporary ResultData. That copy goes to Calc.RecalculateOil
 * with the extraction temperature, and tdcg, tdh, shl and relat_sat are read back from it. The gas
 * texts are built from the unrounded input through concToString or acetyleneToString, but the
 * derived totals are formatted from their rounded values. The format fields must be set before any
 * text is built, because toString reads them.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Calculations;
using System;
using System.Globalization;

namespace MiriTo.Common.Helpers
{
	public class GasOutput
	{
		#region fields
		/// <summary>
		/// For gas samples, any concentration below this shows as GasThresholdText. Both text
		/// methods check this before any other rule.
		/// </summary>
		private const float GasThreshold = 50f;
		private const string GasThresholdText = "<50";

		#region GasFormat setting
		/// <summary>
		/// Format used for every text except acetylene; it is set only in the constructor switch.
		/// </summary>
		private readonly string format;
		/// <summary>
		/// Acetylene keeps one decimal in Standard, where the other gases show none.
		/// </summary>
		private readonly string formatC2H2;
		#endregion
		#endregion

		#region properties
		public GasText Text { get; private set; }
		#region gas values
		public float hydrogen { get; private set; }
		public float water { get; private set; }
		public float carbon_dioxide { get; private set; }
		public float carbon_monoxide { get; private set; }
		public float ethylene { get; private set; }
		public float ethane { get; private set; }
		public float methane { get; private set; }
		public float acetylene { get; private set; }
		public float vapour { get; private set; }
		public float ethanol { get; private set; }
		public float blank { get; private set; }
		public float tdcg { get; private set; }
		public float tdh { get; private set; }
		public float shl { get; private set; }
		public float relat_sat { get; private set; }
		#endregion
		#endregion

		#region constructor
		/// <summary>
		/// Rounds the gas concentrations of a <see cref="ResultData"/> and builds their display texts<para/> 
		/// according to the selected gas format<para/> 
		/// </summary> 
		public GasOutput(ResultData res, CalcData calc, GasFormat gasFormat, bool isGasSample)
		{
			// Format switching
			switch (gasFormat)
			{
				case GasFormat.Standard: // Standard
					format = "F0";
					formatC2H2 = "F1";
					break;
				case GasFormat.Detailed: // Detailed
					format = "F1";
					formatC2H2 = "F1";
					break;
				case GasFormat.Factory:  // Factory
					format = "F2";
					formatC2H2 = "F2";
					break;
			}

			// Gas value initializing
			hydrogen = concRound(res.conc.hydrogen, GasRange.LDL.hydrogen, GasRange.UDL.hydrogen, gasFormat);
			water = concRound(res.conc.water, GasRange.LDL.water, GasRange.UDL.water, gasFormat);
			carbon_dioxide = concRound(res.conc.carbon_dioxide, GasRange.LDL.carbon_dioxide, GasRange.UDL.carbon_dioxide, gasFormat);
			carbon_monoxide = concRound(res.conc.carbon_monoxide, GasRange.LDL.carbon_monoxide, GasRange.UDL.carbon_monoxide, gasFormat);
			ethylene = concRound(res.conc.ethylene, GasRange.LDL.ethylene, GasRange.UDL.ethylene, gasFormat);
			ethane = concRound(res.conc.ethane, GasRange.LDL.ethane, GasRange.UDL.ethane, gasFormat);
			methane = concRound(res.conc.methane, GasRange.LDL.methane, GasRange.UDL.methane, gasFormat);
			// Only acetylene passes isAcetylene. That enables the half-step table in Standard and
			// keeps one decimal instead of none.
			acetylene = concRound(res.conc.acetylene, GasRange.LDL.acetylene, GasRange.UDL.acetylene, gasFormat, true);
			vapour = concRound(res.conc.vapour, GasRange.LDL.vapour, GasRange.UDL.vapour, gasFormat);
			ethanol = concRound(res.conc.ethanol, GasRange.LDL.ethanol, GasRange.UDL.ethanol, gasFormat);
			blank = concRound(res.conc.blank, GasRange.LDL.blank, GasRange.UDL.blank, gasFormat);
			
			// Holds only the rounded concentrations, so the totals and saturation read back after
			// RecalculateOil come from the values that are displayed, not from the raw input.
			var tmpRes = new ResultData() {
				conc = {
					hydrogen = this.hydrogen,
					water = this.water,
					carbon_dioxide = this.carbon_dioxide,
					carbon_monoxide = this.carbon_monoxide,
					ethylene = this.ethylene,
					ethane = this.ethane,
					methane = this.methane,
					acetylene = this.acetylene,
					vapour = this.vapour,
					ethanol = this.ethanol,
					blank = this.blank
				}
			};
			Calc.RecalculateOil(tmpRes, calc.extr_temp);
			// float.MinValue and float.MaxValue serve as limits, so the derived values are only
			// rounded and never clamped.
			tdcg = concRound(tmpRes.tdcg, float.MinValue, float.MaxValue, gasFormat);
			tdh = concRound(tmpRes.tdh, float.MinValue, float.MaxValue, gasFormat);
			shl = concRound(tmpRes.shl, float.MinValue, float.MaxValue, gasFormat);
			relat_sat = concRound(tmpRes.relat_sat, float.MinValue, float.MaxValue, gasFormat);
			
			// Gas texts apply the limit rules to the raw values, while tdcg and tdh show the
			// rounded values. shl and relat_sat get a percent sign appended.
			Text = new GasText() {
                // res means None-rounded Values. use res value and format to set round value into GasText
				hydrogen = concToString(res.conc.hydrogen, GasRange.LDL.hydrogen, GasRange.UDL.hydrogen,
					isGasSample, gasFormat.Equals(GasFormat.Factory)),
				water = concToString(res.conc.water, GasRange.LDL.water, GasRange.UDL.water,
					isGasSample, gasFormat.Equals(GasFormat.Factory)),
				carbon_dioxide = concToString(res.conc.carbon_dioxide, GasRange.LDL.carbon_dioxide, GasRange.UDL.carbon_dioxide,
					isGasSample, gasFormat.Equals(GasFormat.Factory)),
				carbon_monoxide = concToString(res.conc.carbon_monoxide, GasRange.LDL.carbon_monoxide, GasRange.UDL.carbon_monoxide,
					isGasSample, gasFormat.Equals(GasFormat.Factory)),
				ethylene = concToString(res.conc.ethylene, GasRange.LDL.ethylene, GasRange.UDL.ethylene,
					isGasSample, gasFormat.Equals(GasFormat.Factory)),
				ethane = concToString(res.conc.ethane, GasRange.LDL.ethane, GasRange.UDL.ethane,
					isGasSample, gasFormat.Equals(GasFormat.Factory)),
				methane = concToString(res.conc.methane, GasRange.LDL.methane, GasRange.UDL.methane,
					isGasSample, gasFormat.Equals(GasFormat.Factory)),
				acetylene = acetyleneToString(res.conc.acetylene, GasRange.LDL.acetylene, GasRange.UDL.acetylene,
					isGasSample, gasFormat),
				vapour = concToString(res.conc.vapour, GasRange.LDL.vapour, GasRange.UDL.vapour,
					isGasSample, gasFormat.Equals(GasFormat.Factory)),
				ethanol = concToString(res.conc.ethanol, GasRange.LDL.ethanol, GasRange.UDL.ethanol,
					isGasSample, gasFormat.Equals(GasFormat.Factory)),
				blank = concToString(res.conc.blank, GasRange.LDL.blank, GasRange.UDL.blank,
					isGasSample, gasFormat.Equals(GasFormat.Factory)),
				tdcg = toString(tdcg),
				tdh = toString(tdh),
				shl = toString(shl) + "%",
				relat_sat = relat_sat.ToString(format, CultureInfo.InvariantCulture) + "%"
			};
		}
		#endregion

		#region local methods
		/// <summary>
		/// Overload for every gas except acetylene.
		/// </summary>
		private float concRound(float fconc, float ldl, float udl, GasFormat gasFormat)
		{
			return concRound(fconc, ldl, udl, gasFormat, false);
		}

		/// <summary>
		/// Rules are checked in this order: the acetylene half-step table in Standard, then
		/// Factory's two decimals below udl, then clamping just outside the limits, then rounding
		/// to F0 or F1. Out-of-range values become ldl−0.01 or udl+0.01, so they differ from any
		/// in-range value. For example, in Standard with ldl 5, a value of 3.2 becomes 4.99, and an
		/// in-range 12.6 becomes 13. In Factory, values below ldl are not clamped, because the
		/// Factory rule returns first.
		/// </summary>
		private float concRound(float fconc, float ldl, float udl, GasFormat gasFormat, bool isAcetylene)
		{
			// for Standard format
			if (isAcetylene)
				if (gasFormat.Equals(GasFormat.Standard))
					if (fconc > ldl)
					{
						// Values above ldl map to half steps, with each cut 0.1 below the
						// midpoint. For example, 1.45 becomes 1.5 and 2.39 becomes 2. Values of
						// 9.9 or more, and values not above ldl, fall through to the rules below.
						if (fconc < 1) return 0.5f;
						else if (fconc < 1.4f) return 1;
						else if (fconc < 1.9f) return 1.5f;
						else if (fconc < 2.4f) return 2;
						else if (fconc < 2.9f) return 2.5f;
						else if (fconc < 3.4f) return 3;
						else if (fconc < 3.9f) return 3.5f;
						else if (fconc < 4.4f) return 4;
						else if (fconc < 4.9f) return 4.5f;
						else if (fconc < 5.4f) return 5;
						else if (fconc < 5.9f) return 5.5f;
						else if (fconc < 6.4f) return 6;
						else if (fconc < 6.9f) return 6.5f;
						else if (fconc < 7.4f) return 7;
						else if (fconc < 7.9f) return 7.5f;
						else if (fconc < 8.4f) return 8;
						else if (fconc < 8.9f) return 8.5f;
						else if (fconc < 9.4f) return 9;
						else if (fconc < 9.9f) return 9.5f;
					}

			// Rounds by formatting to text and parsing it back, using the current culture both
			// ways. For example, 3.14159 with F2 gives "3.14", which parses to 3.14.
			Func<float, string, float> rf = (f, s) => Convert.ToSingle(f.ToString(s));

			// Factory format keeps two decimals below the upper limit
			if (gasFormat.Equals(GasFormat.Factory) && fconc < udl)
				return rf(fconc, "F2");

			if (fconc < ldl)
				return rf(ldl - .01f, "F2");

			if (fconc > udl)
				return rf(udl + .01f, "F2");
			
			return rf(fconc, (gasFormat.Equals(GasFormat.Standard) && !isAcetylene ? "F0" : "F1"));
		}

		/// <summary>
		/// Works on the raw value and checks, in order, the gas-sample threshold, below ldl, above
		/// udl, then normal formatting. Outside Factory, out-of-range values read like "&lt;5" for
		/// ldl 5, with the limit printed as a whole number. Factory prints the raw value below ldl
		/// and udl+0.01 above udl.
		/// </summary>
		private string concToString(float fconc, float ldl, float udl, bool isGasSample, bool isFactory)
		{
			if (isGasSample && fconc < GasThreshold)
				return GasThresholdText;

			if (fconc < ldl)
				return !isFactory ? string.Format("<{0:F0}", ldl) : toString(fconc);

			if (fconc > udl)
				return !isFactory ? string.Format(">{0:F0}", udl) : toString(udl + .01f);

			return toString(fconc);
		}

		/// <summary>
		/// Outside Factory, anything below ldl reads "&lt;0.5" whatever ldl is. In Standard, the
		/// half-step table from concRound is written as text with one decimal, so 2.6 gives "2.5".
		/// Values of 9.9 or more go on to the udl check and then to formatC2H2.
		/// </summary>
		private string acetyleneToString(float fconc, float ldl, float udl, bool isGasSample, GasFormat gasFormat)
		{
			if (isGasSample && fconc < GasThreshold)
				return GasThresholdText;

			if (fconc < ldl && !gasFormat.Equals(GasFormat.Factory))
				return "<0.5";

			if (gasFormat.Equals(GasFormat.Standard))
			{
				// Reached only when the value is at least ldl, so this catches values between ldl
				// and 0.5 when ldl is below 0.5.
				if (fconc < .5f) return "<0.5";
				if (fconc < 1) return "0.5";
				else if(fconc < 1.4f) return "1.0";
				else if(fconc < 1.9f) return "1.5";
				else if(fconc < 2.4f) return "2.0";
				else if(fconc < 2.9f) return "2.5";
				else if(fconc < 3.4f) return "3.0";
				else if(fconc < 3.9f) return "3.5";
				else if(fconc < 4.4f) return "4.0";
				else if(fconc < 4.9f) return "4.5";
				else if(fconc < 5.4f) return "5.0";
				else if(fconc < 5.9f) return "5.5";
				else if(fconc < 6.4f) return "6.0";
				else if(fconc < 6.9f) return "6.5";
				else if(fconc < 7.4f) return "7.0";
				else if(fconc < 7.9f) return "7.5";
				else if(fconc < 8.4f) return "8.0";
				else if(fconc < 8.9f) return "8.5";
				else if(fconc < 9.4f) return "9.0";
				else if(fconc < 9.9f) return "9.5";
			}

			if (fconc > udl)
				return gasFormat.Equals(GasFormat.Factory)
					? (udl + .01f).ToString(formatC2H2, CultureInfo.InvariantCulture)
					: string.Format(">{0:F0}", udl);

			return fconc.ToString(formatC2H2, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Depends on format having been set in the constructor. The invariant culture always
		/// prints a dot as the decimal separator.
		/// </summary>
		private string toString(float fconc)
		{
			return fconc.ToString(format, CultureInfo.InvariantCulture);
		}
		#endregion
	}

	/// <summary>
	/// Display strings filled by GasOutput. The setters are internal, so only code in this assembly
	/// can assign them.
	/// </summary>
	public class GasText
	{
		public string hydrogen { get; internal set; }
		public string water { get; internal set; }
		public string carbon_dioxide { get; internal set; }
		public string carbon_monoxide { get; internal set; }
		public string ethylene { get; internal set; }
		public string ethane { get; internal set; }
		public string methane { get; internal set; }
		public string acetylene { get; internal set; }
		public string vapour { get; internal set; }
		public string ethanol { get; internal set; }
		public string blank { get; internal set; }
		public string tdcg { get; internal set; }
		public string tdh { get; internal set; }
		public string shl { get; internal set; }
		public string relat_sat { get; internal set; }
	}
}
