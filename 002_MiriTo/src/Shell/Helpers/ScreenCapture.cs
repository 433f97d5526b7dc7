/*
 * Saves screenshots of the top-left 640 by 480 pixels of the screen as PNG files in ScreensFolder.
 * The static constructor empties and recreates that folder on first use, ignoring any failure.
 * Files are named by group and a per-group counter so that each group's shots sort in order, and
 * Init restarts every counter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;

namespace MiriTo.Shell.Helpers
{
    static class ScreenCapture
    {
        [DllImport("coredll.dll")]
        private static extern int BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, uint dwRop);

        [DllImport("coredll.dll")]
        private static extern IntPtr GetDC(IntPtr hwnd);

        [DllImport("coredll.dll")]
        private static extern IntPtr ReleaseDC(IntPtr hwnd, IntPtr HDC);

        const int SRCCOPY = 0x00CC0020;
        const int Width = 640;
        const int Height = 480;
        /// <summary>
        /// Maps a group number to the index of its last saved shot.
        /// </summary>
        static readonly Dictionary<int, int> subgroups;

        static ScreenCapture()
        {
            subgroups = new Dictionary<int, int>(20);
            ScreensFolder = @"\Screens";

            try
            {
                if (Directory.Exists(ScreensFolder))
                {
                    Directory.Delete(ScreensFolder, true);
                }

                Directory.CreateDirectory(ScreensFolder);
            }
            catch (Exception){}
        }

        public static string ScreensFolder { set; get; }

        public static void Save(string prefix, int group, string name)
        {
            // Mono's WinForms paints from its message loop, which the capture's caller holds: what
            // was shown is painted first.
            System.Windows.Forms.Application.DoEvents();
            // A device context for the whole screen, released after the copy.
            IntPtr dc = GetDC(IntPtr.Zero);

            Bitmap bmp = new Bitmap(Width, Height);

            using (Graphics gfx = Graphics.FromImage(bmp))
            {
                IntPtr bmpHandle = gfx.GetHdc();

                BitBlt(bmpHandle, 0, 0, Width, Height, dc, 0, 0, SRCCOPY);

                gfx.ReleaseHdc(bmpHandle);
            }

            ReleaseDC(IntPtr.Zero, dc);

            // The first shot of a group gets index 0, the next 1 and so on: group 3 with name x
            // gives "0300_x.png", then "0301_x.png".
            if (subgroups.ContainsKey(group)) subgroups[group]++;
            else subgroups.Add(group, 0);

            string fname = String.Format(@"{0:D2}{1:D2}_{2}.png", group, subgroups[group], name);
            string fpath = Path.Combine(ScreensFolder, fname);

            // Mono's Bitmap.Save hands the name to the native library, which knows no CE path: its
            // full host path.
            bmp.Save(Path.GetFullPath(fpath), System.Drawing.Imaging.ImageFormat.Png);

            bmp.Dispose();
        }

        public static void Init()
        {
            // After this, numbering starts at 0 again, so new shots replace files of the same
            // name.
            subgroups.Clear();
        }
    }
}
