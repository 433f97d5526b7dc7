/*
 * Info-panel screen that lists the conditions of the stored view-results filter as label/value
 * rows. Next is hidden, so the screen only displays them.
 */
using System.Collections.Generic;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
	class FilterViewAllPresenter : InfoPanelPresenter
	{
		/// <summary>
		/// Fetched from the store once, when the presenter is constructed.
		/// </summary>
		protected readonly ProbeFilter filter = Database.Instance.Store.FilterGet(ProbeFilter.ViewResults);

		protected override bool VisibleNext
		{
			get { return false; }
		}
		protected override string StatusText
		{
			get
			{
				return Res.TitleResultFilterViewAll;
			}
		}
		public override string CaptureName
		{
			get { return "ViewResults_Filter_ViewAll"; }
		}
		protected override IEnumerable<TextPairItem> Items
		{
			// In screen-capture mode, rows come from a throwaway filter with sample values instead
			// of the stored one.
			get
			{
				// avoid breaking real filter (if any)
				return AppConf.ScreenCapture
					? new ProbeFilter("capture")
					{
						EquipType = EquipmentType.Transformer,
						EquipName = "equip_1"
					}.GetTextPairItems()
					: filter.GetTextPairItems();
			}
		}
	}
}
