using System;
using System.Linq;
using Data = MiriTo.Common.BusinessObjects.AppData;

using MiriTo.Common.BusinessObjects;
using System.Collections.Generic;

namespace MiriTo.Infrastructure.Calculations
{
    /// <summary>
    /// Static class for calculating the results for oil or gas measurements.
    /// </summary>
    internal static class Calc
    {
        /// <summary>
        /// regression line parameters
        /// </summary>
        struct EDGE_DATA
        {
            public float delta_c;
            public float delta_cak;
            public float delta_link;
            public float delta_ca;
            public float delta_lin;
            public float sgn;

            /// <summary>
            /// concentration difference due to corrected response gradient
            /// </summary>
            public float deltaY_cak;

            /// <summary>
            /// concentration difference due to linear regression line
            /// </summary>
            public float deltaY_link;

            /// <summary>
            /// concentration difference due to corrected response gradient
            /// </summary>
            public float deltaY_ca;

            /// <summary>
            /// concentration difference due to linear regression line
            /// </summary>
            public float deltaY_lin;

            /// <summary>
            /// extrapolated concentration at time ib
            /// </summary>
            public float y_ca_ib;

            /// <summary>
            /// corrected response gradient
            /// </summary>
            public float sla;

            /// <summary>
            /// gradient between the samples at time Tc and Td
            /// </summary>
            public float sl;

            /// <summary>
            /// gas concentration at time Ia
            /// </summary>
            public float y_ia;

            /// <summary>
            /// gas concentration at time Ib
            /// </summary>
            public float y_ib;

            /// <summary>
            /// gas concentration at time Tc
            /// </summary>
            public float y_ic;

            /// <summary>
            /// gas concentration at time Td
            /// </summary>
            public float y_id;
        }

        #region constants for calculations

        // WIC factors for ethylene, ethane and methane
        const float WIC_ETHAN = -0.66f;
        const float WIC_CH4 = 2.29f;
        const float WIC_ACETY = 1f;

        // deltaC fitting factors for ethylene
        const float CA_ETHY = 0.4f;
        const float KALIN_ETHY = 0.922f;
        const float KA_ETHY = 0.77f;
        const float YLIM_ETHY = 10.0f;
        const float TCLIN_ETHY = 0.007f;
        const float TC_ETHY = 0.01f;

        // deltaC fitting factors for ethane
        const float CA_ETHAN  = 0.9f;
        const float KALIN_ETHAN = 0.936f;
        const float KA_ETHAN = 0.62f;
        const float YLIM_ETHAN = 10.0f;
        const float TCLIN_ETHAN = 0.0108f;
        const float TC_ETHAN = 0.017f;

        // deltaC fitting factors for methane
        const float CA_CH4 = 0.25f;
        const float KALIN_CH4 = 1.0f;
        const float KA_CH4 = 0.972f;
        const float YLIM_CH4 = 10.0f;
        const float TCLIN_CH4 = 0.0f;
        const float TC_CH4 = 0.0f;

        // volume flushed through the detector
        const float V_TOT = 167.5f;

        // measuring volume / injection volume
        const float V_RATIO = 2.35f;

        // absolute reference temperature in Kelvin
        const float T0 = 293.15f;

        // ratio between cross-sensitivities of air and CH4
        const float CH4_AIR = 1.7f;

        // density of oil at 15°C
        const float ROH_15 = 0.86894f;

        // constants of cross sensitivities
        const float KI_H2 = 0.056f;
        const float KI_CO2 = 1.09f;
        const float KI_CO = 0.132f;
        const float KI_ETHY = 1.84f;
        const float KI_ETHAN = 2.82f;
        const float KI_CH4 = 0.429f;
        const float KI_ACETY = 1.24f;

        // constants of cross sensitivities due to temperature
        const float B_H2 = -221.4f;
        const float B_CO2 = 589.3f;
        const float B_CO = -157.1f;
        const float B_ETHY = 733.7f;
        const float B_ETHAN = 896.6f;
        const float B_CH4 = 149.8f;
        const float B_ACETY = 656.2f;

        // effective path length correction factors
        const float EFF_H2 = 1f;
        const float EFF1_CO2 = 0.867f;
        const float EFF2_CO2 = 0.805f;
        const float EFF_CO = 0.779f;
        const float EFF_ETHY = 0.763f;
        const float EFF_ETHAN = 0.780f;
        const float EFF1_CH4 = 0.798f;
        const float EFF2_CH4 = 0.64f;
        const float EFF_ACETY = 0.792f;

        // molecular gas constants
        const float M_H2O = 18.0f;
        const float R0 = 8.314f;
        const float H2O_OFFSET = 0.0f;
        const float KONST = 2.6f;
        const float V_GAS = 5.0f;

        // dead time carrier gas  
        const float T_IDIB = 8.85f;

        // lower explosive level
        const float LEL_HYDROGEN = 2232f;
        const float LEL_METHANE = 23214f;
        const float LEL_CARBON_MONOXIDE = 16625f;
        const float LEL_ETHANE = 77700f;
        const float LEL_ETHYLENE = 54560f;
        const float LEL_ACETYLENE = 30500f;

        // dummy temperature value
        const float DEFAULT_EXTRACTION_TEMP = -999.9f;

        /// <summary>
        /// relative saturation value used when it cannot be calculated
        /// </summary>
        public const float DEFAULT_RELATIVE_SATURATION = -1f;
        #endregion

        // relative conversion temperature for convert to normal pressure
        const float NORMALIZING_TEMP = 273.15f;

        // carrier gas indices
        const int ia = 0;
        const int iw = 1;
        const int ib = 2;
        const int ic = 3;
        const int id = 4;

        // how many points are measured for a moisture measurement
        const int MOIST_MEAS_POINTS = 3;
        const int OIL_MEAS_POINTS = 5;

        //application's temporary data
        private static CalcData calc;
        private static MeasData data;
        private static ResultData res;
        private static SGCData sgc;

