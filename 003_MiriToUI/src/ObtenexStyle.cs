using System.Drawing;

namespace MiriTo.UI
{
    using System.Collections.Generic;

    /// <summary>
    /// Shared look for all display controls. Every property must be set before the first control is
    /// built, since constructors copy Font and SmallFont.
    /// </summary>
    public static class ObtenexStyle
    {
        public static Font Font { get; set; }
        public static Font SmallFont { get; set; }
        public static Color BackColor { get; set; }
        public static Color ForeColor { get; set; }
        public static Color ButtonForeColor { get; set; }
        public static Color ButtonBackColor { get; set; }
        public static Color ButtonPushedForeColor { get; set; }
        public static Color ButtonPushedBackColor { get; set; }
        public static Color ButtonSmallForeColor { get; set; }
        public static Color DisabledColor { get; set; }
        public static Color ErrorColor { get; set; }

        /// <summary>
        /// One pen or brush per color, reused across controls. Callers must not dispose what these
        /// return, or later lookups hand back a disposed object.
        /// </summary>
        private static readonly Dictionary<Color, Pen> CachePen = new Dictionary<Color, Pen>();
        private static readonly Dictionary<Color, Pen> CacheThickPen = new Dictionary<Color, Pen>();
        private static readonly Dictionary<Color, Brush> CacheBrush = new Dictionary<Color, Brush>();

        /// <summary>
        /// Returns a 1-pixel pen for the color, created on the first request and cached after that.
        /// </summary>
        public static Pen Pen(Color color)
        {
            if (!CachePen.ContainsKey(color)) 
            {
                CachePen.Add(color, new Pen(color));
            }
            return CachePen[color];
        }

        /// <summary>
        /// Same as Pen but 3 pixels wide. It has its own cache, so the same color can exist in both
        /// widths.
        /// </summary>
        public static Pen ThickPen(Color color)
        {
            if (!CacheThickPen.ContainsKey(color)) 
            {
                CacheThickPen.Add(color, new Pen(color, 3));
            }
            return CacheThickPen[color];
        }

        /// <summary>
        /// Returns a cached SolidBrush for the color, created on first use.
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
