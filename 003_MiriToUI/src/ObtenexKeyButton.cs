/*
 * Models the on-screen keys: a base class holding each key's hit and drawing rectangle, a
 * character key that also keeps a numeric form of its character, command keys carrying SendKeys
 * strings shown as text or an image, and a layout switch key. Every key starts at 48×48, and some
 * subclasses widen themselves in their constructors.
 */
using System;
using System.Drawing;

namespace MiriTo.UI
{
	abstract class ObtenexKeyButton
	{
		public int Width { get { return rect.Width; } set { rect.Width = value; } }
		public Size Size { get { return rect.Size; } set { rect.Size = value; } }
		public Point Location { get { return rect.Location; } set { rect.Location = value; } }

		public Rectangle Rect { get { return rect; } }

		/// <summary>
		/// Rectangle is a struct held in a field, so the Width, Size and Location setters change it
		/// in place.
		/// </summary>
		private Rectangle rect;

		public bool Contains(int x, int y)
		{
			// Rectangle.Contains includes the left and top edges but not the right and bottom
			// ones: a 48-wide key at X 0 accepts x from 0 to 47.
			return rect.Contains(x, y);
		}

		protected ObtenexKeyButton()
		{
			// Subclass constructor bodies run after this one, so their Width assignments override
			// the 48 default.
			Size = DefaultSize;
		}

		protected static Size DefaultSize = new Size(48, 48);
	}

	class KeyCharButton : ObtenexKeyButton, IToUppercase
	{
		public char Char { get; private set; }
		public System.IntPtr wParam { get; private set; }

		public KeyCharButton(char ch)
		{
			Char = ch;
			// The char's 16-bit code read back as a signed value: 'a' gives 97, while a code above
			// 0x7FFF gives a negative number.
			wParam = (IntPtr)BitConverter.ToInt16(BitConverter.GetBytes(Char), 0);
		}

		public void ToUppercase()
		{
			Char = char.ToUpper(Char);
			// Recomputed so wParam keeps matching the uppercased character.
			wParam = (IntPtr)BitConverter.ToInt16(BitConverter.GetBytes(Char), 0);
		}
	}

	abstract class KeyCommandButton : ObtenexKeyButton
	{
		public string Command { get; protected set; }
		
		protected KeyCommandButton(string command)
		{
			Command = command;
		}
	}

	class KeyCommandImageButton : KeyCommandButton, IImageKeyButton
	{
		public Bitmap Image { get; protected set; }
		public KeyCommandImageButton(Bitmap image, string command) : base(command)
		{
			Image = image;
		}
	}

	class KeyCommandTextButton : KeyCommandButton, ITextKeyButton
	{
		public string Text { get; protected set; }
		public KeyCommandTextButton(string text, string command) : base(command)
		{
			Text = text;
		}
	}

	class KeyCommandCharButton : KeyCommandTextButton, IToUppercase
	{
		/// <summary>
		/// Text and command are the same single character, and ToUppercase changes both together,
		/// so they stay equal.
		/// </summary>
		public KeyCommandCharButton(char ch) : base(ch.ToString(), ch.ToString())
		{
		}
		public void ToUppercase()
		{
			Text = Text.ToUpper();
			Command = Command.ToUpper();
		}
	}

	class KeyCommandClear : KeyCommandTextButton
	{
		/// <summary>
		/// In SendKeys syntax: Home, then Shift+End to select to the end, then Backspace.
		/// </summary>
		public KeyCommandClear(): base("Clear", "{HOME}+{END}{BS}")
		{
		}
	}

	class KeyCommandEnter : KeyCommandTextButton
	{
		public KeyCommandEnter()
			: base("Enter", "{ENTER}")
		{
			Width = 100;
		}
	}

	class KeyCommandCharSpace : KeyCommandCharButton
	{
		public KeyCommandCharSpace()
			: base(' ')
		{
			Width = 195;
		}
	}

	class KeyCommandBackspace : KeyCommandImageButton
	{
		public KeyCommandBackspace()
			: base(Resources.arrow_backspace, "{BS}")
		{
		}
	}

	class KeyCommandLeft : KeyCommandImageButton
	{
		public KeyCommandLeft()
			: base(Resources.arrow_left, "{LEFT}")
		{
		}
	}

	class KeyCommandRight : KeyCommandImageButton
	{
		public KeyCommandRight()
			: base(Resources.arrow_right, "{RIGHT}")
		{
		}
	}

	class KeyCommandUp : KeyCommandImageButton
	{
		public KeyCommandUp()
			: base(Resources.arrow_up, "{UP}")
		{
		}
	}

	class KeyCommandDown : KeyCommandImageButton
	{
		public KeyCommandDown()
			: base(Resources.arrow_down, "{DOWN}")
		{
		}
	}

	abstract class KeySwitchButton : ObtenexKeyButton, ITextKeyButton
	{
		public string Text { get; protected set; }
		
		protected KeySwitchButton(string text)
		{
			Width = 70;
			Text = text;
		}
	}

	class KeySwitchNumeric : KeySwitchButton
	{
		public KeySwitchNumeric()
			: base(".?123")
		{
		}
	}
}
