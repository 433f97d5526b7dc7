/*
 * Lets the user choose how PC sync runs (UDP, automatic TCP or manual TCP) and, for manual TCP,
 * type a local IP address and subnet mask one field at a time. Each mode button writes
 * AppConf.PCSyncMode at once. While the screen is open, a 2-second timer reports the live host
 * mode, address, mask and readiness. The host is restarted in OnStop, not when a button is
 * pressed, after any typed manual addresses have been parsed and saved. In screen-capture mode the
 * timer is not created and OnStop skips the save and the restart.
 */
namespace MiriTo.Shell.Presenters
{
    using System;
    using System.Net;
    using System.Windows.Forms;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Host;
    using MiriTo.Host.Helpers;
    using MiriTo.Resources;
    using MiriTo.Shell.Helpers;
    using MiriTo.UI;

    /// <summary>
    /// Host configuration presenter class.
    /// </summary>
    internal class HostPresenter : PresenterWizard<MiriTo.Shell.Views.ViewHost>
    {
        /// <summary>
        /// Next is hidden, so this screen is left by the wizard's other navigation, which runs
        /// OnStop.
        /// </summary>
        protected override bool VisibleNext
        {
            get { return false; }
        }

        protected override string StatusText
        {
            get { return Res.TitleHost; }
        }

        /// <summary>
        /// Gets unique name for screen capture.
        /// </summary>
        public override string CaptureName
        {
            get
            {
                return "System_Host";
            }
        }

        /// <summary>
        /// Created in OnStart outside screen-capture mode, and stopped, disposed and cleared in
        /// OnStop.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Called when the presenter is started.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            base.view.ButtonUdpText = Res.BtnHostUdp;
            base.view.ButtonTcpAutoText = Res.BtnHostTcpAuto;
            base.view.ButtonTcpManualText = Res.BtnHostTcpManual;
            base.view.LocalIPText = Res.TextHostLocalIP;
            base.view.SubnetText = Res.TextHostSubnet;
            base.view.InfoText = string.Empty;
            // The address fields are always loaded from the saved configuration, before the
            // screen-capture check.
            base.view.LocalIPValue = AppConf.PCSyncLocalIP;
            base.view.SubnetValue = AppConf.PCSyncSubnet;
            if (AppConf.ScreenCapture)
            {
                return;
            }

            // Selects the button for the saved mode. The IP fields are shown only for TcpManual. A
            // mode outside these three cases leaves every button unpushed.
            switch (AppConf.PCSyncMode)
            {
                case PCSyncMode.Udp:
                    base.view.ButtonUdpPushed = true;
                    base.view.ShowIP = false;
                    break;
                case PCSyncMode.TcpAuto:
                    base.view.ButtonTcpAutoPushed = true;
                    base.view.ShowIP = false;
                    break;
                case PCSyncMode.TcpManual:
                    base.view.ButtonTcpManualPushed = true;
                    base.view.ShowIP = true;
                    break;
            }

            // Every 2000 ms the info text is rebuilt from the host's actual state, so it can
            // differ from the button the user has just pressed until the restart in OnStop.
            timer = new Timer {Interval = 2000, Enabled = true};
            timer.Tick += (object o, EventArgs args) => view.Invoke(new Action(() =>
            {
                PCSyncMode mode = PCSyncHost.Mode;
                string ip = Rndis.CurrentIpAddress;
                string mask = Rndis.CurrentSubnetMask;
                view.InfoText = string.Format("Current mode: {0}\nLocal IP {1}\nSubnet {2}\nHost ready {3}", mode, ip, mask, PCSyncHost.IsReady);
            }));
        }

