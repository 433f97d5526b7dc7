/*
 * Holds the layout settings for a printer model: page width in dots, characters per wrapped line,
 * column split, line bitmap height and font. Two static presets are built once, and both carry
 * identical values.
 */
using System.Drawing;

namespace SerialPrinter
{
    internal class PrinterProperties 
    {
        public int PageWidth { get; set; }
		public int UnicodeCharsPerLine { get; set; }
		public int ColumnSplit { get; set; }
        public int FontHeight { get; set; }
        public Font Font { get; set; }

        public PrinterProperties(int pageWidth, int unicodeCharsPerLine, int columnSplit, int fontHeight, Font font)
        {  
            PageWidth = pageWidth;
			UnicodeCharsPerLine = unicodeCharsPerLine;
            ColumnSplit = columnSplit;
            FontHeight = fontHeight;
            Font = font;
        }

		/// <summary>
		/// With a 384-dot page and a split at 280, the right-aligned second column gets 384 - 280 =
		/// 104 dots.
		/// </summary>
		internal static PrinterProperties MPP5800 = new PrinterProperties(384, 30, 280, 33, new Font("Tahoma", 10 * 2, FontStyle.Regular));
        internal static PrinterProperties T7 = new PrinterProperties(384, 30, 280, 33, new Font("Tahoma", 10 * 2, FontStyle.Regular));
    }
}
