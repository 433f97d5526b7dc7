using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using OpenNETCF.Windows.Forms;
using System;
using System.Drawing.Imaging;
using System.Linq;

namespace MiriTo.UI
{
	[DesignTimeVisible(false)]
	public class ObtenexKeyboard : Control
	{
		private readonly StringFormat textFormat = new StringFormat()
		{
			Alignment = StringAlignment.Center,
			LineAlignment = StringAlignment.Center,
		};
		private bool isDisposed = false;
		private ObtenexKeyButton button;
		/// <summary>
		/// The timer is static, so every keyboard instance shares one pending press.
		/// </summary>
		private static Timer responseTimer;
		private EventHandler mouseDownEventHandler;
		private Bitmap bmpOffscreen = null;
		
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern IntPtr GetFocus(); 

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern IntPtr SetFocus(IntPtr hWnd); 

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
		private const uint WM_CHAR = 0x102;

		/// <summary>
		/// Occurs when a new layout has presented.
		/// </summary>
		public event EventHandler LayoutChanged;
		
		public ObtenexKeyboard()
		{
			MouseDown += Keyboard_MouseDown;
			LayoutChanged += (o, e) => { };
			// A touch on the keys must leave the focus in the text box the keys type into; on
			// Windows CE the keyboard never took it.
			SetStyle(ControlStyles.Selectable, false);
		}

		protected override void Dispose(bool disposing)
		{
			if (!isDisposed)
			{
				try
				{
					if (disposing)
					{
						DisposeDoubleBuffer();
						textFormat.Dispose();
					}
					isDisposed = true;
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}

		private void DisposeDoubleBuffer()
		{
			if (bmpOffscreen != null)
			{
				bmpOffscreen.Dispose();
				bmpOffscreen = null;
			}
		}

		/// <summary>
		/// This runs 100 ms after a press and acts as the release, so the key fires even though no
		/// real MouseUp handler is attached.
		/// </summary>
		private static void TimerEventProcessor(
			ObtenexKeyboard myObject, EventArgs myEventArgs)
		{
			//Disable and remove handle of timer
			responseTimer.Enabled = false;
			responseTimer.Tick -= myObject.mouseDownEventHandler;
			responseTimer.Dispose();
			responseTimer = null;

			//Handle click-down with delay of 100ms
			myObject.SendOnButtonClick((MouseEventArgs)myEventArgs);
		}       

		private void SendOnButtonClick(MouseEventArgs e)
		{
			Keyboard_MouseUp(this, e);
			mouseDownEventHandler = null;
		}

		private void Keyboard_MouseDown(object sender, MouseEventArgs e)
		{
			// While a press is still pending, a new touch is dropped, so the pending key is the
			// one sent and erased.
			if (responseTimer != null && responseTimer.Enabled)
				return;

			// The first button whose rectangle contains the point wins; overlapping keys resolve
			// in layout order.
			button = LayoutManager.Buttons.SelectMany(x => x).FirstOrDefault(b => b.Contains(e.X, e.Y));
			if (button != null)
			{
				DrawKeyButton(button, true);
			}

			responseTimer = new Timer();
			mouseDownEventHandler = (a, b) =>
            {
                TimerEventProcessor(this, e);
            };

			// Hook the Tick event
			responseTimer.Tick += mouseDownEventHandler;

			// Set the interval to 100 ms
			responseTimer.Interval = 100;

			// Enable the timer
			responseTimer.Enabled = true;
		}

		private void Keyboard_MouseUp(object sender, MouseEventArgs e)
		{
			if (button == null)
				return;

			if (button is KeySwitchButton)
			{
				// Layout switch - it will redraw all the layout
				if (button is KeySwitchNumeric)
					LayoutManager.UseNumeric();
				if (button is KeySwitchAlphabet)
					LayoutManager.UseAlphabet();
				if (button is KeySwitchCase)
					LayoutManager.SwitchCase();
				if (button is KeySwitchLayout)
				{
					LayoutManager.NextLanguage();
					LayoutChanged(this, EventArgs.Empty);
				}
				// Focus is saved and restored around the redraw so that the target text box keeps
				// receiving input.
				var currentHwnd = GetFocus();
				// The cached bitmap is dropped so that OnPaint draws the new layout from scratch.
				DisposeDoubleBuffer();
				Invalidate();
				if (currentHwnd != IntPtr.Zero)
					SetFocus(currentHwnd);
			}
			else
			{
				var c = button as KeyCharButton;
				// A WM_CHAR posted to a native window cannot reach Mono's WinForms boxes, so the
				// character goes through SendKeys like the command keys, braced to stay literal.
				if (c != null)
					OpenNETCF.Windows.Forms.SendKeys.Send("{" + c.Char + "}");
				var c2 = button as KeyCommandButton;
				if (c2 != null)
					OpenNETCF.Windows.Forms.SendKeys.Send(c2.Command);
				
				// A pushed key is drawn 2 px bigger on each side, so that whole area is
				// invalidated to erase it.
				Invalidate(PushedRect(button.Rect));
			}

			button = null;
		}

		private Rectangle PushedRect(Rectangle r)
		{
			return new Rectangle(r.X - 2, r.Y - 2, r.Width + 4, r.Height + 4);
		}

		/// <summary>
		/// The background is left unpainted to avoid flicker, because the offscreen bitmap covers
		/// the whole client area.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) { }

		protected override void OnPaint(PaintEventArgs e)
		{
			if (bmpOffscreen == null)
			{
				// The bitmap is sized once, so a later resize needs DisposeDoubleBuffer first;
				// pushed highlights are drawn directly on screen and never into it.
				bmpOffscreen = new Bitmap(ClientSize.Width, ClientSize.Height);
				using (var g = Graphics.FromImage(bmpOffscreen))
				{
					g.Clear(Parent.BackColor);
					foreach (var b in LayoutManager.Buttons.SelectMany(x => x))
						DrawKeyButton(g, b, false);
				}
			}

			e.Graphics.DrawImage(bmpOffscreen, 0, 0);
			base.OnPaint(e);
		}

		private void DrawKeyButton(ObtenexKeyButton b, bool pushed)
		{
			using (var g = CreateGraphics())
			{
				DrawKeyButton(g, b, pushed);
			}
		}

		private void DrawKeyButton(Graphics g, ObtenexKeyButton b, bool pushed)
		{
			var backBrush = ObtenexStyle.Brush(pushed ? ObtenexStyle.KbdBackBtnPushedColor : ObtenexStyle.KbdBackBtnColor);
			var foreBrush = ObtenexStyle.Brush(pushed ? ObtenexStyle.KbdForeBtnPushedColor : ObtenexStyle.KbdForeBtnColor);
			var font = pushed ? ObtenexStyle.KbdBtnPushedFont : ObtenexStyle.KbdBtnFont;
			var rect = pushed ? PushedRect(b.Rect) : b.Rect;
			g.FillRectangle(backBrush, rect);
				
			var c = b as KeyCharButton;
			if (c != null)
			{
				g.DrawString(c.Char.ToString(), font, foreBrush, rect, textFormat);
			}
			else
			{
				var t = b as ITextKeyButton;
				if (t != null)
				{
					g.DrawString(t.Text, font, foreBrush, rect, textFormat);
				}
				else
				{
					var i = b as IImageKeyButton;
					if (i != null)
					{
						// Key types are checked in order: character, then text, then image; a
						// button that is none of these gets only its background.
						GraphicsHelper.DrawImageTransparent(g, i.Image, rect);
					}
				}
			}
		}
	}
}
