/*
 * Shows caution and warning thresholds per gas for the current result limit set, from hydrogen
 * through TDCG, and lets the user change or reset them. Each edit goes two ways. It goes into the
 * GasLimits objects reached through the Caution and Warning properties, which the table displays.
 * It also goes through Change on the ResultLimit's caution and warning members. Derived presenters
 * override the two properties to show other values.
 */
using System.Collections.Generic;
using MiriTo.Common.BusinessObjects;
using static MiriTo.Common.BusinessObjects.AppConf;
using MiriTo.Shell.Helpers;
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    internal class GasLimitsEditPresenter : ListLimitsPresenter
    {
        /// <summary>
        /// These three are read once at construction from whatever ResultLimits.Current is then.
        /// </summary>
        private readonly ResultLimit current = ResultLimits.Current;
        private readonly GasLimits caution = ResultLimits.Current.Caution.Snap;
        private readonly GasLimits warning = ResultLimits.Current.Warning.Snap;

        protected override string StatusText { get { return Res.TitleGasLimits; } }
        public override string CaptureName { get { return "Setup_GasLimitsEdit"; } }
        protected override bool EditEnabled { get { return true; } }
        protected override bool ExtraVisible { get { return false; } }

        /// <summary>
        /// Every read and write in this class goes through these properties, so an override changes
        /// both what is shown and what is edited.
        /// </summary>
        protected virtual GasLimits Caution { get { return caution; } }

        protected virtual GasLimits Warning { get { return warning; } }

        protected override void SetHeaders()
        {
            view.SetHeaders(Res.Gas, Res.Abbr, Res.LimitHigh, Res.LimitHighHigh);
        }

        protected override void FillList()
        {
            var data = new List<string[]>
                {
                    new[] {Res.GasNameHydrogen, R.GasAbbrHydrogen, Format(Caution.hydrogen), Format(Warning.hydrogen)},
                    new[] {Res.GasNameCarbonDioxide, R.GasAbbrCarbonDioxide, Format(Caution.carbon_dioxide), Format(Warning.carbon_dioxide)},
                    new[] {Res.GasNameCarbonMonoxide, R.GasAbbrCarbonMonoxide, Format(Caution.carbon_monoxide), Format(Warning.carbon_monoxide)},
                    new[] {Res.GasNameEthylene, R.GasAbbrEthylene, Format(Caution.ethylene), Format(Warning.ethylene)},
                    new[] {Res.GasNameEthane, R.GasAbbrEthane, Format(Caution.ethane), Format(Warning.ethane)},
                    new[] {Res.GasNameMethane, R.GasAbbrMethane, Format(Caution.methane), Format(Warning.methane)},
                    new[] {Res.GasNameAcetylene, R.GasAbbrAcetylene, Format(Caution.acetylene), Format(Warning.acetylene)},
                    new[] {Res.GasNameTdcg, string.Empty, Format(Caution.tdcg), Format(Warning.tdcg)},
                };
            view.FillList(data);
        }

        private static string Format(float gas)
        {
            // No decimals, so 99.6 shows as "100".
            return gas.ToString("F0");
        }

        public override void OnChange()
        {
            var i = view.SelectedIndex;
            if (i < 0) return;
            // Row i is used directly as the GasLimits index, so FillList's row order must match
            // that index order. Values reach the dialog truncated to int, so 12.9 becomes 12.
            var result = KeyboardHelper.TypeGasLimits((int) Caution[i], (int) Warning[i]);
            // A null result means no change is made.
            if (result == null) return;
            Caution[i] = result.X;
            Warning[i] = result.Y;
            // Keeps the ResultLimit's own data in step with the GasLimits values just set.
            current.Caution.Change(i, result.X);
            current.Warning.Change(i, result.Y);
            view.ChangeItem(Format(Caution[i]), Format(Warning[i]));
        }

        public override void OnReset()
        {
            var i = view.SelectedIndex;
            if (i < 0) return;
            // Restores only the selected gas, taking the default at the same index.
            Caution[i] = GasLimits.DefaultCaution[i];
            Warning[i] = GasLimits.DefaultWarning[i];
            current.Caution.Change(i, Caution[i]);
            current.Warning.Change(i, Warning[i]);
            view.ChangeItem(Format(Caution[i]), Format(Warning[i]));
        }

        public override void OnResetAll()
        {
            Caution.CopyFrom(GasLimits.DefaultCaution);
            Warning.CopyFrom(GasLimits.DefaultWarning);
            // The loop bound comes from current.Caution.Count and pushes every index into the
            // ResultLimit.
            var count = current.Caution.Count;
            for (var i = 0; i < count; i++)
            {
                current.Caution.Change(i, Caution[i]);
                current.Warning.Change(i, Warning[i]);
            }
            // Refills the whole table, since any row may have changed.
            FillList();
        }

        public override void CaptureScreen(string prefix, int n1)
        {
            base.CaptureScreen(prefix, n1);
            // After the base capture, opens the gas limit dialog for the selected row twice and
            // saves a screenshot each time. The second call passes true, and its file gets the
            // "_Change_OK" suffix. The popup is closed after each screenshot.
            if (EditEnabled)
            {
                var i = view.SelectedIndex;
                KeyboardCaptureHelper.TypeGasLimits((int) Caution[i], (int) Warning[i]);
                MiriTo.Shell.Helpers.ScreenCapture.Save(prefix, n1, CaptureName + "_Change");
                KeyboardCaptureHelper.ClosePopUp();
                KeyboardCaptureHelper.TypeGasLimits((int)Caution[i], (int)Warning[i], true);
                MiriTo.Shell.Helpers.ScreenCapture.Save(prefix, n1, CaptureName + "_Change_OK");
                KeyboardCaptureHelper.ClosePopUp();
            }
        }
    }
}
