/*
 * Double-buffered control that paints a heading followed by a numbered list of steps. Title and
 * Instruction are both split on '|' into lines, and each setter repaints at once. DrawControl
 * first stacks the title lines at full width. It then draws each step with its number
 * right-aligned in a fixed column and the step text wrapped in the space to its right. Fonts and
 * colors come from the parent control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

namespace MiriTo.UI {
    [DesignTimeVisible (true)]
    public class ObtenexInstruction : ObtenexDoubleBufferControl {
        string title;
        public string Title {
            get { return title; }
            set {
                title = value;
                // Null or empty text stores a null array, which DrawControl treats as nothing to
                // draw. "a||b" yields an empty middle entry.
                items_title = String.IsNullOrEmpty (value) ? null : value.Split ('|');
                Refresh ();
            }
        }

        string instruction;
        public string Instruction {
            get { return instruction; }
            set {
                instruction = value;
                items_instruction = String.IsNullOrEmpty (value) ? null : value.Split ('|');
                Refresh ();
            }
        }

        string[] items_title;
        string[] items_instruction;

        protected override void DrawControl (Graphics g) {
            g.Clear (Parent.BackColor);
            if (String.IsNullOrEmpty (title) && String.IsNullOrEmpty (instruction))
                return;

            var Font = Parent.Font;
            var Brush = ObtenexStyle.Brush (Parent.ForeColor);
            int top = 0;

            // The width of "00. " reserves a number column for up to two digits. Its height serves
            // as the line height for blank title lines and for number cells.
            var size = g.MeasureString ("00. ", Font);
            int height = (int)Math.Ceiling (size.Height);
            int width = (int)Math.Ceiling (size.Width);

            // Width left for step text: from the end of the number column to the right edge, less
            // one pixel.
            int line = Width - 1 - width;

            if (items_title != null) {
                int length = Width - 1;
                foreach (var tmp in items_title) {
                    // An empty segment, for example from "||", becomes a blank gap one line high
                    // plus the usual 2-pixel spacing.
                    if (String.IsNullOrEmpty (tmp)) {
                        top += height + 2;
                        continue;
                    }
                    int row_height = (int)g.MeasureString (tmp, Font, length).Height;
                    var rect1 = new RectangleF (0, top, length, row_height);
                    g.DrawString (tmp, Font, Brush, rect1);
                    top += row_height + 2;
                }
                // An extra 4 pixels separate the title block from the first step.
                top += 4;
            }

            if (items_instruction == null)
                return;

            var align = new StringFormat { Alignment = StringAlignment.Far };
            for (int i = 0; i < items_instruction.Length; i++) {
                // Each step is measured at the text-column width, so wrapped steps push the
                // following ones down. Empty segments still receive a number.
                int row_height = (int)g.MeasureString (items_instruction [i], Font, line).Height;
                var rect1 = new RectangleF (width, top, line, row_height);
                var rect2 = new RectangleF (0, top, width, height);

                // Numbering is 1-based and right-aligned inside the number column, so "9. " and
                // "10. " end at the same point.
                g.DrawString (String.Format ("{0}. ", i + 1), Font, Brush, rect2, align);
                g.DrawString (items_instruction [i], Font, Brush, rect1);
                top += row_height + 2;
            }
        }
    }
}
