/*
 * Shows the on-screen keyboards as modal dialogs and returns what was typed. Each method fills a
 * keyboard view with localized captions and OK and Cancel labels, and seeds it with the caller's
 * current value. It then runs Keyboard.ShowModal and reads the view back only when the result is
 * OK; a cancel yields an empty string, null or false depending on the method. The numeric password
 * check adds a lockout kept in static fields and shared by every caller for the life of the
 * process: ten wrong entries in a row block entry for thirty minutes.
 */
using System;
using MiriTo.Shell.ViewsModal;
using Res = MiriTo.Resources.Res;
using MiriTo.Common.BusinessObjects;
using MiriTo.UI;
using System.Windows.Forms;

namespace MiriTo.Shell.Helpers
{
    static class KeyboardHelper
    {
        /// <summary>
        /// Plain holders for the parts of a date or time passed by ref to TypeDate and TypeTime.
        /// </summary>
        public struct Date
        {
            public int Year, Month, Day;
            public Date(DateTime dt)
            {
                Year = dt.Year;
                Month = dt.Month;
                Day = dt.Day;
            }
        }

        public struct Time
        {
            /// <summary>
            /// Second is copied from the DateTime, but TypeTime neither shows nor changes it.
            /// </summary>
            public int Hour, Minute, Second;
            public Time(DateTime dt)
            {
                Hour = dt.Hour;
                Minute = dt.Minute;
                Second = dt.Second;
            }

        }

        public static string TypeNumeric(string caption)
        {
            return TypeNumeric(caption, string.Empty);
        }

        public static string TypeNumeric(string caption, string text)
        {
            KeyboardSmallNumeric kb = new KeyboardSmallNumeric(text);

            kb.StatusText = caption;
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;

            // A cancel and an OK on empty input both come back as an empty string.
            return (Keyboard.ShowModal(kb) == DialogResult.OK) ? kb.NumberText : string.Empty;
        }

        /// <summary>
        /// When the lockout began, in UTC; MinValue means no lockout is running.
        /// </summary>
        static DateTime pwdDelay = DateTime.MinValue;
        /// <summary>
        /// Counts wrong entries since the last success or since the last lockout ended.
        /// </summary>
        static uint pwdCount;
        const int pwdTimeout = 30; // in minutes
        const int pwdTryCount = 10;

        /// <summary>
        /// Asks for a numeric password and compares it with password as an exact string. While a
        /// lockout runs it only shows the wait message. Once thirty minutes have passed, the
        /// counter and lockout are cleared before asking. A cancel or empty entry returns false
        /// without counting as a failure, and a success clears both fields.
        /// </summary>
        public static bool TypePasswordNumeric(string caption, string password)
        {
            if (pwdDelay != DateTime.MinValue)
            {
                if ((DateTime.UtcNow - pwdDelay).TotalSeconds < (pwdTimeout * 60))
                {
                    // Shows the minutes left, rounded down after adding one: 12.5 minutes into the
                    // lockout shows (int)(31 - 12.5) = 18.
                    MsgBox.ShowModal(string.Format(Res.MsgPasswordIncorrectWait, (int)((pwdTimeout + 1) - (DateTime.UtcNow - pwdDelay).TotalSeconds / 60.0)), Res.BtnOK);
                    return false;
                }

            }

            if (pwdDelay != DateTime.MinValue)
            {
                pwdCount = 0;
                pwdDelay = DateTime.MinValue;
            }

            string result = TypePasswordNumeric(caption);
            if (string.IsNullOrEmpty(result)) return false;

            if (result != password)
            {
                // The tenth consecutive failure starts the lockout and shows the full
                // thirty-minute wait; earlier failures show the plain incorrect message.
                if (++pwdCount >= pwdTryCount)
                {
                    pwdDelay = DateTime.UtcNow;
                    MsgBox.ShowModal(string.Format(Res.MsgPasswordIncorrectWait, pwdTimeout), Res.BtnOK);
                }
                else
                    MsgBox.ShowModal(Res.MsgPasswordIncorrect, Res.BtnOK);

                return false;
            }

            pwdCount = 0;
            pwdDelay = DateTime.MinValue;

            return true;
        }

