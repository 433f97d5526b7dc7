/*
 * Base for screens that show only a list of label/value pairs. After the base start, the
 * subclass's Items are handed to the view.
 */
using System.Collections.Generic;
using MiriTo.UI;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
	abstract class InfoPanelPresenter : PresenterWizard<ViewInfoPanel>
	{
		protected abstract IEnumerable<TextPairItem> Items { get; }

		protected override void OnStart()
		{
			base.OnStart();
			view.Items = Items;
		}
	}
}
