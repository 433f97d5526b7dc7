/*
 * Shows a summary of the result filter stored under ProbeFilter.ViewResults and offers actions to
 * edit, reset or apply it. The filter is read from the database store once, when the presenter is
 * created, and that same object is used by OnStart for the summary, by OnReset to clear it and by
 * OnApply before moving on. Asset and sample editing go to ViewResultsWizard, and only when that
 * is the active wizard. In screen-capture mode OnStart stops after the base setup and
 * CaptureScreen fills the view itself.
 */
namespace MiriTo.Shell.Presenters
{
    using System;
    using System.Text;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.DAL.BusinessObjects;
    using MiriTo.Resources;
    using MiriTo.Shell.Workflows;

    /// <summary>
    /// Filter view results presenter class.
    /// </summary>
    internal class FilterResultsPresenter : PresenterWizard<MiriTo.Shell.Views.ViewFilterResults>
    {
        /// <summary>
        /// The wizard Back button is hidden, so leaving this screen backwards happens through
        /// OnReset, which calls Back itself.
        /// </summary>
        protected override bool VisibleBack
        {
            get { return false; }
        }

        /// <summary>
        /// The wizard Next button is hidden, so moving forward happens through OnApply, which calls
        /// Next itself.
        /// </summary>
        protected override bool VisibleNext
        {
            get { return false; }
        }

        protected override string StatusText
        {
            get { return Res.TitleFilterResults; }
        }

        /// <summary>
        /// Gets unique name for screen capture.
        /// </summary>
        public override string CaptureName
        {
            get
            {
                return "ViewResults_Filter_Results";
            }
        }
        
        /// <summary>
        /// Loads current filter settings.
        /// </summary>
        protected readonly ProbeFilter filter = Database.Instance.Store.FilterGet(ProbeFilter.ViewResults);

        /// <summary>
        /// Called when the presenter is started.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            // The view is filled by CaptureScreen in this mode, so none of the live filter text is
            // set here.
            if (AppConf.ScreenCapture)
            {
                return;
            }

            base.view.InfoText = string.Empty;
            base.view.BtnAssetText = Res.BtnFilterAsset;
            base.view.BtnProbeText = Res.BtnFilterProbe;
            base.view.BtnResetText = Res.BtnFilterReset;
            // With no filter in effect the apply button reads as a show-all action and the reset
            // button is hidden, since there is nothing to reset.
            base.view.BtnApplyText = filter.ShowAll ? Res.BtnShowAll : Res.BtnFilterApply;
            base.view.BtnResetVisible = !filter.ShowAll;

            // The heading is the no-filter text when ShowAll is set. Otherwise it introduces a
            // list of criteria, one line for each criterion in use.
            StringBuilder info = new StringBuilder(filter.ShowAll ? Res.TextFilterNoSelected : Res.TextFilterShowSamples);
            if (!filter.ShowAll)
            {
                // Ends the heading line so that each criterion below starts on its own line.
                info.AppendLine();
                // Each criterion is listed only when it differs from its "not set" value: None for
                // the enums, null or empty for strings, zero or less for LastProbes, MinValue and
                // MaxValue for the dates. For example, a filter with only EquipName "A" and
                // LastProbes 5 gives the heading followed by exactly two lines.
                if (filter.EquipType != EquipmentType.None)
                {
                    info.AppendLine(string.Format(Res.TextFilterType, filter.EquipType));
                }

                if (!string.IsNullOrEmpty(filter.EquipName))
                {
                    info.AppendLine(string.Format(Res.TextFilterName, filter.EquipName));
                }

                if (!string.IsNullOrEmpty(filter.MfrName))
                {
                    info.AppendLine(string.Format(Res.TextFilterMfrName, filter.MfrName));
                }

                if (!string.IsNullOrEmpty(filter.Location))
                {
                    info.AppendLine(string.Format(Res.TextFilterLocation, filter.Location));
                }

                if (!string.IsNullOrEmpty(filter.SampPoint))
                {
                    info.AppendLine(string.Format(Res.TextFilterSampPoint, filter.SampPoint));
                }

                if (!string.IsNullOrEmpty(filter.Serial))
                {
                    info.AppendLine(string.Format(Res.TextFilterSerial, filter.Serial));
                }

                if (filter.MeasType != MeasType.None)
                {
                    info.AppendLine(string.Format(Res.TextFilterMeasType, filter.MeasType));
                }

                if (filter.OilType != OilType.None)
                {
                    info.AppendLine(string.Format(Res.TextFilterOilType, filter.OilType));
                }

                if (!string.IsNullOrEmpty(filter.Comment))
                {
                    info.AppendLine(string.Format(Res.TextFilterComment, filter.Comment));
                }

                if (filter.LastProbes>0)
                {
                    info.AppendLine(string.Format(Res.TextFilterLastSamples, filter.LastProbes));
                }

                if (filter.DateStart!=DateTime.MinValue)
                {
                    info.AppendLine(string.Format(Res.TextFilterDateStart, filter.DateStart));
                }

                if (filter.DateEnd!=DateTime.MaxValue)
                {
                    info.AppendLine(string.Format(Res.TextFilterDateEnd, filter.DateEnd));
                }
            }

