using MiriTo.Infrastructure.Constants;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NLog;

namespace MiriTo.Infrastructure.Helpers
{
    /**
     * Helper function to determine if oil temperature is too hot or too cold
     */
    public class OilTempEqualTimeHelper
    {
        /// <summary>
        /// Static so every helper instance shares one NLog logger.
        /// </summary>
        private static readonly Logger logger = LogManager.GetLogger("OilTempEqualTimeHelper");

        private float T_Oil;
        private float T_Cell;

        private float T_env; // ambient temperature
        private float T_cellDelta; // maximum allowed temperature difference between cell and oil

        // Estimate of remaining time in seconds
        private float t_Remaining;
        private DateTime start;
        private DateTime slopeStart;

        // slope of oil temperature
        private float T_Oil_slope;

        // cyclic buffer
        private List<float> T_Oil_buf;
        private const int T_Oil_slope_delay = 10;

        /**
         * Constructor for temperature checking objcet, environment and cell temperature delta are 
         * used for estimate for time remaining for equalization
         * 
         * @param float env : ambiant measured temperature
         * @param float cellDelta : maximum temperature difference allowed between environment temperature and the cell temperature
         */
        public OilTempEqualTimeHelper(float env, float cellDelta)
        {
            this.T_env = env;
            this.T_cellDelta = cellDelta;
            // NaN marks "no estimate yet"; EstimateRemainingTime then recalculates at once and
            // rounds the first result to 30 s.
            this.t_Remaining = Single.NaN;
            // start times the 60 s recalibration in EstimateRemainingTime, which resets it;
            // slopeStart times the 10 s slope warm-up and is never reset.
            this.start = DateTime.UtcNow;
            this.slopeStart = this.start;
            // NaN until the buffer has filled for T_Oil_slope_delay seconds; IsColdEnviroment
            // treats NaN as cold and IsOilHeating as not heating.
            this.T_Oil_slope = Single.NaN;
            this.T_Oil_buf = new List<float>(T_Oil_slope_delay);
        }

        /**
         * Check if it is time to finish the temperature equalization between the oil and cell temperature
         * 
         * @param float T_oil : the measured oil temperature
         * @param float T_cell : The measured cell temperature (interior temperature of the gas cell)
         * 
         * @return Boolean
         */
        public bool IsOilTooHot(float T_oil, float T_cell)
        {
            this.T_Oil = T_oil;
            this.T_Cell = T_cell;

            // Calculate slope between two measurements
            this.T_Oil_buf.Add(this.T_Oil);
            // For the first 10 s samples only accumulate. After that each call adds one and drops
            // the oldest, so the buffer length stays fixed at the count reached then.
            if ((DateTime.UtcNow - slopeStart).TotalSeconds > T_Oil_slope_delay)
            {
                this.T_Oil_buf.RemoveAt(0);
                // Oldest minus newest, so a rising oil temperature gives a negative slope.
                this.T_Oil_slope = this.T_Oil_buf.First() - this.T_Oil_buf.Last();
            }
            // True while the cell is still more than T_cellDelta above the oil, e.g. oil 20, delta
            // 5, cell 26 gives 25 > 26, false.
            return (this.T_Oil + this.T_cellDelta) > this.T_Cell;
        }

        /**
         * Check if the environment is very cold, Oil will change fast, must reassess the slope
         */
        public bool IsColdEnviroment { get { return Single.IsNaN(T_Oil_slope) || T_Oil_slope > 0; } }

        /**
         * Check if the oil is heating up.
         */
        public bool IsOilHeating()
        {
            if (Single.IsNaN(T_Oil_slope))
            {
                // No values yet
                return false;
            }
            else
            {
                // slope is first minus last measurement, so negative is heating up 
                if (T_Oil_slope < 0)
                {
                    // Oil is heating up
                    return true;
                }
                else
                {
                    // Oil is cooling down
                    return false;
                }
            }
        }