        /// <summary>
        /// setup instances used in calculations
        /// </summary>
        private static void initInstances()
        {
            Data app = Data.Instance;
            app.ApplyConfig();
            app.calcMethod = CalcMethod.Default1;

            calc = app.calcData;
            data = app.measData;
            res = app.resultData;
            sgc = app.sgcData;
        }

        /// <summary>
        /// calculates the TXGas result from the device data
        /// </summary>
        public static void Gas()
        {
            // Rebinds the static calc/data/res/sgc fields and forces Default1; every helper below
            // reads those fields, so this must run first.
            initInstances();

            // here are the equations to determine the individual gases in the sample.
            List<ConcData> conc = data.conc_lw;

            res.conc.hydrogen = conc[iw].hydrogen * 33.5f * calc.hydr_consum;
            res.conc.water = conc[iw].water;
            res.conc.carbon_dioxide = (conc[iw].carbon_dioxide * V_TOT - conc[ia].carbon_dioxide * (V_TOT - V_GAS)) / V_GAS;
            res.conc.carbon_monoxide = conc[iw].carbon_monoxide * 33.5f;
            res.conc.ethylene = conc[iw].ethylene * 33.5f;
            res.conc.ethane = conc[iw].ethane * 33.5f;
            res.conc.methane = (conc[iw].methane * V_TOT - 276.25f) / V_GAS;
            res.conc.acetylene = conc[iw].acetylene * 33.5f;
            res.conc.vapour = conc[iw].vapour * 33.5f;
            res.conc.ethanol = conc[iw].ethanol * 33.5f;
            res.conc.blank = conc[iw].blank * 33.5f;

            // Internal results
            res.pas_water = res.conc.water;
            res.cap_water = 0f;
            res.conc.water = res.cap_water;
            res.aw = 0f;
            res.good = 0f;

            // Temperature
            res.temp = (data.misc[ia].toi + data.misc[iw].toi) / 2f - NORMALIZING_TEMP;

            // grid and I/O of measurement results
            applyGainOffset();
            applyResultRange();
        }

        /// <summary>
        /// calculate the TXOil result from the device data
        /// </summary>
        public static void Oil()
        {
            initInstances();

            // calculateOil writes into the shared res, so each wick pass is copied out straight
            // after it runs, before the next pass overwrites res.
            calculateOil(ref data.conc_lw);
            ResultData resLw = new ResultData();
            resLw.CopyFrom(res);
            res.conc_lw.CopyFrom(res.conc);

            calculateOil(ref data.conc_sw);
            ResultData resSw = new ResultData();
            resSw.CopyFrom(res);
            res.conc_sw.CopyFrom(res.conc);

            // The two copies are blended by the ethylene-based weight into res.conc, which the
            // gain/offset and range steps then act on.
            calculateWNHCResult(ref resLw, ref resSw);

            // calcMethod is switched to RevD only after both wick passes and the weighting, so
            // every step above runs under the Default1 that initInstances set.
            Data.Instance.calcMethod = CalcMethod.RevD;

            // The combined water is replaced by the blended capacitive reading, so the PAS water
            // stays only in pas_water.
            res.conc.water = res.cap_water;

            // grid and I/O of measurement results
            res.temp = (data.misc[0].toi + data.misc[1].toi + data.misc[2].toi + data.misc[3].toi + data.misc[4].toi) / 5f - NORMALIZING_TEMP;

            applyGainOffset();
            applyResultRange();

            // Derived values are computed after range limiting, so ratios, totals and SHL use
            // clamped, non-negative concentrations.
            RecalculateOil(res, calc.extr_temp);

            // The water compensation runs only when no error is flagged and always takes the
            // long-wick concentrations.
            if (!Data.Instance.errorData.error)
            {
                WaterComp.Calc(data.conc_lw);
            }
        }

        /// <summary>
        /// calculates one individual measuring result out of the conc array
        /// </summary>
        ///
        /// <param name="conc">measured concentrations</param>
        ///
        private static void calculateOil(ref List<ConcData> conc)
        {
            calculateOilConcentration(ref conc);
            calculatePASWaterConcentration(ref conc);
            calculateCapWaterConcentration(ref conc);

            //components for all atmosphere based sensors:
            //Pressure
            //Pressure4/Pressure0*(Temperature0/Temperature4)
            //See sensor sheet and travel calculation sheet
            res.conc.vapour = conc[ib].vapour * pressure(ib) * temperature(ib) - conc[ia].vapour * pressure(ia) * temperature(ia);
            res.conc.ethanol = conc[ib].ethanol * pressure(ib) * temperature(ib) - conc[ia].ethanol * pressure(ia) * temperature(ia);
            res.conc.blank = conc[ib].blank * pressure(ib) * temperature(ib) - conc[ia].blank * pressure(ia) * temperature(ia);
        }

        /// <summary>
        /// Calculates the derived oil results: relative saturation, ratios, totals and safety hazard level
        /// </summary>
        /// 
        /// <param name="r">result to update</param>
        /// <param name="extrTemp">extraction temperature</param>
        public static void RecalculateOil(ResultData r, float extrTemp)
        {
            //Calculate relative saturation.
            r.relat_sat = DEFAULT_RELATIVE_SATURATION;
            // Relative saturation is computed only for a real extraction temperature and water
            // above 0 and up to 200 ppm; otherwise it keeps the -1 default.
            if (extrTemp > DEFAULT_EXTRACTION_TEMP && r.conc.water > 0 && r.conc.water <= 200f)
            {
                // Absolute saturation in ppm as 10^(7.42 - 1670/T), written as exp(x * ln 10); at
                // 20 °C, T = 293 K, this is about 10^1.72, roughly 52 ppm.
                float abs_sat = (float)Math.Exp((7.42f - 1670f / (extrTemp + 273f)) * 2.3025851f);
                r.relat_sat = 100 * (r.conc.water / abs_sat);
                if (r.relat_sat > 100)
                    r.relat_sat = 100;
            }

            //Rogers ratios
            r.rogers1 = r.conc.methane / r.conc.hydrogen;
            r.rogers2 = r.conc.ethane / r.conc.methane;
            r.rogers3 = r.conc.ethylene / r.conc.ethane;
            r.rogers4 = r.conc.acetylene / r.conc.ethylene;

            //Total Dissolved Combustible Gas
            r.tdcg = r.conc.hydrogen + r.conc.carbon_monoxide + r.conc.ethylene + r.conc.ethane + r.conc.methane + r.conc.acetylene;

            //Total Dissolved Hydrocarbons
            r.tdh = r.conc.ethylene + r.conc.ethane + r.conc.methane + r.conc.acetylene;

            //safety hazard level
            r.shl = r.conc.hydrogen / LEL_HYDROGEN + r.conc.carbon_monoxide / LEL_CARBON_MONOXIDE + r.conc.ethylene / LEL_ETHYLENE + r.conc.ethane / LEL_ETHANE + r.conc.methane / LEL_METHANE + r.conc.acetylene / LEL_ACETYLENE;

            //translate SHL to 0...100
            r.shl *= 100;
        }

