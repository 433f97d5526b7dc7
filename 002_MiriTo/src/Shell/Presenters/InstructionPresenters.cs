/*
 * Defines instruction screens, each a subclass of InstructionPresenter that supplies its status
 * text, title, body, warning, capture name and button flags through overrides. Most are fixed
 * text, but three react to live data and skip it when AppConf.ScreenCapture is set. The
 * ambient-caution screen builds its title from the current error codes and the latest low-range
 * concentration. The temperature-probe screen polls the hardware each second and advances once a
 * probe is found. The oil-too-hot screen follows oil-temperature events until a sentinel value
 * lets it continue, and each OnStart that hooks a timer or event has an OnStop that releases it.
 */
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.Infrastructure.Interfaces;
using MiriTo.Infrastructure.Measurements;
using MiriTo.Infrastructure.Services;
using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
using MiriTo.UI;
using MiriTo.UI.Wizard;

namespace MiriTo.Shell.Presenters
{
	/// <summary>
	/// Low-moisture error screen: the message is carried in the title, the body is empty, and Back
	/// is disabled.
	/// </summary>
	internal class LowMoistInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleLowMoistureError; }
		}

		protected override string InstructionTitle
		{
			get { return Res.TextLowMoistureError; }
		}

		protected override string InstructionText
		{
			get { return string.Empty; }
		}
		
		public override string CaptureName { get { return "NewMeas_LowMoistureError"; } }
		protected override bool EnableBack { get { return false; } }
	}

	/// <summary>
	/// Overrides only the status and body text, so the title and buttons come from
	/// InstructionPresenter.
	/// </summary>
	internal class SystemFlushInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleNewSystemFlush; }
		}

		protected override string InstructionText
		{
			get { return Res.InstrInstallGasSystemFlush; }
		}

		public override string CaptureName { get { return "NewSystemFlush_Instruction"; } }
	}

	internal class SystemFlushResultInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleNewSystemFlushResult; }
		}

		protected override string InstructionTitle
		{
			get { return Res.TextSystemFlushSuccess; }
		}

		public override string CaptureName { get { return "NewSystemFlush_Result"; } }
		protected override bool EnableBack { get { return false; } }
	}

	internal class LeakTestInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleNewLeakTestPreparation; }
		}

		protected override string InstructionText
		{
			get { return Res.InstrInstallLeakTest; }
		}

		public override string CaptureName { get { return "NewLeakTest_Preparation"; } }
	}

	/// <summary>
	/// Caution screen for ambient errors: the title starts empty and OnStart fills it from the
	/// error codes recorded in AppData.
	/// </summary>
	internal class ErrorCheckCautionAmbientPresenter : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return string.Format(Res.TitleNewMeasurement, Res.TitleCaution); }
		}

		protected override string InstructionTitle
		{
			get { return string.Empty; }
		}

		protected override string InstructionWarning
		{
			get { return Res.TextAmbientErrorWarning; }
		}

		public override string CaptureName { get { return "NewMeas_ErrorCheckAmbientCaution"; } }
		protected override bool EnableBack { get { return false; } }

		protected override void OnStart()
		{
			base.OnStart();
			// With screen capture on there is no live error data, so the title stays empty here
			// and CaptureScreen sets each message variant itself.
			if (AppConf.ScreenCapture) return;
			var data = AppData.Instance;
			var codes = data.errorData.code_list;
			string text = string.Empty;
			// Messages accumulate, each followed by a blank line, so several limits can show at
			// once; with both CO2_UPPER_T0 and H2_UPPER_T0 present the title holds the CO2 text,
			// then the H2 text.
			if (codes.Contains(ErrorCode.CO2_UPPER_T0))
				text += Res.TextAmbientErrorCO2Upper + "\n\n";
			if (codes.Contains(ErrorCode.H2_UPPER_T0))
				text += Res.TextAmbientErrorH2Upper + "\n\n";
			// The cleaning-solvent hint needs an ethane or ethylene code and a last conc_lw
			// methane value below -1; an empty conc_lw list gives null and skips the hint.
			// Example: methane -2.5 adds the hint, methane -0.5 does not.
			if (codes.Contains(ErrorCode.C2H6_UPPER_T0) ||
				codes.Contains(ErrorCode.C2H4_UPPER_T0))
			{
				var conc = data.measData.conc_lw.Count > 0 ?
					data.measData.conc_lw[data.measData.conc_lw.Count - 1] : null;
				if (conc != null && conc.methane < -1f)
					text += Res.TextAmbientErrorCleaningSolvent;
			}
			// Falls back to the generic text when nothing was added, including an ethane or
			// ethylene code whose methane check failed.
			if (string.IsNullOrEmpty(text))
				text = Res.TextAmbientErrorGeneric;
			view.InstructionTitle = text;
		}

		/// <summary>
		/// Saves four images, one per message variant, refreshing the control before each save so
		/// the picture shows the new title; the file name is the capture name plus a suffix per
		/// variant.
		/// </summary>
		public override void CaptureScreen(string prefix, int n1)
		{
			view.InstructionTitle = Res.TextAmbientErrorCO2Upper;
			((Control)view).Refresh();
			ScreenCapture.Save(prefix, n1, CaptureName + "_CO2_UPPER_T0");

			view.InstructionTitle = Res.TextAmbientErrorH2Upper;
			((Control)view).Refresh();
			ScreenCapture.Save(prefix, n1, CaptureName + "_H2_UPPER_T0");

			view.InstructionTitle = Res.TextAmbientErrorCleaningSolvent;
			((Control)view).Refresh();
			ScreenCapture.Save(prefix, n1, CaptureName + "_CleaningSolvent");

			view.InstructionTitle = Res.TextAmbientErrorGeneric;
			((Control)view).Refresh();
			ScreenCapture.Save(prefix, n1, CaptureName + "_Generic");
		}
	}

	/// <summary>
	/// Same title logic as its parent but with no warning text and no screen captures of its own.
	/// </summary>
	internal class ErrorCheckCautionAmbientFinalPresenter : ErrorCheckCautionAmbientPresenter
	{
		protected override string InstructionWarning
		{
			get { return string.Empty; }
		}

		public override string CaptureName { get { return "NewMeas_ErrorCheckAmbientFinalCaution"; } }
		
		/// <summary>
		/// Empty override, so the parent's four variant captures are not taken for this screen.
		/// </summary>
		public override void CaptureScreen(string prefix, int n1)
		{
		}
	}

	/// <summary>
	/// Version of the ambient caution shown when viewing a saved record: Back is enabled, Next is
	/// disabled and there is no warning text.
	/// </summary>
	internal class ErrorCheckCautionAmbientSavedPresenter : ErrorCheckCautionAmbientPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleViewResultsRecordErrorCheckCaution; }
		}

		protected override string InstructionWarning
		{
			get { return string.Empty; }
		}

		public override string CaptureName { get { return "ViewResults_ErrorCheckAmbientSavedCaution"; } }
		protected override bool EnableBack { get { return true; } }
		protected override bool EnableNext { get { return false; } }
		
		public override void CaptureScreen(string prefix, int n1)
		{
		}
	}

	/// <summary>
	/// Waits for a temperature probe: the syringe is shown while the screen is active and a timer
	/// advances the wizard once the hardware reports a connected probe.
	/// </summary>
	internal class TempProbePresenter : InstructionPresenter
	{
		private readonly Hardware hw = Hardware.Instance;
		/// <summary>
		/// Created in OnStart and disposed in OnStop; it stays null in screen-capture mode, which
		/// OnStop's null check covers.
		/// </summary>
		private Timer timer;

		protected override string InstructionTitle
		{
			get { return TimeZoneHelper.ReplaceEmail(Res.TextTempProbeCaution_2); }
		}

		/// <summary>
		/// Both buttons are disabled, so the timer's call to Next is what moves this screen
		/// forward.
		/// </summary>
		protected override bool EnableBack { get { return false; } }
		protected override bool EnableNext { get { return false; } }

		public override string CaptureName { get { return "NewMeas_TempProbeCaution"; } }
		
		protected override void OnStart()
		{
			base.OnStart();
			// The syringe is shown before the screen-capture check, so it appears in captures too;
			// OnStop hides it again.
			TempControl.ShowSyringe();
			if (AppConf.ScreenCapture) return;
			// Interval is in milliseconds, so the probe is checked once per second.
			timer = new Timer()
			{
				Interval = 1000,
				Enabled = true,
			};
			timer.Tick += (s, args) =>
			{
				if (hw.IsTemperatureProbeConnected())
				{
					// The timer is stopped before Next so no further tick calls Next again; OnStop
					// disposes it afterwards.
					timer.Enabled = false;
					Next();
				}
			};
		}

		/// <summary>
		/// Stops, disposes and clears the timer before hiding the syringe; clearing it lets a
		/// repeated OnStop pass the null check.
		/// </summary>
		protected override void OnStop()
		{
			if (timer != null)
			{
				timer.Enabled = false;
				timer.Dispose();
				timer = null;
			}
			TempControl.HideSyringe();
			base.OnStop();
		}
	}

	/// <summary>
	/// Shows the current oil temperature while it is too hot; the screen has no buttons and moves
	/// on only when the oil-temperature event sends the sentinel value.
	/// </summary>
	internal class OilTooHotPresenter : InstructionPresenter
	{
		/// <summary>
		/// Kept so OnStop can unsubscribe; it stays null in screen-capture mode, so OnStop checks
		/// it first.
		/// </summary>
		private IOilGasService service;

		protected override string StatusText
		{
			get { return string.Format(Res.TitleNewMeasurement, Res.TitleOilTooHot); }
		}

		protected override string InstructionTitle
		{
			get { return string.Empty; }
		}

		public override string CaptureName { get { return "NewMeas_OilTooHot"; } }
		protected override bool VisibleBack { get { return false; } }
		protected override bool VisibleNext { get { return false; } }

		protected override void OnStart()
		{
			base.OnStart();
			if (AppConf.ScreenCapture) return;
			service = MeasCreator.OilGasService;
			service.OilTempChanged += SetOilTempEvent;
		}

		protected override void OnStop()
		{
			// Closes any open modal message box before the screen stops.
			MsgBox.CloseModal();
			if (service != null)
				service.OilTempChanged -= SetOilTempEvent;
			base.OnStop();
		}

		public void SetOilTempEvent(object sender, OpenNETCF.GenericEventArgs<float> e)
		{
			// float.MinValue is the signal to advance; any other value is formatted into
			// Res.TextOilTooHot and shown as the title.
			if (e.Value.Equals(float.MinValue))
			{
				Next();
				return;
			}
			view.InstructionTitle = string.Format(Res.TextOilTooHot, e.Value);
		}

		public override void CaptureScreen(string prefix, int n1)
		{
			// There are no live events during screen capture, so a fixed sample temperature of 1.5
			// fills the text before the base capture.
			view.InstructionTitle = string.Format(Res.TextOilTooHot, 1.5f);
			base.CaptureScreen(prefix, n1);
		}
	}

	/// <summary>
	/// Shared base for the diagnosis information screens: subclasses give only the method name and
	/// its text, and this class adds the common notice and the warning.
	/// </summary>
	internal abstract class DiagnosisInstructionPresenter : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleNewMeasResultDiagnosisInfo; }
		}

		protected override string InstructionTitle
		{
			// Diagnosis text and notice are joined with "||", so texts "A" and "B" give "A||B".
			get { return string.Format("{0}||{1}", DiagnosisText, NoticeText); }
		}

		protected abstract string DiagnosisName { get; }
		protected abstract string DiagnosisText { get; }

		private static string NoticeText
		{
			get { return Res.TextDiagnosisNotice; }
		}

		/// <summary>
		/// A new GasCondition is built from the current result, caution and warning data on each
		/// read; the warning naming the method is returned only when the status is Normal,
		/// otherwise the warning is empty.
		/// </summary>
		protected override string InstructionWarning
		{
			get
			{
				var data = AppData.Instance;
				var gs = new GasCondition(data.resultData, data.caution, data.warning);
				if (!gs.result.Equals(GasCondition.Status.Normal))
					return string.Empty;
				return string.Format(Res.TextDiagnosisWarning, DiagnosisName);
			}
		}
	}

	/// <summary>
	/// DiagnosisName is used only in the warning text from the base class, DiagnosisText in the
	/// title.
	/// </summary>
	internal class KeyGasInstructionPresenter : DiagnosisInstructionPresenter
	{
		protected override string DiagnosisName
		{
			get { return Res.TitleKeyGas; }
		}

		protected override string DiagnosisText
		{
			get { return Res.TextDiagnosisKeyGas; }
		}

		public override string CaptureName { get { return "NewMeas_Record_DiagnosisTools_KeyGasCaution"; } }
	}

	internal class KeyGasInstructionSavedPresenter : KeyGasInstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleViewResultsRecordDiagnosisInfo; }
		}

		public override string CaptureName { get { return "ViewResults_Record_DiagnosisTools_KeyGasCaution"; } }
	}

	internal class RogerInstructionPresenter : DiagnosisInstructionPresenter
	{
		protected override string DiagnosisName
		{
			get { return Res.TitleRogersRatios; }
		}

		protected override string DiagnosisText
		{
			get { return Res.TextDiagnosisRoger; }
		}

		public override string CaptureName { get { return "NewMeas_Record_DiagnosisTools_RogerCaution"; } }
	}

	internal class RogerInstructionSavedPresenter : RogerInstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleViewResultsRecordDiagnosisInfo; }
		}

		public override string CaptureName { get { return "ViewResults_Record_DiagnosisTools_RogerCaution"; } }
	}

	internal class DuvalInstructionPresenter : DiagnosisInstructionPresenter
	{
		protected override string DiagnosisName
		{
			get { return Res.TitleDuvalsTriangle; }
		}

		protected override string DiagnosisText
		{
			get { return Res.TextDiagnosisDuval; }
		}

		public override string CaptureName { get { return "NewMeas_Record_DiagnosisTools_DuvalCaution"; } }
	}

	internal class DuvalInstructionSavedPresenter : DuvalInstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleViewResultsRecordDiagnosisInfo; }
		}

		public override string CaptureName { get { return "ViewResults_Record_DiagnosisTools_DuvalCaution"; } }
	}

	internal class ETRAGasPatternInstructionPresenter : DiagnosisInstructionPresenter
	{
		protected override string DiagnosisName
		{
			get { return Res.TitleETRAGasPattern; }
		}

		protected override string DiagnosisText
		{
			get { return Res.TextDiagnosisETRAPattern; }
		}

		public override string CaptureName { get { return "NewMeas_Record_DiagnosisTools_ETRAPatternCaution"; } }
	}

	internal class ETRAGasPatternInstructionSavedPresenter : ETRAGasPatternInstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleViewResultsRecordDiagnosisInfo; }
		}

		public override string CaptureName { get { return "ViewResults_Record_DiagnosisTools_ETRAPatternCaution"; } }
	}

	internal class ETRADiagramInstructionPresenter : DiagnosisInstructionPresenter
	{
		protected override string DiagnosisName
		{
			get { return Res.TitleETRADiagram; }
		}

		protected override string DiagnosisText
		{
			get { return Res.TextDiagnosisETRADiagram; }
		}

		public override string CaptureName { get { return "NewMeas_Record_DiagnosisTools_ETRADiargamCaution"; } }
	}

	internal class ETRADiagramInstructionSavedPresenter : ETRADiagramInstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleViewResultsRecordDiagnosisInfo; }
		}

		public override string CaptureName { get { return "ViewResults_Record_DiagnosisTools_ETRADiargamCaution"; } }
	}

	/// <summary>
	/// Shown when no analysis is available; Next is hidden.
	/// </summary>
	internal class NoAnalysisInstructionPresenter : InstructionPresenter
	{
		protected override bool VisibleNext { get { return false; } }

		protected override string StatusText
		{
			get { return Res.TitleNewMeasResultNoAnalysis; }
		}

		protected override string InstructionTitle
		{
			get { return Res.TextNoAnalysis; }
		}

		public override string CaptureName { get { return "NewMeas_Record_DiagnosisTools_NoAnalysis"; } }
	}

	internal class NoAnalysisInstructionSavedPresenter : NoAnalysisInstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleViewResultsRecordNoAnalysis; }
		}

		public override string CaptureName { get { return "ViewResults_Record_DiagnosisTools_NoAnalysis"; } }
	}

	/// <summary>
	/// Shown when there is no ETRA diagnosis; Next is hidden.
	/// </summary>
	internal class NoETRADiagnosisInstructionPresenter : InstructionPresenter
	{
		protected override bool VisibleNext { get { return false; } }

		protected override string StatusText
		{
			get { return Res.TitleNewMeasResultNoDiagnosis; }
		}

		protected override string InstructionTitle
		{
			get { return Res.TextNoDiagnosis; }
		}

		public override string CaptureName { get { return "NewMeas_Record_DiagnosisTools_ETRANoDiagnosis"; } }
	}

	internal class NoETRADiagnosisInstructionSavedPresenter : NoETRADiagnosisInstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleViewResultsRecordNoDiagnosis; }
		}

		public override string CaptureName { get { return "ViewResults_Record_DiagnosisTools_ETRANoDiagnosis"; } }
	}

	/// <summary>
	/// Fatal-error screen: Back is hidden and Home is disabled, while Next keeps the base setting.
	/// </summary>
	internal class MicRepairErrorPresenter : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleFatalError; }
		}

		protected override string InstructionTitle
		{
			get { return Res.TextMicRepairError; }
		}

		public override string CaptureName { get { return "NewMeas_FatalError_MicRepair"; } }
		protected override bool VisibleBack { get { return false; } }
		protected override bool EnableHome { get { return false; } }
	}


}
