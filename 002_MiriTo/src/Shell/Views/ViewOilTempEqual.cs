/*
 * Wizard page with an instruction text, a current-value text and a progress bar that shows
 * remaining time. The presenter drives all of them through write-only setters and can show or hide
 * the bar.
 */
using System.ComponentModel;
using System.Windows.Forms;

using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
  [DesignTimeVisible(false)]
  internal partial class ViewOilTempEqual : ViewWizard<OilTempEqualPresenter>
  {
    public ViewOilTempEqual()
    {
      InitializeComponent();
    }

    public string InstrText { set { instr.Title = value; } }
    public string CurrentText { set { current.Title = value; } }

    public string TimeRemainingText { set { progress.TimeRemainingText = value; } }
    public int ProgressBarValue { set { progress.Value = value; } }
    public int ProgressBarMaximum { set { progress.Maximum = value; } }

    public void ShowProgressBar()
    {
      // Visibility is written only when it actually changes.
      if (!progress.Visible) progress.Visible = true;
    }

    public void HideProgressBar()
    {
      if (progress.Visible) progress.Visible = false;
    }
  }
}
