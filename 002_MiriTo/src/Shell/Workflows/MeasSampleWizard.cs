/*
 * Runs the screen sequence of one sample measurement. The state field records which presenter is
 * on screen, and both user navigation (Back, Next, Home) and events from the measurement service
 * move it from one presenter to the next. FirstView creates the service, wires its events and
 * shows the bottle screen; Destroy detaches the handlers before calling
 * MeasCreator.DestroyService. The normal path goes from bottle install through optional filter and
 * probe screens and purge time to stage one, where service.Start begins the run. Injection,
 * error-check, overheating and fatal-error events then redirect the flow until a result or
 * clean-up screen, whose Next leaves the wizard.
 */
#region

using System;
using System.Windows.Forms;
using NLog;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Infrastructure.Measurements;
using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Interfaces;
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using MiriTo.UI.MVP;
using MiriTo.UI.Wizard;

#endregion

namespace MiriTo.Shell.Workflows
{
	/// <summary>
	/// Subscribe and Unsubscribe both take lock(this), so attaching and detaching the six service
	/// handlers never interleave.
	/// </summary>
	internal sealed class MeasSampleWizard : Wizard, IEventSubscriber
	{
		#region Declarations
		private static readonly Logger logger = LogManager.GetLogger("MeasSampleWizard");

		private enum State
		{
			InstallBottle,
			ChangeFilter,
			StageOne,
			InjectOil,
			StageTwo,
			ShowResult,
			InjectTimeout,
			CleanUp,
			CleanUpAndFlush,
			PurgeTime,
			TempProbe,
			ErrorCheckZero,
			ErrorCheckFinal,
			ErrorCheckCaution,
			ErrorCheckResolveZero,
			ErrorCheckResolveFinal,
			ErrorCheckCautionFinal,
			OilTooHot,
			MicRepair,
			MicRepairError,
			LowMoistError,
			CleanUpAndResult
		}

		/// <summary>
		/// Holds the screen now shown, and every switch below branches on it; only ShowView assigns
		/// it, except for the filter skip in Next.
		/// </summary>
		private State state;
		/// <summary>
		/// Becomes true after a confirmed cancel and makes every service handler return early; only
		/// Home's default branch resets it.
		/// </summary>
		private bool canceled = false;
		/// <summary>
		/// Stays null until FirstView, and Subscribe and Unsubscribe dereference it, so FirstView
		/// must run first.
		/// </summary>
		private OilGasService service;
		private readonly Hardware hw = Hardware.Instance;
		private readonly AppData appData = AppData.Instance;
		#endregion

		public MeasSampleWizard() {
			logger.Debug(logger.Name);
		}

		/// <summary>
		/// The service must exist before Subscribe attaches to it, and the first screen is shown
		/// only after the handlers are wired.
		/// </summary>
		public override void FirstView() {
			service = MeasCreator.CreateOilGas();
			Subscribe();
			ShowView(State.InstallBottle);
		}

		/// <summary>
		/// Throws on every call, so the wizard cannot be entered at its end.
		/// </summary>
		public override void LastView() {
			throw new Exception(String.Format("{0}.LastView was not defined!", logger.Name));
		}

		public override void Destroy() {
			base.Destroy();
			Unsubscribe();
			MeasCreator.DestroyService();
		}

		public void Subscribe() {
			logger.Debug("Subscribe");
			lock (this) {
				service.WaitSampleInjection += WaitOilInjectionHandler;
				service.WaitErrorCheckResponse += WaitErrorCheckResponseHandler;
				service.SampleInjectionTimeout += OilInjectionTimeoutHandler;
				service.Completed += ServiceCompletedHandler;
				service.FatalError += FatalErrorHandler;
				service.OilTooHot += OilTooHotHandler;
			}
		}

		public void Unsubscribe() {
			logger.Debug("Unsubscribe");
			lock (this) {
				service.WaitSampleInjection -= WaitOilInjectionHandler;
				service.WaitErrorCheckResponse -= WaitErrorCheckResponseHandler;
				service.SampleInjectionTimeout -= OilInjectionTimeoutHandler;
				service.Completed -= ServiceCompletedHandler;
				service.FatalError -= FatalErrorHandler;
				service.OilTooHot -= OilTooHotHandler;
			}
		}