        /// <summary>
        /// Applies the factory and customer gain and offset to the oil results
        /// </summary>
        private static void applyGainOffset()
        {
            // Gas measurements skip both correction stages, so their norm_calc, norm_factory and
            // norm_customer snapshots are not updated here.
            if (!Data.Instance.measType.IsOil()) return;

            // Gain is a percentage deviation: a gain of 5 scales by 1.05 and -10 by 0.90; the
            // offset is added after scaling.
            Func<float, float> percent = (f) => { return (f + 100f) / 100f; };
            Func<float, float, float, float> normalize = (gas, gain, offset) => { return percent(gain) * gas + offset; };

            AppConf.ResultNorm customer = AppConf.CustomerNorms.Current;
            // Factory norms are matched to the customer's oil type; with no match, a neutral norm
            // initialised with an empty type and -1 is used.
            AppConf.ResultNorm factory = AppConf.FactoryNorms.FirstOrDefault(x => x.OilType.Equals(customer.OilType));
            if (factory == null)
            {
                factory = new AppConf.ResultNorm();
                factory.Init(string.Empty, -1);
            }

            Data App = Data.Instance;

            // Snapshots are taken before factory, after factory and after customer correction, so
            // each stage's effect can be read back separately.
            App.resultData.norm_calc.CopyFrom(res.conc);
            {
                GasNorm gain = factory.Gain.Snap;
                GasNorm offset = factory.Offset.Snap;

                res.conc.hydrogen = normalize(res.conc.hydrogen, gain.hydrogen, offset.hydrogen);
                res.conc.water = normalize(res.conc.water, gain.water, offset.water);
                res.conc.carbon_dioxide = normalize(res.conc.carbon_dioxide, gain.carbon_dioxide, offset.carbon_dioxide);
                res.conc.carbon_monoxide = normalize(res.conc.carbon_monoxide, gain.carbon_monoxide, offset.carbon_monoxide);
                res.conc.ethylene = normalize(res.conc.ethylene, gain.ethylene, offset.ethylene);
                res.conc.ethane = normalize(res.conc.ethane, gain.ethane, offset.ethane);
                res.conc.methane = normalize(res.conc.methane, gain.methane, offset.methane);
                res.conc.acetylene = normalize(res.conc.acetylene, gain.acetylene, offset.acetylene);
            }
            App.resultData.norm_factory.CopyFrom(res.conc);

            {
                GasNorm gain = customer.Gain.Snap;
                GasNorm offset = customer.Offset.Snap;

                res.conc.hydrogen = normalize(res.conc.hydrogen, gain.hydrogen, offset.hydrogen);
                res.conc.water = normalize(res.conc.water, gain.water, offset.water);
                res.conc.carbon_dioxide = normalize(res.conc.carbon_dioxide, gain.carbon_dioxide, offset.carbon_dioxide);
                res.conc.carbon_monoxide = normalize(res.conc.carbon_monoxide, gain.carbon_monoxide, offset.carbon_monoxide);
                res.conc.ethylene = normalize(res.conc.ethylene, gain.ethylene, offset.ethylene);
                res.conc.ethane = normalize(res.conc.ethane, gain.ethane, offset.ethane);
                res.conc.methane = normalize(res.conc.methane, gain.methane, offset.methane);
                res.conc.acetylene = normalize(res.conc.acetylene, gain.acetylene, offset.acetylene);
            }
            App.resultData.norm_customer.CopyFrom(res.conc);
        }

        /// <summary>
        /// Limits the results to their valid range
        /// </summary>
        private static void applyResultRange()
        {
            // The lower detection limit argument is never used: negatives clamp to 0, and values
            // above the upper limit become limit + 0.01, which marks them as over range.
            Func<float, float, float, float> accept = (val, ldl, udl) =>
                {
                    return val < 0 ? 0 : (val > udl ? udl + 0.01f : val);
                };

            res.conc.hydrogen = accept(res.conc.hydrogen, GasRange.LDL.hydrogen, GasRange.UDL.hydrogen);
            res.conc.water = accept(res.conc.water, GasRange.LDL.water, GasRange.UDL.water);
            res.conc.carbon_dioxide = accept(res.conc.carbon_dioxide, GasRange.LDL.carbon_dioxide, GasRange.UDL.carbon_dioxide);
            res.conc.carbon_monoxide = accept(res.conc.carbon_monoxide, GasRange.LDL.carbon_monoxide, GasRange.UDL.carbon_monoxide);
            res.conc.ethylene = accept(res.conc.ethylene, GasRange.LDL.ethylene, GasRange.UDL.ethylene);
            res.conc.ethane = accept(res.conc.ethane, GasRange.LDL.ethane, GasRange.UDL.ethane);
            res.conc.methane = accept(res.conc.methane, GasRange.LDL.methane, GasRange.UDL.methane);
            res.conc.acetylene = accept(res.conc.acetylene, GasRange.LDL.acetylene, GasRange.UDL.acetylene);
            res.conc.vapour = accept(res.conc.vapour, GasRange.LDL.vapour, GasRange.UDL.vapour);
            res.conc.ethanol = accept(res.conc.ethanol, GasRange.LDL.ethanol, GasRange.UDL.ethanol);
            res.conc.blank = accept(res.conc.blank, GasRange.LDL.blank, GasRange.UDL.blank);

            // fixing calc issue, as total dissolved gases cant be negative
            if (res.tdcg < 0f)
                res.tdcg = 0f;
            if (res.tdh < 0f)
                res.tdh = 0f;
        }

