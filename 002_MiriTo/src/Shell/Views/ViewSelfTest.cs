/*
 * Lays out four large buttons and sends each press straight to the matching presenter method.
 * Write-only properties let the presenter replace the captions set in the designer.
 */
using System.ComponentModel;

using MiriTo.Shell.Presenters;

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal partial class ViewSelfTest : ViewWizard<SelfTestPresenter>
    {
        public ViewSelfTest()
        {
            InitializeComponent();

            // These handlers run on MouseDown, so each test starts when the button is pressed.
            btnSystemCheck.MouseDown += (b, c) => presenter.SystemCheck();
            btnSystemFlush.MouseDown += (b, c) => presenter.SystemFlush();
            btnLeakTest.MouseDown += (b, c) => presenter.LeakTest();
            btnViewHistory.MouseDown += (b, c) => presenter.ViewHistory();
        }

        public string BtnSystemCheckText
        {
            set { btnSystemCheck.Text = value; }
        }

        public string BtnSystemFlushText
        {
            set { btnSystemFlush.Text = value; }
        }

        public string BtnLeakTestText
        {
            set { btnLeakTest.Text = value; }
        }

        public string BtnViewHistoryText
        {
            set { btnViewHistory.Text = value; }
        }
    }
}