		/// <summary>
		/// Stops the current presenter, records the new state and then starts that state's
		/// presenter; because state is set before the switch, a throw below leaves it holding the
		/// new value with no presenter running.
		/// </summary>
		private void ShowView(State nextState) {
			ViewManager.StopPresenter();
			state = nextState;
			switch (state) {
				case State.InstallBottle:
					// Unlike InjectOil below, a measurement type that is neither oil nor gas
					// throws here.
					if (appData.measType.IsOil()) {
						ViewManager.StartPresenter(new InstallOilBottleInstruction());
					} else if (appData.measType.IsGas()) {
						ViewManager.StartPresenter(new InstallGasBottleInstruction());
					} else {
						throw new Exception(String.Format(
							"MeasSampleWizard.ShowView::InstallBottle SampleType '{0}' is wrong.\nMust be Oil, Gas",
							appData.measType));
					}
					break;
				case State.StageOne:
					// Counts one probe each time stage one is shown, and only Next from PurgeTime
					// leads here.
					AppConf.IncrementProbeCount();
					ViewManager.StartPresenter(new OilMeasStageOnePresenter());
					break;
				case State.InjectOil:
					// Any type that is not oil gets the gas instruction.
					var injectPresenter = appData.measType.IsOil()
						? (Presenter) new InjectOilInstruction()
						: new InjectGasInstruction();
					ViewManager.StartPresenter(injectPresenter);
					break;
				case State.StageTwo:
					ViewManager.StartPresenter(new OilMeasStageTwoPresenter());
					break;
				case State.ShowResult:
					ViewManager.StartPresenter(new ViewResultNewMeasPresenter());
					break;
				case State.ChangeFilter:
					ViewManager.StartPresenter(new FilterChangePresenter());
					break;
				case State.InjectTimeout:
					ViewManager.StartPresenter(new InjectTimeoutInstruction());
					break;
				case State.CleanUp:
					ViewManager.StartPresenter(new CleanUpInstruction());
					break;
				case State.CleanUpAndFlush:
					ViewManager.StartPresenter(new CleanUpAndFlushInstruction());
					break;
				case State.CleanUpAndResult:
					ViewManager.StartPresenter(new CleanUpInstructionResult());
					break;
				case State.PurgeTime:
					ViewManager.StartPresenter(new TypePurgeTimePresenter());
					break;
				case State.TempProbe:
					ViewManager.StartPresenter(new TempProbePresenter());
					break;
				case State.ErrorCheckZero:
					ViewManager.StartPresenter(new ErrorCheckZeroPresenter());
					break;
				case State.ErrorCheckFinal:
					ViewManager.StartPresenter(new ErrorCheckFinalPresenter());
					break;
				case State.ErrorCheckCaution:
					ViewManager.StartPresenter(new ErrorCheckCautionAmbientPresenter());
					break;
				// Both resolve states use the same presenter; they are kept apart so that Back
				// returns to the matching zero or final check.
				case State.ErrorCheckResolveZero:
					ViewManager.StartPresenter(new ErrorCheckResolvePresenter());
					break;
				case State.ErrorCheckResolveFinal:
					ViewManager.StartPresenter(new ErrorCheckResolvePresenter());
					break;
				case State.ErrorCheckCautionFinal:
					ViewManager.StartPresenter(new ErrorCheckCautionAmbientFinalPresenter());
					break;
				case State.OilTooHot:
					ViewManager.StartPresenter(new OilTempEqualPresenter());
					break;
				case State.MicRepair:
					ViewManager.StartPresenter(new MicRepairPresenter());
					break;
				case State.MicRepairError:
					ViewManager.StartPresenter(new MicRepairErrorPresenter());
					break;
				case State.LowMoistError:
					ViewManager.StartPresenter(new LowMoistInstruction());
					break;
				default:
					throw new Exception(String.Format("{0}.ShowView for {1} was not defined!", logger.Name, state));
			}
		}

