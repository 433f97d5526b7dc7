/*
 * Shows the temperature-control settings on a wizard screen and lets the user edit each one.
 * OnStart fills every label from resources and then calls FillViewAllValues, which formats the
 * stored AppConf settings into the view. Each edit handler asks for a number through TypeInt or
 * TypeFloat. Those open the numeric keyboard seeded with the current value, parse and range-check
 * the entry, and return null on cancel or error. Only a non-null result is written to AppConf and
 * to the one matching view field. OnDefault writes a fixed set of values and refills the whole
 * view.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
    internal class TempHeaterPresenter : PresenterWizard<ViewTempHeater>
    {
        protected override bool VisibleNext { get { return false; } }

        protected override string StatusText { get { return R.TempControlTitle; } }

        protected override void OnStart()
        {
            base.OnStart();

            view.OilTooHotText = R.TempControlOilTooHot;
            view.BitsyFanMaxText = R.TemperatureControlTS4900FanMax;
            view.BitsyFanMinText = R.TemperatureControlTS4900FanMin;
            view.CellFanMaxText = R.TempControlCellFanMax;
            view.CellFanMinText = R.TempControlCellFanMin;
            view.CellStopIrHeatText = R.TempControlCellStopIrHeat;
            view.CellStartIrHeatText = R.TempControlCellStartIrHeat;
            view.SlopeInitText = R.TempControlSlopeInit;
            view.SlopeDeltaText = R.TempControlSlopeDelta;
            view.CellDeltaText = R.TempControlCellDelta;
            view.SlopeThresholdText = R.TempControlSlopeThreshold;
            view.DefaultText = R.TempControlDefault;

            FillViewAllValues();
        }

        /// <summary>
        /// F0 gives whole numbers and F2 gives two decimals, both in the current culture: 30
        /// becomes "30" and 0.15f becomes "0.15".
        /// </summary>
        private readonly string F0 = "F0";
        private readonly string F2 = "F2";

        /// <summary>
        /// Writes every setting into the view in one pass. Only the slope threshold uses F2, since
        /// it holds a fractional value (0.15 after OnDefault). Refresh is called once, after all
        /// fields are set.
        /// </summary>
        private void FillViewAllValues()
        {
            view.OilTooHotValue = AppConf.TempCtrlOilTooHot.ToString(F0);
            view.BitsyFanMaxValue = AppConf.TempCtrlBoardFanMax.ToString(F0);
            view.BitsyFanMinValue = AppConf.TempCtrlBoardFanMin.ToString(F0);
            
            view.CellFanMaxValue = AppConf.TempCtrlCellFanMax.ToString(F0);
            view.CellFanMinValue = AppConf.TempCtrlCellFanMin.ToString(F0);
            view.CellStopIrHeatValue = AppConf.TempCtrlCellStopIrHeat.ToString(F0);
            view.CellStartIrHeatValue = AppConf.TempCtrlCellStartIrHeat.ToString(F0);

            view.SlopeInitValue = AppConf.TempCtrlSlopeInit.ToString(F0);
            view.SlopeDeltaValue = AppConf.TempCtrlSlopeDelta.ToString(F0);
            view.CellDeltaValue = AppConf.TempCtrlCellDelta.ToString(F0);
            view.SlopeThresholdValue = AppConf.TempCtrlSlopeThreshold.ToString(F2);

            view.Refresh();
        }

        public void OnOilTooHot()
        {
            // The resource label is placed into the shared prompt format, and the keyboard is
            // seeded with the current value cast to int. Accepted values run from 0 to 100. A null
            // result means cancel or invalid input, and the setting stays as it was.
            int? value = TypeInt(string.Format(R.TempControlTypeText, R.TempControlOilTooHot), (int)AppConf.TempCtrlOilTooHot, 0, 100);

            if (value != null)
            {
                AppConf.TempCtrlOilTooHot = value.Value;
                // Only the edited field is redrawn, read back from AppConf so the view shows what
                // was stored.
                view.OilTooHotValue = AppConf.TempCtrlOilTooHot.ToString(F0);
            }
        }

        public void OnBoardFanMax()
        {
            // The prompt uses the same resource string that OnStart put on this field's label.
            string s = R.TemperatureControlTS4900FanMax;
            int? value = TypeInt(string.Format(R.TempControlTypeText, s), (int)AppConf.TempCtrlBoardFanMax, 0, 100);

            if (value != null)
            {
                AppConf.TempCtrlBoardFanMax = value.Value;
                view.BitsyFanMaxValue = AppConf.TempCtrlBoardFanMax.ToString(F0);
            }
        }

        public void OnBoardFanMin()
        {
            string s = R.TemperatureControlTS4900FanMin;
            int? value = TypeInt(string.Format(R.TempControlTypeText, s), (int)AppConf.TempCtrlBoardFanMin, 0, 100);

            if (value != null)
            {
                AppConf.TempCtrlBoardFanMin = value.Value;
                view.BitsyFanMinValue = AppConf.TempCtrlBoardFanMin.ToString(F0);
            }
        }

        public void OnCellFanMax()
        {
            int? value = TypeInt(string.Format(R.TempControlTypeText, R.TempControlCellFanMax), (int)AppConf.TempCtrlCellFanMax, 0, 100);

            if (value != null)
            {
                AppConf.TempCtrlCellFanMax = value.Value;
                view.CellFanMaxValue = AppConf.TempCtrlCellFanMax.ToString(F0);
            }
        }

        public void OnCellFanMin()
        {
            int? value = TypeInt(string.Format(R.TempControlTypeText, R.TempControlCellFanMin), (int)AppConf.TempCtrlCellFanMin, 0, 100);

            if (value != null)
            {
                AppConf.TempCtrlCellFanMin = value.Value;
                view.CellFanMinValue = AppConf.TempCtrlCellFanMin.ToString(F0);
            }
        }

        public void OnCellStopIrHeat()
        {
            int? value = TypeInt(string.Format(R.TempControlTypeText, R.TempControlCellStopIrHeat), (int)AppConf.TempCtrlCellStopIrHeat, 0, 100);

            if (value != null)
            {
                AppConf.TempCtrlCellStopIrHeat = value.Value;
                view.CellStopIrHeatValue = AppConf.TempCtrlCellStopIrHeat.ToString(F0);
            }
        }

        public void OnCellStartIrHeat()
        {
            int? value = TypeInt(string.Format(R.TempControlTypeText, R.TempControlCellStartIrHeat), (int)AppConf.TempCtrlCellStartIrHeat, 0, 100);

            if (value != null)
            {
                AppConf.TempCtrlCellStartIrHeat = value.Value;
                view.CellStartIrHeatValue = AppConf.TempCtrlCellStartIrHeat.ToString(F0);
            }
        }

        public void OnSlopeInit()
        {
            int? value = TypeInt(string.Format(R.TempControlTypeText, R.TempControlSlopeInit), (int)AppConf.TempCtrlSlopeInit, 0, 100);

            if (value != null)
            {
                AppConf.TempCtrlSlopeInit = value.Value;
                view.SlopeInitValue = AppConf.TempCtrlSlopeInit.ToString(F0);
            }
        }

        public void OnSlopeDelta()
        {
            int? value = TypeInt(string.Format(R.TempControlTypeText, R.TempControlSlopeDelta), (int)AppConf.TempCtrlSlopeDelta, 0, 100);

            if (value != null)
            {
                AppConf.TempCtrlSlopeDelta = value.Value;
                view.SlopeDeltaValue = AppConf.TempCtrlSlopeDelta.ToString(F0);
            }
        }

        public void OnCellDelta()
        {
            int? value = TypeInt(string.Format(R.TempControlTypeText, R.TempControlCellDelta), (int)AppConf.TempCtrlCellDelta, 0, 100);

            if (value != null)
            {
                AppConf.TempCtrlCellDelta = value.Value;
                view.CellDeltaValue = AppConf.TempCtrlCellDelta.ToString(F0);
            }
        }

        public void SlopeThreshold()
        {
            // The only float setting, so TypeFloat is called directly and a fraction such as 0.15
            // is kept instead of being truncated. The view shows it with two decimals, as
            // FillViewAllValues does.
            float? value = TypeFloat(string.Format(R.TempControlTypeText, R.TempControlSlopeThreshold), AppConf.TempCtrlSlopeThreshold, 0, 100);

            if (value != null)
            {
                AppConf.TempCtrlSlopeThreshold = value.Value;
                view.SlopeThresholdValue = AppConf.TempCtrlSlopeThreshold.ToString(F2);
            }
        }

        /// <summary>
        /// Writes the fixed values straight into AppConf. FillViewAllValues then redraws every
        /// field so the view matches.
        /// </summary>
        public void OnDefault()
        {
            AppConf.TempCtrlOilTooHot = 30;
            AppConf.TempCtrlBoardFanMax = 70;
            AppConf.TempCtrlBoardFanMin = 65;
            AppConf.TempCtrlCellFanMax = 35;
            AppConf.TempCtrlCellFanMin = 33;
            AppConf.TempCtrlCellStopIrHeat = 33;
            AppConf.TempCtrlCellStartIrHeat = 31;
            AppConf.TempCtrlSlopeInit = 150;
            AppConf.TempCtrlSlopeDelta = 50;
            AppConf.TempCtrlCellDelta = 2;
            AppConf.TempCtrlSlopeThreshold = 0.15f;

            FillViewAllValues();
        }

        /// <summary>
        /// Reuses TypeFloat for the prompt and the range check, then casts to int, which truncates
        /// toward zero. Typing 35.7 passes the 0 to 100 check and is stored as 35.
        /// </summary>
        private int? TypeInt(string text, int current, int min, int max)
        {
            float? typed = TypeFloat(text, current, min, max);
            return (typed == null) ? null : (int?)typed.Value;
        }

        /// <summary>
        /// The keyboard is prefilled with current in F2 form, so 30 appears as "30.00". A null or
        /// empty reply is treated as cancel and returns null without a message.
        /// </summary>
        private float? TypeFloat(string text, float current, float min, float max)
        {
            var s = KeyboardHelper.TypeNumeric(text, current.ToString(F2));
            if (string.IsNullOrEmpty(s)) return null;

            float val;

            try
            {
                // NumberStyles.Float allows a sign, a decimal point and an exponent but not
                // thousands separators. Parsing uses the current culture's decimal separator.
                NumberStyles style = NumberStyles.Float;
                val = float.Parse(s, style);

                // An out-of-range value throws into the same catch as a parse failure, so both
                // show one message. The bounds are inclusive, so 0 and 100 are both accepted.
                if ((val < min) || (val > max)) throw new Exception();
            }
            catch (Exception)
            {
                // The bounds are shown with two decimals (for example 0.00 and 100.00). Returning
                // null tells the caller to leave the setting unchanged.
                MsgBox.ShowModal(string.Format(R.TempControlTypeErrorMsg, min.ToString(F2), max.ToString(F2)), "OK");

                return null;
            }

            return val;
        }
    }
}
