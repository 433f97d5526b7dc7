namespace MiriTo.Shell.Presenters
{
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Infrastructure.Services;
    using MiriTo.Resources;
    using MiriTo.Shell.Interfaces;

    /// <summary>
    /// Filter change presenter class.
    /// </summary>
    internal class FilterChangePresenter : MiriTo.UI.MVP.PresenterView<MiriTo.Shell.Views.ViewFilterChange>, IScreenCapture
    {
        /// <summary>
        /// Called when the presenter is started.
        /// </summary>
        protected override void OnStart()
        {
            // The syringe graphic is shown before the screen-capture check, so it also appears in
            // captured images; OnStop hides it again.
            base.OnStart();
            TempControl.ShowSyringe();
            // In screen-capture mode the texts are set by CaptureScreen instead, so the live
            // configuration is not read here.
            if (AppConf.ScreenCapture)
            {
                return;
            }

            base.view.StatusText = string.Format(Res.TitleNewMeasurementPreparation, Res.TitleFilterChange);
            // When CheckFilter is false the warning variant is shown, formatted with the
            // configured warning count.
            base.view.InstructionText = AppConf.CheckFilter ? Res.TextFilterChange : string.Format(Res.TextFilterChangeWarning, AppConf.CheckFilterWarningCount);
            base.view.ButtonDoneText = Res.BtnDone;
            base.view.ButtonRemindLaterText = Res.BtnRemindLater;
        }

        /// <summary>
        /// Called when the presenter is stopped.
        /// </summary>
        protected override void OnStop()
        {
            TempControl.HideSyringe();
            base.OnStop();
        }

        /// <summary>
        /// Done button pressed.
        /// </summary>
        public void Done()
        {
            // The filter-change state is recorded first, then the same navigation as Remind later
            // is reused, so both buttons always advance the wizard.
            AppConf.FilterChanged();
            RemindLater();
        }

        /// <summary>
        /// Remind later button pressed.
        /// </summary>
        public void RemindLater()
        {
            UI.Wizard.Workflow.wizard.Next();
        }

        public string CaptureName
        {
            get
            {
                return "NewMeas_FilterChange";
            }
        }

        /// <summary>
        /// Capture screen images.
        /// </summary>
        /// <param name="prefix">Prefix for image file name.</param>
        /// <param name="n1">Display serial number, to avoid the same display numbers in different presenters.</param>
        public void CaptureScreen(string prefix, int n1)
        {
            // Captures two images from one screen: the plain change text first, then the warning
            // text formatted with the sample count 5.
            base.view.StatusText = string.Format(Res.TitleNewMeasurementPreparation, Res.TitleFilterChange);
            base.view.InstructionText = Res.TextFilterChange;
            base.view.ButtonDoneText = Res.BtnDone;
            base.view.ButtonRemindLaterText = Res.BtnRemindLater;
            base.view.Refresh();
            Shell.Helpers.ScreenCapture.Save(prefix, n1, CaptureName + "_Change");

            base.view.InstructionText = string.Format(Res.TextFilterChangeWarning, 5);
            base.view.Refresh();
            Shell.Helpers.ScreenCapture.Save(prefix, n1, CaptureName + "_Warning");
        }
    }
}
