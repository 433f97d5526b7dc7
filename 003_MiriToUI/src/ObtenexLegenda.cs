/*
 * Double-buffered color legend with three parts. An optional title comes first. Next is one row
 * per dictionary entry, each a square swatch and its wrapped label. Last, an optional result block
 * repeats the swatch and label of the selected entry. Setting Items clears the selection, title
 * and result. Initialize sets all four together, and both repaint at once. Rows follow the
 * dictionary's enumeration order, and the selection is matched against that position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

namespace MiriTo.UI {
    [DesignTimeVisible (true)]
    public class ObtenexLegenda : ObtenexDoubleBufferControl {
        /// <summary>
        /// Position of the highlighted entry in enumeration order, or -1 for none.
        /// </summary>
        int selected;
        string title;
        string result;
        bool medium_font;

        Dictionary<Color, string> items;
        public Dictionary<Color, string> Items {
            get { return items; }
            set {
                selected = -1;
                title = result = String.Empty;
                items = value;
                Refresh ();
            }
        }

        public bool UseMediumFont {
            get { return medium_font; }
            set {
                medium_font = value;
                Refresh ();
            }
        }

        public void Initialize (Dictionary<Color, string> Legenda, int Selected, string Title, string Result) {
            // An index at or beyond Count becomes -1. A negative index is kept as given and simply
            // never matches a row. Legenda must be non-null because its Count is read.
            selected = Selected < Legenda.Count ? Selected : -1;
            title = Title;
            result = Result;
            items = Legenda;
            Refresh ();
        }

        protected override void DrawControl (Graphics g) {
            g.Clear (Parent.BackColor);

            if (items == null)
                return;

            var Font = medium_font ? ObtenexStyle.MediumFont : ObtenexStyle.Font;

            // One line of text height is both the side of every swatch and the baseline row
            // height.
            var size = g.MeasureString ("Xy", Font);
            int height = (int)Math.Ceiling (size.Height);
            // With neither title nor result, the swatches sit at the left edge and the selected
            // row's label takes the swatch color. Otherwise the swatches are indented and every
            // label uses the parent's text color.
            bool empty_header = String.IsNullOrEmpty (title) && String.IsNullOrEmpty (result);

            int horizontal_text_space = medium_font ? 12 : 14;
            int vertical_text_space = medium_font ? 10 : 12;

            int horizontal_space = horizontal_text_space;
            int vertical_space = vertical_text_space;
            int color_left = empty_header ? 0 : horizontal_text_space;
            int right_space = horizontal_text_space;

            int text_width = Width;
            // Label width: control width minus the swatch indent, the swatch itself and the gap
            // after it.
            int content_width = Width - color_left - height - right_space;

            int vertical_offset = 0;

            if (!String.IsNullOrEmpty (title)) {
                int title_height = (int)g.MeasureString (title, Font, text_width).Height;
                g.DrawString (title, Font, ObtenexStyle.Brush (Parent.ForeColor), new RectangleF (0, vertical_offset, text_width, title_height));
                // The gap after the title reuses the horizontal spacing value: 14 pixels, or 12
                // with the medium font.
                vertical_offset += title_height + horizontal_space;
            }

            int index = 0;
            // When no row matches selected, this stays the default pair: Color.Empty with a null
            // label.
            KeyValuePair<Color, string> selected_color = new KeyValuePair<Color, string> ();
            foreach (var item in items) {
                var content_brush = ObtenexStyle.Brush (Parent.ForeColor);
                // The post-increment compares before counting, so the first entry is position 0.
                if (index++ == selected) {
                    selected_color = item;
                    if (empty_header)
                        content_brush = ObtenexStyle.Brush (item.Key);
                }

                var text_pos = new RectangleF (color_left + height + right_space, vertical_offset, content_width, (int)g.MeasureString (item.Value, Font, content_width).Height);

                g.FillRectangle (ObtenexStyle.Brush (item.Key), color_left, vertical_offset, height, height);
                g.DrawString (item.Value, Font, content_brush, text_pos);

                // Wrapped rows, taller than one line, get only half the vertical gap. With the
                // medium font, a one-line row advances its height plus 10, and a two-line row
                // advances its height plus 5.
                vertical_offset += text_pos.Height > height ? (int)text_pos.Height + vertical_space / 2 : (int)text_pos.Height + vertical_space;
            }

            // The result block is drawn only when a result text is set. It shows the text, then
            // the selected entry's swatch and label under it.
            if (!String.IsNullOrEmpty (result)) {
                vertical_offset += horizontal_space;

                int res_height = (int)g.MeasureString (result, Font, text_width).Height;
                g.DrawString (result, Font, ObtenexStyle.Brush (Parent.ForeColor), new RectangleF (0, vertical_offset, text_width, res_height));
                vertical_offset += res_height + horizontal_space;

                var textBrush = ObtenexStyle.Brush (Parent.ForeColor);
                var res_pos = new RectangleF (color_left + height + right_space, vertical_offset, content_width, (int)g.MeasureString (selected_color.Value, Font, content_width).Height);

                g.FillRectangle (ObtenexStyle.Brush (selected_color.Key), color_left, vertical_offset, height, height);
                g.DrawString (selected_color.Value, Font, textBrush, res_pos);
            }
        }
    }
}
