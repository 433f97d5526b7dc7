/*
 * Shows one wizard step that displays a named value as the caption of a type button, with optional
 * minus and plus buttons beside it. Presses on these three buttons go straight to the presenter,
 * which writes the new value and button states back through Value, EnablePlus and EnableMinus.
 */
using System.Drawing;
using MiriTo.Resources;
using MiriTo.Shell.Presenters;

#region Using directives

using System.ComponentModel;
using System.Windows.Forms;
using MiriTo.UI;

#endregion

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal partial class ViewTypeValue : ViewWizard<TypeValuePresenter>
    {
        /// <summary>
        /// ctor
        /// </summary>
        public ViewTypeValue()
        {
            InitializeComponent();

            // The handlers read presenter only when a button is pressed, so AssignPresenter must
            // have set it before the first press.
            btnChange.MouseDown += (b, c) => presenter.TypeValue();
            btnMinus.MouseDown += (b, c) => presenter.OnClickMinus();
            btnPlus.MouseDown += (b, c) => presenter.OnClickPlus();

            btnMinus.Visible = false;
            btnPlus.Visible = false;

            // The designer gave both buttons placeholder captions, and clearing them leaves only
            // the image on each button face.
            btnMinus.Text = string.Empty;
            btnPlus.Text = string.Empty;
        }

        public string InstructionTitle
        {
            set { obtenexInstruction.Title = value; }
        }

        public string InstructionText
        {
            set { obtenexInstruction.Instruction = value; }
        }

        public string ValueNameText
        {
            set { labValueName.Text = value; }
        }

        public string Value
        {
            // The value lives only in the button caption, so reading it returns whatever text was
            // last set.
            get { return btnChange.Text; }
            set { btnChange.Text = value; }
        }

        public void HidePlusMinus()
        {
            btnMinus.Visible = false;
            btnPlus.Visible = false;
        }

        public void ShowPlusMinus()
        {
            btnMinus.Visible = true;
            btnPlus.Visible = true;
            btnMinus.Image = R.btn_minus;
            btnMinus.ImageAlign = ObtenexButton.Align.Center;

            btnPlus.Image = R.btn_plus;
            btnPlus.ImageAlign = ObtenexButton.Align.Center;

            
        }

        public bool EnableMinus
        {
            set { btnMinus.Enabled = value; }
        }

        public bool EnablePlus
        {
            set { btnPlus.Enabled = value; }
        }
    }
}
