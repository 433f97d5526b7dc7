namespace MiriTo.Shell.Presenters
{
    using System.Windows.Forms;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Infrastructure.Calculations;
    using MiriTo.Resources;
    using MiriTo.UI;

    /// <summary>
    /// Calibration of hydrogen sensor presenter class.
    /// </summary>
    internal class HydrCalibrPresenter : PresenterWizard<MiriTo.Shell.Views.ViewHydrCalibr>
    {
        private readonly AppData appData = AppData.Instance;
        private readonly HydrogenCalibrate hydrCalibr = HydrogenCalibrate.Instance;

        protected override bool VisibleNext
        {
            get { return false;  }
        }

        /// <summary>
        /// Called when the presenter is started.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            // Calibration needs a sample measurement type; any other type is replaced with Oil.
            if (!appData.measType.IsSampleMeas())
            {
                appData.measType = MeasType.Oil;
            }
            
            // Starting from this screen always marks the calibration as Factory, unlike the Manual
            // value set on the setup screen.
            appData.h2Calibr = H2Calibration.Factory;
            base.view.StatusText = MiriTo.Resources.R.TitleHydrCalibr;
            
            base.view.ResetText = Res.ResetSamples;
            base.view.ButtonStartText = Res.BtnStart;
            base.view.ButtonResetText = Res.BtnReset;
            base.view.ButtonOil.Text = Res.Oil;
            base.view.ButtonGas.Text = Res.Gas;
            base.view.ButtonSystemCheck.Text = Res.SystemCheck;
            base.view.MeasType = appData.measType;
            UpdateConsFactorText();
            UpdateStartText();
        }

        /// <summary>
        /// User wants to start calibration.
        /// </summary>
        public void OnStartCalibr()
        {
            this.Next();
        }

        /// <summary>
        /// User wants to remove all accumulated samples.
        /// </summary>
        public void OnReset()
        {
            // Clearing the samples can change the factors and the sample count, so both texts are
            // redrawn.
            hydrCalibr.Clear();
            UpdateConsFactorText();
            UpdateStartText();
        }

        /// <summary>
        /// User has changed source of samples.
        /// </summary>
        public void OnSourceChanged()
        {
            appData.measType = base.view.MeasType;
            UpdateStartText();
        }

        /// <summary>
        /// Updates source buttons text and color.
        /// </summary>
        private void UpdateConsFactorText()
        {
            // Each source button shows its stored kc with two decimals, for example 1.5 becomes
            // "kc = 1.50".
            base.view.ButtonOil.SmallText = string.Format("kc = {0:F2}", AppConf.HydrImproveOil);
            base.view.ButtonGas.SmallText = string.Format("kc = {0:F2}", AppConf.HydrImproveGas);
            base.view.ButtonSystemCheck.SmallText = string.Format("kc = {0:F2}", AppConf.HydrImproveSystemCheck);
        }

        /// <summary>
        /// Updates start text.
        /// </summary>
        private void UpdateStartText()
        {
            base.view.StartText = string.Format("{0}: {1}", Res.TextSamplesCount, hydrCalibr.CountSamples);
        }
    }
}
