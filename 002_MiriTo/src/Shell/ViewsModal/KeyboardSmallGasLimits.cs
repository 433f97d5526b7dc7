/*
 * A small numeric keypad with caution and warning fields. OK is enabled only while both texts pass
 * the check chosen by Mode. The check reruns on every text change in either box, and OK starts
 * disabled. Callers set labels and values through the properties.
 */
using System;
using System.Globalization;

namespace MiriTo.Shell.ViewsModal
{
	[System.ComponentModel.DesignTimeVisible(false)]
	public partial class KeyboardSmallGasLimits : MiriTo.UI.ViewKeyboard
	{
		public enum Mode
		{
			Limits,
			Normalization
		}

		public KeyboardSmallGasLimits( Mode mode )
			: base( true )
		{
			InitializeComponent();
			ButtonOKEnabled = false;
			MiriTo.UI.LayoutManager.UseSmallNumeric();
			tbCaution.Focus();
			tbCaution.SelectAll();
			
			tbCaution.TextChanged += (o,e) => { ValidateText(mode); };
			tbWarning.TextChanged += ( o, e ) => { ValidateText( mode ); };
		}

		public string CautionText { set { labCaution.Text = value; } }
		public string WarningText { set { labWarning.Text = value; } }

		public string CautionValue { get { return tbCaution.Text; } set { tbCaution.Text = value; } }
		public string WarningValue { get { return tbWarning.Text; } set { tbWarning.Text = value; } }

		private void ValidateText( Mode mode )
		{
			if ( mode == Mode.Limits )
				ValidateGasLimits();
			else
				ValidateGasNorm();
		}

		private void ValidateGasLimits()
		{
			try
			{
				int caution = int.Parse(tbCaution.Text, NumberStyles.Integer);
				int warning = int.Parse(tbWarning.Text, NumberStyles.Integer);
				// Both values must be non-negative integers with caution strictly below warning.
				// For example, 10 and 20 pass, while 20 and 20 or -1 and 5 fail. Unparsable text
				// disables OK.
				ButtonOKEnabled = caution >= 0 && warning >= 0 && caution < warning;
			}
			catch (Exception)
			{
				ButtonOKEnabled = false;
			}
		}

		private void ValidateGasNorm()
		{
			try
			{
				// Only parsing is checked: any two valid floats enable OK, including negatives or
				// caution above warning.
				float caution = float.Parse( tbCaution.Text, NumberStyles.Float );
				float warning = float.Parse( tbWarning.Text, NumberStyles.Float );
				ButtonOKEnabled = true;
			}
			catch ( FormatException)
			{
				ButtonOKEnabled = false;
			}
			catch (OverflowException)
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
