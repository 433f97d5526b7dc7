/*
 * Main menu screen with seven large buttons and a label along the bottom. Each button's MouseDown
 * calls the matching presenter action. The presenter sets the captions and the label's text and
 * colour through write-only properties, and the view hides its bars.
 */
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
  [DesignTimeVisible(false)]
  internal partial class ViewMain : View<MainPresenter>
  {
    public ViewMain()
    {
      InitializeComponent();

      // The font is set here in code, and the alignment repeats the designer setting.
      labBeta.Font = new Font("Tahoma", 12, FontStyle.Regular);
      labBeta.TextAlign = ContentAlignment.TopCenter;

      // Connect events ...

      btnNewMeas.MouseDown += (b, c) => presenter.NewMeasurement();
      btnResults.MouseDown += (b, c) => presenter.Results();
      btnSelfTest.MouseDown += (b, c) => presenter.SelfTest();
      // The Settings button calls Setup and the Config button calls System, and the caption
      // setters below use the same pairing.
      btnSettings.MouseDown += (b, c) => presenter.Setup();
      btnConfig.MouseDown += (b, c) => presenter.System();
      btnPCSync.MouseDown += (b, c) => presenter.PCSync();
      btnExit.MouseDown += (b, c) => presenter.Exit();
    }

    public string BtnNewMeasText { set { btnNewMeas.Text = value; } }
    public string BtnViewResultsText { set { btnResults.Text = value; } }
    public string BtnSelfTestText { set { btnSelfTest.Text = value; } }
    public string BtnSetupText { set { btnSettings.Text = value; } }
    public string BtnSystemText { set { btnConfig.Text = value; } }
    public string BtnPCSyncText { set { btnPCSync.Text = value; } }
    public string BtnExitText { set { btnExit.Text = value; } }

    public string BetaText { set { labBeta.Text = value; } }
    /// <summary>
    /// True uses the style's warning colour, and false goes back to the normal foreground colour.
    /// </summary>
    public bool BetaColorRed { set { labBeta.ForeColor = value ? ObtenexStyle.WarningColor : ObtenexStyle.ForeColor; } }
  }
}
