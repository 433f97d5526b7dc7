/*
 * Shows two lists of responses for resolving errors, labeled as first and second responses, with
 * the Next button hidden.
 */
using MiriTo.Resources;
using MiriTo.Shell.BusinessObjects;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
    class ErrorCheckResolvePresenter : PresenterWizard<ViewErrorCheckResolve>
    {
        protected override bool VisibleNext { get { return false; } }

        protected override string StatusText { get { return string.Format(Res.TitleNewMeasurement, Res.TitleErrorCheckResolve); } }
        public override string CaptureName { get { return "NewMeas_ErrorCheck_Resolve"; } }

        protected override void OnStart()
        {
            base.OnStart();

            view.FirstResponseText = Res.TitleFirstResponse;
            view.SecondResponseText = Res.TitleSecondResponse;

            // Both lists are read from ErrorCheckInfo each time the step starts.
            view.FillList(ErrorCheckInfo.FirstResponse, ErrorCheckInfo.SecondResponse);
        }
    }
}
