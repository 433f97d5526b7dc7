/*
 * Presents a finished measurement record, with buttons that hand off to the result wizard for
 * analysis, diagnosis and viewing. It also builds a printed report from the application data.
 * Printing adds the asset details, sample type, date and formatted gas values. For transformers it
 * also adds the key gas, ETRA pattern, Duval, Rogers and condition findings. Lines go to the
 * printer in order, with a flush at the start and end, while a wait popup is shown. The
 * saved-record variant differs only in its title, a visible Back button and no auto-save notice.
 */
using OpenNETCF;
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.UI;
using MiriTo.UI.Wizard;
using MiriTo.Infrastructure.Interfaces;
using MiriTo.Infrastructure.Services;
using MiriTo.Peripheral;
using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Interfaces;
using MiriTo.Shell.Presenters;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;

namespace MiriTo.Shell.Presenters
{
    internal class ResultAdvancedPresenter : PresenterWizard<ViewResultAdvanced>
    {
        protected override bool VisibleNext { get { return false; } }
        protected override bool VisibleBack { get { return false; } }
        protected override string StatusText { get { return Res.TitleNewMeasResult; } }

        public override string CaptureName { get { return "NewMeas_Record"; } }

        protected virtual string AutoSavedText { get { return Res.TextAutoSaveMeasurement; } }

        /// <summary>
        /// Holds AppData.Instance as read when the presenter is built; OnPrint takes every printed
        /// value from it.
        /// </summary>
        private readonly AppData appData = AppData.Instance;

        protected override void OnStart()
        {
            base.OnStart();
            view.ButtonViewText = Res.BtnView;
            view.ButtonPrintText = Res.BtnPrint;
            view.ButtonAnalysisText = Res.BtnAnalysis;
            view.ButtonDiagnosisText = Res.BtnDiagnosisTools;
            view.AutoSavedText = AutoSavedText;
        }

        public void OnAnalysis()
        {
            // Does nothing if the current workflow wizard is not a MeasResultWizard; the same
            // check guards OnDiagnosis and OnView.
            var wizard = Workflow.wizard as MeasResultWizard;
            if (wizard != null)
                wizard.Analysis();
        }

        public void OnDiagnosis()
        {
            var wizard = Workflow.wizard as MeasResultWizard;
            if (wizard != null)
                wizard.Diagnosis();
        }

        public void OnView()
        {
            var wizard = Workflow.wizard as MeasResultWizard;
            if (wizard != null)
                wizard.View();
        }

