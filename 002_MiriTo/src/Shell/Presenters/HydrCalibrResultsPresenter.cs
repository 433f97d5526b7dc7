/*
 * Lists the stored hydrogen calibration results when the screen starts. The wizard's Next button
 * is offered only while HydrogenCalibrate reports no unsaved change.
 */
namespace MiriTo.Shell.Presenters
{
    using System.Windows.Forms;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Infrastructure.Calculations;
    using MiriTo.Resources;
    using MiriTo.Shell.Views;

    /// <summary>
    /// Calibr results presenter class.
    /// </summary>
    internal class HydrCalibrResultsPresenter : PresenterWizard<MiriTo.Shell.Views.ViewHydrCalibrResults>
    {
        private readonly HydrogenCalibrate hydrCalibr = HydrogenCalibrate.Instance;

        protected override bool VisibleNext
        {
            // Read when the wizard asks for the value, so it follows the calibration's current
            // Modified flag.
            get { return !hydrCalibr.Modified; }
        }

        protected override string StatusText
        {
            get
            {
                return R.TitleHydrCalibrResults;
            }
        }

        /// <summary>
        /// Called when the presenter is started.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            base.view.FillList(hydrCalibr.Results);
        }
    }
}