        /// <summary>
        /// Calculates water in oil from CAP (capacitive) sensors
        /// </summary>
        /// <param name="conc">concentration objects</param>
        private static void calculateCapWaterConcentration(ref List<ConcData> conc)
        {
            //vapour pressure of water (kPa)
            float VP_H2O = 0.614f * (float)Math.Exp(17.5f * (data.misc[ia].toi - NORMALIZING_TEMP) / (data.misc[ia].toi - 32.25f));

            //conversion factor: ppm to ppm mass (-)
            float C_ppmm2fac = data.misc[ia].pi * 1E-3f * M_H2O * 80f / (R0 * data.misc[ia].toi * ROH_15 * 50f);

            float[] s_vw = new float[MOIST_MEAS_POINTS];
            float[] C_ppm = new float[MOIST_MEAS_POINTS];
            float[] C_ppmm = new float[MOIST_MEAS_POINTS];
            float[] tmpC_free = new float[MOIST_MEAS_POINTS];

            for (int i = 0; i < MOIST_MEAS_POINTS; i++)
            {
                //saturation vapour pressure of water (kPa)
                s_vw[i] = (float)Math.Pow(10, 7.087f - 1567f / data.moist[i].t_oil_avg);

                //relative humidity in sensor (-)
                float rh_s = 10 * ((data.moist[i].hum_avg / 51.2f) - calc.zw_oil) / (calc.kw_oil * (1 + -0.002f * (data.moist[i].t_oil_avg - 298.15f)));

                //water partialpressure in head space of sensor
                C_ppm[i] = s_vw[i] * rh_s;

                //b-value
                float C_ins = calc.b_exch * data.moist[i].t_min;
                float gamma = 1 + 1e6f * C_ppmm2fac * VP_H2O / (data.misc[ia].pi * s_vw[i]);
                // Free water corrects the head-space reading for the exchange term C_ins, which
                // scales with minutes elapsed and uses the carrier water conc[0].water.
                tmpC_free[i] = (C_ppm[i] - C_ins * C_ppmm2fac * conc[ia].water / gamma) / (1 - C_ins * (1 - 1 / gamma));
            }

            float C_free;
            // The linear extrapolation to t=0 is used when both end points are at most 5 ppm or
            // the three points are nearly evenly spaced, i.e. (p0 + p2) / p1 is within 0.03 of 2.
            if ((tmpC_free[0] <= 5f) && (tmpC_free[2] <= 5f)
                    || (Math.Abs(2.0 - (tmpC_free[0] + tmpC_free[2]) / tmpC_free[1]) < 0.03f))
            {
                // extrapolate value for t=0
                C_free = tmpC_free[0] + 2.2f * (tmpC_free[2] - tmpC_free[0]) / (data.moist[2].t_min - data.moist[0].t_min);
            }
            else
            {
                // Three-point limit p1² - p0·p2 over 2p1 - p0 - p2; for 10, 20, 25 this is (400 -
                // 250) / (40 - 35) = 30. An evenly spaced set makes the denominator zero, which
                // the branch above avoids.
                C_free = (tmpC_free[1] * tmpC_free[1] - tmpC_free[0] * tmpC_free[2]) / (2.0f * tmpC_free[1] - tmpC_free[0] - tmpC_free[2]);
            }
            res.cap_water = C_free - calc.c_offset;

        }

        /// <summary>
        /// Calculates dissolved water concentration from PAS sensor
        /// </summary>
        /// <param name="conc">concentration objects</param>
        private static void calculatePASWaterConcentration(ref List<ConcData> conc)
        {
            //saturation vapour pressure of water (kPa)
            float s_vw = (float)Math.Pow(10, 7.087f - 1567f / data.misc[ib].toi);

            //vapour pressure of water (kPa)
            float VP_H2O = 0.614f * (float)Math.Exp(17.5f * (data.misc[ib].toi - NORMALIZING_TEMP) / (data.misc[ib].toi - 32.25f));

            // The PAS reading is scaled by the wick pressure (iw), not the ib pressure, matching
            // pressure(ib) below.
            res.conc.water = conc[ib].water * data.misc[iw].pi * s_vw * 1E-06f / VP_H2O;

            // do carrier gas correction only involving measurement of outgassing oil
            res.conc.water -= (data.misc[ia].pi * conc[ia].water / data.misc[ia].toi - data.misc[iw].pi * conc[ib].water / data.misc[ib].toi) * 0.005855184f * KONST + H2O_OFFSET;

            res.pas_water = res.conc.water;
            res.aw = res.conc.water / s_vw;
            // good is the absolute water signal difference between sample and carrier; it is not
            // compared against any limit here.
            res.good = Math.Abs(conc[ib].water - conc[ia].water);
        }

