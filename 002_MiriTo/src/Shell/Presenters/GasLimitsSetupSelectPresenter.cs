/*
 * Adapts the gas-limits selection list for the setup wizard: the Next button is hidden, and
 * choosing an entry to edit advances the wizard instead of opening an editor.
 */
using MiriTo.Infrastructure.Services;
using MiriTo.Resources;
using MiriTo.UI;
using MiriTo.UI.Wizard;

namespace MiriTo.Shell.Presenters
{
	internal class GasLimitsSetupSelectPresenter : GasLimitsSelectPresenter
	{
		protected override string StatusText
		{
			get { return string.Format("{0} > {1}", Res.TitleSetup, Res.TitleGasLimits); }
		}

		public override string CaptureName { get { return "Setup_GasLimits"; } }
		protected override bool VisibleNext { get { return false; } }

		public override void Edit(string name)
		{
			Workflow.wizard.Next();
		}
	}
}