        public static string TypePasswordNumeric(string caption)
        {
            KeyboardSmallNumeric kb = new KeyboardSmallNumeric(string.Empty, true);

            kb.StatusText = caption;
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;

            return (Keyboard.ShowModal(kb) == DialogResult.OK) ? kb.NumberText : string.Empty;
        }

        public static string TypeText(string caption)
        {
            return TypeText(caption, string.Empty);
        }

        public static string TypeText(string caption, string text)
        {
            KeyboardText kbText = new KeyboardText(text);

            kbText.StatusText = caption;
            kbText.ButtonOKText = Res.BtnOK;
            kbText.ButtonCancelText = Res.BtnCancel;

            return (Keyboard.ShowModal(kbText) == DialogResult.OK) ? kbText.TypedText : string.Empty;
        }

        public static KeyboardMoistSensor.Sensor TypeSensor(string caption, KeyboardMoistSensor.Sensor sensor)
        {
            KeyboardMoistSensor kb = new KeyboardMoistSensor(sensor);

            kb.StatusText = caption;
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;
            kb.SensorNameText = Res.TextMoistSensorName;

            // Returns null on cancel; otherwise it returns the sensor as read back from the
            // keyboard.
            return (Keyboard.ShowModal(kb) == DialogResult.OK) ? kb.TypedSensor() : null;
        }

        public static bool TypeTime(ref KeyboardHelper.Time time)
        {
            KeyboardSmallTime kb = new KeyboardSmallTime();

            kb.StatusText = Res.TitleSetTime;
            kb.HourText = Res.TextSetHour;
            kb.MinText = Res.TextSetMin;
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;
            // Only hour and minute are shown and written back, and time is changed in place only
            // on OK.
            kb.Hour = time.Hour;
            kb.Minute = time.Minute;

            if (Keyboard.ShowModal(kb) == DialogResult.OK)
            {
                time.Hour = kb.Hour;
                time.Minute = kb.Minute;
                return true;
            }

            return false;
        }

        public static bool TypeDate(ref KeyboardHelper.Date date)
        {
            KeyboardSmallDate kb = new KeyboardSmallDate();

            kb.StatusText = Res.TitleSetDate;
            kb.DayText = Res.TextSetDay;
            kb.MonthText = Res.TextSetMonth;
            kb.YearText = Res.TextSetYear;
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;
            // The fields of date are overwritten only on OK; a cancel leaves the caller's value as
            // it was.
            kb.Day = date.Day;
            kb.Month = date.Month;
            kb.Year = date.Year;

            if (Keyboard.ShowModal(kb) == DialogResult.OK)
            {
                date.Day = kb.Day;
                date.Month = kb.Month;
                date.Year = kb.Year;
                return true;
            }

            return false;
        }

        // Caution, Warning
        public static Pair<int, int> TypeGasLimits(int caution, int warning)
        {
            KeyboardSmallGasLimits kb = new KeyboardSmallGasLimits(KeyboardSmallGasLimits.Mode.Limits);

            kb.StatusText = Res.TitleSetGasLimits;
            kb.CautionText = Res.LimitHigh;
            kb.WarningText = Res.LimitHighHigh;
            kb.CautionValue = caution.ToString();
            kb.WarningValue = warning.ToString();
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;

            if (Keyboard.ShowModal(kb) != DialogResult.OK)
            {
                return null;
            }

            // Returns null on cancel; on OK the edited field texts are parsed back, caution first.
            return new Pair<int, int>(int.Parse(kb.CautionValue), int.Parse(kb.WarningValue));
        }

        // Gain, Offset
        public static Pair<float, float> TypeGasNorm(float gain, float offset)
        {
            KeyboardSmallGasLimits kb = new KeyboardSmallGasLimits(KeyboardSmallGasLimits.Mode.Normalization);

            kb.StatusText = Res.TitleSetGasNorm;
            kb.CautionText = Res.GainField;
            kb.WarningText = Res.OffsetField;
            // One decimal in the current culture, the same form float.Parse reads back in that
            // culture.
            kb.CautionValue = gain.ToString("F1");
            kb.WarningValue = offset.ToString("F1");
            kb.ButtonOKText = Res.BtnOK;
            kb.ButtonCancelText = Res.BtnCancel;

            if (Keyboard.ShowModal(kb) != DialogResult.OK)
            {
                return null;
            }

            return new Pair<float, float>(float.Parse(kb.CautionValue), float.Parse(kb.WarningValue));
        }
    }
}
