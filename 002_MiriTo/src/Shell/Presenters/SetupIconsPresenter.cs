/*
 * Turns two boolean settings, AppConf.TempCtrlShowIconSyringe and AppConf.TempCtrlShowIconFanIr,
 * on and off from the setup button grid it inherits. OnStart relabels the first two buttons and
 * hides the other four. Each click flips one flag and rewrites that button's small text. The Back
 * button is shown and the Next button is hidden.
 */
using MiriTo.Resources;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Shell.Presenters
{
    class SetupIconsPresenter : SetupPresenter
    {
        protected override bool VisibleBack
        {
            get
            {
                return true;
            }
        }

        protected override bool VisibleNext
        {
            get
            {
                return false;
            }
        }

        protected override string StatusText
        {
            get
            {
                return Res.TitleSetupIcons;
            }
        }

        public override string CaptureName
        {
            get
            {
                return "Setup_Icons";
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            view.Button1x1.Text = Res.BtnShowSyringe;
            // The small text shows the flag's current value, and each click handler repeats the
            // same ternary so the label stays in step after every toggle.
            view.Button1x1.SmallText = AppConf.TempCtrlShowIconSyringe ? Res.BtnEnable : Res.BtnDisable;
            view.Button1x1.Visible = true;

            view.Button2x1.Text = Res.BtnShowFanIr;
            view.Button2x1.SmallText = AppConf.TempCtrlShowIconFanIr ? Res.BtnEnable : Res.BtnDisable;
            view.Button2x1.Visible = true;

            // Only the two toggles are left visible on this screen, but the click handlers for the
            // hidden buttons are still the ones inherited from the base.
            view.Button3x1.Visible = false;
            view.Button1x2.Visible = false;
            view.Button2x2.Visible = false;
            view.Button3x2.Visible = false;
        }

        public override void OnClick1x1()
        {
            // Inverts the flag, then refreshes only this button's small text. No other state
            // changes.
            AppConf.TempCtrlShowIconSyringe = !AppConf.TempCtrlShowIconSyringe;
            view.Button1x1.SmallText = AppConf.TempCtrlShowIconSyringe ? Res.BtnEnable : Res.BtnDisable;
        }

        public override void OnClick2x1()
        {
            AppConf.TempCtrlShowIconFanIr = !AppConf.TempCtrlShowIconFanIr;
            view.Button2x1.SmallText = AppConf.TempCtrlShowIconFanIr ? Res.BtnEnable : Res.BtnDisable;
        }

        public override void CaptureScreen(string prefix, int n1)
        {
            // Saves the screen under CaptureName directly, without calling the base
            // implementation.
            Helpers.ScreenCapture.Save(prefix, n1, CaptureName);
        }
    }
}
