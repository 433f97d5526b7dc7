using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace SerialPrinter 
{
	public class BitmapData 
	{
		public BitArray Dots
		{
			get;
			set;
		}
		public int Height
		{
			get;
			set;
		}
		public int Width
		{
			get;
			set;
		}
	}

	public enum PrinterModel 
	{
		MPP5800,
		T7
	}

	public class Printer : IDisposable
	{
        public Bitmap Page
        {
            get
            {
                // With nothing drawn there is no page image, so callers get null instead of a
                // zero-height bitmap.
                if (_page == null || !_page.Any())
                {
                    return null;
                }
                // The strips are stacked in list order. Every Add method inserts at index 0, so
                // the most recently added strip ends up at the top of the page.
                int pageHeight = 0;
                foreach (Bitmap paper_bmp in _page)
                {
                    pageHeight += paper_bmp.Height;
                }
                // All strips share the page width, so one canvas of that width and the summed
                // height holds them all.
                Bitmap bmp = new Bitmap(_properties.PageWidth, pageHeight);
                int posY = 0;
                foreach (Bitmap paper_bmp in _page)
                {
                    using (Graphics gb = Graphics.FromImage(bmp))
                    {
                        gb.DrawImage(paper_bmp, 0, posY);
                    }
                    posY += paper_bmp.Height;
                }
                return bmp;
            }
        }

        private byte[] INITIALIZE_PRINTER = new byte[] { 0x1B, 0x40 };
		private byte[] PRINT_AND_FEED_PAPER = new byte[] { 0x0A }; // print and feed one line
		private byte[] SET_LINE_SPACING_24 = new byte[] { 0x1B, 0x33, 24 }; // set 24 dot line spacing
		private byte[] SET_LINE_SPACING_30 = new byte[] { 0x1B, 0x33, 30 }; // set 30 dot line spacing

        private List<Bitmap> _page;
        private PrinterProperties _properties;
        private String _comPort = "COM3:";

        public Printer(PrinterModel model, int comPort = 3) 
		{
            _comPort = string.Format("COM{0}:", comPort);
			switch (model)
			{
				case PrinterModel.T7:
					_properties = PrinterProperties.T7;
					break;
				default:
					_properties = PrinterProperties.MPP5800;
					break;
			}
			_page = new List<Bitmap>();
		}

        public void Dispose()
        {
        }

        public void LineFeed()
        {
            // The strip is one text line high and is stacked like any other strip.
            Bitmap bitmap = new Bitmap(_properties.PageWidth, _properties.FontHeight);
            using (Graphics gb = Graphics.FromImage(bitmap))
            {
                // fill white background like A4 paper (a new bitmap is transparent black)
                gb.FillRectangle(new SolidBrush(Color.White), 0, 0, _properties.PageWidth, _properties.FontHeight);
            }
            _page.Insert(0, bitmap);
        }

        public void DrawImage(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    return;
                }
                Bitmap image = new Bitmap(path);
                int imageWidth = image.Width;
                int imageHeight = image.Height;
                // An image that already matches the page width is stored as is. Any other width is
                // centred on a white strip of page width.
                if (_properties.PageWidth == imageWidth)
                {
                    _page.Insert(0, image);
                }
                else
                {
                    // create paper
                    Bitmap padding_bmp = new Bitmap(_properties.PageWidth, imageHeight);
                    using (Graphics pb = Graphics.FromImage(padding_bmp))
                    {
                        // fill white background like A4 paper
                        pb.FillRectangle(new SolidBrush(Color.White), 0, 0, _properties.PageWidth, imageHeight);
                        // The left offset is half the spare width. For example, a 200-dot image on
                        // a 384-dot page starts at (384 - 200) / 2 = 92.
                        pb.DrawImage(image, (_properties.PageWidth - imageWidth) / 2, 0);
                    }
                    _page.Insert(0, padding_bmp);
                }
            }
            catch
            {
            }
        }

		public void DrawString(string text)
		{
			// Each newline-separated fragment is wrapped on its own, so explicit breaks always
			// start a new line.
			string[] fragments = text.Split('\n');
			List<string> lines = new List<string>();
			foreach (string fragment in fragments)
			{
				foreach (string line in fragment.Wrap(_properties.UnicodeCharsPerLine))
				{
					// Lines are collected in reverse here. Each one is then inserted again at the
					// front of the page, and the two reversals cancel out, so the text keeps its
					// reading order.
					lines.Insert(0, line);
				}
			}

			foreach (string line in lines)
			{
				AddTextToPage(line);
			}
		}

		public void DrawStrings(string text1, string text2)
		{
			AddTextColumnsToPage(text1, text2);
		}

        public static void TestPrinter(PrinterModel model)
        {
            Printer p = new Printer(model);
            p.DrawString("DrawString");
            p.LineFeed();
            p.DrawStrings("text long string 1", "text long string 2");
            p.LineFeed();
            p.Dispose();
        }

        // private

        private void AddTextToPage(string lineToPrint)
        {
            int width = _properties.PageWidth;
            int height = _properties.FontHeight;
            try
			{
                Bitmap bitmap = new Bitmap(width, height);
                using (Graphics gb = Graphics.FromImage(bitmap))
                {
                    // fill white background like A4 paper
                    gb.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, width, height));
                    // draw text
                    gb.DrawString(lineToPrint, _properties.Font, new SolidBrush(Color.Black), new RectangleF(0, 0, width, height));
                }
                _page.Insert(0, bitmap);
            }
            catch
            {
            }
        }

		private void AddTextColumnsToPage(string text1, string text2)
		{
			int width = _properties.PageWidth;
			int height = _properties.FontHeight;
            int split = _properties.ColumnSplit;
            try
			{
				Bitmap bitmap = new Bitmap(width, height);
				using (Graphics gb = Graphics.FromImage(bitmap))
				{
					// Far alignment right-aligns the second column against the page edge.
					StringFormat format = new StringFormat { Alignment = StringAlignment.Far };
					// Fill white background like A4 paper
					gb.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, width, height));
					// The first column is clipped at ColumnSplit. The second column fills the rest
					// of the page width.
					gb.DrawString(text1, _properties.Font, new SolidBrush(Color.Black), new RectangleF(0, 0, split, height));
					gb.DrawString(text2, _properties.Font, new SolidBrush(Color.Black), new RectangleF(split, 0, width - split, height), format);
				}
				_page.Insert(0, bitmap);
			}
			catch
			{
			}
		}

		public void PrintPage()
		{
			using (SerialPort port = new SerialPort(_comPort, 57600, Parity.None, 8, StopBits.One))
			{
				Stream line = null;
				try
				{
					line = OpenLine(port);

					// Initialize printer.
					line.Write(INITIALIZE_PRINTER, 0, INITIALIZE_PRINTER.Length);
					// The short pauses give the printer time to act on each setup command before
					// more data arrives.
					Thread.Sleep(10);

					// Set line spacing.
					line.Write(SET_LINE_SPACING_24, 0, SET_LINE_SPACING_24.Length);
					Thread.Sleep(10);

					// Page is null when nothing has been drawn. The exception this raises is
					// swallowed by the catch below, so nothing is printed.
					byte[] buffer = GetPrinterData(Page);
					line.Write(buffer, 0, buffer.Length);
				}
				catch (Exception)
				{
				}
				finally
				{
					// The file of the port name; the serial port closes its own stream below.
					if (line != null && !port.IsOpen)
					{
						line.Dispose();
					}
					if (port != null)
					{
						if (port.IsOpen)
						{
							port.Close();
						}
						port.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Mono opens a port name as a path, relative to the working folder, and then sets the
		/// line's speed and modem lines (DTR, RTS), which only a serial line takes: a
		/// pseudo-terminal refuses the modem lines, a pipe both. So on Unix the port name's path is
		/// opened as a file, the line the printer stand-in reads (README); elsewhere the serial
		/// port is opened.
		/// </summary>
		private static Stream OpenLine(SerialPort port)
		{
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				return new FileStream(port.PortName, FileMode.Open, FileAccess.Write);
			}
			port.Open();
			return port.BaseStream;
		}

		public byte[] GetPrinterData(Bitmap bmp)
		{
			byte[] resultData = null;

			BitmapData bitmapData = GetBitmapData(bmp);
			BitArray dots = bitmapData.Dots;

			// L & H values of the image width.
			byte[] widthBytes = BitConverter.GetBytes(bitmapData.Width);

			int row = 0;

			using (MemoryStream ms = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(ms))
				{
					while (row < bitmapData.Height)
					{
						// ESC * 33 selects a 24-dot band. Each column of the band takes three
						// bytes of eight vertical dots each.
						writer.Write((char)0x1B);
						writer.Write('*');
						writer.Write((byte)33);
						writer.Write(widthBytes[0]);
						writer.Write(widthBytes[1]);

						for (int i = 0; i < bitmapData.Width; ++i)
						{
							for (int slice = 0; slice < 3; ++slice)
							{
								byte slice_data = 0;
								for (int bit = 0; bit < 8; ++bit)
								{
									// Calculate the location of the pixel we want in the bit array.
									// It'll be at (y * width) + x.
									int targetPixel = (((row / 8) + slice) * 8 + bit) * bitmapData.Width + i;

									// If the image is shorter than 24 dots, pad with zero.
									bool val = false;
									// Bits past the end of the image stay 0, so a last band
									// shorter than 24 dots prints blank below the image.
									if (targetPixel < dots.Length)
									{
										val = dots[targetPixel];
									}
									// The top dot goes into the most significant bit.
									slice_data |= (byte)((val ? 1 : 0) << (7 - bit));
								}

								writer.Write(slice_data);
							}
						}
						row += 24;
						writer.Write(PRINT_AND_FEED_PAPER, 0, PRINT_AND_FEED_PAPER.Length);
					}
					// After the image, line spacing is set to 30 dots for any text printed next.
					writer.Write(SET_LINE_SPACING_30, 0, SET_LINE_SPACING_30.Length);

					writer.Flush();
					resultData = ms.ToArray();
				}
			}

			return resultData;
		}

		/// <summary>
		/// This method scales a Bitmap object to the page width and converts it
		/// into monochrome dots using a luminance threshold.
		/// </summary>
		public BitmapData GetBitmapData(Bitmap bitmap)
		{
			const int threshold = 127;
			int index = 0;
			// The scale fits the image to the page width. For example, a 192-wide by 100-high
			// bitmap gives scale 2, which yields 384 by 200 dots.
			double scale = _properties.PageWidth / (double)bitmap.Width;

			int scaledHeight = (int)(bitmap.Height * scale);
			int scaledWidth = (int)(bitmap.Width * scale);
            
			BitArray dots = new BitArray(scaledWidth * scaledHeight);

			for (int y = 0; y < scaledHeight; ++y)
			{
				for (int x = 0; x < scaledWidth; ++x)
				{
					// Nearest-neighbour sampling: each output dot reads the source pixel it maps
					// back to.
					int xo = (int)(x / scale);
					int yo = (int)(y / scale);
					Color c = bitmap.GetPixel(xo, yo);
					// Weighted luminance. A mid grey of (128,128,128) gives 128, which is not
					// below 127, so it prints as white.
					int luminance = (int)(c.R * 0.3 + c.G * 0.59 + c.B * 0.11);
					dots[index] = (luminance < threshold);
					index++;
				}
			}

			return new BitmapData()
			{
				Dots = dots,
				Height = scaledHeight,
				Width = scaledWidth
			};
		}

	}
}