		#region Navigation methods
		/// <summary>
		/// Only seven states define Back; pressing it in any other state throws.
		/// </summary>
		public override void Back() {
			logger.Debug(String.Format("Back|state {0}", state));
			switch (state) {
				case State.InstallBottle:
					WizardBack();
					break;
				case State.PurgeTime:
					ShowView(State.InstallBottle);
					break;
				case State.ErrorCheckZero:
					ShowView(State.ErrorCheckResolveZero);
					break;
				case State.ErrorCheckFinal:
					ShowView(State.ErrorCheckResolveFinal);
					break;
				case State.ErrorCheckResolveZero:
					ShowView(State.ErrorCheckZero);
					break;
				case State.ErrorCheckResolveFinal:
					ShowView(State.ErrorCheckFinal);
					break;
				case State.CleanUpAndFlush:
					// Back on the flush screen records that a flush is required before leaving,
					// whereas Next on the same screen leaves without setting it.
					appData.SystemFlushRequried = true;
					WizardNext();
					break;
				default:
					throw new Exception(String.Format("{0}.Back for {1} was not defined!", logger.Name, state));
			}
		}

		public override void Next() {
			logger.Debug(String.Format("Next|state {0}", state));
			switch (state) {
				case State.InstallBottle:
					// With the warning off, state jumps to ChangeFilter without showing it, and
					// the recursive Next goes straight to the probe check.
					if (AppConf.CheckFilterWarning) {
						ShowView(State.ChangeFilter);
					} else {
						state = State.ChangeFilter;
						Next();
					}
					break;
				case State.ChangeFilter:
					ShowView(hw.IsTemperatureProbeConnected() ? State.PurgeTime : State.TempProbe);
					break;
				case State.TempProbe:
					ShowView(State.PurgeTime);
					break;
				case State.PurgeTime:
					ShowView(State.StageOne);
					// The view switches before Start so that state is already StageOne when the
					// service raises WaitErrorCheckResponse, which accepts only StageOne or
					// StageTwo.
					service.Start();
					break;
				case State.StageOne:
					ShowView(State.InjectOil);
					break;
				case State.InjectOil:
					ShowView(State.StageTwo);
					// Again the state becomes StageTwo before the user event is signalled, so
					// handlers that fire afterwards see the second stage.
					service.SetUserEvent();
					break;
				case State.OilTooHot:
					ShowView(State.StageTwo);
					break;
				case State.StageTwo:
					ShowView(State.ShowResult);
					break;
				case State.InjectTimeout:
					ShowView(State.CleanUp);
					break;
				case State.ErrorCheckZero:
					ShowView(State.ErrorCheckCaution);
					break;
				case State.ErrorCheckCaution:
					// Only signals the service; the screen changes when the service's next event
					// arrives.
					service.SetUserEvent();
					break;
				case State.ErrorCheckFinal:
					// An ambient error adds a caution screen, and that screen's Next sends the
					// signal instead.
					if (appData.errorData.ambient_error) {
						ShowView(State.ErrorCheckCautionFinal);
					} else {
						service.SetUserEvent();
					}
					break;
				case State.ErrorCheckCautionFinal:
					service.SetUserEvent();
					break;
				case State.ShowResult:
					ShowView(State.CleanUpAndResult);
					break;
				case State.MicRepair:
				case State.MicRepairError:
					ShowView(State.CleanUp);
					break;
				case State.LowMoistError:
					ShowView(State.CleanUp);
					break;
				case State.CleanUp:
				case State.CleanUpAndFlush:
				case State.CleanUpAndResult:
					WizardNext();
					break;
				default:
					throw new Exception(String.Format("{0}.Next for {1} was not defined!", logger.Name, state));
			}
		}

		/// <summary>
		/// Cancels the service once the user confirms, then chooses a screen. Early states leave
		/// the wizard, running stages go to clean-up, caution screens go to clean-up with flush,
		/// and any other state restarts at the bottle screen.
		/// </summary>
		public override void Home() {
			if (!IsCancelConfirmed) {
				return;
			}
			logger.Debug(String.Format("Home|state {0}", state));
			logger.Error(String.Format("Canceled|{0}|state {1}", appData.measType, state));
			service.Cancel();
			switch (state) {
				case State.InstallBottle:
				case State.StageOne:
				case State.InjectOil:
				case State.CleanUp:
					WizardHome();
					break;
				case State.StageTwo:
				case State.OilTooHot:
					ShowView(State.CleanUp);
					break;
				case State.ErrorCheckCaution:
				case State.ErrorCheckCautionFinal:
					ShowView(State.CleanUpAndFlush);
					break;
				default:
					// Clearing the flag makes the handlers act again and lets the next Home ask
					// again.
					canceled = false;
					ShowView(State.InstallBottle);
					break;
			}
		}
		#endregion

