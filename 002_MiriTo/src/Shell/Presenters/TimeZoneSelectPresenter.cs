using System;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;

namespace MiriTo.Shell.Presenters
{
    /// <summary>
    /// Picks the device's time zone; the highlighted zone is set on leaving the screen.
    /// </summary>
    internal class TimeZoneSelectPresenter : ListSelectPresenter
    {
        protected override string StatusText { get { return Res.TitleSelectTimeZone; } }
        protected override bool VisibleNext { get { return false; } }
        protected override bool VisibleEdit { get { return false; } }
        public override string CaptureName { get { return "Setup_TimeZone"; } }

        protected override void OnStart()
        {
            base.OnStart();
            view.FillList(TimeZoneHelper.TimeZoneNames, TimeZoneHelper.CurrentIndex);
        }

        /// <summary>
        /// A zone that moves the local date back asks the service password, as an earlier date
        /// does (SetupLocalPresenter).
        /// </summary>
        protected override void OnStop()
        {
            int index = Array.IndexOf(TimeZoneHelper.TimeZoneNames, view.SelectedText);
            if (!TimeZoneHelper.IsDateBack(index) || KeyboardHelper.TypePasswordNumeric(Res.TitlePassword, new Potm(AppConf.AppSerial).Password))
            {
                TimeZoneHelper.ChangeTimeZone(index);
            }
            base.OnStop();
        }
    }
}
