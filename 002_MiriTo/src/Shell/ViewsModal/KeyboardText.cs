/*
 * An alphabet keyboard for editing one line of text.
 */
using System;

namespace MiriTo.Shell.ViewsModal
{
	[System.ComponentModel.DesignTimeVisible(false)]
	public partial class KeyboardText : MiriTo.UI.ViewKeyboard
	{
		public KeyboardText(string text)
		{
			InitializeComponent();
			MiriTo.UI.LayoutManager.UseAlphabet();
			ButtonOKEnabled = false;
			textBox.Text = text;
			textBox.Focus();
			textBox.SelectAll();
			// OK requires text that is non-empty and changed from the initial value.
			textBox.TextChanged += (b, c) => { ButtonOKEnabled = !string.IsNullOrEmpty(textBox.Text) && !string.Equals(textBox.Text, text); };
		}

		public string TypedText { get { return textBox.Text; } set { textBox.Text = value; } }

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			this.Invalidate();
		}
	}
}