        /// <summary>
        /// Calculates gas concentration from TCD sensreports
        /// </summary>
        /// <param name="conc">concentration objects</param>
        private static void calculateOilConcentration(ref List<ConcData> conc)
        {

            //GC_factors ---
            float gc1 = calculateOilFactorK(KI_CO2, B_CO2);
            float gc2 = calculateOilFactorK(KI_CO, B_CO);
            float gc3 = calculateOilFactorK(KI_ETHY, B_ETHY);
            float gc4 = calculateOilFactorK(KI_ETHAN, B_ETHAN);
            float gc5 = calculateOilFactorK(KI_CH4, B_CH4);
            float gc6 = calculateOilFactorK(KI_ACETY, B_ACETY);
            float gc8 = calculateOilFactorK(KI_H2, B_H2);

            //basic calculation
            res.conc.carbon_dioxide = (gc1 + V_RATIO) / EFF1_CO2 * pressure(ib) * temperature(ib) * conc[ib].carbon_dioxide - V_RATIO / EFF2_CO2 * pressure(ia) * temperature(ia) * conc[ia].carbon_dioxide;
            // CO is taken against the id sample as the baseline, while CO2 is taken against the
            // carrier with its own path factor.
            res.conc.carbon_monoxide = (gc2 + V_RATIO) / EFF_CO * pressure(ib) * temperature(ib) * (conc[ib].carbon_monoxide - conc[id].carbon_monoxide);

            //trailing edge compensation
            res.conc.ethylene = (gc3 + V_RATIO) / EFF_ETHY * temperature(ib) * trailingEdgeCompensation(ref conc, ConcData.Index.Ethylene);
            res.conc.ethane = (gc4 + V_RATIO) / EFF_ETHAN * temperature(ib) * trailingEdgeCompensation(ref conc, ConcData.Index.Ethane);

            // Methane adds a term for air cross-sensitivity from the id sample scaled by CH4_AIR;
            // the trailing-edge value carries no pressure factor because the y values already
            // include pressure.
            res.conc.methane = (gc5 + V_RATIO) / EFF1_CH4 * temperature(ib) * trailingEdgeCompensation(ref conc, ConcData.Index.Methane) + gc5 * pressure(id) * temperature(id) * CH4_AIR;

            float dAcetylene = waterInterference(ref conc, ConcData.Index.Acetylene, ib, WIC_ACETY);
            float oAcetylene = waterInterference(ref conc, ConcData.Index.Acetylene, id, WIC_ACETY);
            res.conc.acetylene = (gc6 + V_RATIO) / EFF_ACETY * pressure(ib) * temperature(ib) * (dAcetylene - oAcetylene);

            // Hydrogen uses the higher of the wick and sample readings as the peak, less the
            // carrier reading.
            float iMax = Math.Max(conc[iw].hydrogen, conc[ib].hydrogen);
            res.conc.hydrogen = (gc8 + V_RATIO) / EFF_H2 * pressure(ib) * temperature(ib) * (calc.hydr_consum * (iMax - conc[ia].hydrogen));
        }

        /// <summary>
        /// Calculates the oil factor k*(1+@(T-20))
        /// </summary>
        /// <param name="Ki">cross sensitivity constant</param>
        /// <param name="B">temperature cross sensitivity constant</param>
        /// <returns>oil factor</returns>
        private static float calculateOilFactorK(float Ki, float B)
        {
            // 85936.92 scales B so that B / 85936.92 is the fractional change per kelvin away from
            // 293.15 K; B = 589.3 gives about 0.69 % per K.
            return (Ki * 1.0001615f * (1 - B / 85936.92f * (data.misc[ib].toi - T0)));
        }

        /// <summary>
        /// Trailing edge compensation
        /// </summary>
        /// <param name="conc">concentration objects</param>
        /// <param name="nFilter">gas filter</param>
        /// <returns>compensated concentration difference</returns>
        private static float trailingEdgeCompensation(ref List<ConcData> conc, ConcData.Index nFilter)
        {
            float deltaC = 0f;
            if (nFilter == ConcData.Index.Ethylene)
            {
                deltaC = calculateDeltaC(ref conc, nFilter, 0, CA_ETHY, KALIN_ETHY, KA_ETHY, YLIM_ETHY, TCLIN_ETHY, TC_ETHY);
            }
            else if (nFilter == ConcData.Index.Ethane)
            {
                deltaC = calculateDeltaC(ref conc, nFilter, WIC_ETHAN, CA_ETHAN, KALIN_ETHAN, KA_ETHAN, YLIM_ETHAN, TCLIN_ETHAN, TC_ETHAN);
            }
            else if (nFilter == ConcData.Index.Methane)
            {
                deltaC = calculateDeltaC(ref conc, nFilter, WIC_CH4, CA_CH4, KALIN_CH4, KA_CH4, YLIM_CH4, TCLIN_CH4, TC_CH4);
            }
            return deltaC;
        }

        /// <summary>
        /// Calculates the trailing edge compensation
        /// </summary>
        /// <param name="conc">concentration objects</param>
        /// <param name="nFilter">gas filter</param>
        /// <param name="WIC">water interference factor</param>
        /// <param name="ca">fitting factor ca</param>
        /// <param name="kalin">fitting factor kalin</param>
        /// <param name="ka">fitting factor ka</param>
        /// <param name="ylim">concentration gap limit</param>
        /// <param name="tclin">temperature coefficient of the linear extrapolation</param>
        /// <param name="tc">temperature coefficient of the polynomial extrapolation</param>
        /// <returns>compensated concentration difference</returns>
        private static float calculateDeltaC(ref List<ConcData> conc, ConcData.Index nFilter, float WIC, float ca, float kalin, float ka, float ylim, float tclin, float tc)
        {
            float deltaC;
            // Scales ca by the dead time relative to the ib-to-id time span; equal ti values
            // divide by zero.
            float caY = T_IDIB / (data.misc[id].ti - data.misc[ib].ti);
            float ca2 = ca * caY;

            EDGE_DATA edge = new EDGE_DATA();

            //Polynomial extrapolation
            polynomialExtrapolation(ref conc, nFilter, ref edge, WIC, ca2, kalin, ka, tclin, tc);
            float lin = edge.deltaY_lin * edge.sgn;
            float cal = edge.deltaY_ca * edge.sgn;
            float libc = edge.deltaY_link * edge.sgn;
            float cabc = edge.deltaY_cak * edge.sgn;

            //TWO CASES:
            //First for normal conditions ... concentration gaps
            if (Math.Abs(edge.y_ib - edge.y_ia) > ylim)
            {
                deltaC = cabc;
            }
            else
            {
                //Second for critical conditions ( jump in concentration gradient)
                float deltay = Math.Abs(edge.y_ib - edge.y_ia);
                deltaC = libc + deltay / ylim * (cabc - libc);
            }

            // These edge fields are written to a local copy and discarded on return; only deltaC
            // is used.
            edge.delta_c = deltaC;
            edge.delta_ca = cal;
            edge.delta_cak = cabc;
            edge.delta_lin = lin;
            edge.delta_link = libc;

            return deltaC;
        }

