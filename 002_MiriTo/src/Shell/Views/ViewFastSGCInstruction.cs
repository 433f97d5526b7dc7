/*
 * Wraps an instruction panel with a log path button, a total value with minus and plus buttons,
 * and a total button. Every button press goes straight to a presenter handler, and every property
 * only writes text or enabled state into a control.
 */
using System.ComponentModel;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
	[DesignTimeVisible(false)]
	internal partial class ViewFastSGCInstruction : ViewWizard<Presenters.FastSGCInstructionPresenter>
	{
		public ViewFastSGCInstruction()
		{
			InitializeComponent();
			// Handlers read presenter at press time.
			btnMinus.MouseDown += (b, c) => { presenter.OnMinus(); };
			btnPlus.MouseDown += (b, c) => { presenter.OnPlus(); };
			btnTotal.MouseDown += (b, c) => { presenter.OnTotal(); };
			btnLogPath.MouseDown += (b, c) => { presenter.OnLogPath(); };
		}
		#region Properties
		public string InstructionText
		{
			set { obtenexInstruction.Instruction = value; }
		}

		public string TotalText
		{
			set { labTotal.Text = value; }
		}

		public string TotalButtonText
		{
			set { btnTotal.Text = value; }
		}

		public string LogPathText
		{
			set { labLogPath.Text = value; }
		}

		public string LogPathButtonText
		{
			set { btnLogPath.Text = value; }
		}

		public bool ButtonMinusEnabled
		{
			set { btnMinus.Enabled = value; }
		}

		public bool ButtonLogPathEnabled
		{
			set { btnLogPath.Enabled = value; }
		}
		#endregion
	}
}
