/*
 * Shows a from/to date pair in the wizard: the presenter pushes captions and date texts through
 * write-only properties, and pressing either date button calls back into the presenter to choose
 * that date.
 */
using MiriTo.Shell.Presenters;
using System.Windows.Forms;

namespace MiriTo.Shell.Views
{
    [System.ComponentModel.DesignTimeVisible(false)]
    partial class ViewDateSpan : ViewWizard<DateSpanPresenter>
    {
        public ViewDateSpan()
        {
            InitializeComponent();

            // MouseDown fires on the press itself, with any mouse button, before release.
            this.btnFromDate.MouseDown += (object b, MouseEventArgs c) => { this.presenter.SetFromDate(); };
            this.btnToDate.MouseDown += (object b, MouseEventArgs c) => { this.presenter.SetToDate(); };
        }

        public string FromDateText
        {
            set { this.labFromDate.Text = value; }
        }

        public string ToDateText
        {
            set { this.labToDate.Text = value; }
        }

        public string FromDateValueText
        {
            set { this.btnFromDate.Text = value; }
        }

        public string ToDateValueText
        {
            set { this.btnToDate.Text = value; }
        }
    }
}