            base.view.InfoText = info.ToString();
        }

        /// <summary>
        /// Filter by asset button pressed.
        /// </summary>
        public void OnAsset()
        {
            // The cast leaves wiz null when another wizard is active, and then the press does
            // nothing.
            ViewResultsWizard wiz = UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
            {
                wiz.FilterAsset();
            }
        }

        /// <summary>
        /// Filter by sample button pressed.
        /// </summary>
        public void OnProbe()
        {
            ViewResultsWizard wiz = UI.Wizard.Workflow.wizard as ViewResultsWizard;
            if (wiz != null)
            {
                wiz.FilterProbe();
            }
        }

        /// <summary>
        /// Reset all filters button pressed.
        /// </summary>
        public void OnReset()
        {
            // Clears the stored criteria in place and then steps back, as the Back button would.
            filter.Reset();
            Back();
        }

        /// <summary>
        /// View results button pressed.
        /// </summary>
        public void OnApply()
        {
            // IsApplied is cleared on the shared filter object before the wizard moves to the next
            // step.
            filter.IsApplied = false;
            Next();
        }

        /// <summary>
        /// Capture screen images.
        /// </summary>
        /// <param name="prefix">Prefix for image file name.</param>
        /// <param name="n1">Display serial number, to avoid the same display numbers in different presenters.</param>
        public override void CaptureScreen(string prefix, int n1)
        {
            // Two images are saved. The first shows the no-filter state, with the show-all text
            // and the reset button hidden.
            base.view.InfoText = Res.TextFilterNoSelected;
            base.view.BtnAssetText = Res.BtnFilterAsset;
            base.view.BtnProbeText = Res.BtnFilterProbe;
            base.view.BtnResetText = Res.BtnFilterReset;
            base.view.BtnApplyText = Res.BtnShowAll;
            base.view.BtnResetVisible = false;
            base.view.Refresh();
            Shell.Helpers.ScreenCapture.Save(prefix, n1, CaptureName + "_NoFilters");

            // The second image shows the applied-filter state with every criterion line present.
            // Both dates are taken from the current UTC time, and the end date is ten days later.
            base.view.BtnResetVisible = true;
            base.view.BtnApplyText = Res.BtnFilterApply;

            StringBuilder info = new StringBuilder(Res.TextFilterShowSamples);
            info.AppendLine();
            info.AppendLine(string.Format(Res.TextFilterType, EquipmentType.Transformer));
            info.AppendLine(string.Format(Res.TextFilterName, "equip_1"));
            info.AppendLine(string.Format(Res.TextFilterMfrName, "mfr_1"));
            info.AppendLine(string.Format(Res.TextFilterLocation, "loc_1"));
            info.AppendLine(string.Format(Res.TextFilterSampPoint, "samp.pt_1"));
            info.AppendLine(string.Format(Res.TextFilterSerial, "serial_1"));
            info.AppendLine(string.Format(Res.TextFilterMeasType, MeasType.Oil));
            info.AppendLine(string.Format(Res.TextFilterOilType, OilType.MineralOil));
            info.AppendLine(string.Format(Res.TextFilterComment, "comment_1"));
            info.AppendLine(string.Format(Res.TextFilterLastSamples, 10));
            info.AppendLine(string.Format(Res.TextFilterDateStart, DateTime.UtcNow));
            info.AppendLine(string.Format(Res.TextFilterDateEnd, DateTime.UtcNow.AddDays(10)));
            base.view.InfoText = info.ToString();
            base.view.Refresh();
            Shell.Helpers.ScreenCapture.Save(prefix, n1, CaptureName + "_UseFilters");
        }
    }
}
