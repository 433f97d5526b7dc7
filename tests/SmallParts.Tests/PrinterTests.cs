using System.Drawing;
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
                Assert.Equal(new byte[] { 0x1B, (byte)'*', 33, 0x80, 0x01 }, Sub(data, 0, 5));
                // The top left source pixel becomes dots 0-1 in columns 0-1: the top bits of the first slice.
                Assert.Equal(new byte[] { 0xC0, 0, 0, 0xC0, 0, 0 }, Sub(data, 5, 6));
                Assert.Equal(0x0A, data[band - 1]);
                // The bottom right pixel becomes dots 58-59, bits 2-3 of the second slice of band three.
                Assert.Equal(new byte[] { 0, 0x30, 0 }, Sub(data, 2 * band + 5 + 383 * 3, 3));
                Assert.Equal(new byte[] { 0x1B, 0x33, 30 }, Sub(data, 3 * band, 3));
            }
        }

        private static byte[] Sub(byte[] data, int start, int length)
        {
            byte[] part = new byte[length];
            System.Array.Copy(data, start, part, 0, length);
            return part;
        }
    }
}
