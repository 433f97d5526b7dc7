/*
 * Tests SerialPrinter's Printer in two ways: on the bytes it builds for a bitmap, and on a page
 * printed through a separate PrinterDevice.exe process. The first test checks the scaling and the
 * ESC * 24-dot band layout byte by byte. The second starts the device under mono in a fresh folder
 * and waits for its COM3: file. It then prints text, waits for the page image the device writes,
 * and counts dark pixels in bands of rows. Until polls a condition, Black counts pixels, and the
 * finally block restores the working folder and ends the process.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using SerialPrinter;
using Xunit;

namespace SmallParts.Tests
{
    public class PrinterTests
    {
        [Fact]
        public void PrinterDataIsScaledToThePageIn24DotBands()
        {
            Printer printer = new Printer(PrinterModel.MPP5800);
            using (Bitmap page = new Bitmap(192, 30))
            {
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                }
                page.SetPixel(0, 0, Color.Black);
                page.SetPixel(191, 29, Color.Black);

                byte[] data = printer.GetPrinterData(page);

                // 192 x 30 scales to 384 x 60 dots: three bands of ESC * 33 384, 384 x 3 bytes and LF,
                // then ESC 3 30.
                int band = 5 + 384 * 3 + 1;
                Assert.Equal(3 * band + 3, data.Length);
                // 0x80, 0x01 is 384 as a little-endian 16-bit count (0x0180).
                Assert.Equal(new byte[] { 0x1B, (byte)'*', 33, 0x80, 0x01 }, Sub(data, 0, 5));
                // The top left source pixel becomes dots 0-1 in columns 0-1: the top bits of the first slice.
                Assert.Equal(new byte[] { 0xC0, 0, 0, 0xC0, 0, 0 }, Sub(data, 5, 6));
                Assert.Equal(0x0A, data[band - 1]);
                // The bottom right pixel becomes dots 58-59, bits 2-3 of the second slice of band three.
                Assert.Equal(new byte[] { 0, 0x30, 0 }, Sub(data, 2 * band + 5 + 383 * 3, 3));
                // The three-byte trailer ESC 3 30 follows the last band.
                Assert.Equal(new byte[] { 0x1B, 0x33, 30 }, Sub(data, 3 * band, 3));
            }
        }

        [Fact]
        public void PrintedPageHasItsTextRowsAndNoBlackBandWhereTheLineFeedIs()
        {
            string dir = StubState.NewFolder();
            string folder = Environment.CurrentDirectory;
            // The path is quoted so that a base directory containing spaces stays one argument to
            // mono.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrinterDevice.exe") + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.WorkingDirectory = dir;
            Process device = Process.Start(info);
            try
            {
                // The printer's port COM3: is opened in the working folder, where the stand-in made it.
                Environment.CurrentDirectory = dir;
                string page = Path.Combine(dir, "printer", "page1.png");
                // Until gives up silently after about 10 s; a file that never appears then fails a
                // later step.
                Until(() => File.Exists("COM3:"));
                Printer printer = new Printer(PrinterModel.MPP5800);
                printer.DrawStrings("Left", "Right");
                printer.LineFeed();
                printer.DrawString("Text");
                printer.PrintPage();
                Until(() => File.Exists(page));

                using (Bitmap picture = new Bitmap(page))
                {
                    // From the top: the text, the line feed, the columns, 33 dots each, in 24-dot bands.
                    Assert.Equal(120, picture.Height);
                    Assert.InRange(Black(picture, 0, 33, 0, 384), 1, 3000);
                    // The line-feed rows must be entirely white.
                    Assert.Equal(0, Black(picture, 33, 66, 0, 384));
                    // The column row is split at x = 280, so Left and Right must each leave dark
                    // pixels on their own side.
                    Assert.InRange(Black(picture, 66, 99, 0, 280), 1, 3000);
                    Assert.InRange(Black(picture, 66, 99, 280, 384), 1, 3000);
                    // 120 rows are five 24-dot bands; rows 99 to 119 below the last text must stay
                    // blank.
                    Assert.Equal(0, Black(picture, 99, 120, 0, 384));
                }
            }
            finally
            {
                Environment.CurrentDirectory = folder;
                // The test waits for the killed process to exit before deleting the folder it
                // worked in.
                device.Kill();
                device.WaitForExit();
                Directory.Delete(dir, true);
            }
        }

        private static void Until(Func<bool> condition)
        {
            // At most 100 polls 100 ms apart, stopping early once the condition holds.
            for (int wait = 0; wait < 100 && !condition(); wait++)
            {
                Thread.Sleep(100);
            }
        }

        private static int Black(Bitmap picture, int top, int bottom, int left, int right)
        {
            int count = 0;
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // A pixel counts as black when its red channel is below 128; the page is
                    // expected to be black and white.
                    count += picture.GetPixel(x, y).R < 128 ? 1 : 0;
                }
            }
            return count;
        }

        private static byte[] Sub(byte[] data, int start, int length)
        {
            byte[] part = new byte[length];
            System.Array.Copy(data, start, part, 0, length);
            return part;
        }
    }
}
