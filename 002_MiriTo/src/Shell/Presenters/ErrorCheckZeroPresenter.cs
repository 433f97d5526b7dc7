/*
 * Error list wizard step whose Back button reads Resolve. OnStart labels the code and description
 * columns, the gas and hardware groups and the caution and warning levels. It sets one color per
 * group and level, then fills the list from ErrorCheckInfo.
 */
using System.Drawing;
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
    class ErrorCheckZeroPresenter : PresenterWizard<ViewErrorCheck>
    {
        protected override string TextBack { get { return Res.BtnResolve; } }
        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurement, Res.TitleErrorCheck); } }
        public override string CaptureName { get { return "NewMeas_ErrorCheck_ViewErrors"; } }

        protected override void OnStart()
        {
            base.OnStart();

            view.Column1Text = Res.Code;
            view.Column2Text = Res.Description;

            view.GasText = Res.Gas + ":";
            view.HardwareText = Res.Hardware + ":";

            view.CautionText = Res.Caution;
            view.WarningText = Res.Warning;

            // Gas caution is white and gas warning orange, while hardware uses yellow and red, so
            // the two groups get different colors.
            view.GasCautionColor = Color.White;
            view.GasWarningColor = Color.Orange;

            view.HardwareCautionColor = Color.Yellow;
            view.HardwareWarningColor = Color.Red;

            view.FillList(ErrorCheckInfo.DisplayText);
        }
    }
}
