/*
 * Draws a list of label/value pairs into the cached bitmap of its base. ViewColumns puts each
 * value to the right of its label. Otherwise each value goes on its own row under its label,
 * indented by HOffset. Every setter calls Refresh, so changes redraw. Each text takes 1.1 lines,
 * or 2.2 when it is wider than its box and has a space to wrap at. Empty colours fall back to the
 * parent's ForeColor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MiriTo.UI
{
    [DesignTimeVisible(true)]
    public class ObtenexInfoPanel : ObtenexDoubleBufferControl {
        int hOffset;
        int vOffset;
        bool viewColumns;
        bool medium_font;
        IEnumerable<TextPairItem> items;

        public IEnumerable<TextPairItem> Items {
            get { return items; }
            set { items = value; Refresh(); }
        }
        public bool ViewColumns {
            get { return viewColumns; }
            set { viewColumns = value; Refresh(); }
        }
        public int HOffset {
            get { return hOffset; }
            set { hOffset = value; Refresh(); }
        }
        public int VOffset {
            get { return vOffset; }
            set { vOffset = value; Refresh(); }
        }
        public bool UseMediumFont {
            get { return medium_font; }
            set { medium_font = value; Refresh(); }
        }

        protected override void DrawControl(Graphics g) {
            // Needs a parent, whose colours are used for the background and default text.
            g.Clear(base.Parent.BackColor);
            if (Items == null) {
                return;
            }

            const int OFFSET = 10;

            int width_control = base.Width - 1;
            // UseMediumFont selects the style's SmallFont; otherwise Font is used.
            Font font = medium_font ? ObtenexStyle.SmallFont : ObtenexStyle.Font;
            SizeF size = g.MeasureString("Xy", font);
            int text_height = (int)Math.Ceiling(size.Height);

            int rowTop = 0;
            // Example: a control 301 wide with HOffset 120 gives labels 120 wide. In columns the
            // values are 170 wide at X 130; stacked, they are 180 wide at X 120.
            int width_one = ViewColumns ? HOffset : width_control;
            int width_two = ViewColumns ? width_control - HOffset - OFFSET : width_control - HOffset;

            foreach (TextPairItem pair in Items) {
                size = g.MeasureString(pair.Item1.Text, font);
                float height_one = (size.Width >= width_one && pair.Item1.Text.Contains(" ")) ? 2.2f * text_height : 1.1f * text_height;
                size = g.MeasureString(pair.Item2.Text, font);
                float height_two = (size.Width >= width_two && pair.Item2.Text.Contains(" ")) ? 2.2f * text_height : 1.1f * text_height;

                int y = ViewColumns ? rowTop : (int)(rowTop + height_one + 0.2f * text_height);

                RectangleF rect_one = new RectangleF(0, rowTop, width_one, height_one);
                RectangleF rect_two = new RectangleF(0 + (width_control - width_two), y, width_two, height_two);

                Color color_one = pair.Item1.Color.IsEmpty ? Parent.ForeColor : pair.Item1.Color; 
                Color color_two = pair.Item2.Color.IsEmpty ? Parent.ForeColor : pair.Item2.Color;

                g.DrawString(pair.Item1.Text, font, ObtenexStyle.Brush(color_one), rect_one);
                g.DrawString(pair.Item2.Text, font, ObtenexStyle.Brush(color_two), rect_two);

                // Each next row starts below the taller box, or below the value when stacked, plus
                // VOffset and a 0.2-line gap.
                rowTop = ViewColumns ? 
                    (int)(rowTop + VOffset + 0.2f * text_height + Math.Max(height_one, height_two)) : 
                    (int)(y + VOffset + 0.2f * text_height + height_two);
            }
        }
    }
}