        /**
         * As cell temperature has a tendency to overshoot because of the heaters,
         * when oil is heating check if the measured oil temperature is increasing over
         * the last four measurements, this way equalization can end sooner when oil is cooling down!
         */
        public bool IsOilGettingWarmer()
        {
            // Needs at least four samples; with fewer it always reports false.
            if (this.T_Oil_buf.Count() > 3)
            {
                float last = this.T_Oil_buf.Last();
                // Newest sample must beat the fourth-newest by over 0.2, e.g. 20.0 needs more than
                // 20.2, so single 0.1 steps of noise are ignored.
                float first = T_Oil_buf[this.T_Oil_buf.Count() - 4] + 0.2f;   // Measurements are vary (increment by 0.1)
                if (last > first)
                {
                    return true;
                }
            }
            return false;
        }

        /**
         * return slope of system 
         */
        public float getSlope()
        {
            return this.T_Oil_slope;
        }

        /**
         * Estimate remaining time, the first estimate is rounded to 30 seconds
         * 
         * @return Float : remaining time in seconds
         */
        public float EstimateRemainingTime()
        {
            // Calculate time consumed since a new estimate of t_remaining was made
            DateTime now = DateTime.UtcNow;
            double elapsed_t = (now - this.start).TotalSeconds;

            int recalibration = 60; // If it has not been recalibrated lately, recalibrate
            // Recalculates on first call or after 60 s; between those the cached value is returned
            // unchanged, without counting down.
            if (Single.IsNaN(this.t_Remaining) || elapsed_t > recalibration)
            {
                this.start = now; // reset start
                float expected_T_Oil = this.T_env;
                float expected_T_Cell = this.T_env + this.T_cellDelta;
                double expected_diff_cell_oil = 0.0;
                double actual_diff_cell_oil = 0.0;
                // Variables used as a debugger and metrics
                int iterations = 0;
                Stopwatch watch = Stopwatch.StartNew();
                do
                {

                    expected_T_Oil = expected_T_Oil + 0.1f;
                    expected_T_Cell = expected_T_Cell + 0.1f;

                    // Same quadratic applied to measured and expected cell temperature; their
                    // difference is compared against the oil decay term.
                    float T_Actual = (0.0573f * T_Cell * T_Cell) + (1.2724f * T_Cell) - 1.5295f;
                    float T_Expected = (0.0573f * expected_T_Cell * expected_T_Cell) + (1.2724f * expected_T_Cell) - 1.5295f;
                    actual_diff_cell_oil = T_Expected - T_Actual;


                    // Log of the remaining oil-to-ambient fraction scaled by 19. If oil equals
                    // ambient this divides by zero; NaN, infinite or negative results are forced
                    // to 0 below.
                    expected_diff_cell_oil = -1.0 * Math.Log( ((expected_T_Oil - this.T_env) / (this.T_Oil - this.T_env))) * 19;
                    if (Double.IsNaN(expected_diff_cell_oil) || Double.IsInfinity(expected_diff_cell_oil) || expected_diff_cell_oil < 0)
                    {
                        expected_diff_cell_oil = 0;
                    }

                    iterations = iterations + 1;
                } while (expected_diff_cell_oil >= actual_diff_cell_oil);
                watch.Stop();
                // Converts the crossing value to seconds with a half-step margin, e.g. 1.5 gives
                // 120 s.
                double estimate = (actual_diff_cell_oil + 0.5) * 60;
                if (Single.IsNaN(this.t_Remaining)) {
                    // First estimate only: rounds up to the next 30 s step, e.g. 100 gives 120 and
                    // 120 gives 150.
                    estimate = 30 * (int)((estimate + 30) / 30);
                }
                // Negative estimates are clamped to 0.
                this.t_Remaining = Math.Max((float)estimate, 0f);
            }

            return this.t_Remaining;
        }

    }
}
