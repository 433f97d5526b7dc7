using System.Drawing;
using System.Collections.Generic;

namespace MiriTo.UI
{
    public static class ObtenexStyle
    {
        /// <summary>
        /// Each cache creates at most one GDI object per colour and never disposes it, so callers
        /// must not dispose what these methods return.
        /// </summary>
        private static readonly Dictionary<Color, Pen> pens = new Dictionary<Color, Pen>();
        private static readonly Dictionary<Color, Pen> thickPens = new Dictionary<Color, Pen>();
        private static readonly Dictionary<Color, Brush> brushes = new Dictionary<Color, Brush>();

        public static readonly string FontName;
        public static readonly int Width = 640;
        public static readonly int Height = 480;
        public static readonly Size Size;

        public static readonly Font Font;
        public static readonly Font LargeFont;
        public static readonly Font SmallFont;
        public static readonly Font MediumFont;
        public static readonly Font KbdBtnFont;
        public static readonly Font KbdBtnPushedFont;

        public static readonly Color BackColor = Color.SteelBlue;
        public static readonly Color ForeColor = Color.WhiteSmoke;
        public static readonly Color DisabledColor = Color.Gray;
        public static readonly Color WarningColor = Color.Salmon;
        // Buttons
        public static readonly Color ButtonBackColor = BackColor;
        public static readonly Color ButtonForeColor = ForeColor;
        public static readonly Color ButtonSmallForeColor = Color.Gainsboro;
        public static readonly Color ButtonPushedBackColor = Color.LightSteelBlue;
        public static readonly Color ButtonPushedForeColor = Color.Black;
        // Radios
        public static readonly Color RadioButtonBackColor = Color.Red;
        public static readonly Color RadioButtonForeColor = Color.Black;
        // Datagrid Header
        public static readonly Color HeaderBackColor = Color.LightSlateGray;
        public static readonly Color HeaderForeColor = Color.Black;
        public static readonly Color HeaderGridColor = Color.Gainsboro;
        // Datagrid Fields and TextBox
        public static readonly Color FieldBackColor = Color.LightSteelBlue;
        public static readonly Color FieldForeColor = Color.Black;
        public static readonly Color FieldSelectedBackColor = Color.Green;
        public static readonly Color FieldSelectedForeColor = Color.White;
        // Keyboard
        public static readonly Color KbdBackBtnColor = Color.FromArgb(0x4A, 0x4A, 0x4A);
        public static readonly Color KbdForeBtnColor = Color.Snow;
        public static readonly Color KbdBackBtnPushedColor = Color.FromArgb(0x24, 0x5F, 0xC5);
        public static readonly Color KbdForeBtnPushedColor = Color.Snow;

        /// <summary>
        /// Fonts are built here, not in field initializers, so that FontName is settled before any
        /// font reads it.
        /// </summary>
        static ObtenexStyle()
        {
            FontName = "GE Inspira";
            // Design time and Korean input layouts both fall back to Tahoma; the check reads
            // ImeHelper, whose static constructor runs first.
            if(ObtenexView.IsDesignTime || ImeHelper.IsKoreanOS)
                FontName = "Tahoma";

            Font = new Font(FontName, 14, FontStyle.Regular);
            LargeFont = new Font(FontName, 16, FontStyle.Regular);
            SmallFont = new Font(FontName, 10, FontStyle.Regular);
            // The Inspira medium font is one point smaller (11 instead of 12).
            MediumFont = new Font(FontName, FontName.Contains("Inspira") ? 11 : 12, FontStyle.Regular);
            // Keyboard fonts always use Tahoma, whatever FontName holds.
            KbdBtnFont = new Font("Tahoma", 14, FontStyle.Regular);
            KbdBtnPushedFont = new Font("Tahoma", 14, FontStyle.Bold);

            Size = new Size(Width, Height);
        }

        /// <summary>
        /// Returns a shared brush that is cached per colour and created on first use; the cache has
        /// no locking, so call it from the UI thread only.
        /// </summary>
        public static Brush Brush(Color color)
        {
            Brush brush;
            if (!brushes.TryGetValue(color, out brush))
            {
                brush = new SolidBrush(color);
                brushes.Add(color, brush);
            }
            return brush;
        }

        public static Pen Pen(Color color)
        {
            Pen pen;
            if (!pens.TryGetValue(color, out pen))
            {
                pen = new Pen(color);
                pens.Add(color, pen);
            }
            return pen;
        }

        /// <summary>
        /// Same as Pen, but two pixels wide and kept in a separate cache, so the same colour can
        /// have both widths.
        /// </summary>
        public static Pen ThickPen(Color color)
        {
            Pen pen;
            if (!thickPens.TryGetValue(color, out pen))
            {
                pen = new Pen(color, 2);
                thickPens.Add(color, pen);
            }
            return pen;
        }
    }
}
