using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SerialPrinter;

namespace SerialPrinterExample
{
    /// <summary>
    /// The example of SerialPrinter.dll (README): a page with text, two columns, an image and a
    /// line feed, printed on the printer's port COM3:, which is the printer stand-in here
    /// (stubs/PrinterDevice, running in this folder); then the picture it made is shown.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            string image = Path.Combine(Path.GetTempPath(), "SerialPrinter.Example.png");
            using (Bitmap logo = new Bitmap(160, 48))
            {
                using (Graphics g = Graphics.FromImage(logo))
                {
                    g.Clear(Color.White);
                    g.FillEllipse(Brushes.Black, 0, 0, 159, 47);
                    g.FillEllipse(Brushes.White, 12, 10, 135, 27);
                }
                logo.Save(image);
            }

            string state = Environment.GetEnvironmentVariable("STUBS_STATE_DIR");
            string pages = Path.Combine(string.IsNullOrEmpty(state) ? "/tmp/stubs-state" : state, "printer");
            int number = 1;
            while (File.Exists(Path.Combine(pages, "page" + number + ".png")))
            {
                number++;
            }
            string page = Path.Combine(pages, "page" + number + ".png");

            using (Printer printer = new Printer(PrinterModel.MPP5800))
            {
                // Each strip goes on top of those drawn before it: the page is drawn from its foot up.
                printer.DrawString("End of the page.");
                printer.LineFeed();
                printer.DrawImage(image);
                printer.DrawStrings("Left column", "right");
                printer.DrawString("SerialPrinter example: text that is longer than a line wraps at thirty characters.");
                printer.PrintPage();
            }

            for (int wait = 0; wait < 50 && !File.Exists(page); wait++)
            {
                Thread.Sleep(100);
            }
            if (!File.Exists(page))
            {
                Console.WriteLine("Nothing printed: start the printer stand-in in this folder first (README).");
                return;
            }
            Console.WriteLine("The printer made {0}", page);
            Form form = new Form();
            form.Text = page;
            form.AutoScroll = true;
            form.ClientSize = new Size(420, 480);
            PictureBox picture = new PictureBox();
            picture.Image = Image.FromFile(page);
            picture.SizeMode = PictureBoxSizeMode.AutoSize;
            form.Controls.Add(picture);
            Application.Run(form);
        }
    }
}
