/*
 * Extension helpers for the Windows CE graphics stack, whose system library is coredll.dll. Two
 * methods recolor a copy of an image pixel by pixel. One draws a bitmap with the color of its
 * top-left pixel keyed out as transparent. One measures word-wrapped text height through the
 * native DrawText call. The pixel methods leave the source image untouched and return a new Bitmap
 * owned by the caller. The Obtenex controls use DrawImageTransparent and the MeasureString
 * overload to lay out and paint their content.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace MiriTo.UI {
    static class GraphicsHelper {
        #region Win32 API
        [DllImport ("coredll.dll")]
        static extern IntPtr SelectObject (IntPtr hdc, IntPtr hObject);

        [DllImport ("coredll.dll")]
        static extern bool DeleteObject (IntPtr hdc);

        [DllImport ("coredll.dll")]
        static extern int DrawText (IntPtr hdc, string lpStr, int nCount, ref Win32.RECT lpRect, int wFormat);

        const int DT_TOP = 0x00000000;
        const int DT_LEFT = 0x00000000;
        const int DT_CALCRECT = 0x00000400;
        const int DT_WORDBREAK = 0x00000010;
        #endregion

        #region Image manager
		public static Bitmap ToOneColor (this Image image, Color color) {
            Bitmap coloredImage = new Bitmap (image);
            // The top-left pixel is taken as the background. Every pixel of any other color
            // becomes the given color, so a shape drawn on a flat background is tinted while the
            // background stays as it was.
            Color backgroundColor = coloredImage.GetPixel (0, 0);
            for (int i = 0; i < coloredImage.Width; i++) {
                for (int j = 0; j < coloredImage.Height; j++) {
                    if (coloredImage.GetPixel (i, j) != backgroundColor)
                        coloredImage.SetPixel (i, j, color);
                }
            }
            return coloredImage;
        }

        public static Bitmap ToGrayscale (this Image image) {
            Bitmap grayscaleImage = new Bitmap (image);
            for (int i = 0; i < grayscaleImage.Width; i++) {
                for (int j = 0; j < grayscaleImage.Height; j++) {
                    Color c = grayscaleImage.GetPixel (i, j);
                    // Weighted luminance, truncated by the cast; pure red (255, 0, 0) gives 76.5,
                    // stored as 76. The three-argument Color.FromArgb sets alpha to 255, so any
                    // transparency in the source is lost.
                    int level = (int)((double)c.R * 0.3 + (double)c.G * 0.59 + (double)c.B * 0.11);
                    grayscaleImage.SetPixel (i, j, Color.FromArgb (level, level, level));
                }
            }
            return grayscaleImage;
        }

        public static void DrawImageTransparent (this Graphics g, Bitmap bmp, Rectangle destRect) {
            // Only the width is clamped, so the bitmap is never stretched wider than its natural
            // size. A narrower rectangle, or any height, still scales it.
            if (destRect.Width > bmp.Width)
                destRect.Width = bmp.Width;

            // The same top-left-pixel convention as ToOneColor. SetColorKey with an equal low and
            // high key makes exactly that one color transparent.
            var key = bmp.GetPixel (0, 0);
            var attr = new ImageAttributes ();
            attr.SetColorKey (key, key);

            g.DrawImage (bmp, destRect, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, attr);
        }

        public static SizeF MeasureString (this Graphics g, string text, Font font, int width) {
            IntPtr hfont = font.ToHfont ();
            IntPtr hdc = g.GetHdc ();

            // The previous font is kept so it can be selected back before the device context is
            // released.
            IntPtr oldFont = SelectObject (hdc, hfont);
            // Left and top stay zero. With DT_CALCRECT and DT_WORDBREAK, DrawText draws nothing,
            // wraps the text to the given width and returns the height the text needs.
            Win32.RECT box = new Win32.RECT {
                right = width, 
                bottom = 320
            };

            int height = DrawText (hdc, text, text.Length, ref box, DT_TOP | DT_LEFT | DT_CALCRECT | DT_WORDBREAK);

            SelectObject (hdc, oldFont);
            g.ReleaseHdc (hdc);

            // The HFONT from ToHfont is a GDI object created for this call. It is deleted only
            // after it has been deselected from the device context.
            DeleteObject (hfont);

            // The width returned is the requested wrap width, not the width of the longest wrapped
            // line.
            return new SizeF (width, height);
        }
        #endregion
    }
}
