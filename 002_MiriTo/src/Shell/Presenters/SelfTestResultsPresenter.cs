/*
 * Lists stored self-test records and, when debug details are enabled, the measured details of the
 * selected record. The presenter is its own list source through IBindListData: Count and ElementAt
 * read the probes list that OnStart loads. OnDelete removes a record from the store and from that
 * list, then raises ListChanged so the view drops the row. GetSampleInfo returns gas
 * concentrations for system checks, yes/no flags for leak tests and nothing for other types. It
 * also turns on Delete only for leak tests.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.DAL.Entities;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;
using MiriTo.Resources;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
	internal class SelfTestResultsPresenter : PresenterWizard<ViewSelfTestResults>, IBindListData
	{
		/// <summary>
		/// Both stay null until OnStart runs outside capture mode. In capture mode CaptureScreen
		/// supplies probes and database stays null.
		/// </summary>
		Database database;
		List<TableProbe> probes;

		protected override bool VisibleNext
		{
			get { return false; }
		}

		protected override string StatusText
		{
			get { return Res.TitleSelfTestResults; }
		}

		public override string CaptureName
		{
			get { return "IntegrityTests_History"; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			// The details panel is shown only when AppConf.DebugSelfTestDetails is set.
			this.view.ResultVisible = AppConf.DebugSelfTestDetails;
			this.view.ButtonDeleteText = MiriTo.Resources.Res.BtnDelete;
			// Delete starts disabled; only GetSampleInfo turns it on for a selected leak test.
			this.view.ButtonDeleteEnabled = false;
			if (AppConf.ScreenCapture)
				return;

			this.database = Database.Instance;
			this.probes = this.database.Store.SelectSelfTest().ToList();
			// The detail list is cleared before the record list is bound.
			this.view.FillResultList(new List<string[]>(0));
			this.view.BindSamplesList(this, 0);
		}

		public void SelectedIndexChanged(int index)
		{
			// Details are loaded only while the panel is visible. When it is hidden, the database
			// is not queried and Delete stays disabled.
			if (this.view.ResultVisible)
				this.view.FillResultList(GetSampleInfo(index));
		}

		IEnumerable<string[]> GetSampleInfo(int index)
		{
			// A capacity of 10 covers the most rows added here, which is seven for a system check.
			var info = new List<string[]>(10);
			var probe = this.probes[index];
			if (probe.measType.IsSystemCheck())
			{
				var concentration = this.database.SelectResultConcData(probe.id);
				info.Add(new string[]{ Res.GasNameHydrogen, concentration.hydrogen.ToString("F2") });
				info.Add(new string[]{ Res.GasNameCarbonDioxide, concentration.carbon_dioxide.ToString("F2") });
				info.Add(new string[]{ Res.GasNameCarbonMonoxide, concentration.carbon_monoxide.ToString("F2") });
				info.Add(new string[]{ Res.GasNameEthylene, concentration.ethylene.ToString("F2") });
				info.Add(new string[]{ Res.GasNameEthane, concentration.ethane.ToString("F2") });
				info.Add(new string[]{ Res.GasNameMethane, concentration.methane.ToString("F2") });
				info.Add(new string[]{ Res.GasNameAcetylene, concentration.acetylene.ToString("F2") });
			}
			else if (probe.measType.IsLeakTest())
			{
				// A leak test stores three flags, and each is shown as the yes or no button text.
				var res = this.database.SelectResultLeakData(probe.id).result;
				info.Add(new string[]{ Res.TextLeak, GetLeakText(res.Leak) });
				info.Add(new string[]{ Res.TextBlockage, GetLeakText(res.Blockage) });
				info.Add(new string[]{ Res.TextWeakPump, GetLeakText(res.WeakPump) });
			}
			// Set on every selection, so moving off a leak test disables Delete again.
			this.view.ButtonDeleteEnabled = probe.measType.IsLeakTest();
			return info;
		}

		static string GetLeakText(bool res)
		{
			return res ? Res.BtnYes : Res.BtnNo;
		}

		public void OnDelete(int index)
		{
			// Only a Yes answer deletes. The store, the list and then the view are updated in that
			// order, so the event index matches the removed row.
			if (DialogResult.Yes == MsgBox.ShowModal(Res.MsgConfirmDeleteRecord, Res.BtnYes, Res.BtnNo))
			{
				var probe = this.probes[index];
				Database.Instance.Store.ProbeDelete(probe.id);
				this.probes.RemoveAt(index);
				ListChanged.FireInUIThread(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			}
		}

		public event ListChangedEventHandler ListChanged;

		public int Count
		{
			get { return this.probes.Count; }
		}

		public TextListItem ElementAt(int index)
		{
			var probe = this.probes[index];
			// Each row holds the formatted date, the measurement type and Failure or Success from
			// the errors flag. Failed rows are highlighted in yellow.
			var info = new[]{
				DateTimeFormatter.ToDateTimeText(probe.date_time),
				probe.measType.ToString(),
				probe.errors ? "Failure" : "Success"};
			var color = probe.errors ? Color.Yellow : Color.Empty;
			return new TextListItem(info, color);
		}

		public override void CaptureScreen(string prefix, int n1)
		{
			// Three fixed records stand in for the store, and the last one is marked failed to
			// show the highlight.
			this.probes = new List<TableProbe>{
				new TableProbe{ date_time = new System.DateTime(2021, 6, 6), measType = MeasType.LeakTest, errors = false },
				new TableProbe{ date_time = new System.DateTime(2021, 6, 7), measType = MeasType.SystemFlush, errors = false },
				new TableProbe{ date_time = new System.DateTime(2021, 6, 8), measType = MeasType.SystemCheck, errors = true },
			};
			this.view.BindSamplesList(this, 0);
			this.view.Refresh();
			ScreenCapture.Save(prefix, n1, CaptureName);
		}
	}
}