        /// <summary>
        /// Polynomial extrapolation
        /// Lagrange interpolation formula
        /// </summary>
        /// <param name="conc">concentration objects</param>
        /// <param name="nFilter">gas filter</param>
        /// <param name="edge">regression line parameters</param>
        /// <param name="WIC">water interference factor</param>
        /// <param name="ca">scaled fitting factor ca</param>
        /// <param name="kalin">fitting factor kalin</param>
        /// <param name="ka">fitting factor ka</param>
        /// <param name="tclin">temperature coefficient of the linear extrapolation</param>
        /// <param name="tc">temperature coefficient of the polynomial extrapolation</param>
        private static void polynomialExtrapolation(ref List<ConcData> conc, ConcData.Index nFilter, ref EDGE_DATA edge, float WIC, float ca, float kalin, float ka, float tclin, float tc)
        {
            //Linear extrapolation with respect to the temperature dependence
            linearExtrapolation(ref conc, nFilter, ref edge, WIC, kalin, tclin);

            //Weighting-Time constant scaling for ca2 & link 
            float sla = 0f;
            float delta_cx = Math.Abs(edge.y_ib - edge.y_ia);
            if (delta_cx != 0f) //avoid zero-division
            {
                sla = Math.Abs(edge.deltaY_lin / delta_cx);
            }
            // When the c-d slope and the linear difference have the same sign, the curvature
            // weighting is switched off, so the Lagrange step reduces to straight-line
            // extrapolation.
            if (edge.sl * edge.deltaY_lin > 0f)
            {
                sla = 0f;
            }
            //Improved Polynomial extrapolation (Lagrange) 
            float y = edge.y_id + (edge.y_ic - edge.y_id) * (data.misc[id].ti - data.misc[ib].ti) * (1 + ca * sla * (data.misc[id].ti - data.misc[ib].ti)) / ((data.misc[id].ti - data.misc[ic].ti) * (1 + ca * sla * (data.misc[id].ti - data.misc[ic].ti)));
            float yc = edge.y_ib - y;
            float ycak = yc / (ka * (1 + tc * (data.misc[ib].toi - T0)));

            float sgn = 1;
            if (edge.deltaY_lin < 0)
            {
                // sgn comes from the linear difference and is applied to the magnitudes in
                // calculateDeltaC.
                sgn = -1;
            }
            edge.sla = sla;
            edge.y_ca_ib = y;
            edge.deltaY_ca = yc;
            edge.deltaY_cak = ycak;
            edge.sgn = sgn;
        }

        /// <summary>
        /// Linear extrapolation
        /// </summary>
        /// <param name="conc">concentration objects</param>
        /// <param name="nFilter">gas filter</param>
        /// <param name="pResult">regression line parameters</param>
        /// <param name="WIC">water interference factor</param>
        /// <param name="kalin">fitting factor kalin</param>
        /// <param name="tclin">temperature coefficient of the linear extrapolation</param>
        private static void linearExtrapolation(ref List<ConcData> conc, ConcData.Index nFilter, ref EDGE_DATA pResult, float WIC, float kalin, float tclin)
        {
            float y_ia = 0f;
            float y_ib = 0f;
            float y_ic = 0f;
            float y_id = 0f;

            // Ethylene uses raw readings; the other gases are water-interference corrected first.
            if (nFilter == ConcData.Index.Ethylene)
            {
                y_ia = conc[ia].ethylene * pressure(ia);
                y_ib = conc[ib].ethylene * pressure(ib);
                y_ic = conc[ic].ethylene * pressure(ic);
                y_id = conc[id].ethylene * pressure(id);
            }
            else
            {
                y_ia = waterInterference(ref conc, nFilter, ia, WIC) * pressure(ia);
                y_ib = waterInterference(ref conc, nFilter, ib, WIC) * pressure(ib);
                y_ic = waterInterference(ref conc, nFilter, ic, WIC) * pressure(ic);
                y_id = waterInterference(ref conc, nFilter, id, WIC) * pressure(id);
            }

            float sl = (y_id - y_ic) / (data.misc[id].ti - data.misc[ic].ti);
            // y_ib minus the straight line through c and d evaluated at time ib, i.e. the step not
            // explained by the trailing edge.
            float deltaY_lin = y_ib + y_id * ((data.misc[ic].ti - data.misc[ib].ti) / (data.misc[id].ti - data.misc[ic].ti)) - y_ic * ((data.misc[ib].ti - data.misc[id].ti) / (data.misc[ic].ti - data.misc[id].ti));

            if (nFilter == ConcData.Index.Ethylene)
            {
                res.delta_ethy_lin = deltaY_lin;
            }

            // replacement for "m_pEdgeData[nFilter]"
            pResult.y_ia = y_ia;
            pResult.y_ib = y_ib;
            pResult.y_ic = y_ic;
            pResult.y_id = y_id;
            pResult.sl = sl;
            pResult.deltaY_lin = deltaY_lin;
            pResult.deltaY_link = deltaY_lin / (kalin * (1 + tclin * (data.misc[ib].toi - T0)));
        }

        /// <summary>
        /// Calculation of gas concentration from sensor signals (water corrected)
        /// </summary>
        /// <param name="conc">concentration objects</param>
        /// <param name="nFilter">gas filter</param>
        /// <param name="sample">sample index</param>
        /// <param name="WIC">water interference factor</param>
        /// <returns>water corrected concentration</returns>
        private static float waterInterference(ref List<ConcData> conc, ConcData.Index nFilter, int sample, float WIC)
        {
            float result = 0;

            if (nFilter == ConcData.Index.Ethane || nFilter == ConcData.Index.Methane || nFilter == ConcData.Index.Acetylene)
            {
                // Subtracts the carrier acetylene scaled by the sample-to-carrier water ratio;
                // carrier water of zero divides by zero. Other filters return 0.
                result = (conc[sample].ElementAt((int)nFilter) - WIC * (conc[ia].acetylene * (conc[sample].water / conc[ia].water)));
            }
            return result;
        }

