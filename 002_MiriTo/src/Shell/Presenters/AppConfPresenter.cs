/*
 * Builds a two-page grid of service and debug buttons whose clicks flip or cycle settings held in
 * AppConf, and whose small captions show each setting's current state. OnStart fills the pages
 * from the current AppConf values and draws the first page. OnClick then looks up the button on
 * the current page, runs its handler, and copies the handler's updated caption back to the view.
 * Back and Next move between pages and redraw the view. Some handlers hand work to the main
 * workflow, copy a database file from USB and restart, or print a test page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Workflows;
using MiriTo.ThirdParty;
using MiriTo.UI;
using Win = System.Windows.Forms;

namespace MiriTo.Shell.Presenters
{
	class AppConfPresenter : PresenterWizard<Views.ViewAppConf>
	{
		internal enum BtnMap
		{
			B1x1,
			B1x2,
			B1x3,
			B2x1,
			B2x2,
			B2x3,
			B3x1,
			B3x2,
			B3x3,
			B4x1,
			B4x2,
			B4x3
		}

		/// <summary>
		/// One grid button. Its Click handler receives this same instance and writes the new
		/// caption into SmallText, which OnClick then pushes to the view.
		/// </summary>
		internal class BtnInfo
		{
			public string Text;
			public string SmallText;
			public Action<BtnInfo> Click;
			public bool Enabled = true;
		}

		private const string TextEnabled = "Enabled";
		private const string TextDisabled = "Disabled";

		/// <summary>
		/// Home starts hidden and is labelled Reboot. Only a confirmed ToggleExitToShell makes it
		/// visible, and pressing it calls SoftReset.
		/// </summary>
		protected override bool VisibleHome
		{
			get { return false; }
		}

		protected override string TextHome
		{
			get
			{
				return "Reboot";
			}
		}

		protected override string StatusText
		{
			get { return R.TitleAppConf; }
		}

		private int current_page;
		/// <summary>
		/// Each array entry is one page, keyed by grid position. The second page fills only three
		/// positions.
		/// </summary>
		private Dictionary<BtnMap, BtnInfo>[] pages;
		private readonly Dictionary<MeasMode, string> MeasModeSmallText;
		private readonly Dictionary<GasFormat, string> GasFormatSmallText;

		/// <summary>
		/// The lookup dictionaries read here are filled in the constructor, so they exist before
		/// OnStart runs. Captions and the Copy Config Enabled flag are taken once, from AppConf and
		/// the USB state at this moment; later changes show only through the handlers.
		/// </summary>
		protected override void OnStart()
		{
			base.OnStart();

			current_page = 0;
			pages = new Dictionary<BtnMap, BtnInfo>[2]
			{
				new Dictionary<BtnMap, BtnInfo>
				{
					{
						BtnMap.B1x1,
						new BtnInfo
						{
							Text = "SHL",
							SmallText = GetStateText(AppConf.SHLEnable),
							Click = ToggleSHL
						}
					},
					{
						BtnMap.B2x1,
						new BtnInfo
						{
							Text = "Integrity tests details",
							SmallText = GetStateText(AppConf.DebugSelfTestDetails),
							Click = ToggleSelfTest
						}
					},
					{
						BtnMap.B3x1,
						new BtnInfo
						{
							Text = "PPM Rounding Mode",
							SmallText = GasFormatSmallText[AppConf.GasFormat],
							Click = ToggleGasFormat
						}
					},
					{
						BtnMap.B4x1,
						new BtnInfo
						{
							Text = "Copy Config",
							SmallText = "Copy .kpd file from USB",
							Enabled = Upgrade.IsUsbStickInserted,
							Click = CopyKPD
						}
					},
					{
						BtnMap.B1x2,
						new BtnInfo
						{
							Text = "Log level",
							SmallText = AppConf.LogLevel.ToString(),
							Click = ToggleLogLevel
						}
					},
					{
						BtnMap.B2x2,
						new BtnInfo
						{
							Text = "Change serial number",
							SmallText = AppConf.AppSerial,
							Click = ChangeSerial
						}
					},
					{
						BtnMap.B3x2,
						new BtnInfo
						{
							Text = "Meas. mode",
							SmallText = MeasModeSmallText[AppConf.MeasMode],
							Click = ToggleMeasMode
						}
					},
					{
						BtnMap.B4x2,
						new BtnInfo
						{
							Text = "Reset to default",
							SmallText = string.Empty,
							Click = ResetToDefault
						}
					},
					{
						BtnMap.B1x3,
						new BtnInfo
						{
							Text = "Factory normalization",
							SmallText = "set gains and offsets",
							Click = FactoryGasNorm
						}
					},
					{
						BtnMap.B2x3,
						new BtnInfo
						{
							Text = "Customer normalization",
							SmallText = "set gains and offsets",
							Click = CustomerGasNorm
						}
					},
					{
						BtnMap.B3x3,
						new BtnInfo
						{
							Text = "Tech log pga.txt",
							SmallText = GetStateText(AppConf.DebugPgaTxt),
							Click = TogglePgaTxt
						}
					},
					{
						BtnMap.B4x3,
						new BtnInfo
						{
							Text = "Unit service",
							SmallText = string.Format("probes {0}\nlast service {1}", AppConf.ProbeCount, AppConf.ServiceDate.ToString("yyyy-MM-dd")),
							Click = UnitService
						}
					}
				},
				new Dictionary<BtnMap, BtnInfo>
				{
					{
						BtnMap.B1x1,
						new BtnInfo
						{
							Text = "Keep H2 calibr.",
							SmallText = GetStateText(AppConf.DebugKeepH2Calibr),
							Click = ToggleKeepH2Calibr
						}
					},
					{
						BtnMap.B2x1,
						new BtnInfo
						{
							Text = "Print Test Page",
							SmallText = AppConf.PrinterModel.ToString(),
							Click = PrintTestPage
						}
					},
					{
						BtnMap.B3x1,
						new BtnInfo
						{
							Text = "Screenshots",
							SmallText = GetStateText(AppConf.DebugScreenshots),
							Click = ToggleScreenshots
						}
					}
				}
			};

			view.InitView();
			InitView();
			// With the two pages built here this is always true on start.
			view.ButtonNext.Visible = pages.Count() > 1;
		}

		public override void Back()
		{
			// On the first page Back leaves the presenter through the base wizard instead of
			// paging.
			if( current_page == 0 )
			{
				base.Back();
				return;
			}

			current_page--;
			view.ButtonNext.Visible = true;
			// Back stays usable on page 0 only while Home is hidden. Once Home is shown, Back on
			// page 0 is disabled and Reboot is the way out.
			view.ButtonBack.Enabled = current_page > 0 || !view.ButtonHome.Visible;
			view.InitView();
			InitView();
		}

		public override void Next()
		{
			// The counter is incremented before the test. With 2 pages, going from 0 to 1 gives 1
			// >= 1, so Next hides on the last page.
			if( ++current_page >= pages.Length - 1 )
			{
				view.ButtonNext.Visible = false;
			}
			view.ButtonBack.Enabled = true;
			view.InitView();
			InitView();
		}

		public override void Home()
		{
			NativeMethods.SoftReset();
		}

		public void OnClick(BtnMap btnMap)
		{
			// The handler mutates btnInfo.SmallText before the caption is refreshed below. Keys
			// missing from the current page throw here.
			var btnInfo = pages[current_page][btnMap];
			btnInfo.Click(btnInfo);

			if( view != null )
			{
				view.SetButtonSmallText(btnMap, btnInfo.SmallText);
			}
		}

		private string GetStatusText
		{
			// With two pages this reads as the title followed by "1/2" or "2/2". The page number
			// is current_page + 1.
			get { return pages.Length == 1 ? R.TitleAppConf : string.Format("{0} {1}/{2}", R.TitleAppConf, current_page + 1, pages.Length); }
		}

		private static string GetStateText(bool b)
		{
			return b ? TextEnabled : TextDisabled;
		}

		private void InitView()
		{
			foreach( var kvp in pages[current_page] )
			{
				view.SetButton(kvp.Key, kvp.Value.Text, kvp.Value.SmallText, kvp.Value.Enabled);
			}

			view.StatusText = GetStatusText;
		}

		/// <summary>
		/// LaunchCEShell is forced on and then toggled through the confirm dialog. Only a Yes
		/// answer flips it back off and lets the reset continue; No leaves it on and returns early.
		/// </summary>
		private void ResetToDefault(BtnInfo btnInfo)
		{
			RegistryHelper.LaunchCEShell = true;
			// No page has a shell button (B4x1 is Copy Config), so its state text goes nowhere.
			ToggleExitToShell(new BtnInfo());
			if( RegistryHelper.LaunchCEShell ) return;

			// Each setting is first set to the opposite of its target, then toggled once, so the
			// handler also refreshes the caption. The results are SHL enabled, self-test details
			// disabled, Standard gas format, Default measurement mode, pga.txt off, a recorded
			// unit service, and Keep H2 off.
			AppConf.SHLEnable = false;
			ToggleSHL(pages[0][BtnMap.B1x1]);
			AppConf.DebugSelfTestDetails = true;
			ToggleSelfTest(pages[0][BtnMap.B2x1]);
			AppConf.GasFormat = GasFormat.Factory;
			ToggleGasFormat(pages[0][BtnMap.B3x1]);
			AppConf.MeasMode = MeasMode.NoPga;
			ToggleMeasMode(pages[0][BtnMap.B3x2]);
			AppConf.DebugPgaTxt = true;
			TogglePgaTxt(pages[0][BtnMap.B3x3]);
			UnitService(pages[0][BtnMap.B4x3]);
			AppConf.DebugKeepH2Calibr = true;
			ToggleKeepH2Calibr(pages[1][BtnMap.B1x1]);

			// The view is redrawn because buttons on page 1 may have changed while page 0 is
			// shown, or the other way round.
			view.InitView();
			InitView();
		}

		private void ToggleSHL(BtnInfo btnInfo)
		{
			AppConf.SHLEnable = !AppConf.SHLEnable;
			btnInfo.SmallText = GetStateText(AppConf.SHLEnable);
		}

		private void ToggleSelfTest(BtnInfo btnInfo)
		{
			AppConf.DebugSelfTestDetails = !AppConf.DebugSelfTestDetails;
			btnInfo.SmallText = GetStateText(AppConf.DebugSelfTestDetails);
		}

		private void ToggleExitToShell(BtnInfo btnInfo)
		{
			if( MsgBox.ShowModal(Res.MsgRebootConfirm, Res.BtnYes, Res.BtnNo) == Win.DialogResult.Yes )
			{
				// On Yes this flips the registry flag, reveals the Reboot button, and disables
				// Back on page 0 so that leaving goes through reboot.
				RegistryHelper.LaunchCEShell = !RegistryHelper.LaunchCEShell;
				btnInfo.SmallText = GetStateText(RegistryHelper.LaunchCEShell);
				view.ButtonHome.Visible = true;
				view.ButtonBack.Enabled = current_page > 0;
			}
		}

		private static void ToggleLogLevel(BtnInfo btnInfo)
		{
			// Cycles OFF → Error → Debug → Trace → OFF. Any other level is left as it is but is
			// still applied below.
			switch( AppConf.LogLevel )
			{
				case AppLogLevel.OFF:
					AppConf.LogLevel = AppLogLevel.Error;
					break;
				case AppLogLevel.Error:
					AppConf.LogLevel = AppLogLevel.Debug;
					break;
				case AppLogLevel.Debug:
					AppConf.LogLevel = AppLogLevel.Trace;
					break;
				case AppLogLevel.Trace:
					AppConf.LogLevel = AppLogLevel.OFF;
					break;
				default:
					break;
			}

			// The new level takes effect in the running log at once, not only in the stored
			// setting.
			AppLog.CurrentLevel = AppConf.LogLevel;
			btnInfo.SmallText = AppConf.LogLevel.ToString();
		}

		private static void FactoryGasNorm(BtnInfo btnInfo)
		{
			// Normalization runs only when the active workflow is a MainSystemFlow; otherwise the
			// click does nothing and the caption is unchanged.
			var mainSystemFlow = WorkflowService.workflow as MainSystemFlow;
			if( mainSystemFlow != null ) mainSystemFlow.OnFactoryGasNorm();
		}

		private static void CustomerGasNorm(BtnInfo btnInfo)
		{
			var mainSystemFlow = WorkflowService.workflow as MainSystemFlow;
			if( mainSystemFlow != null ) mainSystemFlow.OnCustomerGasNorm();
		}

		private static void ChangeSerial(BtnInfo btnInfo)
		{
			var newSerial = KeyboardHelper.TypeNumeric("Type a new serial (800000 to 809999)", AppConf.AppSerial);
			// An empty result from the keypad cancels without a message.
			if( string.IsNullOrEmpty(newSerial) )
				return;

			try
			{
				// Non-numeric input makes int.Parse throw, and the catch below shows the same
				// range message as an out-of-range number. Accepted input is stored as the typed
				// string, for example "805000".
				var serialN = int.Parse(newSerial);
				if( serialN < 800000 || serialN > 809999 )
				{
					MsgBox.ShowModal("Serial number has to be between 800000 and 809999", "OK");
				}
				else
				{
					AppConf.AppSerial = newSerial;
					btnInfo.SmallText = AppConf.AppSerial;
					MsgBox.ShowModal("Serial number was changed to " + newSerial, "OK");
				}
			}
			catch( Exception )
			{
				MsgBox.ShowModal("Serial number has to be between 800000 and 809999", "OK");
			}
		}

		private static void ToggleScreenshots(BtnInfo btnInfo)
		{
			AppConf.DebugScreenshots = !AppConf.DebugScreenshots;
			btnInfo.SmallText = GetStateText(AppConf.DebugScreenshots);
		}

		private static void UnitService(BtnInfo btnInfo)
		{
			AppConf.ProbeServiceDone();
			btnInfo.SmallText = string.Format("probes {0}\nlast service {1}", AppConf.ProbeCount, AppConf.ServiceDate.ToString("yyyy-MM-dd"));
		}

		private static void TogglePgaTxt(BtnInfo btnInfo)
		{
			AppConf.DebugPgaTxt = !AppConf.DebugPgaTxt;
			btnInfo.SmallText = GetStateText(AppConf.DebugPgaTxt);
			// Also raises the probes store's PgaCsvModified flag.
			Database.Instance.Probes.PgaCsvModified = true;
		}

		private static void CopyKPD(BtnInfo btnInfo)
		{
			var success = false;
			var path = Path.Combine(FlashFx.DatabaseUpgradeFolder, "MiriTo.kpd");
			// Missing folder or file counts as failure but still leads to the restart path.
			if( Directory.Exists(FlashFx.DatabaseUpgradeFolder) && File.Exists(path) )
			{
				try
				{
					// The database is closed before its file is overwritten. Any error in closing
					// or copying is swallowed and reported only as "could not be copied".
					Database.Instance.Close();
					File.Copy(path, FlashFx.DatabasePath, true);
					success = true;
				}
				catch
				{
				}
			}

			var message = success ? "The new configuration has been copied.\r\nThe unit will now restart" : "The file could not be copied\r\nThe unit will now restart";
			MsgBox.ShowModal(message, Res.BtnOK);
			// The unit restarts even when the copy failed; if Startup.exe is missing the app keeps
			// running with the database closed.
			// Mono finds a program's libraries and config only when it is started by its full host path.
			var psi = new ProcessStartInfo { FileName = Path.GetFullPath(Path.Combine(FlashFx.StartupFolder, "Startup.exe")) };
			if( File.Exists(psi.FileName) )
			{
				Process.Start(psi);
				Win.Application.Exit();
			}
		}

		private void ToggleMeasMode(BtnInfo btnInfo)
		{
			// Cycles Default → Mock → NoPga → Default. The caption comes from MeasModeSmallText,
			// so every enum value reached here needs an entry there.
			switch( AppConf.MeasMode )
			{
				case MeasMode.Default:
					AppConf.MeasMode = MeasMode.Mock;
					break;
				case MeasMode.Mock:
					AppConf.MeasMode = MeasMode.NoPga;
					break;
				case MeasMode.NoPga:
					AppConf.MeasMode = MeasMode.Default;
					break;
			}

			btnInfo.SmallText = MeasModeSmallText[AppConf.MeasMode];
		}

		private void ToggleGasFormat(BtnInfo btnInfo)
		{
			// Cycles Standard → Detailed → Factory → Standard. Captions come from
			// GasFormatSmallText.
			switch( AppConf.GasFormat )
			{
				case GasFormat.Standard:
					AppConf.GasFormat = GasFormat.Detailed;
					break;
				case GasFormat.Detailed:
					AppConf.GasFormat = GasFormat.Factory;
					break;
				case GasFormat.Factory:
					AppConf.GasFormat = GasFormat.Standard;
					break;
			}

			btnInfo.SmallText = GasFormatSmallText[AppConf.GasFormat];
		}

		private void ToggleKeepH2Calibr(BtnInfo btnInfo)
		{
			AppConf.DebugKeepH2Calibr = !AppConf.DebugKeepH2Calibr;
			btnInfo.SmallText = GetStateText(AppConf.DebugKeepH2Calibr);
		}

		private void PrintTestPage(BtnInfo btnInfo)
		{
			// The popup stays up while lines are queued and Flush sends them. The multi-language
			// lines check how the printer renders each character set.
			MsgBox.ShowPopUp(Res.MsgPrinting);
			Printer.AddText("Transport X²");
			Printer.AddText("Test page");
			Printer.AddText("Printer model: ", AppConf.PrinterModel.ToString());
			// Takes the first 7 characters of AppVersion, so a version string shorter than 7
			// throws here.
			Printer.AddText("Firmware version: ", AppConf.AppVersion.Substring(0, 7));
			Printer.AddText(string.Empty);
			Printer.AddText("1. Column 1", "Column 2");
			Printer.AddText("2. Column 1", "Column 2");
			Printer.AddText(string.Empty);
			Printer.AddText("EN: The quick brown fox jumps over the lazy dog.");
			Printer.AddText("CN: 資父事君 曰嚴與敬樂殊貴賤 禮別尊卑");
			Printer.AddText("CZ: Příliš žluťoučký kůň úpěl ďábelské ódy.");
			Printer.AddText("JP: いろはにほへと ちりぬるを わかよたれそ つねならむ うゐのおくやま けふこえて あさきゆめみし ゑひもせす.");
			Printer.AddText("GR: Falsches Üben von Xylophonmusik quält jeden größeren Zwerg.");
			Printer.AddText("FR: Servez à ce monsieur une bière et des kiwis.");
			Printer.AddText("PT: Relações Próximo Avançado Padrão");
			Printer.AddText("PL: Pchnąć w tę łódź jeża lub ośm skrzyń fig.");
			Printer.AddText("RU: Съешь ещё этих мягких французских булок, да выпей же чаю.");
			Printer.AddText("SP: La cigüeña tocaba cada vez mejor el saxofón y el búho pedía kiwi y queso.");
			Printer.AddText(string.Empty);
			Printer.AddText(string.Empty);
			Printer.Flush();
			MsgBox.ClosePopUp();
		}

		/// <summary>
		/// Caption tables for the cycling buttons. They must cover every value the toggles can
		/// produce, or the lookups throw.
		/// </summary>
		public AppConfPresenter()
		{
			MeasModeSmallText = new Dictionary<MeasMode, string>
			{
				{ MeasMode.Default, "Default" },
				{ MeasMode.Mock, "Default with XML mock data" },
				{ MeasMode.NoPga, "Demo (no PGA) with XML mock data" }
			};
			GasFormatSmallText = new Dictionary<GasFormat, string>
			{
				{ GasFormat.Standard, "Standard" },
				{ GasFormat.Detailed, "Detailed" },
				{ GasFormat.Factory, "Factory" }
			};
		}
	}
}
