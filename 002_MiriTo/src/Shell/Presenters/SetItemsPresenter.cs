/*
 * Base for the wizard steps that edit the ViewResults filter. Pairs of GetText and GetResetEnable
 * overloads turn each kind of filter value into its display text and into whether its reset button
 * is enabled. Null or empty strings, non-positive numbers, the None enum members, and MinValue or
 * MaxValue dates all count as no restriction. The OnSetN and OnResetN pairs are empty hooks for
 * six rows that subclasses override.
 */
using System;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.Helpers;
using MiriTo.Resources;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
	internal abstract class SetItemsPresenter : PresenterWizard<ViewSetItems>
	{
		protected readonly ProbeFilter filter = Database.Instance.Store.FilterGet(ProbeFilter.ViewResults);

		protected string GetText(string item)
		{
			// A null or empty value shows the "all" text and keeps reset disabled.
			return string.IsNullOrEmpty(item) ? Res.TextFilterAll : item;
		}

		protected bool GetResetEnable(string item)
		{
			return !string.IsNullOrEmpty(item);
		}

		protected string GetText(int item)
		{
			// Zero and negative numbers count as unset, while 5 shows as "5".
			return item > 0 ? item.ToString() : Res.TextFilterAll;
		}

		protected bool GetResetEnable(int item)
		{
			return item > 0;
		}

		protected string GetText(EquipmentType item)
		{
			return !item.Equals(EquipmentType.None) ? item.ToString() : Res.TextFilterAll;
		}

		protected bool GetResetEnable(EquipmentType item)
		{
			return !item.Equals(EquipmentType.None);
		}

		protected string GetText(MeasType item)
		{
			return !item.Equals(MeasType.None) ? item.GetTypeName() : Res.TextFilterAll;
		}

		protected bool GetResetEnable(MeasType item)
		{
			return !item.Equals(MeasType.None);
		}

		protected string GetText(OilType item)
		{
			return !item.Equals(OilType.None) ? item.GetTypeName() : Res.TextFilterAll;
		}

		protected bool GetResetEnable(OilType item)
		{
			return !item.Equals(OilType.None);
		}

		protected string GetText(DateTime start, DateTime end)
		{
			// MinValue marks an open start and MaxValue an open end. For example, a MinValue start
			// with a real end uses the "to" text with only the end date.
			if (start == DateTime.MinValue && end == DateTime.MaxValue)
				return Res.TextFilterAll;
			if (start != DateTime.MinValue && end != DateTime.MaxValue)
				return string.Format(Res.FilterDateFromTo, start.ToDateText(), end.ToDateText());
			if (start == DateTime.MinValue)
				return string.Format(Res.FilterDateTo, end.ToDateText());
			return string.Format(Res.FilterDateFrom, start.ToDateText());
		}

		protected bool GetResetEnable(DateTime start, DateTime end)
		{
			// Reset is enabled when either end of the range is set.
			return start != DateTime.MinValue || end != DateTime.MaxValue;
		}

		/// <summary>
		/// Six set and reset pairs, numbered 0 to 5, do nothing by default so a subclass overrides
		/// only the rows it uses.
		/// </summary>
		public virtual void OnSet0() { }

		public virtual void OnReset0() { }

		public virtual void OnSet1() { }

		public virtual void OnReset1() { }

		public virtual void OnSet2() { }

		public virtual void OnReset2() { }

		public virtual void OnSet3() { }

		public virtual void OnReset3() { }

		public virtual void OnSet4() { }

		public virtual void OnReset4() { }

		public virtual void OnSet5() { }

		public virtual void OnReset5() { }
	}
}
