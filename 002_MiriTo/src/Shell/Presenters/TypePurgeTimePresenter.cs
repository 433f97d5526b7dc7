/*
 * Wizard step for the purge time, kept in AppData.purgeTime and limited to 5 through 10. The value
 * can be typed and checked in ApplyValue, or stepped with the plus and minus buttons, which this
 * step shows although the base hides them. UpdateUI runs after every change so the buttons disable
 * at the limits and the view text matches the stored value. TempControl shows the syringe while
 * the step is active and hides it again on stop.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Services;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.UI;


namespace MiriTo.Shell.Presenters
{
    internal class TypePurgeTimePresenter : TypeValuePresenter
    {
        private readonly AppData appData = AppData.Instance;
        private const int MinTime = 5;
        private const int MaxTime = 10;

        protected override string StatusText
        {
            get { return string.Format(Res.TitleNewMeasurementPreparation, Res.TitlePurgeTime); }
        }

        protected override string InstructionTitle
        {
            get { return Res.TitlePurgingTime; }
        }

        protected override string InstructionText
        {
            get { return string.Empty; }
        }

        protected override string ValueNameText
        {
            get { return Res.TextPurgingTime; }
        }

        protected override string ValueText
        {
            get { return appData.purgeTime.ToString(); }
        }

        public override string CaptureName { get { return "NewMeas_TypePurgeTime"; } }

        protected override bool ApplyValue(string text)
        {
            try
            {
                // Parse and overflow failures fall to the catches below. An in-range number is
                // stored, and UpdateUI refreshes both buttons and the text.
                var time = int.Parse(text);

                if (time < MinTime || time > MaxTime)
                {
                    MsgBox.ShowModal(string.Format(Res.MsgPurgingTimeSpan, MinTime, MaxTime), Res.BtnOK);
                    return false;
                }

                appData.purgeTime = time;
                UpdateUI();

                return true;
            }
            catch (System.FormatException)
            {
                MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
            }
            catch (System.OverflowException)
            {
                MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
            }

            return false;
        }

        protected override void OnStart()
        {
            // ShowPlusMinus must come after base.OnStart, which hides the buttons. UpdateUI then
            // sets their enabled state from the stored time.
            base.OnStart();
            TempControl.ShowSyringe();
            view.ShowPlusMinus();
            UpdateUI();
        }

        protected override void OnStop()
        {
            TempControl.HideSyringe();
            base.OnStop();
        }

        private void UpdateUI()
        {
            // At 5 minus is disabled and at 10 plus is disabled, so the click handlers below are
            // only reachable within the range.
            view.EnableMinus = appData.purgeTime > MinTime;
            view.EnablePlus = appData.purgeTime < MaxTime;
            view.Value = ValueText;
        }

        public override void OnClickMinus()
        {
            appData.purgeTime--;
            UpdateUI();
        }
        
        public override void OnClickPlus()
        {
            appData.purgeTime++;
            UpdateUI();
        }

        /// <summary>
        /// After the base capture, opens the capture keyboard prefilled with the current value,
        /// saves a second image whose name ends in "_Keyboard", and closes the popup.
        /// </summary>
        public override void CaptureScreen(string prefix, int n1)
        {
            base.CaptureScreen(prefix, n1);
            KeyboardCaptureHelper.TypeNumeric(ValueNameText, view.Value);
            ScreenCapture.Save(prefix, n1, CaptureName + "_Keyboard");
            KeyboardCaptureHelper.ClosePopUp();
        }
    }
}