        public void OnPrint()
        {
            // The logo is written to \Temp once, and later prints reuse the file. AddImage takes a
            // path, not an image.
            // Mono's Bitmap.Save and new Bitmap take no CE path (the file landed, named \Temp\logo.jpg,
            // in the working folder and was never found): its full host path.
            string logo = Path.GetFullPath(@"\Temp\logo.jpg");
            if (!File.Exists(logo))
                R.GELogo.Save(logo, ImageFormat.Bmp);

            // Supplies the per-gas strings printed below. They are built from the result and
            // calculation data, the configured gas format and the gas-or-oil flag.
            var text = new GasOutput(appData.resultData, appData.calcData, AppConf.GasFormat, appData.measType.IsGas());

            MsgBox.ShowPopUp(Res.MsgPleaseWait);

            // The leading blank line is flushed on its own before the logo image is added.
            Printer.AddText(string.Empty);
            Printer.Flush();
            Printer.AddImage(logo);
            Printer.AddText(string.Empty);
            Printer.AddText(string.Format(Res.TextAppSerial, @"    ", AppConf.AppSerial));
            Printer.AddText(string.Format(Res.TextAppVersion, @"    ", AppConf.AppVersion));
            Printer.AddText(string.Empty);

            Printer.AddText(Res.TextType);
            Printer.AddText(@"    " + appData.asset.EquipType);
            Printer.AddText(Res.TextEquipment);
            Printer.AddText(@"    " + appData.asset.Equipment);
            Printer.AddText(Res.TextSerial);
            Printer.AddText(@"    " + appData.asset.Serial);
            Printer.AddText(Res.TextLocation);
            Printer.AddText(@"    " + appData.asset.Location);
            Printer.AddText(Res.TextMfrName);
            Printer.AddText(@"    " + appData.asset.MfrName);
            Printer.AddText(Res.TextSampPoint);
            Printer.AddText(@"    " + appData.asset.SamplingPoint);
            // Gas samples print only a label. Oil samples print the oil type name, with the
            // current customer norm name in brackets for OtherOil. A type that is neither prints
            // nothing here.
            if (appData.measType.IsGas())
            {
                Printer.AddText(Res.TextGasSample);
            }
            else if (appData.measType.IsOil())
            {
                Printer.AddText(Res.TextOilType);
                var oilTypeName = appData.oilType.GetTypeName();
                if (appData.oilType.Equals(OilType.OtherOil))
                    oilTypeName += string.Format(@" ({0})", AppConf.CustomerNorms.Current.Name);
                Printer.AddText(@"    " + oilTypeName);
            }
            Printer.AddText(Res.TextDate);
            Printer.AddText(@"    " + appData.dateTime.ToDateTimeText());

            Printer.AddText(string.Empty);
            // The two-argument AddText prints a label with its value. The eight gases are followed
            // by a separator line and the TDCG total.
            Printer.AddText(Res.GasNameHydrogen, text.Text.hydrogen);
            Printer.AddText(Res.GasNameWater, text.Text.water);
            Printer.AddText(Res.GasNameCarbonDioxide, text.Text.carbon_dioxide);
            Printer.AddText(Res.GasNameCarbonMonoxide, text.Text.carbon_monoxide);
            Printer.AddText(Res.GasNameEthylene, text.Text.ethylene);
            Printer.AddText(Res.GasNameEthane, text.Text.ethane);
            Printer.AddText(Res.GasNameMethane, text.Text.methane);
            Printer.AddText(Res.GasNameAcetylene, text.Text.acetylene);
            Printer.AddText(@"---");
            Printer.AddText(Res.GasNameTdcg, text.Text.tdcg);
            // The TDH line is added only in the China region.
            if (AppConf.Region.IsChina())
            {
                Printer.AddText(Res.GasNameTdh, text.Text.tdh);
            }
            // A negative relative saturation counts as not available and is left off, and gas
            // samples never print it.
            if (appData.resultData.relat_sat >= 0f && appData.measType.IsOil())
            {
                Printer.AddText(string.Empty);
                Printer.AddText(Res.RelatSat, text.Text.relat_sat);
            }

            if (!string.IsNullOrEmpty(appData.comment))
            {
                Printer.AddText(string.Empty);
                Printer.AddText(Res.TextComment);
                Printer.AddText(@"    " + appData.comment);
            }

            // Thresholds are checked from the higher one down, so at most one warning line prints.
            // With SHLWarning2 at 80 and SHLWarning1 at 50, a value of 85 prints ">80%", 60 prints
            // ">50%" and 40 prints nothing; F0 drops the decimals.
            if (AppConf.SHLEnable)
            {
                Printer.AddText(string.Empty);
                Printer.AddText(Res.SHL, text.Text.shl);
                if (appData.resultData.shl > AppConf.SHLWarning2)
                    Printer.AddText(Res.SHLWarning, string.Format(@">{0:F0}%", AppConf.SHLWarning2));
                else if (appData.resultData.shl > AppConf.SHLWarning1)
                    Printer.AddText(Res.SHLWarning, string.Format(@">{0:F0}%", AppConf.SHLWarning1));
            }

            // The diagnosis block prints only for transformers. Each finding is skipped when there
            // is nothing to report: None, an empty Duval text or a Rogers case of NotInTable.
            if (appData.asset.EquipType.Equals(EquipmentType.Transformer))
            {
                if (!appData.resultData.key_gas.Equals(DiagnosisKeyGas.None))
                {
                    Printer.AddText(string.Empty);
                    Printer.AddText(Res.TextSelectedKeyGas);
                    Printer.AddText(@"    " + appData.resultData.key_gas);
                }
                if (!appData.resultData.etra_pattern.Equals(DiagnosisETRAPattern.None))
                {
                    Printer.AddText(string.Empty);
                    Printer.AddText(Res.TextSelectedEtraPattern);
                    Printer.AddText(@"    " + appData.resultData.etra_pattern);
                }
                
                var duval = new Duval();
                var duval_text = duval.DiagnosisText;
                if (!string.IsNullOrEmpty(duval_text))
                {
                    Printer.AddText(string.Empty);
                    Printer.AddText(Res.TitleDuvalsTriangle);
                    Printer.AddText(@"    " + duval_text);
                }
                
                var roger = new Roger();
                var roger_case = roger.CalcRogers3Case();
                if (!roger_case.Equals(Rogers3.NotInTable))
                {
                    Printer.AddText(string.Empty);
                    Printer.AddText(Res.TextRogers3);
                    Printer.AddText(@"    " + roger.GetRogers3Diagnosis(roger_case));
                }
                
                // The overall condition is always printed for transformers; the gases are listed
                // only when the condition is not Normal.
                var condition = new GasCondition(appData.resultData, appData.caution, appData.warning); 
                Printer.AddText(string.Empty);
                Printer.AddText(Res.TextTransformerCondition);
                Printer.AddText(@"    " + condition.result);
                if (!condition.result.Equals(GasCondition.Status.Normal))
                {
                    // Gases are checked in a fixed order: hydrogen, carbon dioxide, carbon
                    // monoxide, ethylene, ethane, methane, acetylene, TDCG. That is also the order
                    // they print in, and water has no condition check here.
                    var caution = new List<string>() { };
                    var warning = new List<string>() { };
                    if (condition.hydrogen.Equals(GasCondition.Status.Caution))
                        caution.Add(Res.GasNameHydrogen);
                    if (condition.hydrogen.Equals(GasCondition.Status.Warning))
                        warning.Add(Res.GasNameHydrogen);
                    if (condition.carbon_dioxide.Equals(GasCondition.Status.Caution))
                        caution.Add(Res.GasNameCarbonDioxide);
                    if (condition.carbon_dioxide.Equals(GasCondition.Status.Warning))
                        warning.Add(Res.GasNameCarbonDioxide);
                    if (condition.carbon_monoxide.Equals(GasCondition.Status.Caution))
                        caution.Add(Res.GasNameCarbonMonoxide);
                    if (condition.carbon_monoxide.Equals(GasCondition.Status.Warning))
                        warning.Add(Res.GasNameCarbonMonoxide);
                    if (condition.ethylene.Equals(GasCondition.Status.Caution))
                        caution.Add(Res.GasNameEthylene);
                    if (condition.ethylene.Equals(GasCondition.Status.Warning))
                        warning.Add(Res.GasNameEthylene);
                    if (condition.ethane.Equals(GasCondition.Status.Caution))
                        caution.Add(Res.GasNameEthane);
                    if (condition.ethane.Equals(GasCondition.Status.Warning))
                        warning.Add(Res.GasNameEthane);
                    if (condition.methane.Equals(GasCondition.Status.Caution))
                        caution.Add(Res.GasNameMethane);
                    if (condition.methane.Equals(GasCondition.Status.Warning))
                        warning.Add(Res.GasNameMethane);
                    if (condition.acetylene.Equals(GasCondition.Status.Caution))
                        caution.Add(Res.GasNameAcetylene);
                    if (condition.acetylene.Equals(GasCondition.Status.Warning))
                        warning.Add(Res.GasNameAcetylene);
                    if (condition.tdcg.Equals(GasCondition.Status.Caution))
                        caution.Add(Res.GasNameTdcg);
                    if (condition.tdcg.Equals(GasCondition.Status.Warning))
                        warning.Add(Res.GasNameTdcg);
                    // Each heading prints only when its list has entries, so a result that is not
                    // Normal may show just one of the two lists.
                    if (caution.Any())
                    {
                        Printer.AddText(Res.TextGasesCaution);
                        foreach(string name in caution)
                            Printer.AddText(@"    " + name);
                    }
                    if (warning.Any())
                    {
                        Printer.AddText(Res.TextGasesWarning);
                        foreach(string name in warning)
                            Printer.AddText(@"    " + name);
                    }
                }
                
            }

            Printer.AddText(string.Empty);
            // The Factory gas format adds a warning line followed by a blank line.
            if (AppConf.GasFormat.Equals(GasFormat.Factory))
            {
                Printer.AddText(Res.GasFormatWarning);
                Printer.AddText(string.Empty);
            }

            // Four blank lines close the report. The final Flush then sends the remaining lines
            // before the wait popup closes.
            Printer.AddText(string.Empty);
            Printer.AddText(string.Empty);
            Printer.AddText(string.Empty);
            Printer.AddText(string.Empty);
            Printer.Flush();
            MsgBox.ClosePopUp();
        }

        /// <summary>
        /// Saves two captures of the same screen: the plain record, and one with the wait popup
        /// shown, named with a _Printing suffix.
        /// </summary>
        public override void CaptureScreen(string prefix, int n1)
        {
            ScreenCapture.Save(prefix, n1, CaptureName);
            MsgBox.ShowPopUp(Res.MsgPleaseWait);
            ScreenCapture.Save(prefix, n1, CaptureName + @"_Printing");
            MsgBox.ClosePopUp();
        }
    }

    /// <summary>
    /// Same record screen for a stored measurement: Back is visible and the auto-save notice is
    /// empty.
    /// </summary>
    internal class ResultAdvancedSavedPresenter : ResultAdvancedPresenter
    {
        protected override string StatusText { get { return Res.TitleViewResultsRecord; } }

        protected override bool VisibleBack { get { return true; } }
        protected override string AutoSavedText { get { return string.Empty; } }
        public override string CaptureName { get { return "ViewResults_Record"; } }
    }
}
