/*
 * A small numeric keypad for one value, optionally masked with asterisks.
 */
using System;

namespace MiriTo.Shell.ViewsModal
{
	[System.ComponentModel.DesignTimeVisible(false)]
	public partial class KeyboardSmallNumeric : MiriTo.UI.ViewKeyboard
	{
		public KeyboardSmallNumeric(string text, bool password)
			: base( true )
		{
			InitializeComponent();
			MiriTo.UI.LayoutManager.UseSmallNumeric();
			ButtonOKEnabled = false;
			textBox.Text = text;
			textBox.Focus();
			textBox.SelectAll();
			// OK needs text that is non-empty and differs from the initial text. For example, if
			// the initial text is "42" and the user retypes "42", OK stays disabled.
			textBox.TextChanged += ( b, c ) => { ButtonOKEnabled = !string.IsNullOrEmpty( textBox.Text ) && !string.Equals( textBox.Text, text ); };

			if ( password )
				textBox.PasswordChar = '*';
		}

		public KeyboardSmallNumeric( string text ) : this( text, false ) {}

		public string NumberText { get { return textBox.Text; } set { textBox.Text = value; } }

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			this.Invalidate();
		}
	}
}