        /// <summary>
        /// Called when the presenter is stopped.
        /// </summary>
        protected override void OnStop()
        {
            if (!AppConf.ScreenCapture)
            {
                if (timer != null)
                {
                    timer.Enabled = false;
                    timer.Dispose();
                    timer = null;
                }

                // The saved values are kept here so that a parse failure below can be compared
                // against what the fields held.
                string ip = AppConf.PCSyncLocalIP;
                string subnet = AppConf.PCSyncSubnet;
                if (AppConf.PCSyncMode == PCSyncMode.TcpManual)
                {
                    try
                    {
                        // IPAddress.Parse throws on malformed input. When that happens neither
                        // value is saved, because both assignments come after both parses. When
                        // parsing succeeds, the stored strings are the parsed addresses' own text
                        // form.
                        IPAddress local = IPAddress.Parse(base.view.LocalIPValue);
                        IPAddress mask = IPAddress.Parse(base.view.SubnetValue);
                        AppConf.PCSyncLocalIP = local.ToString();
                        AppConf.PCSyncSubnet = mask.ToString();
                    }
                    catch (Exception)
                    {
                        // The error is shown only when the typed values differ from the saved
                        // ones.
                        if (base.view.LocalIPValue != ip || base.view.SubnetValue != subnet)
                        {
                            MsgBox.ShowModal(Res.MsgHostLocalIPError, Res.BtnOK);
                        }
                    }
                }

                // Runs for every mode on each stop outside screen-capture mode, with a wait pop-up
                // around the restart.
                MsgBox.ShowPopUp(Res.MsgPleaseWait);
                PCSyncHost.Restart();
                MsgBox.ClosePopUp();
            }

            base.OnStop();
        }

        /// <summary>
        /// The button UDP has been pressed.
        /// </summary>
        public void OnUdp()
        {
            // Only the configuration is changed here. The info text is cleared and refilled by the
            // next timer tick.
            AppConf.PCSyncMode = PCSyncMode.Udp;
            base.view.ShowIP = false;
            base.view.InfoText = string.Empty;
        }

        /// <summary>
        /// The button TCP Auto has been pressed.
        /// </summary>
        public void OnTcpAuto()
        {
            AppConf.PCSyncMode = PCSyncMode.TcpAuto;
            base.view.ShowIP = false;
            base.view.InfoText = string.Empty;
        }

        /// <summary>
        /// The button TCP Manual has been pressed.
        /// </summary>
        public void OnTcpManual()
        {
            AppConf.PCSyncMode = PCSyncMode.TcpManual;
            base.view.ShowIP = true;
            base.view.InfoText = string.Empty;
        }

        /// <summary>
        /// One part of Local IP has been changed.
        /// </summary>
        /// <param name="pos">Position of text field in IP group field.</param>
        /// <param name="text">Typed value.</param>
        /// <returns>String contains digits only with length not greater than 3.</returns>
        public string OnLocal(int pos, string text)
        {
            // When TypeNumeric yields an empty string, the typed text is returned unchanged and no
            // range check is made.
            string res = KeyboardHelper.TypeNumeric(string.Empty, text);
            if (res == string.Empty)
            {
                return text;
            }

            try
            {
                // Each field must be 0 to 255, and the first field (pos 1) must also be at least
                // 1. For example, "0" in field 1 is rejected while "0" in field 2 is accepted. On
                // any rejection a message is shown and the original text is returned instead of
                // the cleaned one.
                int value = Convert.ToInt32(res);
                if (value < 0 || value > 255)
                {
                    MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
                }
                else if (pos == 1 && value < 1)
                {
                    MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
                }
                else
                {
                    return res;
                }
            }
            catch (FormatException)
            {
                MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
            }
            catch (OverflowException)
            {
                MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
            }

            return text;
        }

        /// <summary>
        /// One part of subnet mask has been changed.
        /// </summary>
        /// <param name="text">Typed value.</param>
        /// <returns>String contains digits only with length not greater than 3.</returns>
        public string OnMask(string text)
        {
            // Same checks as OnLocal but without the first-field rule, so a mask field of 0 is
            // accepted.
            string res = KeyboardHelper.TypeNumeric(string.Empty, text);
            if (res == string.Empty)
            {
                return text;
            }

            try
            {
                int value = Convert.ToInt32(res);
                if (value < 0 || value > 255)
                {
                    MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
                }
                else
                {
                    return res;
                }
            }
            catch (FormatException)
            {
                MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
            }
            catch (OverflowException)
            {
                MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
            }

            return text;
        }
    }
}
