/*
 * Pages through the probe results selected by the stored view-results filter and exposes the
 * current page as a bindable list. UpdateFilter must run after construction or Rebind: it applies
 * the filter, counts the matches and loads the first page. Next and Back then move between pages,
 * and Delete removes one probe while refilling the page. Each change to the held items raises
 * ListChanged on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MiriTo.UI;
using MiriTo.DAL.BusinessObjects;
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;
using MiriTo.Shell.Helpers;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Shell.BusinessObjects
{
	internal sealed class ProbePages : IBindListData
	{
		/// <summary>
		/// A single shared instance, created on first access through the nested holder class.
		/// </summary>
		public static ProbePages Instance { get { return Nested.instance; } }

		private readonly IDataStore Store;
		private readonly ProbeProxy Probes;
		private ProbeFilter Filter;

		public int SelectedIndex { get; set; }
		public int ItemsPerPage { get; set; }
		public int CurrentPage { get; private set; }
		public int TotalPages { get; private set; }
		public int TotalProbes { get; private set; }

		private readonly List<TableProbe> items;

		public bool HasError(int index)
		{
			return items[index].errors;
		}

		public int GetPrimaryKey(int index)
		{
			return items[index].id;
		}

		private ProbePages()
		{
			ItemsPerPage = 12;
			CurrentPage = 0;
			SelectedIndex = 0;

			items = new List<TableProbe>(ItemsPerPage);

			Store = Database.Instance.Store;
			Probes = Database.Instance.Probes;
			Filter = Database.Instance.Store.FilterGet(ProbeFilter.ViewResults);
		}

		/// <summary>
		/// Ceiling division. For example, 25 probes at 12 per page gives 2, and since 24 &lt; 25 it
		/// rises to 3. Zero probes gives zero pages.
		/// </summary>
		private void UpdateTotalPages()
		{
			TotalPages = TotalProbes / ItemsPerPage;

			if (TotalPages * ItemsPerPage < TotalProbes)
				TotalPages++;
		}

		/// <summary>
		/// Fetches a fresh view-results filter after dropping the cached one. The new filter may
		/// not be applied yet, so UpdateFilter should follow.
		/// </summary>
		public void Rebind()
		{
			//filters were recreated, reload view results filter
			Database.Instance.Store.FilterDrop(ProbeFilter.ViewResults);
			Filter = Database.Instance.Store.FilterGet(ProbeFilter.ViewResults);
		}

		public void UpdateFilter()
		{
			if (Filter.IsApplied == false)
			{
				Store.FilterApply(Filter.Name);
			}

			SelectedIndex = 0;
			TotalProbes = Store.FilterCountItems(Filter.Name);
			UpdateTotalPages();

			items.Clear();
			ListChanged.FireInUIThread(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
			// Starting at -1 lets Next load page 0. With zero pages, Next does nothing and
			// CurrentPage stays -1 with an empty list.
			CurrentPage = -1;

			Next();
		}

		public void Back()
		{
			if (CurrentPage > 0)
			{
				CurrentPage--;
				LoadItems();
			}
		}

		public void Next()
		{
			if (CurrentPage + 1 < TotalPages)
			{
				CurrentPage++;
				LoadItems();
			}
		}

		private void LoadItems()
		{
			items.Clear();
			// The offset is page times page size, so page 2 at 12 per page skips 24 items.
			items.AddRange(Store.FilterGetItems(Filter.Name, CurrentPage * ItemsPerPage, ItemsPerPage));

			ListChanged.FireInUIThread(this, new ListChangedEventArgs(ListChangedType.Reset, -1));

			PrintItems();
		}

		public void Delete(int index)
		{
			if (index < 0 || index >= items.Count)
				return;

			TableProbe item = items.ElementAt(index);

			// The probe is deleted before the check below so that it is not counted. Its asset is
			// removed only when no remaining probe refers to it.
			Probes.Delete(item.id);

            if (!Store.AnyProbeWithAsset(item.id_asset))
            {
                Database.Instance.Assets.DeleteById(item.id_asset);
            }

			items.Remove(item);

			TotalProbes--;
			UpdateTotalPages();

			ListChanged.FireInUIThread(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			PrintItems();

			// If the page is now empty, it moves back one page. On page 0 the list simply stays
			// empty.
			if (items.Count == 0)
			{
				Back();
				return;
			}

			// After the deletion the store's items have shifted up by one, so this page's last
			// slot holds the first item of the next page. On page 1 at 12 per page that is offset
			// 23. Fetching it refills the page.
			var addItem = Store.FilterGetItems(Filter.Name, (CurrentPage + 1) * ItemsPerPage - 1, 1).ToArray();

			if (addItem.Length == 1)
			{
				items.Add(addItem[0]);
				ListChanged.FireInUIThread(this, new ListChangedEventArgs(ListChangedType.ItemAdded, items.Count - 1));
				PrintItems();
			}
		}

		public TableProbe GetItemAt(int index)
		{
			if (items == null || index >= items.Count)
				return null;

			return items.ElementAt(index);
		}

		public void PrintItems()
		{
			foreach (var item in items)
			{
			}
		}

		#region IBindListData

		public event ListChangedEventHandler ListChanged;

		public int Count
		{
			get { return items.Count; }
		}

		/// <summary>
		/// Builds a row of equipment name, equipment type, location name and probe time by
		/// following the probe's asset to its location and equipment. Probes with errors get a
		/// yellow background.
		/// </summary>
		public TextListItem ElementAt(int index)
		{
			TableProbe probe = items.ElementAt(index);

			TableAsset asset = Database.Instance.Assets.Find(probe.id_asset);
			TableAssetLocation loc = Database.Instance.Location.Find(asset.id_location);
			TableAssetEquipment eq = Database.Instance.Equipment.Select(asset.id_equipment);
			Database.Instance.Mfr.Find(asset.id_mfr_model);

			Color color = probe.errors ? Color.Yellow : Color.Empty;

			return new TextListItem(new[] { eq.name, eq.type, loc.name, probe.date_time.ToDateTimeText() }, color);
		}

		#endregion

		private class Nested
		{
			/// <summary>
			/// The explicit static constructor defers creating the instance until the holder is
			/// first used.
			/// </summary>
			static Nested() { }
			internal static readonly ProbePages instance = new ProbePages();
		}
	}
}
