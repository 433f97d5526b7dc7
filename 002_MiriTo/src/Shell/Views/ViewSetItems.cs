/*
 * Shows a wizard page with up to six rows, each made of a text label, a set button and a reset
 * button. Pressing a row's set or reset button calls the presenter's OnSet or OnReset method for
 * that row's zero-based position. The presenter fills the page through two public methods: HideAll
 * clears every row, then SetItem shows each row it gives text to. The private items array ties
 * each row's three controls to one index, so index 0 means labItem1, btnSet1 and btnReset1.
 */
using System.Windows.Forms;

using MiriTo.UI;

namespace MiriTo.Shell.Views
{
	[System.ComponentModel.DesignTimeVisibleAttribute(false)]
	class ViewSetItems : ViewWizard<Presenters.SetItemsPresenter>
	{
		#region Constructor
		public ViewSetItems()
		{
			InitializeComponent();
			// Handlers run on MouseDown, not Click, so they fire as soon as the button is pressed.
			// Button N (counting from 1) calls presenter method N-1, which matches the zero-based
			// index that SetItem uses.
			btnSet1.MouseDown += (o, e) => presenter.OnSet0();
			btnSet2.MouseDown += (o, e) => presenter.OnSet1();
			btnSet3.MouseDown += (o, e) => presenter.OnSet2();
			btnSet4.MouseDown += (o, e) => presenter.OnSet3();
			btnSet5.MouseDown += (o, e) => presenter.OnSet4();
			btnSet6.MouseDown += (o, e) => presenter.OnSet5();
			btnReset1.MouseDown += (o, e) => presenter.OnReset0();
			btnReset2.MouseDown += (o, e) => presenter.OnReset1();
			btnReset3.MouseDown += (o, e) => presenter.OnReset2();
			btnReset4.MouseDown += (o, e) => presenter.OnReset3();
			btnReset5.MouseDown += (o, e) => presenter.OnReset4();
			btnReset6.MouseDown += (o, e) => presenter.OnReset5();
			// The order of this array sets the index: index 0 is the top row at y 50, and index 5
			// is the bottom row at y 335.
			items = new Item[] {
				new Item() { Label=labItem1, BtnSet=btnSet1, BtnReset=btnReset1 },
				new Item() { Label=labItem2, BtnSet=btnSet2, BtnReset=btnReset2 },
				new Item() { Label=labItem3, BtnSet=btnSet3, BtnReset=btnReset3 },
				new Item() { Label=labItem4, BtnSet=btnSet4, BtnReset=btnReset4 },
				new Item() { Label=labItem5, BtnSet=btnSet5, BtnReset=btnReset5 },
				new Item() { Label=labItem6, BtnSet=btnSet6, BtnReset=btnReset6 },
			};
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Hides all three controls of every row, so only the rows that SetItem fills afterwards
		/// become visible again.
		/// </summary>
		public void HideAll()
		{
			foreach (Item i in items)
				i.Visible = false;
		}
		public void SetItem(int index, string text, bool enableReset)
		{
			// Any index outside 0 to 5, for example -1 or 6, is ignored without an error.
			if (index < 0 || index > items.Length - 1)
				return;
			Item i = items[index];
			i.Label.Text = text;
			// A reset button that is not enabled still shows; only its Enabled state follows
			// enableReset.
			i.BtnReset.Enabled = enableReset;
			i.Visible = true;
		}
		#endregion
		#region Private Methods
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewSetItems));
			this.btnSet1 = new MiriTo.UI.ObtenexButton();
			this.btnSet2 = new MiriTo.UI.ObtenexButton();
			this.btnSet5 = new MiriTo.UI.ObtenexButton();
			this.btnSet3 = new MiriTo.UI.ObtenexButton();
			this.btnSet6 = new MiriTo.UI.ObtenexButton();
			this.btnSet4 = new MiriTo.UI.ObtenexButton();
			this.labItem1 = new MiriTo.UI.ObtenexLabel();
			this.btnReset4 = new MiriTo.UI.ObtenexButton();
			this.btnReset6 = new MiriTo.UI.ObtenexButton();
			this.btnReset3 = new MiriTo.UI.ObtenexButton();
			this.btnReset5 = new MiriTo.UI.ObtenexButton();
			this.btnReset2 = new MiriTo.UI.ObtenexButton();
			this.btnReset1 = new MiriTo.UI.ObtenexButton();
			this.labItem2 = new MiriTo.UI.ObtenexLabel();
			this.labItem3 = new MiriTo.UI.ObtenexLabel();
			this.labItem4 = new MiriTo.UI.ObtenexLabel();
			this.labItem5 = new MiriTo.UI.ObtenexLabel();
			this.labItem6 = new MiriTo.UI.ObtenexLabel();
			this.SuspendLayout();
			// 
			// btnSet1
			// 
			this.btnSet1.Image = ((System.Drawing.Image)(resources.GetObject("btnSet1.Image")));
			this.btnSet1.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Center;
			this.btnSet1.Location = new System.Drawing.Point(490, 50);
			this.btnSet1.Name = "btnSet1";
			this.btnSet1.Size = new System.Drawing.Size(50, 50);
			this.btnSet1.TabIndex = 18;
			// 
			// btnSet2
			// 
			this.btnSet2.Image = ((System.Drawing.Image)(resources.GetObject("btnSet2.Image")));
			this.btnSet2.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Center;
			this.btnSet2.Location = new System.Drawing.Point(490, 107);
			this.btnSet2.Name = "btnSet2";
			this.btnSet2.Size = new System.Drawing.Size(50, 50);
			this.btnSet2.TabIndex = 19;
			// 
			// btnSet5
			// 
			this.btnSet5.Image = ((System.Drawing.Image)(resources.GetObject("btnSet5.Image")));
			this.btnSet5.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Center;
			this.btnSet5.Location = new System.Drawing.Point(490, 278);
			this.btnSet5.Name = "btnSet5";
			this.btnSet5.Size = new System.Drawing.Size(50, 50);
			this.btnSet5.TabIndex = 20;
			// 
			// btnSet3
			// 
			this.btnSet3.Image = ((System.Drawing.Image)(resources.GetObject("btnSet3.Image")));
			this.btnSet3.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Center;
			this.btnSet3.Location = new System.Drawing.Point(490, 164);
			this.btnSet3.Name = "btnSet3";
			this.btnSet3.Size = new System.Drawing.Size(50, 50);
			this.btnSet3.TabIndex = 21;
			// 
			// btnSet6
			// 
			this.btnSet6.Image = ((System.Drawing.Image)(resources.GetObject("btnSet6.Image")));
			this.btnSet6.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Center;
			this.btnSet6.Location = new System.Drawing.Point(490, 335);
			this.btnSet6.Name = "btnSet6";
			this.btnSet6.Size = new System.Drawing.Size(50, 50);
			this.btnSet6.TabIndex = 22;
			// 
			// btnSet4
			// 
			this.btnSet4.Image = ((System.Drawing.Image)(resources.GetObject("btnSet4.Image")));
			this.btnSet4.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Center;
			this.btnSet4.Location = new System.Drawing.Point(490, 221);
			this.btnSet4.Name = "btnSet4";
			this.btnSet4.Size = new System.Drawing.Size(50, 50);
			this.btnSet4.TabIndex = 23;
			// 
			// labItem1
			// 
			this.labItem1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.labItem1.Location = new System.Drawing.Point(25, 65);
			this.labItem1.Name = "labItem1";
			this.labItem1.Size = new System.Drawing.Size(440, 42);
			this.labItem1.Text = "labItem1";
			// 
			// btnReset4
			// 
			this.btnReset4.Image = ((System.Drawing.Image)(resources.GetObject("btnReset4.Image")));
			this.btnReset4.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Center;
			this.btnReset4.Location = new System.Drawing.Point(565, 221);
			this.btnReset4.Name = "btnReset4";
			this.btnReset4.Size = new System.Drawing.Size(50, 50);
			this.btnReset4.TabIndex = 29;
			// 
			// btnReset6
			// 
			this.btnReset6.Image = ((System.Drawing.Image)(resources.GetObject("btnReset6.Image")));
			this.btnReset6.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Center;
			this.btnReset6.Location = new System.Drawing.Point(565, 335);
			this.btnReset6.Name = "btnReset6";
			this.btnReset6.Size = new System.Drawing.Size(50, 50);
			this.btnReset6.TabIndex = 28;
			// 
			// btnReset3
			// 
			this.btnReset3.Image = ((System.Drawing.Image)(resources.GetObject("btnReset3.Image")));
			this.btnReset3.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Center;
			this.btnReset3.Location = new System.Drawing.Point(565, 164);
			this.btnReset3.Name = "btnReset3";
			this.btnReset3.Size = new System.Drawing.Size(50, 50);
			this.btnReset3.TabIndex = 27;
			// 
			// btnReset5
			// 
			this.btnReset5.Image = ((System.Drawing.Image)(resources.GetObject("btnReset5.Image")));
			this.btnReset5.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Center;
			this.btnReset5.Location = new System.Drawing.Point(565, 278);
			this.btnReset5.Name = "btnReset5";
			this.btnReset5.Size = new System.Drawing.Size(50, 50);
			this.btnReset5.TabIndex = 26;
			// 
			// btnReset2
			// 
			this.btnReset2.Image = ((System.Drawing.Image)(resources.GetObject("btnReset2.Image")));
			this.btnReset2.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Center;
			this.btnReset2.Location = new System.Drawing.Point(565, 107);
			this.btnReset2.Name = "btnReset2";
			this.btnReset2.Size = new System.Drawing.Size(50, 50);
			this.btnReset2.TabIndex = 25;
			// 
			// btnReset1
			// 
			this.btnReset1.Image = ((System.Drawing.Image)(resources.GetObject("btnReset1.Image")));
			this.btnReset1.ImageAlign = MiriTo.UI.ObtenexFlatButton.Align.Center;
			this.btnReset1.Location = new System.Drawing.Point(565, 50);
			this.btnReset1.Name = "btnReset1";
			this.btnReset1.Size = new System.Drawing.Size(50, 50);
			this.btnReset1.TabIndex = 24;
			// 
			// labItem2
			// 
			this.labItem2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.labItem2.Location = new System.Drawing.Point(25, 122);
			this.labItem2.Name = "labItem2";
			this.labItem2.Size = new System.Drawing.Size(440, 42);
			this.labItem2.Text = "labItem2";
			// 
			// labItem3
			// 
			this.labItem3.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.labItem3.Location = new System.Drawing.Point(25, 179);
			this.labItem3.Name = "labItem3";
			this.labItem3.Size = new System.Drawing.Size(440, 42);
			this.labItem3.Text = "labItem3";
			// 
			// labItem4
			// 
			this.labItem4.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.labItem4.Location = new System.Drawing.Point(25, 236);
			this.labItem4.Name = "labItem4";
			this.labItem4.Size = new System.Drawing.Size(440, 42);
			this.labItem4.Text = "labItem4";
			// 
			// labItem5
			// 
			this.labItem5.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.labItem5.Location = new System.Drawing.Point(25, 293);
			this.labItem5.Name = "labItem5";
			this.labItem5.Size = new System.Drawing.Size(440, 42);
			this.labItem5.Text = "labItem5";
			// 
			// labItem6
			// 
			this.labItem6.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.labItem6.Location = new System.Drawing.Point(25, 350);
			this.labItem6.Name = "labItem6";
			this.labItem6.Size = new System.Drawing.Size(440, 42);
			this.labItem6.Text = "labItem6";
			// 
			// ViewSetItems
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.labItem6);
			this.Controls.Add(this.labItem5);
			this.Controls.Add(this.labItem4);
			this.Controls.Add(this.labItem3);
			this.Controls.Add(this.labItem2);
			this.Controls.Add(this.btnReset4);
			this.Controls.Add(this.btnReset6);
			this.Controls.Add(this.btnReset3);
			this.Controls.Add(this.btnReset5);
			this.Controls.Add(this.btnReset2);
			this.Controls.Add(this.btnReset1);
			this.Controls.Add(this.labItem1);
			this.Controls.Add(this.btnSet4);
			this.Controls.Add(this.btnSet6);
			this.Controls.Add(this.btnSet3);
			this.Controls.Add(this.btnSet5);
			this.Controls.Add(this.btnSet2);
			this.Controls.Add(this.btnSet1);
			this.Name = "ViewResultsFilter";
			this.Controls.SetChildIndex(this.btnSet1, 0);
			this.Controls.SetChildIndex(this.btnSet2, 0);
			this.Controls.SetChildIndex(this.btnSet5, 0);
			this.Controls.SetChildIndex(this.btnSet3, 0);
			this.Controls.SetChildIndex(this.btnSet6, 0);
			this.Controls.SetChildIndex(this.btnSet4, 0);
			this.Controls.SetChildIndex(this.labItem1, 0);
			this.Controls.SetChildIndex(this.btnReset1, 0);
			this.Controls.SetChildIndex(this.btnReset2, 0);
			this.Controls.SetChildIndex(this.btnReset5, 0);
			this.Controls.SetChildIndex(this.btnReset3, 0);
			this.Controls.SetChildIndex(this.btnReset6, 0);
			this.Controls.SetChildIndex(this.btnReset4, 0);
			this.Controls.SetChildIndex(this.labItem2, 0);
			this.Controls.SetChildIndex(this.labItem3, 0);
			this.Controls.SetChildIndex(this.labItem4, 0);
			this.Controls.SetChildIndex(this.labItem5, 0);
			this.Controls.SetChildIndex(this.labItem6, 0);
			this.ResumeLayout(false);
		}
		#endregion
		#region Items (private)
		private class Item
		{
			public ObtenexLabel Label { get; set; }
			public ObtenexButton BtnSet { get; set; }
			public ObtenexButton BtnReset { get; set; }
			public bool Visible
			{
				set
				{
					// This property can only be set; one assignment shows or hides the label and
					// both buttons of the row together.
					this.Label.Visible = this.BtnSet.Visible = this.BtnReset.Visible = value;
				}
			}
		}
		#endregion
		/// <summary>
		/// Built once in the constructor, after InitializeComponent has created the controls it
		/// refers to.
		/// </summary>
		private readonly Item[] items;
		private System.ComponentModel.IContainer components = null;
		private MiriTo.UI.ObtenexButton btnSet1;
		private MiriTo.UI.ObtenexButton btnSet2;
		private MiriTo.UI.ObtenexButton btnSet5;
		private MiriTo.UI.ObtenexButton btnSet3;
		private MiriTo.UI.ObtenexButton btnSet6;
		private MiriTo.UI.ObtenexButton btnSet4;
		private MiriTo.UI.ObtenexLabel labItem1;
		private MiriTo.UI.ObtenexButton btnReset4;
		private MiriTo.UI.ObtenexButton btnReset6;
		private MiriTo.UI.ObtenexButton btnReset3;
		private MiriTo.UI.ObtenexButton btnReset5;
		private MiriTo.UI.ObtenexButton btnReset2;
		private MiriTo.UI.ObtenexButton btnReset1;
		private MiriTo.UI.ObtenexLabel labItem2;
		private MiriTo.UI.ObtenexLabel labItem3;
		private MiriTo.UI.ObtenexLabel labItem4;
		private MiriTo.UI.ObtenexLabel labItem5;
		private MiriTo.UI.ObtenexLabel labItem6;
	}
}
