/*
 * Holds the shared palette, the fonts and cached GDI objects for the UI controls. The static
 * constructor picks the font family once. Pen, ThickPen and Brush create one object per colour on
 * first request and return that same object to every later caller.
 */
using System.Drawing;

namespace MiriTo.UI
{
    using System.Collections.Generic;

    /// <summary>
    /// Shared look for all display controls. Constructors copy Font and SmallFont, so the fonts are
    /// settled in the static constructor before the first control is built.
    /// </summary>
    public static class ObtenexStyle
    {
        public static readonly string FontName;
        /// <summary>
        /// Field initializers run before the static constructor body, so Size is built from these
        /// values: 640x480.
        /// </summary>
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
        /// <summary>
        /// Stays at Color's default until something sets it.
        /// </summary>
        public static Color ErrorColor { get; set; }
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

        private static readonly Dictionary<Color, Pen> CachePen = new Dictionary<Color, Pen>();
        private static readonly Dictionary<Color, Pen> CacheThickPen = new Dictionary<Color, Pen>();
        private static readonly Dictionary<Color, Brush> CacheBrush = new Dictionary<Color, Brush>();

        static ObtenexStyle()
        {
            FontName = "GE Inspira";
            // Tahoma is used in the designer and on a Korean system; otherwise the family named
            // above is used.
            if(ObtenexView.IsDesignTime || ImeHelper.IsKoreanOS)
                FontName = "Tahoma";

            Font = new Font(FontName, 14, FontStyle.Regular);
            LargeFont = new Font(FontName, 16, FontStyle.Regular);
            SmallFont = new Font(FontName, 10, FontStyle.Regular);
            // The medium size is 11 for the Inspira family and 12 otherwise.
            MediumFont = new Font(FontName, FontName.Contains("Inspira") ? 11 : 12, FontStyle.Regular);
            // Keyboard fonts stay Tahoma whatever family was picked.
            KbdBtnFont = new Font("Tahoma", 14, FontStyle.Regular);
            KbdBtnPushedFont = new Font("Tahoma", 14, FontStyle.Bold);

            Size = new Size(Width, Height);
        }

        public static Pen Pen(Color color)
        {
            // Keys use Color equality, which also compares how a colour was named. A named colour
            // and the same value built from ARGB therefore get separate pens.
            if (!CachePen.ContainsKey(color)) 
            {
                CachePen.Add(color, new Pen(color));
            }
            return CachePen[color];
        }

        public static Pen ThickPen(Color color)
        {
            if (!CacheThickPen.ContainsKey(color)) 
            {
                // Same caching as Pen, with a width of 3.
                CacheThickPen.Add(color, new Pen(color, 3));
            }
            return CacheThickPen[color];
        }

        /// <summary>
        /// Returns a cached SolidBrush for the color, created on first use; the cache has no
        /// locking, so call it from the UI thread only.
        /// </summary>
        public static Brush Brush(Color color)
        {
            if (!CacheBrush.ContainsKey(color)) 
            {
                CacheBrush.Add(color, new SolidBrush(color));
            }
            return CacheBrush[color];
        }
    }
}
