using System;
using OpenNETCF.WindowsCE;

using MiriTo.Resources;
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.Helpers;
using MiriTo.UI;
using MiriTo.Shell.Workflows;

namespace MiriTo.Shell.Presenters
{
    class SetupLocalPresenter : SetupPresenter
    {
        protected override bool VisibleBack
        {
            get
            {
                return true;
            }
        }

        protected override bool VisibleNext
        {
            get
            {
                return false;
            }
        }

        protected override string StatusText
        {
            get
            {
                return Res.TitleSetupLocal;
            }
        }

        public override string CaptureName
        {
            get
            {
                return "Setup_Local";
            }
        }

        private string getDisplayTime()
        {
            return LocalTimeText + " Local\n\r" + UtcTimeText + " UTC";
        }

        protected override void OnStart()
        {
            base.OnStart();

            view.Button1x1.Text = Res.BtnSetTime;
            view.Button1x1.SmallText = this.getDisplayTime();
            view.Button1x1.Visible = true;

            view.Button2x1.Text = Res.BtnSetDate;
            view.Button2x1.SmallText = LocalDateText;
            view.Button2x1.Visible = true;

            view.Button3x1.Text = Res.BtnSetTimeZone;
            view.Button3x1.SmallText = TimeZoneHelper.CurrentTimeZoneName;
            view.Button3x1.Visible = true;


            view.Button1x2.Text = Res.BtnSetupNumberFormat;
            view.Button1x2.SmallText = Res.BtnSetupNumberFormatSmall;
            view.Button1x2.Visible = true;


            view.Button2x2.Visible = false;
            view.Button3x2.Visible = false;
        }

        public override void OnClick1x1()
        {
            this.OnChangeTime();
            view.Button1x1.SmallText = this.getDisplayTime();
        }

        public override void OnClick2x1()
        {
            this.OnChangeDate();
            view.Button2x1.SmallText = LocalDateText;
        }

        public override void OnClick3x1()
        {
            this.OnChangeTimeZone();
        }
        

        public override void OnClick1x2()
        {
            MainSetupFlow wiz = WorkflowService.workflow as MainSetupFlow;
            if (wiz != null)
                wiz.OnSetupNumberFormat();
        }

        public override void OnClick2x2()
        {
        }

        public override void OnClick3x2()
        {
        }
        
        private static string LocalDateText
        {
            get
            {
                return DateTimeFormatter.ToDateText(DateTimeHelper.LocalTime);
            }
        }

        private static string LocalTimeText
        {
            get
            {
                return DateTimeFormatter.ToTimeText(DateTimeHelper.LocalTime);
            }
        }

        private static string UtcTimeText
        {
            get
            {
                return DateTimeFormatter.ToTimeText(DateTimeHelper.SystemTime);
            }
        }

        public void OnChangeTime()
        {
            KeyboardHelper.Time Time = new KeyboardHelper.Time(DateTimeHelper.LocalTime);
            if (KeyboardHelper.TypeTime(ref Time))
            {
                // DateTime.Now is the device clock on Windows CE; here the clock stand-in's.
                DateTime Now = DateTimeHelper.LocalTime;
                DateTimeHelper.LocalTime = new DateTime(Now.Year, Now.Month, Now.Day, Time.Hour, Time.Minute, Time.Second);
            }
        }

        public void OnChangeDate()
        {
            KeyboardHelper.Date Date = new KeyboardHelper.Date(DateTimeHelper.LocalTime);
            DateTime Now = DateTimeHelper.LocalTime;
            if (KeyboardHelper.TypeDate(ref Date))
                if (ConfirmNewDate(Date, new KeyboardHelper.Date(Now)))
                    DateTimeHelper.LocalTime = new DateTime(Date.Year, Date.Month, Date.Day, DateTimeHelper.LocalTime.Hour, DateTimeHelper.LocalTime.Minute, DateTimeHelper.LocalTime.Second);
            view.Button1x1.SmallText = this.getDisplayTime();
        }

        public void OnChangeTimeZone()
        {
            MainSetupFlow wiz = WorkflowService.workflow as MainSetupFlow;
            if (wiz != null)
                wiz.OnChangeTimeZone();
        }

        private static bool ConfirmNewDate(KeyboardHelper.Date dateNew, KeyboardHelper.Date dateNow)
        {
            DateTime DateNew = new DateTime(dateNew.Year, dateNew.Month, dateNew.Day);
            DateTime DateNow = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day);

            if (DateNew >= DateNow)
                return true;

            Potm pot = new Potm(AppConf.AppSerial);
            return KeyboardHelper.TypePasswordNumeric(Res.TitlePassword, pot.Password);
        }

    #if true
        public override void CaptureScreen(string prefix, int n1)
        {
            base.CaptureScreen(prefix, n1);

            KeyboardCaptureHelper.TypeTime();
            Helpers.ScreenCapture.Save(prefix, n1, CaptureName + "_TypeTime");

            KeyboardCaptureHelper.ClosePopUp();

            KeyboardCaptureHelper.TypeDate();
            Helpers.ScreenCapture.Save(prefix, n1, CaptureName + "_TypeDate");

            KeyboardCaptureHelper.ClosePopUp();
        }
    #endif
    }
}
