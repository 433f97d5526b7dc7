/*
 * Drives the sample-details step of the new-measurement wizard. The user picks oil or gas, edits a
 * free-text comment, types an extraction temperature and toggles the norm temperature. Every
 * choice is written straight into the shared AppData singleton. OnStart normalises the sample type
 * and fills the view from AppData. Each handler then updates AppData first and refreshes only its
 * own button, using the same private text properties that OnStart used, so start-up and later
 * edits format values the same way. CaptureScreen draws the oil and gas layouts without changing
 * AppData.
 */
using System;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
    class OptionDetailsPresenter : PresenterWizard<ViewOptionDetails>
    {
        private readonly AppData appData = AppData.Instance;

        public override string CaptureName
        {
            get { return "NewMeas_08_SampleDetails"; }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Any sample type other than oil or gas is replaced by oil, so the view starts with
            // one of its two sample buttons selected.
            if (!appData.measType.IsOilOrGas())
                appData.measType = MeasType.Oil;

            view.StatusText = string.Format(Res.TitleNewMeasurementSample, 8, 10, Res.TitleSampleDetails);
            view.ButtonOilText = Res.Oil;
            view.ButtonGasText = Res.Gas;
            view.Sample = appData.measType;
            view.ButtonExtrText = Res.BtnExtrTemp;
            view.ButtonExtrSmallText = ButtonExtrTempText;
            view.ButtonNormText = Res.BtnNormTemp;
            view.ButtonNormSmallText = ButtonNormTempText;
            view.ButtonCommentText = ButtonCommentText;
            // The gas caution is shown only for gas samples; SampleChanged keeps it in step when
            // the user switches sample.
            view.GasCautionVisible = appData.measType.IsGas();
            view.GasCautionText = Res.TextGasCaution;
        }

        public void SampleChanged(MeasType sample)
        {
            appData.measType = sample;
            view.GasCautionVisible = appData.measType.IsGas();
        }

        public void AddComment()
        {
            // The keyboard is pre-filled with the stored comment. An empty result returns early
            // and leaves both the stored comment and the button text as they were.
            var comment = KeyboardHelper.TypeText(Res.TitleTypeComment, appData.comment);
            if (comment == string.Empty)
                return;

            appData.comment = comment;
            view.ButtonCommentText = comment;
        }

        public void SetExtrTemp()
        {
            // The custom "#.#" format drops a zero fraction, so 40.5 pre-fills "40.5" and 40
            // pre-fills "40". A value of 0 pre-fills an empty field.
            var etemp = appData.calcData.extr_temp.ToString("#.#");
            var ret = KeyboardHelper.TypeNumeric(Res.TitleTypeExtrTemp, etemp);
            if (ret == string.Empty)
                return;

            try
            {
                // float.Parse uses the current culture. On unparsable or out-of-range text, the
                // catch blocks show a message and leave extr_temp and the button unchanged.
                appData.calcData.extr_temp = float.Parse(ret);
                view.ButtonExtrSmallText = ButtonExtrTempText;
            }
            catch (FormatException)
            {
                MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
            }
            catch (OverflowException)
            {
                MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
            }
        }

        public void SetNormTemp()
        {
            // This flips between Norm.Temp0 and Norm.Temp20. Any other stored value also goes to
            // Temp0.
            appData.calcData.norm_temp = appData.calcData.norm_temp.Equals(Norm.Temp0) ? Norm.Temp20 : Norm.Temp0;
            view.ButtonNormSmallText = ButtonNormTempText;
        }

        private string ButtonExtrTempText
        {
            // The value is always shown with one decimal, so 40 is displayed as "40.0 °C".
            get { return string.Format("{0:F1} °C", appData.calcData.extr_temp); }
        }

        private string ButtonNormTempText
        {
            // The value is shown in whole degrees as an offset from Norm.Temp0, so Temp0 itself
            // reads "0 °C".
            get { return string.Format("{0:F0} °C", appData.calcData.norm_temp - Norm.Temp0); }
        }

        private string ButtonCommentText
        {
            // When no comment has been entered, the button shows the prompt text instead.
            get { return string.IsNullOrEmpty(appData.comment) ? Res.TextTypeComment : appData.comment; }
        }

        public override void CaptureScreen(string prefix, int n1)
        {
            // Only the view is changed here. Refresh runs before each save so the capture shows
            // the newly set sample and caution state.
            view.Sample = MeasType.Oil;
            view.GasCautionVisible = false;
            view.Refresh();
            ScreenCapture.Save(prefix, n1, CaptureName + "_Oil");

            view.Sample = MeasType.Gas;
            view.GasCautionVisible = true;
            view.Refresh();
            ScreenCapture.Save(prefix, n1, CaptureName + "_Gas");
        }
    }
}
