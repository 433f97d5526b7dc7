using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Mono.Unix;
using Mono.Unix.Native;

namespace PrinterDevice
{
    /// <summary>
    /// Stand-in for the serial thermal printer (384 dots a line) that SerialPrinter prints on, for
    /// running on a PC. Its port is a named pipe at the path of the program's port name, relative
    /// to the folder the program runs in, as Mono resolves it (default COM3:, SerialPrinter's);
    /// SerialPrinter writes to it while this program runs (on Unix, Printer.OpenLine).
    ///
    /// It acts on the commands that SerialPrinter sends: ESC @ (initialize: a new page), ESC 3 n
    /// (line spacing n dots), ESC * m nL nH (bit image of nL + 256 nH columns; m 32 and 33 are
    /// 24 dots high, three bytes a column, others 8 dots, one byte; the top dot is the high bit)
    /// and LF (feed by the line spacing). Each page, from ESC @ to the next or to the end of a
    /// print, is saved as $STUBS_STATE_DIR/printer/page&lt;n&gt;.png (default /tmp/stubs-state),
    /// black dots on white paper, and its path is written out.
    /// </summary>
    internal static class Program
    {
        private const int Dots = 384;
        private const int DefaultSpacing = 30;

        [DllImport("libc", SetLastError = true)]
        private static extern int mkfifo(string path, int mode);

        private static void Main(string[] args)
        {
            string port = Path.GetFullPath(args.Length > 0 ? args[0] : "COM3:");
            string dir = Environment.GetEnvironmentVariable("STUBS_STATE_DIR");
            dir = Path.Combine(string.IsNullOrEmpty(dir) ? "/tmp/stubs-state" : dir, "printer");
            Directory.CreateDirectory(dir);
            // A port left by an earlier run is taken over.
            if (mkfifo(port, Convert.ToInt32("666", 8)) != 0 && !File.Exists(port))
            {
                Console.Error.WriteLine("cannot make the port {0}: error {1}", port, Marshal.GetLastWin32Error());
                Environment.Exit(1);
            }
            // Ctrl-C or kill (TERM) ends the printer and takes its port away, so that the program
            // finds no port; while a port is left without the printer, a print waits for it.
            new Thread(delegate()
            {
                UnixSignal.WaitAny(new[] { new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGTERM) });
                File.Delete(port);
                Environment.Exit(0);
            }).Start();
            Console.WriteLine("printer ready on {0}, pages go to {1}", port, dir);
            while (true)
            {
                byte[] data;
                // Opening waits for the program to open the port; reading ends when it closes it.
                using (FileStream line = new FileStream(port, FileMode.Open, FileAccess.Read))
                using (MemoryStream received = new MemoryStream())
                {
                    line.CopyTo(received);
                    data = received.ToArray();
                }
                foreach (List<bool[]> page in Print(data))
                {
                    Console.WriteLine("printed {0}", Save(page, dir));
                }
            }
        }

        /// <summary>
        /// The pages printed from the bytes received: rows of dots from the paper's top.
        /// </summary>
        private static List<List<bool[]>> Print(byte[] data)
        {
            List<List<bool[]>> pages = new List<List<bool[]>>();
            List<bool[]> rows = new List<bool[]>();
            int top = 0;
            int spacing = DefaultSpacing;
            int i = 0;
            while (i < data.Length)
            {
                if (data[i] == 0x0A)
                {
                    top += spacing;
                    i++;
                }
                else if (data[i] != 0x1B || i + 1 >= data.Length)
                {
                    i++;
                }
                else if (data[i + 1] == '@')
                {
                    if (rows.Count > 0 || top > 0)
                    {
                        pages.Add(Feed(rows, top));
                    }
                    rows = new List<bool[]>();
                    top = 0;
                    spacing = DefaultSpacing;
                    i += 2;
                }
                else if (data[i + 1] == '3' && i + 2 < data.Length)
                {
                    spacing = data[i + 2];
                    i += 3;
                }
                else if (data[i + 1] == '*' && i + 4 < data.Length)
                {
                    int bytes = data[i + 2] >= 32 ? 3 : 1;
                    int columns = data[i + 3] + 256 * data[i + 4];
                    i += 5;
                    for (int x = 0; x < columns && i + bytes <= data.Length; x++, i += bytes)
                    {
                        for (int bit = 0; bit < bytes * 8; bit++)
                        {
                            if (x < Dots && (data[i + bit / 8] & (0x80 >> (bit % 8))) != 0)
                            {
                                Feed(rows, top + bit + 1)[top + bit][x] = true;
                            }
                        }
                    }
                }
                else
                {
                    i += 2;
                }
            }
            if (rows.Count > 0 || top > 0)
            {
                pages.Add(Feed(rows, top));
            }
            return pages;
        }

        /// <summary>
        /// The paper fed out to at least the given number of rows.
        /// </summary>
        private static List<bool[]> Feed(List<bool[]> rows, int count)
        {
            while (rows.Count < count)
            {
                rows.Add(new bool[Dots]);
            }
            return rows;
        }

        private static string Save(List<bool[]> rows, string dir)
        {
            int number = 1;
            while (File.Exists(Path.Combine(dir, "page" + number + ".png")))
            {
                number++;
            }
            string path = Path.Combine(dir, "page" + number + ".png");
            using (Bitmap picture = new Bitmap(Dots, Math.Max(rows.Count, 1)))
            {
                for (int y = 0; y < picture.Height; y++)
                {
                    for (int x = 0; x < Dots; x++)
                    {
                        picture.SetPixel(x, y, y < rows.Count && rows[y][x] ? Color.Black : Color.White);
                    }
                }
                // Saved under another name first, so that the page appears whole.
                picture.Save(path + ".part", ImageFormat.Png);
            }
            File.Move(path + ".part", path);
            return path;
        }
    }
}
