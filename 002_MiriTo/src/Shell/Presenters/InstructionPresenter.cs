/*
 * Base for single-instruction screens, where subclasses override only the title, text and warning.
 * OnStart copies these into the view after the base start. By default the title is the generic
 * instructions text and the text and warning are empty.
 */
using MiriTo.Resources;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
	abstract class InstructionPresenter : PresenterWizard<ViewInstruction>
	{
		protected virtual string InstructionTitle
		{
			get { return Res.TextInstructions; }
		}
		protected virtual string InstructionText
		{
			get { return string.Empty; }
		}
		protected virtual string InstructionWarning
		{
			get { return string.Empty; }
		}
		protected override void OnStart()
		{
			base.OnStart();
			view.InstructionTitle = InstructionTitle;
			view.InstructionText = InstructionText;
			view.InstructionWarning = InstructionWarning;
		}
	}
}
