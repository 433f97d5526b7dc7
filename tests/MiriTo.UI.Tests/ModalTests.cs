using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MiriTo.UI.Tests
{
    /// <summary>
    /// The modal views as the user works them: touches on the on-screen keys and on the buttons,
    /// one step at a time while the dialog runs.
    /// </summary>
    public class ModalTests
    {
        [Fact]
        public void TypingOnTheOnScreenKeysFillsTheField()
        {
            var kb = new TextKeyboard();
            var keyboard = kb.Controls.OfType<ObtenexKeyboard>().Single();

            var result = RunModal(() => Keyboard.ShowModal(kb),
                () => Touch(keyboard, Key(b => b is ITextKeyButton && ((ITextKeyButton)b).Text == "a")),
                // A second key touched while the first is pending is dropped.
                () => { Touch(keyboard, Key(b => b is ITextKeyButton && ((ITextKeyButton)b).Text == "b")); Touch(keyboard, Key(b => b is ITextKeyButton && ((ITextKeyButton)b).Text == "c")); },
                () => Touch(keyboard, Key(b => b is KeySwitchNumeric)),
                () => Touch(keyboard, Key(b => b is KeyCharButton && ((KeyCharButton)b).Char == '1')),
                () => Assert.Equal("ab1", kb.Box.Text),
                () => Touch(keyboard, Key(b => b is KeyCommandBackspace)),
                () => Touch(Button(kb, "OK"), new Point(5, 5)));

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("ab", kb.Box.Text);
        }

        [Fact]
        public void MessageBoxAnswersTheButtonTouched()
        {
            var result = RunModal(() => MsgBox.ShowModal("Save the new name?", "Yes", "No"),
                () => Touch(Button(Application.OpenForms[Application.OpenForms.Count - 1], "Yes"), new Point(5, 5)));

            Assert.Equal(DialogResult.Yes, result);
        }

        /// <summary>
        /// Shows the dialog and runs one step every 300 ms while it is open (a touch is taken
        /// 100-200 ms after it lands). A dialog still open a second after the last step is closed
        /// with Abort.
        /// </summary>
        private static DialogResult RunModal(Func<DialogResult> show, params Action[] steps)
        {
            var next = 0;
            Exception failure = null;
            var timer = new Timer { Interval = 300 };
            timer.Tick += delegate
            {
                try
                {
                    if (next < steps.Length)
                        steps[next]();
                    else if (next > steps.Length + 3)
                        MsgBox.CloseModal();
                }
                catch (Exception e)
                {
                    failure = failure ?? e;
                }
                next++;
            };
            timer.Start();
            var result = show();
            timer.Dispose();
            if (failure != null)
                throw failure;
            return result;
        }

        private static Point Key(Func<ObtenexKeyButton, bool> which)
        {
            var rect = LayoutManager.Buttons.SelectMany(row => row).First(which).Rect;
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        private static ObtenexButton Button(Control parent, string text)
        {
            foreach (Control control in parent.Controls)
            {
                var button = control as ObtenexButton ?? Button(control, text);
                if (button != null && button.Text == text)
                    return button;
            }
            return null;
        }

        /// <summary>
        /// A touch raises the control's MouseDown, as a tap on the screen does.
        /// </summary>
        private static void Touch(Control control, Point at)
        {
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
        }

        /// <summary>
        /// A text keyboard as the program's KeyboardText: one field first in the tab order.
        /// </summary>
        private class TextKeyboard : ViewKeyboard
        {
            public readonly ObtenexTextBox Box = new ObtenexTextBox { Location = new Point(20, 85), Size = new Size(580, 27), TabIndex = 0 };

            public TextKeyboard()
            {
                Controls.Add(Box);
                LayoutManager.UseAlphabet();
                ButtonOKText = "OK";
                ButtonCancelText = "Cancel";
            }
        }
    }
}
