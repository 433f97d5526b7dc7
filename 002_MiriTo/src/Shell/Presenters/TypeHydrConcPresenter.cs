/*
 * Wizard step where the user enters the sample concentration in ppm for hydrogen calibration. The
 * value goes into the shared HydrogenCalibrate instance, not into AppConf, and Back is disabled on
 * this step.
 */
using MiriTo.Infrastructure.Calculations;
using MiriTo.Resources;
using MiriTo.UI;


namespace MiriTo.Shell.Presenters
{
    internal class TypeHydrConcPresenter : TypeValuePresenter
    {
        private readonly HydrogenCalibrate hydrCalibr = HydrogenCalibrate.Instance;

        protected override string StatusText { get { return Res.TitleDisHydrConc; } }

        protected override string InstructionTitle { get { return string.Empty; } }

        protected override string InstructionText { get { return Res.InstrDisHydrConc; } }

        protected override string ValueNameText { get { return Res.TextConcPpm; } }

        protected override string ValueText { get { return hydrCalibr.ConcSample.ToString(); } }

        protected override bool EnableBack { get { return false; } }

        protected override bool ApplyValue(string text)
        {
            try
            {
                // Convert.ToSingle parses with the current culture. Zero and negative values are
                // turned into a FormatException so they reach the same wrong-value message as
                // unparsable text.
                float val = System.Convert.ToSingle(text);

                if (val <= 0)
                {
                    throw new System.FormatException();
                }

                hydrCalibr.SetConcSample(val);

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

        public override void Next()
        {
            // If the user moves on without typing, the text still shown in the view is parsed and
            // pushed into the calibration, so SetConcSample runs on either path. This parse has no
            // catch and expects view.Value to hold the number set in OnStart.
            if (!valueTyped) hydrCalibr.SetConcSample(float.Parse(view.Value));

            base.Next();
        }
    }
}
