/*
 * Switches between the application's top-level flows. Start shows the main presenter, clears
 * AppData, and subscribes to temperature-control notifications, which update the active view's
 * icons. Each OnX method records CurrentFlow, stores a new Workflow and starts it. The Completed
 * event of that Workflow calls FlowCompletedHandler, which detaches itself and calls Start again.
 * Start(Form) must be called first, because Shutdown closes the form it stores.
 */
using System;
using System.Windows.Forms;
using NLog;
using MiriTo.UI.Wizard;
using MiriTo.UI.MVP;
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using MiriTo.Infrastructure.Services;
using MiriTo.Infrastructure.Calculations;

namespace MiriTo.Shell.Workflows
{
    internal static class WorkflowService
    {
        private static readonly Logger logger;
        /// <summary>
        /// Null until Start(Form) is called. Shutdown relies on it being set.
        /// </summary>
        private static Form containerForm;

        public enum Flow
        {
            None,
            Meas,
            View,
            Test,
            Setup,
            System,
            PCSync
        }

        public static Workflow workflow { get; private set; }

        static WorkflowService()
        {
            logger = LogManager.GetLogger("WorkflowService");
            logger.Debug(logger.Name);
        }

        public static Flow CurrentFlow { get; private set; }

        public static void Start(Form form)
        {
            containerForm = form;
            Start();
        }

        static void Start()
        {
            logger.Debug("Start");
            // CurrentFlow returns to None each time control comes back to the main screen.
            CurrentFlow = Flow.None;

            ViewManager.StopPresenter();
            ViewManager.StartPresenter(new MainPresenter());
            AppData.Instance.Cleanup();

            // This handler is re-added on every call, including each return from a flow, so any
            // earlier subscription is removed first; OnShutdown removes it for good.
            Infrastructure.Services.TempControl.Notification -= TempControlOnNotification;
            Infrastructure.Services.TempControl.Notification += TempControlOnNotification;
            Infrastructure.Services.TempControl.Start();
        }

        /// <summary>
        /// Notifications can arrive off the UI thread, so control updates are marshalled through
        /// EventInvoker. If the active view is not a ObtenexView, nothing is shown.
        /// </summary>
        private static void TempControlOnNotification ( object sender, TempControlEventArgs e )
        {
            try
            {
                ObtenexView v = ViewManager.Workspace.ActiveSmartPart as ObtenexView;
                if ( v != null )
                {
                    ViewManager.EventInvoker.Invoke ( new Action ( ( ) =>
                        {
                            // An icon shows only when both the configuration flag and the event
                            // flag are true. Example: with TempCtrlShowIconFanIr false, the IR and
                            // fan icons stay hidden whatever e reports.
                            v.ShowIrIcon = AppConf.TempCtrlShowIconFanIr && e.Ir;
                            v.ShowFanIcon = AppConf.TempCtrlShowIconFanIr && e.Fan;
                            v.ShowSyringeIcon = AppConf.TempCtrlShowIconSyringe && e.Syringe;
                            // The syringe configuration flag also decides whether the notification
                            // text is shown.
                            v.IconText = AppConf.TempCtrlShowIconSyringe ? e.Text : string.Empty;
                            v.UpdateIcons ( );
                        } ) );
                }
            }
            catch ( Exception )
            { }
        }

        private static void AddFlow(Workflow w)
        {
            // Each new flow replaces the stored reference. FlowCompletedHandler unsubscribes from
            // whichever workflow this field holds when it runs.
            workflow = w;
            workflow.Completed += FlowCompletedHandler;
            workflow.Start();
        }

        public static void OnMeasurement ( )
        {
            CurrentFlow = Flow.Meas;
            AddFlow ( new MainMeasFlow ( ) );
            // Measurement, self-test, system and flush call NotifyLimitsChanged after starting
            // their flow. Results, setup and PC sync do not.
            ErrorCheck.NotifyLimitsChanged ( );
        }

        public static void OnResults()
        {
            CurrentFlow = Flow.View;
            AddFlow(new MainViewResultsFlow());
        }
        
        public static void OnSelfTest()
        {
            CurrentFlow = Flow.Test;
            AddFlow(new MainSelfTestFlow());
            ErrorCheck.NotifyLimitsChanged ( );
        }

        public static void OnSetup()
        {
            CurrentFlow = Flow.Setup;
            AddFlow(new MainSetupFlow());
        }

        public static void OnSystem()
        {
            CurrentFlow = Flow.System;
            AddFlow(new MainSystemFlow());
            ErrorCheck.NotifyLimitsChanged ( );
        }

        public static void OnPCSync ( )
        {
            CurrentFlow = Flow.PCSync;
            AddFlow ( new WorkflowSingle ( new WizardSingle ( new PCSyncPresenter ( ) ) ) );
        }

        public static void OnShutdown()
        {
            // Notifications are detached and temperature control is stopped before the goodbye
            // flow starts. CurrentFlow keeps its previous value.
            Infrastructure.Services.TempControl.Notification -= TempControlOnNotification;
            Infrastructure.Services.TempControl.Stop();
            AddFlow(new WorkflowSingle(new WizardSingle(new GoodbyePresenter())));
        }

        public static void Shutdown()
        {
            // Throws if Start(Form) was never called, because containerForm is then null.
            containerForm.Close();
        }

        public static void OnRunSystemFlush()
        {
            // The flush flow reports itself as Flow.Test, the same value the self-test flow uses.
            CurrentFlow = Flow.Test;
            AddFlow ( new WorkflowSingle ( new SystemTestWizard ( ) ) );
            ErrorCheck.NotifyLimitsChanged ( );
        }

        private static void FlowCompletedHandler(object sender, EventArgs e)
        {
            logger.Debug("FlowCompletedHandler");
            workflow.Completed -= FlowCompletedHandler;
            // Completing any flow, the goodbye flow included, runs Start, which shows the main
            // presenter again.
            Start();
        }
    }
}
