// Stand-in for OpenNETCF.Windows.Forms.SendKeys of the OpenNETCF Smart Device Framework (Compact
// Framework only, no package). Windows CE turns the keys into keyboard messages for the focused
// window. Mono's WinForms under Xvfb has no active window for System.Windows.Forms.SendKeys to
// aim at, so this types the keys straight into the focused text box of the open forms: plain
// characters, "{x}" for a literal character, {BS}, {LEFT}, {RIGHT}, {HOME}, {END} and "+" (Shift,
// which extends the selection). Other named keys such as {ENTER}, {UP} and {DOWN} move nothing in
// a single-line box and are dropped.
using System;
using System.Windows.Forms;

namespace OpenNETCF.Windows.Forms
{
    public static class SendKeys
    {
        public static void Send(string keys)
        {
            var box = FocusedTextBox();
            if (box == null)
                return;
            var shift = false;
            for (var i = 0; i < keys.Length; i++)
            {
                if (keys[i] == '+')
                {
                    shift = true;
                    continue;
                }
                var key = keys[i].ToString();
                if (keys[i] == '{')
                {
                    // The first '}' after the key's first character closes it, so "{}}" is '}'.
                    var end = keys.IndexOf('}', i + 2);
                    key = keys.Substring(i + 1, end - i - 1);
                    i = end;
                }
                Press(box, key, shift);
                shift = false;
            }
        }

        private static void Press(TextBoxBase box, string key, bool shift)
        {
            var start = box.SelectionStart;
            var end = start + box.SelectionLength;
            int caret;
            switch (key)
            {
                case "BS":
                case "BKSP":
                case "BACKSPACE":
                    if (start == end && start > 0)
                        box.Select(start - 1, 1);
                    box.SelectedText = string.Empty;
                    return;
                case "HOME":
                    caret = 0;
                    break;
                case "END":
                    caret = box.TextLength;
                    break;
                case "LEFT":
                    caret = start == end ? Math.Max(0, start - 1) : start;
                    break;
                case "RIGHT":
                    caret = start == end ? Math.Min(box.TextLength, end + 1) : end;
                    break;
                default:
                    if (key.Length == 1)
                        box.SelectedText = shift ? key.ToUpper() : key;
                    return;
            }
            if (shift)
                box.Select(Math.Min(start, caret), Math.Abs(caret - start));
            else
                box.Select(caret, 0);
        }

        private static TextBoxBase FocusedTextBox()
        {
            for (var i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                var focused = Focused(Application.OpenForms[i]);
                if (focused != null)
                    return focused as TextBoxBase;
            }
            return null;
        }

        private static Control Focused(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control.Focused)
                    return control;
                var inner = Focused(control);
                if (inner != null)
                    return inner;
            }
            return null;
        }
    }
}
