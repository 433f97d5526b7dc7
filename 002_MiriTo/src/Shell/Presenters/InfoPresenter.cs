/*
 * Base for screens that show an instruction text above a list of label/value pairs, both pulled
 * from the subclass when the screen starts.
 */
using System.Collections.Generic;
using MiriTo.UI;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
	abstract class InfoPresenter : PresenterWizard<ViewInfo>
	{
		protected abstract string InstructionText { get; }
		protected abstract IEnumerable<TextPairItem> Items { get; }

		/// <summary>
		/// Does nothing by default; subclasses override it to handle clicks.
		/// </summary>
		public virtual void OnClick()
		{
			
		}

		protected override void OnStart()
		{
			base.OnStart();
			view.InstructionText = InstructionText;
			view.Items = Items;
		}
	}
}
