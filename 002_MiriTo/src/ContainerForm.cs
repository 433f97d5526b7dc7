/*
 * Hosts the application in one borderless 640 by 480 form and drives its startup and shutdown. The
 * constructor adds the shared view workspace, installs a bundled font, switches on font smoothing
 * and creates a hidden message window. OnShown then shows the welcome presenter and runs
 * ConfigureApp, which opens the database and loads configuration, layouts and cached presenters;
 * it then starts the workflow and the PC sync host. A WM_CLOSE_SHELL message to the hidden window
 * closes the database, stops the presenter and closes the form, whose OnClosing stops the sync
 * host, releases hardware and shows the taskbar again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using Microsoft.WindowsCE.Forms;
using Microsoft.Win32;
using NLog;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Host;
using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Presenters;
using MiriTo.Shell.Views;
using MiriTo.Shell.Workflows;
using MiriTo.ThirdParty;
using MiriTo.UI;
using MiriTo.UI.MVP;

namespace MiriTo
{
    public class ContainerForm : Form
    {
        #region Private Members

        /// <summary>
        /// Static so that the nested MsgWnd, which holds only a Form reference, can log through the
        /// same logger.
        /// </summary>
        private static readonly Logger logger = LogManager.GetLogger("ContainerForm");
        /// <summary>
        /// Held in a readonly field for the form's whole life so the message window stays reachable
        /// and keeps receiving messages; it is created as the constructor's last step.
        /// </summary>
        private readonly MsgWnd msgPump;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Receives window messages for the form; only WM_CLOSE_SHELL is acted on, and every
        /// message, that one included, is then passed to the base handler.
        /// </summary>
        internal class MsgWnd : MessageWindow
        {
            private readonly Form parent;
            public MsgWnd(Form parent)
            {
                this.parent = parent;
            }
            protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
            {
                // The database is closed and the presenter stopped before parent.Close runs, so by
                // the time OnClosing stops the sync host and disposes hardware the data layer is
                // already shut.
                if (m.Msg == NativeMethods.WM_CLOSE_SHELL)
                {
                    logger.Debug("MsgWnd.WndProc|WM_CLOSE_SHELL received");
                    Database.Instance.Close();
                    ViewManager.StopPresenter();
                    parent.Close();
                }
                base.WndProc(ref m);
            }
        }

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="ContainerForm"/> class.</summary>
        public ContainerForm()
        {
            // InitializeComponent sets the borderless 640 by 480 client area and manual position
            // first; the form is then sized to the same 640 by 480, which matches because there is
            // no border or caption.
            InitializeComponent();

            SuspendLayout();
            Size = new Size(640, 480);
            AutoScaleMode = AutoScaleMode.None;
            // The shared workspace is added while layout is suspended, and ResumeLayout(false)
            // defers the layout pass until the form is shown.
            Controls.Add(ViewManager.Workspace);
            ResumeLayout(false);

            // Font registration and smoothing run here, before any view is drawn, so the first
            // screen already uses them.
            FontHelper.AddFont();
            ClearType.Enable();
            SystemMemory.Divide();
            msgPump = new MsgWnd(this);
        }
        #endregion

        #region Override

        /// <summary>Raises the <see cref="E:System.Windows.Forms.Form.Shown"/> event.</summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        /// <remarks>Mono raises Load before the form is on the screen and Shown once it is: the
        /// start runs here, so that the welcome screen is seen while the database opens, as on the
        /// device.</remarks>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // close the on-screen keyboard if it is running
            foreach (var p in ProcessCE.GetProcesses())
            {
                // EndsWith with a plain string compares case-sensitively, so a path ending in a
                // differently cased name is not matched; every matching process is killed, not
                // only the first.
                if (p.FullPath.EndsWith(@"osk.exe"))
                {
                    p.Kill();
                }
            }

            // Log memory status
            MemoryStatus.PrintStatus("OnLoad|Start");

            // Hide taskbar
            TaskBarHelper.Hide();

            // Trace holds only through startup: ConfigureApp replaces it with the level loaded
            // from configuration.
            AppLog.CurrentLevel = AppLogLevel.Trace;

            logger.Debug("OnLoad");

            //start welcome view
            logger.Debug("OnLoad|welcome screen");

            // start welcome presenter in case it takes long time to show
            var welcomePresenter = new WelcomePresenter();
            // Stays ahead of ConfigureApp, which opens the database on this same thread.
            ViewManager.StartPresenter(welcomePresenter);
            // Paints the welcome screen before the start goes on.
            Application.DoEvents();

            // Configure app, including db and layout, etc.
            ConfigureApp();

            //start workflow
            WorkflowService.Start(this);

            // Hide taskbar, just in case
            TaskBarHelper.Hide();

            // Reset input method
            ImeHelper.Reset();

            // Start PC sync host
            PCSyncHost.Start();

            logger.Debug("OnLoad|done");

            // Log memory status
            MemoryStatus.PrintStatus("OnLoad|Done");
        }

        /// <summary>Raises the <see cref="E:System.Windows.Forms.Form.Closing"/> event.</summary>
        /// <param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Tear-down mirrors startup: the sync host stops before hardware is disposed, then the
            // taskbar hidden in OnShown is shown again and the input method reset.
            logger.Debug("OnClosing");

            //Stop PC sync host
            PCSyncHost.Stop();

            //Release hardware resources
            Hardware.Instance.Dispose();

            //Show taskbar
            TaskBarHelper.Show();

            //Reset input method
            ImeHelper.Reset();

            //Log memory status
            MemoryStatus.PrintStatus("OnClosing|Done");
        }

        /// <summary>
        /// Disposes the designer component container when disposing is true; the base form then
        /// releases its controls and handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// No border, control box or minimize and maximize buttons, so the form shows no caption at
        /// all.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(640, 480);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ContainerForm";
            // The form fills the screen from its top left corner, as on the device.
            StartPosition = FormStartPosition.Manual;
            Text = "ContainerForm";
            ResumeLayout(false);
        }

        /// <summary>
        /// Order matters here: the database is opened before AppConf.Load reads from it, and the
        /// loaded configuration is then partly overwritten by fixed values, the assembly version,
        /// the token and hardware data before the log level is taken from it.
        /// </summary>
        private static void ConfigureApp()
        {
            logger.Debug("ConfigureApp");

            // Determine whether token exists
            var isRunOnce = File.Exists(FlashFx.RunOncePath);

            //Create token file
            var tokenFile = new TokenFile(FlashFx.RunOncePath, true);

            //Open db
            logger.Debug("ConfigureApp|open database");
            // isRunOnce was read before the TokenFile was built, so Open learns whether the
            // run-once file existed at boot rather than after that step.
            Database.Instance.Open(isRunOnce);

            //Load application configuration from db
            logger.Debug("ConfigureApp|load configuration");
            // Some loaded values are replaced right away: DebugBeta is forced off and AppVersion
            // always comes from the assembly.
            AppConf.Load(Database.Instance);

            // Disable beta debugging
            AppConf.DebugBeta = false;

            // Set version from assembly info
            AppConf.AppVersion = AssemblyInfoHelper.Version;

            // Apply token
            TokenFileHelper.ApplyToken(tokenFile);

            // Default app serial if missing
            if (string.IsNullOrEmpty(AppConf.AppSerial))
            {
                // Fixed fallback used when the configuration holds no serial, null and empty
                // alike.
                AppConf.AppSerial = "809999";
            }

            //Log versions for this boot
            logger.Debug(string.Format("ConfigureApp|AppVersion|{0}|AppSerial|{1}", AppConf.AppVersion, AppConf.AppSerial));

            // From here the configured level replaces the startup Trace level, so the version line
            // above is still written at the startup level.
            AppLog.CurrentLevel = AppConf.LogLevel;

            //Set hardware details
            var hardware = Hardware.Instance;
            // The static String.Equals compares ordinally and accepts null on either side; a
            // configuration value is written only when it differs from what the hardware reports.
            if (!String.Equals(hardware.PgaSerial, AppConf.PgaSerial))
            {
                AppConf.PgaSerial = hardware.PgaSerial;
            }
            if (!String.Equals(hardware.PgaVersion, AppConf.PgaVersion))
            {
                AppConf.PgaVersion = hardware.PgaVersion;
            }

            //Set locale
            logger.Debug("ConfigureApp|set locale");
            AppLanguage.SetCurrentLocale();

            //Add layouts
            if (AppLanguage.IsAlt1Language)
            {
                // Each language flag is tested on its own, so more than one layout group can be
                // added; Japanese adds three layouts, the others one each.
                LayoutManager.AddLayout(LayoutName.Alt1);
            }
            if (AppLanguage.IsAlt2Language)
            {
                LayoutManager.AddLayout(LayoutName.Alt2);
            }
            if (AppLanguage.IsRussianLanguage)
            {
                LayoutManager.AddLayout(LayoutName.Russian);
            }
            if (AppLanguage.IsJapaneseLanguage)
            {
                LayoutManager.AddLayout(LayoutName.Japanese_Katakana);
                LayoutManager.AddLayout(LayoutName.Japanese_Hiragana);
                LayoutManager.AddLayout(LayoutName.Japanese_Latin);
            }
            if (AppLanguage.IsKoreanLanguage)
            {
                LayoutManager.AddLayout(LayoutName.Korean);
            }

            // View caching by reflection runs only when the DebugCacheViews setting is on.
            if (AppConf.DebugCacheViews)
            {
                CacheViews();
            }

            //Create timezone
            logger.Debug("ConfigureApp|create timezone");
            var tz =
#pragma warning disable 219
                TimeZoneHelper.CurrentIndex;
#pragma warning restore 219

            //Create token file
            TokenFileHelper.CreateToken();

            //Cache presenters
            logger.Debug("Cache presenters|start");
            // Nothing keeps a reference to these presenters, so only what their constructors do
            // has any effect.
            new RogersRatiosPresenter();
            new DuvalsTrianglePresenter();
            new ETRAGasPatternPresenter();
            new AppConfPresenter();
            new ErrorCheckPresenter();
            new ErrorCheckSavedPresenter();
            new ErrorCheckZeroPresenter();

            // Pre Cache ViewSetItems
            ViewManager.Cache<ViewSetItems>();

            //Flush unit info
            var unitInfo = new UnitInfoHelper();
            unitInfo.Flush(FlashFx.GetInfoLog);

            logger.Debug("Cache presenters|stop");
        }

        private static void CacheViews()
        {
            var sw = new Stopwatch();
            sw.Start();

            // GetMethod by name finds the public method named Cache; Invoke with a null target
            // below needs it to be static and parameterless.
            var cacheMethod = typeof(ViewManager).GetMethod("Cache");
            // Picks every non-generic ObtenexView subclass in this assembly, except those whose
            // names end in "Fix".
            var types = Assembly.GetExecutingAssembly().GetTypes()
                .Where(t => t.IsSubclassOf(typeof(ObtenexView)) && !t.IsGenericType && !t.Name.EndsWith("Fix"));
            // Each selected type closes the generic Cache over itself, for example
            // Cache<SomeView>, which is then called with no target and no arguments.
            foreach (var m in types.Select(t => cacheMethod.MakeGenericMethod(new[] { t })))
            {
                m.Invoke(null, null);
            }

            sw.Stop();
        }

        #endregion

        /// <summary>
        /// Turns on font smoothing system-wide through SystemParametersInfo; the call's result is
        /// ignored.
        /// </summary>
        internal static class ClearType
        {
            private const uint SPI_SETFONTSMOOTHING = 75;
            private const uint SPIF_UPDATEINIFILE = 1;

            [DllImport("coredll.dll", SetLastError = true)]
            private static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref int pvParam, uint fWinIni);

            public static void Enable()
            {
                var parameter = 0;
                SystemParametersInfo(SPI_SETFONTSMOOTHING, SPIF_UPDATEINIFILE, ref parameter, SPIF_UPDATEINIFILE);
            }
        }

        /// <summary>
        /// Installs the bundled font and a registry font link only when the style's font name
        /// contains "Inspira"; each step sits in a catch-all so a font problem never stops the form
        /// from being built.
        /// </summary>
        internal static class FontHelper
        {
            private const int HWND_BROADCAST = 0xffff;
            private const int WM_FONTCHANGE = 0x1D;

            [DllImport("coredll.dll", SetLastError = true)]
            private static extern int AddFontResource(string lpszFilename);

            [DllImport("coredll.dll")]
            private static extern IntPtr SendMessage(
                IntPtr hWnd,
                int Msg,
                IntPtr wParam,
                IntPtr lParam);

            public static void AddFont()
            {
                if (ObtenexStyle.FontName.Contains("Inspira"))
                {
                    try
                    {
                        if (!Directory.Exists(@"\Windows\Fonts"))
                        {
                            Directory.CreateDirectory(@"\Windows\Fonts");
                        }
                        // The font file is written once from embedded bytes and registered, then
                        // WM_FONTCHANGE is broadcast to all top-level windows so they see the new
                        // font.
                        ExtractFont(@"\Windows\Fonts\NorvoBexReg.ttf", R.NorvoBexReg);
                        AddFontResource(@"\Windows\Fonts\NorvoBexReg.ttf");
                        SendMessage((IntPtr)HWND_BROADCAST, WM_FONTCHANGE, IntPtr.Zero, IntPtr.Zero);
                    }
                    catch (Exception)
                    {
                    }

                    // The first fallback file found wins, in the order checked; if neither exists,
                    // no link is written.
                    string fallback = null;
                    if (File.Exists(@"\Windows\simsun.ac3"))
                    {
                        fallback = @"\Windows\simsun.ac3,NSimSun";
                    }
                    else if (File.Exists(@"\Windows\msgothic.ac3"))
                    {
                        fallback = @"\Windows\msgothic.ac3,MS UI Gothic";
                    }
                    if (!String.IsNullOrEmpty(fallback))
                    {
                        try
                        {
                            using (var link = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\FontLink\SystemLink", true))
                            {
                                // The link is written only when the key exists and the value is
                                // missing or empty, so an existing link is never replaced; Flush
                                // commits the change to the registry.
                                if (link != null && String.IsNullOrEmpty((string)link.GetValue("GE Inspira")))
                                {
                                    link.SetValue("GE Inspira", fallback, RegistryValueKind.String);
                                    link.Flush();
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            /// <summary>
            /// Keeps an existing file even if its content differs; FileMode.CreateNew throws if the
            /// file appears between the check and the open, and the caller's catch absorbs that.
            /// </summary>
            private static void ExtractFont(string path, byte[] font)
            {
                if (File.Exists(path))
                {
                    return;
                }

                using (var fs = new FileStream(path, FileMode.CreateNew))
                {
                    using (var bw = new BinaryWriter(fs))
                    {
                        // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix,
                        // so the file holds exactly the font data.
                        bw.Write(font);
                    }
                }
            }
        }
    }
}
