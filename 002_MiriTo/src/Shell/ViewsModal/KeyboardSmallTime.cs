/*
 * A small numeric keypad for an hour and a minute. OK is enabled only for a valid 24-hour time.
 */
using System;
using System.Globalization;

namespace MiriTo.Shell.ViewsModal
{
	[System.ComponentModel.DesignTimeVisible(false)]
	public partial class KeyboardSmallTime : MiriTo.UI.ViewKeyboard
	{
		public KeyboardSmallTime() : base( true )
		{
			InitializeComponent();
			ButtonOKEnabled = false;
			MiriTo.UI.LayoutManager.UseSmallNumeric();
			tbHour.SelectAll();
			tbHour.Focus();
			tbHour.TextChanged += (o,e) => { Validate(); };
			tbMin.TextChanged += (o,e) => { Validate(); };
		}

		public string HourText { set { labHour.Text = value; } }

		public string MinText { set { labMin.Text = value; } }

		/// <summary>
		/// Hour and Minute parse the box text on every read, so they throw on empty or non-numeric
		/// text.
		/// </summary>
		public int Hour { get { return int.Parse(tbHour.Text, NumberStyles.Integer); } set { tbHour.Text = value.ToString(); } }

		public int Minute { get { return int.Parse(tbMin.Text, NumberStyles.Integer); } set { tbMin.Text = value.ToString(); } }

		private void Validate()
		{
			try
			{
				int hour = Hour;
				int min = Minute;
				// Hours 0-23 and minutes 0-59 are accepted. For example, 23:59 passes, while 24:00
				// or 12:60 fails. Parse failures disable OK.
				ButtonOKEnabled = hour >= 0 && hour <= 23 && min >= 0 && min <= 59;
			}
			catch (Exception)
			{
				ButtonOKEnabled = false;
			}
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			this.Invalidate();
		}
	}
}
