/*
 * Wizard step for typing the system flush time. The TypeValuePresenter base shows the current
 * AppConf.SystemFlushTime and passes keyboard input to ApplyValue, which stores only whole numbers
 * from 10 to 60 inclusive.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.UI;


namespace MiriTo.Shell.Presenters
{
    internal class TypeFlushTimePresenter : TypeValuePresenter
    {
        protected override string StatusText
        {
            get { return string.Format(Res.TitleNewSystemFlush, Res.TitleFlushTime); }
        }

        protected override string InstructionTitle
        {
            get { return Res.TextFlushTime; }
        }

        protected override string InstructionText
        {
            get { return string.Empty; }
        }

        protected override string ValueNameText
        {
            get { return Res.TextFlushingTime; }
        }

        protected override string ValueText
        {
            get { return AppConf.SystemFlushTime.ToString(); }
        }

        public override string CaptureName { get { return "NewSystemFlush_TypeFlushTime"; } }

        /// <summary>
        /// Returns true only when the value was stored. On false the base class leaves the old text
        /// in the view. int.Parse rejects "12.5" with FormatException, and digit strings too large
        /// for int raise OverflowException. Both cases show the same wrong-value message, while an
        /// in-range failure shows the 10 to 60 span instead.
        /// </summary>
        protected override bool ApplyValue(string text)
        {
            try
            {
                var time = int.Parse(text);

                if (time < 10 || time > 60)
                {
                    MsgBox.ShowModal(string.Format(Res.MsgFlushTimeSpan, 10, 60), Res.BtnOK);
                    return false;
                }

                AppConf.SystemFlushTime = time;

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
    }
}