        /// <summary>
        /// compute fractional pressure (relative pressure exponent)
        /// </summary>
        ///
        /// <param name="sample">sample index</param>
        ///
        private static float pressure(int sample)
        {
            float result = data.misc[sample].pi / calc.norm_pres;
            // The ib sample always uses the wick (iw) pressure reading.
            if (sample == ib)
                result = data.misc[iw].pi / calc.norm_pres;
            return result;
        }

        /// <summary>
        /// compute fractional temperature (relative temperature exponent)
        /// </summary>
        ///
        /// <param name="sample">sample index</param>
        ///
        private static float temperature(int sample)
        { return calc.norm_temp / data.misc[sample].toi; }

        /// <summary>
        /// Calculates the weighting factor between long-wick and short-wick results
        /// </summary>
        /// <param name="conc_lw">long-wick concentrations</param>
        /// <param name="conc_sw">short-wick concentrations</param>
        private static float calculateWNHC(ref ConcData conc_lw, ref ConcData conc_sw)
        {
            // With short-wick ethylene 10: short limit 39, long limit 65.95; long-wick ethylene 52
            // gives a weight of (52 - 39) / 26.95 ≈ 0.48. Below 39 the weight is 0, above 65.95 it
            // is 1.
            float short_limit = 25f + 1.4f * conc_sw.ethylene;
            float long_limit = 25f + 1.05f * short_limit;

            float fac0 = (conc_lw.ethylene >= short_limit && conc_lw.ethylene < long_limit) ? 1f : 0f;
            float fac1 = (conc_lw.ethylene >= long_limit) ? 1f : 0f;

            // long_limit - short_limit is 25 + 0.05·short_limit, which is zero only when
            // short_limit = -500.
            if (short_limit != long_limit)
                return fac0 * ((conc_lw.ethylene - short_limit) / (long_limit - short_limit)) + fac1;
            return 0;
        }

        /// <summary>
        /// Calculate Long-Wick, Short-Wick and combined results
        /// </summary>
        private static void calculateWNHCResult(ref ResultData res_lw, ref ResultData res_sw)
        {
            float wnhc = calculateWNHC(ref res_lw.conc, ref res_sw.conc);

            res.conc.hydrogen = res_lw.conc.hydrogen * (1f - wnhc) + res_sw.conc.hydrogen * wnhc;
            res.conc.water = res_lw.conc.water * (1f - wnhc) + res_sw.conc.water * wnhc;
            res.conc.carbon_dioxide = res_lw.conc.carbon_dioxide * (1f - wnhc) + res_sw.conc.carbon_dioxide * wnhc;
            res.conc.carbon_monoxide = res_lw.conc.carbon_monoxide * (1f - wnhc) + res_sw.conc.carbon_monoxide * wnhc;
            res.conc.ethylene = res_lw.conc.ethylene * (1f - wnhc) + res_sw.conc.ethylene * wnhc;
            res.conc.ethane = res_lw.conc.ethane * (1f - wnhc) + res_sw.conc.ethane * wnhc;
            res.conc.methane = res_lw.conc.methane * (1f - wnhc) + res_sw.conc.methane * wnhc;
            res.conc.acetylene = res_lw.conc.acetylene * (1f - wnhc) + res_sw.conc.acetylene * wnhc;
            res.conc.vapour = res_lw.conc.vapour * (1f - wnhc) + res_sw.conc.vapour * wnhc;
            res.conc.ethanol = res_lw.conc.ethanol * (1f - wnhc) + res_sw.conc.ethanol * wnhc;
            res.conc.blank = res_lw.conc.blank * (1f - wnhc) + res_sw.conc.blank * wnhc;

            res.aw = res_lw.aw * (1f - wnhc) + res_sw.aw * wnhc;
            res.good = res_lw.good * (1f - wnhc) + res_sw.good * wnhc;
            res.cap_water = res_lw.cap_water * (1f - wnhc) + res_sw.cap_water * wnhc;
            res.pas_water = res_lw.pas_water * (1f - wnhc) + res_sw.pas_water * wnhc;

            res.w_nhc = wnhc;
        }

        /// <summary>
        /// Check if hydrogen concentration on the SGC is out of limits
        /// </summary>
        /// <param name="hydrogen">hydrogen concentration</param>
        /// <returns>true if out of limits</returns>
        public static bool SGCH2OutOfLimits(float hydrogen)
        {
            return (hydrogen <= 85f || hydrogen >= 115f);
        }

        /// <summary>
        /// Checks the test gas results of a system check
        /// </summary>
        /// 
        /// <param name="index">index of the measurement</param>
        /// <param name="hydrIgnore">true to skip the hydrogen check</param>
        /// <returns>true if the system check passed</returns>
        public static bool SystemCheck(int index, bool hydrIgnore)
        {
            initInstances();

            // local calcalation resources
            ResultData resLw = new ResultData();
            ResultData resSw = new ResultData();

            // Only conc is filled, so aw, good and the water fields blend from default values and
            // are zeroed below anyway.
            resLw.conc = data.conc_lw[index];
            resSw.conc = data.conc_sw[index];

            calculateWNHCResult(ref resLw, ref resSw);

            // remove water calc because of values of zero
            res.conc.water = 0;
            res.conc.vapour = 0;
            res.conc.ethanol = 0;
            res.conc.blank = 0;
            res.aw = 0;
            res.good = 0;
            res.temp = 0;
            res.cap_water = 0;
            res.pas_water = 0;
            res.relat_sat = 0;
            res.delta_ethy_lin = 0;
            res.tdcg = 0;
            res.rogers1 = 0;
            res.rogers2 = 0;
            res.rogers3 = 0;
            res.rogers4 = 0;
            res.shl = 0;

            // hydr_consum is applied here once more on top of whatever the device reported.
            float h2 = res.conc.hydrogen * calc.hydr_consum;
            float co2 = res.conc.carbon_dioxide;
            float co = res.conc.carbon_monoxide;
            float eth = res.conc.ethylene;
            float eta = res.conc.ethane;
            float ch4 = res.conc.methane;
            float ace = res.conc.acetylene;

            // allowed measurement test gas error for CO2 = 20%, CO = 20%, Ethylene = 20%, Ethane = 20%, Methane = 20%, Acetylene = 20%, (Rev D), 
            bool passLowRangeResult = (co2 > 80 && co2 < 120.00001f)
                && (co > 80 && co < 120.00001f)
                && (eth > 80 && eth < 120.00001f)
                && (eta > 80 && eta < 120.00001f)
                && (ch4 > 80 && ch4 < 120.00001f)
                && (ace > 80 && ace < 120.00001f);

            // allowed measurement test gas error for CO2 = 20%, CO = 20%, Ethylene = 20%, Ethane = 20%, Methane = 20%, Acetylene = 20%, (Rev D), 
            bool passHighRangeResult = (co2 > 400 && co2 < 600.00001f)
                && (co > 400 && co < 600.00001f)
                && (eth > 400 && eth < 600.00001f)
                && (eta > 400 && eta < 600.00001f)
                && (ch4 > 400 && ch4 < 600.00001f)
                && (ace > 400 && ace < 600.00001f);

            // check H2
            if (passLowRangeResult && !hydrIgnore)
            {
                if (h2 > 80 && h2 < 120.00001f)
                    passLowRangeResult = true;
                else
                    passLowRangeResult = false;
            }

            return passLowRangeResult || passHighRangeResult;
        }