		/// <summary>
		/// Asks at most once; after a Yes the flag stays set until the wizard returns to the bottle
		/// screen for a new start, and a No lets the question be asked again.
		/// </summary>
		private bool IsCancelConfirmed {
			get {
				if (canceled) { return canceled; }
				canceled = MsgBox.ShowModal(Res.MsgCancelProgress, Res.BtnYes, Res.BtnNo).Equals(DialogResult.Yes);
				return canceled;
			}
		}

		#region FSM Event Subscription
		/// <summary>
		/// Every handler returns at once after a confirmed cancel, so late service events cannot
		/// change the screen.
		/// </summary>
		public void WaitOilInjectionHandler(object sender, EventArgs e) {
			if (canceled) { return; }
			logger.Debug("WaitInjectionHandler");
			ShowView(State.InjectOil);
		}

		public void WaitErrorCheckResponseHandler(object sender, EventArgs e) {
			if (canceled) { return; }
			logger.Debug("WaitErrorCheckResponseHandler");
			// Non-ambient errors show the check screen, otherwise the caution screen; for example,
			// in StageTwo with non_ambient_error false this shows ErrorCheckCautionFinal.
			if (state == State.StageOne) {
				ShowView(appData.errorData.non_ambient_error ? State.ErrorCheckZero : State.ErrorCheckCaution);
			} else if (state == State.StageTwo) {
				ShowView(appData.errorData.non_ambient_error ? State.ErrorCheckFinal : State.ErrorCheckCautionFinal);
			} else {
				throw new Exception(String.Format("MeasSampleWizard.WaitErrorCheckResponseEvent invalid state {0}", state));
			}
		}

		public void OilInjectionTimeoutHandler(object sender, EventArgs e) {
			if (canceled) { return; }
			logger.Debug("OilInjectionTimeoutHandler");
			// Shows the timeout screen first, then cancels the service.
			ShowView(State.InjectTimeout);
			service.Cancel();
		}

		public void ServiceCompletedHandler(object sender, EventArgs e) {
			if (canceled) { return; }
			logger.Debug("CompletedHandler");
			// Completion in any state not listed is ignored and leaves the screen unchanged.
			switch (state) {
				case State.StageTwo:
				case State.ErrorCheckFinal:
				case State.ErrorCheckCautionFinal:
					ShowView(State.ShowResult);
					break;
				case State.MicRepair:
					// App data is saved before mic_repair_error is read to choose between the
					// error screen and clean-up.
					Database.Instance.SaveAppData();
					ShowView(appData.errorData.mic_repair_error ? State.MicRepairError : State.CleanUp);
					break;
				case State.LowMoistError:
					ShowView(State.CleanUp);
					break;
			}
		}

		public void FatalErrorHandler(object sender, EventArgs e) {
			if (canceled) { return; }
			logger.Debug("FatalErrorHandler");
			// The service is canceled and results saved before a screen is picked; mic_error is
			// checked first, so with both flags set MicRepair wins.
			service.Cancel();
			appData.SaveToResults();
			if (appData.errorData.mic_error) {
				ShowView(State.MicRepair);
			} else if (appData.errorData.low_moist_error) {
				ShowView(State.LowMoistError);
			} else {
				throw new Exception(String.Format("MeasSampleWizard.FatalErrorHandler unknown error! Current state {0}",
					state));
			}
		}

		/// <summary>
		/// Next from this screen returns to StageTwo, while Home sends it to clean-up.
		/// </summary>
		public void OilTooHotHandler(object sender, EventArgs e) {
			if (canceled) { return; }
			logger.Debug("OilTooHotHandler");
			ShowView(State.OilTooHot);
		}
		#endregion
	}
}
