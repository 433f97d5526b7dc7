/*
 * A settings page that comes before a fast SGC run. It sets how many runs to do and whether the
 * log goes to USB or to the SD folder. The count is read from AppConf when the page opens, changed
 * through the minus, plus and keyboard buttons, and written back only when Next runs. While the
 * page is open, a two-second timer keeps Next enabled only while the storage root behind the
 * chosen log path exists. OnStop releases that timer.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
    using R = MiriTo.Resources.R;
    using Res = MiriTo.Resources.Res;
using MiriTo.Shell.Workflows;
using MiriTo.Common;
using MiriTo.UI;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Shell.Presenters
{
    class FastSGCInstructionPresenter : PresenterWizard<ViewFastSGCInstruction>
    {
        /// <summary>
        /// Never negative. The minus button and the setter both keep it at zero or above.
        /// </summary>
        private int total;
        private Timer timer;

        protected override string StatusText { get { return R.TitleFastSGCInstruction; } }

        //---------------------------
        private string Total
        {
            // A text view of total, used both for the button label and as the starting value of
            // the numeric keyboard.
            get { return Convert.ToString(total); }
            // Text that cannot be parsed is ignored, and the button is still refreshed with the
            // old count. Negative numbers are clamped to 0, so "-3" gives 0 and disables the minus
            // button.
            set
            {
                try
                {
                    int x = Convert.ToInt32(value);
                    total = x > 0 ? x : 0;
                }
                catch { }
                view.TotalButtonText = Total;
                view.ButtonMinusEnabled = total > 0;
            }
        }

        private static string LogPath
        {
            // AppConf.DebugFastSGCLogToUsb is read on every access, so after OnLogPath flips the
            // flag, the next read gives the other folder.
            get { return AppConf.DebugFastSGCLogToUsb ? FlashFx.FastSGCLogUsbFolder : FlashFx.FastSGCLogSdFolder; }
        }

        //---------------------------
        protected override void OnStart()
        {
            base.OnStart();

            // Loads the saved count into the field without going through the Total setter. That is
            // why the button text and the minus state are set separately below.
            total = AppConf.DebugFastSGCTotal;

            view.InstructionText = R.FastSGCInstruction;
            view.TotalText = R.FastSGCTotal;
            view.TotalButtonText = Total;
            view.LogPathText = R.FastSGCLogPath;
            view.LogPathButtonText = LogPath;
            view.ButtonMinusEnabled = total > 0;
            view.ButtonNext.Enabled = IsStorageExist;
            // Polls storage every two seconds, so a card or drive plugged in or removed while the
            // page is open updates Next without any input from the user.
            timer = new Timer { Interval = 2000, Enabled = true };
            timer.Tick += (sender, e) =>
            {
                // The update goes through view.Invoke, so the button is changed on the view's own
                // thread.
                view.Invoke(new Action(() => view.ButtonNext.Enabled = IsStorageExist));
            };
        }

        /// <summary>
        /// Stops and disposes the timer first, so no further Tick can touch the view after the page
        /// is gone. Setting it to null makes a second OnStop harmless.
        /// </summary>
        protected override void OnStop()
        {
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Dispose();
                timer = null;
            }
            base.OnStop();
        }

        public override void Next()
        {
            // The count is persisted only when moving forward. Changes are not written back if the
            // page is left any other way.
            AppConf.DebugFastSGCTotal = total;
            base.Next();
        }

        //---------------------------
        public void OnMinus()
        {
            if (total > 0)
            {
                total--;
                view.TotalButtonText = Total;
                view.ButtonMinusEnabled = total > 0;
            }
        }
        public void OnPlus()
        {
            // There is no upper limit, so the minus button can always be enabled after an
            // increment.
            total = total + 1; 
            view.TotalButtonText = Total; 
            view.ButtonMinusEnabled = true;
        }
        public void OnTotal()
        {
            // An empty or null result, for example from a cancelled keyboard, keeps the current
            // count.
            var textReturn = KeyboardHelper.TypeNumeric(R.TitleTypeFastSGCTotal, Total);
            if (!String.IsNullOrEmpty(textReturn))
                Total = textReturn;
        }

        public void OnLogPath() 
        {
            // Toggles between the USB and SD log folders, then rechecks storage at once rather
            // than waiting for the next timer tick.
            AppConf.DebugFastSGCLogToUsb = !AppConf.DebugFastSGCLogToUsb;
            view.LogPathButtonText = LogPath;
            view.ButtonNext.Enabled = IsStorageExist;
        }


        private bool IsStorageExist
        {
            get
            {
                // True only when the log path lies under a known storage root and that root
                // directory exists. Any other path gives false and disables Next.
                if (LogPath.StartsWith(FlashFx.HardDisk) && Directory.Exists(FlashFx.HardDisk))
                    return true;
                if (LogPath.StartsWith(FlashFx.StorageCard) && Directory.Exists(FlashFx.StorageCard))
                    return true;
                return false;
            }
        }
    }
}