        /// <summary>
        /// Evaluates the leak test pressure readings
        /// </summary>
        /// <returns>true if no leak, blockage or weak pump was detected</returns>
        public static bool LeakTest()
        {
            // setup instances
            initInstances();

            LeakData datum = Data.Instance.leakData;

            // pressure drop in system at 0 and 1 min, compared to initial
            float d_lps01 = datum.leaks.P_0 - datum.leaks.P_1;

            // 5 and 6 min average lps compared to initial
            float d_lps56 = datum.leaks.P_0 - (datum.leaks.P_5 + datum.leaks.P_6) / 2;

            // 7 and 8 min average lps compared to initial
            float d_lps78 = datum.leaks.P_0 - (datum.leaks.P_7 + datum.leaks.P_8) / 2;

            // 'UPSC' pump curve check, should be >80uBar/min, checking at 2 and 3 min line pressure
            float c_lps23 = (datum.leaks.P_2 - datum.leaks.P_3) / ((datum.times.T_3 - datum.times.T_2) / 60f) * (335 / (datum.leaks.P_2 + datum.leaks.P_3));

            // LEAKRATE_HIGH - leak rate when pump not running
            float LEAK_HIGH = (datum.leaks.P_6 - datum.leaks.P_5) / ((datum.times.T_6 - datum.times.T_5) / 60f) * (167.5f / ((datum.leaks.P_6 + datum.leaks.P_5) / 2)) * (1 / d_lps56);

            // LEAKRATE_LOW - leak rate when pump running - at a lower line pressure
            float LEAK_LOW = (datum.leaks.P_8 - datum.leaks.P_7) / ((datum.times.T_8 - datum.times.T_7) / 60f) * (167.5f / ((datum.leaks.P_7 + datum.leaks.P_8) / 2)) * (1 / d_lps78);

            bool leakCond1 = LEAK_HIGH > 0.1f;
            bool leakCond2 = d_lps56 > 1;
            bool leakCond3 = LEAK_LOW > 5;
            bool leakCond4 = d_lps01 > 1.5f;

            // LEAK!
            datum.result.Leak = (leakCond1 && leakCond2 && leakCond3) || ((!leakCond2) && leakCond4);

            bool weakCond1 = c_lps23 < 80;
            bool weakCond2 = LEAK_LOW > 20;

            // weak pump or sample loop "leak" check
            datum.result.WeakPump = weakCond1 && weakCond2;

            bool blockCond1 = LEAK_LOW < 15;
            // Low leak rate together with a drop above 10 in the first minute is read as a
            // blockage.
            bool blockCond2 = d_lps01 > 10;

            //block check                             //BLOCKAGE!
            datum.result.Blockage = blockCond1 && blockCond2;

            datum.result.Success = !datum.result.Leak && !datum.result.Blockage && !datum.result.WeakPump;
            return datum.result.Success;
        }
        /// <summary>
        /// Temporary match for relative hydrogen between extraction and carrier gas
        /// </summary>
        /// <returns>hydrogen concentration ratio</returns>
        private static float hydrOilGasConcRatio()
        {
            return (calculateOilFactorK(KI_H2, B_H2) + V_RATIO) / EFF_H2 * pressure(ib) * temperature(ib) * 1;
        }

        /// <summary>
        /// Calculates peak hydrogen from measurement result
        /// </summary>
        public static void HydrogenImprovement(float c_oil, out float c_peak, out float kc)
        {
            // initInstances always sets calcMethod to Default1, so the caller's method is saved
            // here and put back straight after.
            CalcMethod restoreMethod = Data.Instance.calcMethod;

            initInstances();
            Data.Instance.calcMethod = restoreMethod;

            if (Data.Instance.measType.IsSystemCheck())
            {
                // for system check, we assume the peak to be whatever the device reported at index=0.
                c_peak = data.conc_lw[0].hydrogen;
                // With a zero peak this division gives infinity, or NaN when c_oil is also zero;
                // nothing here guards it.
                kc = c_oil / c_peak;
                return;
            }

            List<ConcData> conc = data.conc_lw;

            // c_peak comes from the max hydrogen conc in conc[2] and conc[1]:
            // with the current software its arguably always conc[2] but we 
            // leave this differentiation here for future releases and methods.
            c_peak = Math.Max(conc[iw].hydrogen, conc[ib].hydrogen);

            // conc[0] is the carrier hydrogen
            float c_carrier = conc[ia].hydrogen;

            // apply some kind of scalar
            float f = hydrOilGasConcRatio();

            // scale the measured hydrogen distance through our correction factor.
            float tmp = c_oil / f;

            // Now -> tmp = c_oil_ext(s) / f(p) 
            kc = tmp / (c_peak - c_carrier);
        }
    }
}
