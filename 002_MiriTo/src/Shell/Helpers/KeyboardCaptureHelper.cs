/*
 * Opens the same on-screen keyboards, with the same localized captions and OK and Cancel labels,
 * as KeyboardHelper, but as pop-ups through CaptureFormHelper.ShowPopUp rather than modal dialogs.
 * None of its methods waits for input or returns what was typed. ClosePopUp removes the shown
 * pop-up, so a caller opens one keyboard, works while it is displayed, and closes it afterwards.
 * Unlike the modal versions, the time and date keyboards here get no starting values.
 */
using MiriTo.Shell.ViewsModal;
using Res = MiriTo.Resources.Res;
using MiriTo.Common.BusinessObjects;
using MiriTo.UI;

namespace MiriTo.Shell.Helpers
{
    static class KeyboardCaptureHelper
    {
        public static void ClosePopUp()
        {
            CaptureFormHelper.ClosePopUp();
        }

        public static void TypeNumeric(string caption)
        {
            TypeNumeric(caption, string.Empty);
        }

        public static void TypeNumeric(string caption, string text)
        {
            KeyboardSmallNumeric kb = new KeyboardSmallNumeric(text);

            kb.StatusText = caption;
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;

            // Nothing typed comes back from here; the method returns as soon as the pop-up is
            // handed over.
            CaptureFormHelper.ShowPopUp(kb);
        }

        public static void TypePasswordNumeric(string caption)
        {
            // The true argument is what separates this from TypeNumeric; the keyboard always
            // starts empty.
            KeyboardSmallNumeric kb = new KeyboardSmallNumeric(string.Empty, true);
            
            kb.StatusText = caption;
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;

            CaptureFormHelper.ShowPopUp(kb);
        }

        public static void TypeText(string caption)
        {
            TypeText(caption, string.Empty);
        }

        public static void TypeText(string caption, string text)
        {
            KeyboardText kbText = new KeyboardText(text);

            kbText.StatusText = caption;
            kbText.ButtonOKText = Res.BtnOK;
            kbText.ButtonCancelText = Res.BtnCancel;

            CaptureFormHelper.ShowPopUp(kbText);
        }

        public static void TypeSensor(string caption, KeyboardMoistSensor.Sensor sensor)
        {
            // Defaults the layout handed to LayoutManager.ScreenCapture to LayoutName.English.
            TypeSensor(caption, sensor, LayoutName.English);
        }

        public static void TypeSensor(string caption, KeyboardMoistSensor.Sensor sensor, LayoutName layoutName)
        {
            KeyboardMoistSensor kb = new KeyboardMoistSensor(sensor);

            kb.StatusText = caption;
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;
            kb.SensorNameText = Res.TextMoistSensorName;

            // Of all the keyboards here, only this one calls LayoutManager.ScreenCapture with the
            // given layout, before the pop-up is shown.
            LayoutManager.ScreenCapture(layoutName);
            CaptureFormHelper.ShowPopUp((ViewKeyboard)kb);
        }

        public static void TypeTime()
        {
            KeyboardSmallTime kb = new KeyboardSmallTime();

            kb.StatusText = Res.TitleSetTime;
            kb.HourText = Res.TextSetHour;
            kb.MinText = Res.TextSetMin;
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;

            CaptureFormHelper.ShowPopUp(kb);
        }

        public static void TypeDate()
        {
            KeyboardSmallDate kb = new KeyboardSmallDate();

            kb.StatusText = Res.TitleSetDate;
            kb.DayText = Res.TextSetDay;
            kb.MonthText = Res.TextSetMonth;
            kb.YearText = Res.TextSetYear;
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;

            CaptureFormHelper.ShowPopUp(kb);
        }

        // Caution, Warning
        public static void TypeGasLimits(int caution, int warning)
        {
            // OK starts disabled unless a caller passes okEnable.
            TypeGasLimits(caution, warning, false);
        }

        // Caution, Warning
        public static void TypeGasLimits(int caution, int warning, bool okEnable)
        {
            KeyboardSmallGasLimits kb = new KeyboardSmallGasLimits(KeyboardSmallGasLimits.Mode.Limits);

            kb.StatusText = Res.TitleSetGasLimits;
            kb.CautionText = Res.LimitHigh;
            kb.WarningText = Res.LimitHighHigh;
            // Both limits are shown as plain integer text in the caution and warning fields.
            kb.CautionValue = caution.ToString();
            kb.WarningValue = warning.ToString();
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;
            kb.ButtonOKEnabled = okEnable;

            CaptureFormHelper.ShowPopUp(kb);
        }

        // Gain, Offset
        public static void TypeGasNorm(float gain, float offset)
        {
            KeyboardSmallGasLimits kb = new KeyboardSmallGasLimits(KeyboardSmallGasLimits.Mode.Normalization);

            kb.StatusText = Res.TitleSetGasNorm;
            kb.CautionText = Res.GainField;
            kb.WarningText = Res.OffsetField;
            // Normalization mode reuses the caution and warning fields for gain and offset, each
            // with one decimal in the current culture, so a gain of 1.26 shows as "1.3" or "1,3".
            kb.CautionValue = gain.ToString("F1");
            kb.WarningValue = offset.ToString("F1");
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;

            CaptureFormHelper.ShowPopUp(kb);
        }
    }
}
