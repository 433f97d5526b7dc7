/*
 * Result screen for a measurement, shared by three wizard steps that differ in title, capture name
 * and navigation. OnStart shows a warning when the gas format is Factory, then builds the gas
 * table from GasOutput and the asset details from AppData. The new-measurement variant also saves
 * AppData to the database behind a wait popup, except in screen-capture mode.
 */
using System.Collections.Generic;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
    internal abstract class ViewResultPresenter : ListResultPresenter
    {
        private readonly AppData appData = AppData.Instance;

        protected override void OnStart()
        {
            base.OnStart();
            view.PpmWarningText = AppConf.GasFormat.Equals(GasFormat.Factory) ? Res.GasFormatWarning : string.Empty;
            ShowResult();
            ShowDetails();
        }

        private void ShowResult()
        {
            // GasOutput supplies the formatted text for each row from the stored result and calc
            // data in the configured gas format. The last argument passes whether measType is a
            // gas type.
            var result = new GasOutput(appData.resultData, appData.calcData, AppConf.GasFormat, appData.measType.IsGas());

            List<string[]> gasInfo = new List<string[]>
            {
                new[] { Res.GasNameHydrogen, R.GasAbbrHydrogen, result.Text.hydrogen },
                new[] { Res.GasNameWater, R.GasAbbrWater, result.Text.water },
                new[] { Res.GasNameCarbonDioxide, R.GasAbbrCarbonDioxide, result.Text.carbon_dioxide },
                new[] { Res.GasNameCarbonMonoxide, R.GasAbbrCarbonMonoxide, result.Text.carbon_monoxide },
                new[] { Res.GasNameEthylene, R.GasAbbrEthylene, result.Text.ethylene },
                new[] { Res.GasNameEthane, R.GasAbbrEthane, result.Text.ethane },
                new[] { Res.GasNameMethane, R.GasAbbrMethane, result.Text.methane },
                new[] { Res.GasNameAcetylene, R.GasAbbrAcetylene, result.Text.acetylene }
            };

            // Oil measurements get a separator row and extra totals. TDH is added only for the
            // China region, and the relative saturation row is skipped when its value is negative.
            if (appData.measType.IsOil())
            {
                gasInfo.Add(new[] { "---", string.Empty, string.Empty });
                gasInfo.Add(new[] { Res.GasNameTdcg, string.Empty, result.Text.tdcg });

                if (AppConf.Region.IsChina())
                    gasInfo.Add(new[] { Res.GasNameTdh, string.Empty, result.Text.tdh });

                if (appData.resultData.relat_sat >= 0)
                    gasInfo.Add(new[] {Res.RelatSat, R.GasAbbrWater, result.Text.relat_sat});

                if (AppConf.SHLEnable)
                {
                    gasInfo.Add(new[] { Res.SHL, string.Empty, result.Text.shl });

                    // The higher level is tested first so at most one warning row appears. With
                    // levels 10 and 20, a value of 25 shows ">20%" and 15 shows ">10%". The
                    // comparisons are strict, so exactly 20 shows ">10%".
                    if (appData.resultData.shl > AppConf.SHLWarning2)
                        gasInfo.Add(new[] { Res.SHLWarning, string.Empty, string.Format(">{0}%", AppConf.SHLWarning2) });
                    else if (appData.resultData.shl > AppConf.SHLWarning1)
                        gasInfo.Add(new[] { Res.SHLWarning, string.Empty, string.Format(">{0}%", AppConf.SHLWarning1) });
                }
            }

            // The three headers match the three strings in each row: name, symbol and ppm text.
            view.SetHeaders(Res.Name, Res.Symbol, R.Ppm);
            view.FillList(gasInfo);
        }

        private void ShowDetails()
        {
            Asset asset = appData.asset;
            List<TextPairItem> details = new List<TextPairItem>
            {
                new TextPairItem(Res.TextType, asset.EquipType.ToString()),
                new TextPairItem(Res.TextEquipment, asset.Equipment),
                new TextPairItem(Res.TextLocation, asset.Location),
                new TextPairItem(Res.TextSampPoint, asset.SamplingPoint),
                new TextPairItem(Res.TextDate, DateTimeFormatter.ToShortDateText(appData.dateTime))
            };
            
            // No oil-type row is added for OilType.None. OtherOil appends the current customer
            // norm's name in parentheses.
            if (!appData.oilType.Equals(OilType.None))
            {
                string oilTypeName = appData.oilType.GetTypeName();
                if (appData.oilType.Equals(OilType.OtherOil))
                    oilTypeName += string.Format(" ({0})", AppConf.CustomerNorms.Current.Name);

                details.Add(new TextPairItem(Res.TextOilType, oilTypeName));
            }

            if (!string.IsNullOrEmpty(appData.comment)) details.Add(new TextPairItem(Res.TextComment, appData.comment));

            // The extraction temperature is shown with one decimal. The norm temperature has
            // Norm.Temp0 subtracted and is shown with no decimals.
            details.Add(new TextPairItem(Res.BtnExtrTemp, string.Format("{0:F1} °C", appData.calcData.extr_temp)));
            details.Add(new TextPairItem(Res.BtnNormTemp, string.Format("{0:F0} °C", appData.calcData.norm_temp - Norm.Temp0)));

            view.Info = details;
        }
    }

    internal class ViewResultNewMeasPresenter : ViewResultPresenter
    {
        protected override bool EnableBack { get { return false; } }

        protected override string StatusText { get { return Res.TitleNewMeasResultView; } }

        public override string CaptureName { get { return "NewMeas_Result_View"; } }

        protected override void OnStart()
        {
            base.OnStart();
            // In screen-capture mode nothing is written to the database.
            if (AppConf.ScreenCapture) return;

            // The popup covers the synchronous save and is closed as soon as SaveAppData returns.
            MsgBox.ShowPopUp(Res.MsgPleaseWait);
            Database.Instance.SaveAppData();
            MsgBox.ClosePopUp();
        }
    }

    internal class ViewResultNewMeasStoredPresenter : ViewResultPresenter
    {
        protected override bool VisibleNext { get { return false; } }

        protected override string StatusText { get { return Res.TitleNewMeasResultView; } }

        public override string CaptureName { get { return "NewMeas_Result_View_Stored"; } }
    }

    internal class ViewResultStoredPresenter : ViewResultPresenter
    {
        protected override bool VisibleNext { get { return false; } }

        protected override string StatusText { get { return Res.TitleViewResultsRecordView; } }

        public override string CaptureName { get { return "ViewResults_Record_Result"; } }
    }
}
