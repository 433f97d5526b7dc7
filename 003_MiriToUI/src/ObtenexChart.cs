/*
 * Draws a chart on a percentage grid: axis positions and data values from 0 to 100 span the plot
 * area, turned into pixels through zero, scale_x and scale_y. Painting builds two cached bitmaps.
 * The first holds the grid, titles and labels; the second copies it and adds lines, column pairs
 * or filled polygons on top. Property setters repaint nothing, so after changing data callers call
 * ResetChart, after changing axes or labels ResetAxies, and then Invalidate. The data drawers rely
 * on zero and the scales left by the last DrawAxies, so a chart layer is always drawn after its
 * grid.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MiriTo.UI
{
    [DesignTimeVisible(true)]
    public class ObtenexChart : Panel
    {
        /// <summary>
        /// The alias members share values with Lines, Columns and Poligons, so OnPaint's switch
        /// handles each alias like its base member.
        /// </summary>
        public enum ChartType
        {
            None,
            Lines,
            Columns,
            Poligons,
            // Names the screens use: ETRA gas pattern lines, key gas column pairs, ETRA triangle.
            AbsoluteDb = Lines,
            Both = Columns,
            Triangle = Poligons
        }

        public string TitleX { get; set;}
        public string TitleY { get; set;}
        /// <summary>
        /// Grid positions in percent of the plot width. Data points and column slots are placed by
        /// these entries, so data drawn against the axis must not be longer than it.
        /// </summary>
        public int[] AxisX { get; set;}
        /// <summary>
        /// Grid positions in percent of the plot height; each gets a horizontal line and a label
        /// from LabelsY at the same index.
        /// </summary>
        public int[] AxisY { get; set;}
        /// <summary>
        /// Read by index alongside AxisX: one label per entry, or one per gap between entries when
        /// CenterLabelsX is set.
        /// </summary>
        public string[] LabelsX { get; set;}
        public string[] LabelsY { get; set;}
        /// <summary>
        /// When set, labels sit centred between neighbouring grid lines, and the right margin
        /// shrinks from 18 to 4 pixels.
        /// </summary>
        public bool CenterLabelsX { get; set;}
        public ChartType TypeChart { get; set; }
        /// <summary>
        /// Values in percent of the plot height; Line[i] is plotted at AxisX[i].
        /// </summary>
        public int[] Line { get; set; }
        public Color LineColor { get; set; }
        public Point[] SubLine { get; set;}    // (Point.X = indice en AxisX, Point.Y)
        public Color SubLineColor { get; set; }
        /// <summary>
        /// One pair of bars per gap between AxisX entries. Bar i of each array is paired, so
        /// ColumnTwo needs at least as many entries as ColumnOne.
        /// </summary>
        public int[] ColumnOne { get; set;}
        public int[] ColumnTwo { get; set;}
        public Color ColumnOneColor { get; set;}
        public Color ColumnTwoColor { get; set;}
        /// <summary>
        /// Polygon corners in percent on both axes. PoligonsColor gives the fill of the polygon
        /// with the same index.
        /// </summary>
        public List<Point[]> Poligons { get; set; }
        public List<Color> PoligonsColor { get; set; }
        /// <summary>
        /// Marked with a white dot, in percent on both axes, over the polygons.
        /// </summary>
        public Point PoligonPoint { get; set; }

        /// <summary>
        /// Both bitmaps are sized to the client area when created. bmpChart starts as a copy of
        /// bmpAxies, so dropping it alone keeps the grid.
        /// </summary>
        Bitmap bmpAxies;
        Bitmap bmpChart;

        readonly Color colorBlack = Color.Black;
        readonly Color colorGray = Color.LightGray;

        readonly Font font;
        readonly Brush brush;
        readonly StringFormat align = new StringFormat { Alignment = StringAlignment.Center };
        readonly StringFormat align_right = new StringFormat { Alignment = StringAlignment.Far };

        /// <summary>
        /// Pixel position of the 0,0 grid point; with the two scales (pixels per percent) it is
        /// written only by DrawAxies.
        /// </summary>
        Point zero;
        float scale_x;
        float scale_y;

        public ObtenexChart()
        {
            font = ObtenexStyle.SmallFont;
            brush = ObtenexStyle.Brush(colorBlack);
        }

        bool isDisposed;
        /// <summary>
        /// isDisposed makes repeated calls return at once. The bitmaps and string formats are
        /// released only when disposing is true, and base.Dispose still runs if one of those
        /// throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }
            try
            {
                if (disposing)
                {
                    ResetAxies();
                    brush.Dispose();
                    align.Dispose();
                    align_right.Dispose();
                }
                isDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The cached bitmaps match the old size, so they are dropped and rebuilt on the next paint.
            ResetAxies();
            Invalidate();
        }

        /// <summary>
        /// Also drops the chart layer, since that layer is a copy of the axes bitmap.
        /// </summary>
        public void ResetAxies()
        {
            if (bmpAxies != null)
            {
                bmpAxies.Dispose();
                bmpAxies = null;
            }
            ResetChart();
        }

        public void ResetChart()
        {
            if (bmpChart != null)
            {
                bmpChart.Dispose();
                bmpChart = null;
            }
        }

        /// <summary>
        /// Left empty so that no background is painted before OnPaint draws its bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With no chart type, the area is cleared white and neither cache is built.
            if (TypeChart == ChartType.None)
            {
                e.Graphics.Clear(Color.White);
                base.OnPaint(e);
                return;
            }

            if (bmpAxies == null)
            {
                bmpAxies = new Bitmap(ClientSize.Width, ClientSize.Height);
                using (var g = Graphics.FromImage(bmpAxies))
                {
                    DrawAxies(g, bmpAxies.Width, bmpAxies.Height);
                }
            }
            if (bmpChart == null)
            {
                // Data is drawn onto a copy, so a later ResetChart redraws only the data over the
                // untouched grid.
                bmpChart = new Bitmap(bmpAxies);
                using (var g = Graphics.FromImage(bmpChart))
                {
                    // The scales and zero used here come from the DrawAxies call that built the
                    // current axes bitmap, even if that happened on an earlier paint.
                    switch (TypeChart)
                    {
                        case ChartType.Lines:
                            DrawChartLine(g);
                            break;
                        case ChartType.Columns:
                            DrawChartColumns(g);
                            break;
                        case ChartType.Poligons:
                            DrawChartPoligons(g);
                            break;
                    }
                }
            }
            e.Graphics.DrawImage(bmpChart, 0, 0);
        }

        void DrawAxies(Graphics g, int width, int height)
        {
            // Without axes the bitmap stays blank and zero and the scales keep their previous
            // values.
            if (AxisX == null || AxisY == null)
            {
                return;
            }

            const int DGA_X = 44; // distacia desde el 0 del grafico hasta el borde izquierdo del control
            const int DGA_Y = 18; // distancia desde el 0 del grafico hasta el borde inferior del control
            const int LABEL_WIDTH = 32; // default label width
            const int LABEL_HEIGHT = 18; // default label height

            int height_control = height;
            int width_control = width;
            // Example: a 300x200 control with both titles set and CenterLabelsX off gives
            // offsetCenterX 18. The plot is then 300-44-18 = 238 wide and 200-18-18-18-9 = 137
            // high, so scale_x is 2.38 and scale_y is 1.37. zero is (44, 164), and AxisY value 100
            // lands at Y 27.
            int offsetCenterX = CenterLabelsX ? 4 : LABEL_HEIGHT;
            int offsetTitleX = string.IsNullOrEmpty(TitleX) ? 2 : LABEL_HEIGHT;
            int offsetTitleY = string.IsNullOrEmpty(TitleY) ? 2 : LABEL_HEIGHT;
            int width_grafico = width_control - DGA_X - offsetCenterX;
            int height_grafico = height_control - offsetTitleX - offsetTitleY - DGA_Y - LABEL_HEIGHT / 2;

            scale_x = width_grafico / 100.0f;
            scale_y = height_grafico / 100.0f;
            // The origin is lifted above the bottom by the X title band and the 18-pixel X label
            // band.
            zero = new Point(DGA_X, height_control - offsetTitleX - DGA_Y);

            // Rejilla
            // Ejes Y
            g.Clear(Color.WhiteSmoke);
            if (!string.IsNullOrEmpty(TitleY))
            {
                g.DrawString(TitleY, font, brush, 2, 2);
            }
            if (!string.IsNullOrEmpty(TitleX))
            {
                g.DrawString(TitleX, font, brush, new RectangleF(0, height_control - offsetTitleX, width_control, offsetTitleX), align);
            }
            for (int n = 0; n < AxisY.Length; n++)
            {
                // The first entry of each axis is drawn black; the rest are drawn light gray.
                Pen pen = (n == 0) ? ObtenexStyle.Pen(colorBlack) : ObtenexStyle.Pen(colorGray);
                int Y = (int)(zero.Y - (AxisY[n] * scale_y));
                g.DrawLine(pen, zero.X, Y, zero.X + width_grafico, Y);
                // A 2-pixel black tick is drawn outside the plot next to each grid line.
                g.DrawLine(ObtenexStyle.Pen(colorBlack), zero.X - 2, Y, zero.X, Y);
            }
            for (int n = 0; n < AxisX.Length; n++)
            {
                Pen pen = (n == 0) ? ObtenexStyle.Pen(colorBlack) : ObtenexStyle.Pen(colorGray);
                int X = (int)(zero.X + (AxisX[n] * scale_x));
                g.DrawLine(pen, X, zero.Y, X, zero.Y - height_grafico);
                g.DrawLine(ObtenexStyle.Pen(colorBlack), X, zero.Y + 2, X, zero.Y);
            }

            // Etiquetas
            // Ejes X
            if (CenterLabelsX) {
                // Centred labels cover each gap: label n spans from AxisX[n] to AxisX[n+1], so
                // AxisX.Length-1 labels are used.
                for (int n = 0; n < AxisX.Length - 1; n++) {
                    RectangleF rect = new RectangleF(zero.X + (AxisX[n] * scale_x), zero.Y + 4, (AxisX[n + 1] - AxisX[n]) * scale_x, DGA_Y);
                    g.DrawString(LabelsX[n], font, brush, rect, align);
                }
            }
            else {
                for (int n = 0; n < AxisX.Length; n++) {
                    // The label is shifted left by half its measured width to centre it on its
                    // grid line.
                    SizeF size = g.MeasureString(LabelsX[n], font);
                    RectangleF rect = new RectangleF(zero.X + (AxisX[n] * scale_x) - (size.Width / 2), zero.Y + 4, size.Width, size.Height);
                    g.DrawString(LabelsX[n], font, brush, rect, align);
                }
            }

            // Ejes Y
            RectangleF new_rect = new RectangleF(2, zero.Y - LABEL_HEIGHT / 2, LABEL_WIDTH, LABEL_HEIGHT);
            for (int n = 0; n < AxisY.Length; n++) {
                // Half the label height is taken off, so the text is centered on its grid line.
                new_rect.Y = zero.Y - LABEL_HEIGHT / 2 - (AxisY[n] * scale_y);
                // Right-aligned in a 32-pixel box starting at x 2, which ends inside the 44-pixel
                // left margin.
                g.DrawString(LabelsY[n], font, brush, new_rect, align_right);
            }
        }

        void DrawChartLine(Graphics g)
        {
            if (Line == null)
            {
                return;
            }

            // Each point is converted to pixels; Y is subtracted because screen Y grows downward.
            Point[] pts_line = new Point[Line.Length];
            for (int i = 0; i < pts_line.Length; i++)
            {
                pts_line[i].X = zero.X + (int)(AxisX[i] * scale_x);
                pts_line[i].Y = zero.Y - (int)(Line[i] * scale_y);
            }
            g.DrawLines(ObtenexStyle.ThickPen(LineColor), pts_line);

            foreach (Point pt in pts_line)
            {
                // An 8-pixel dot is centred on each point.
                g.FillEllipse(ObtenexStyle.Brush(LineColor), pt.X - 4, pt.Y - 4, 8, 8);
            }

            // Optional second series drawn over the main line. Its X picks an AxisX index rather
            // than a percent.
            if (SubLine != null)
            {
                Point[] pts = new Point[SubLine.Length];
                for (int i = 0; i < pts.Length; i++)
                {
                    pts[i].X = zero.X + (int)(AxisX[SubLine[i].X] * scale_x);
                    pts[i].Y = zero.Y - (int)(SubLine[i].Y * scale_y);
                }
                g.DrawLines(ObtenexStyle.ThickPen(SubLineColor), pts);

                foreach (Point pt in pts)
                {
                    g.FillEllipse(ObtenexStyle.Brush(SubLineColor), pt.X - 4, pt.Y - 4, 8, 8);
                }
            }
        }

        void DrawChartColumns(Graphics g)
        {
            if (ColumnOne == null || ColumnTwo == null)
            {
                return;
            }
            // The slot count is the number of gaps between AxisX entries. Example: AxisX
            // {0,25,50,75,100} with scale_x 2.38 gives a slot of (int)(238/4) = 59 pixels and bars
            // (59-24)/2 = 17 wide. The first pair then sits at X 52 and 77.
            int x = AxisX.Length - 1;
            int width_column = (int)(AxisX[x] * scale_x / x);
            int width_column_half = (width_column - 24) / 2;
            Point[] col_one = new Point[ColumnOne.Length];
            Point[] col_two = new Point[ColumnTwo.Length];
            for (int i = 0; i < col_one.Length; i++)
            {
                col_one[i].X = zero.X + 8 + (i * width_column);
                col_one[i].Y = zero.Y - (int)(ColumnOne[i] * scale_y);
                col_two[i].X = zero.X + 16 + width_column_half + (i * width_column);
                col_two[i].Y = zero.Y - (int)(ColumnTwo[i] * scale_y);
            }

            for (int i = 0; i < col_one.Length; i++)
            {
                // Bars stop 2 pixels above the baseline.
                Rectangle rect_one = new Rectangle(col_one[i].X, col_one[i].Y, width_column_half, zero.Y - col_one[i].Y - 2);
                Rectangle rect_two = new Rectangle(col_two[i].X, col_two[i].Y, width_column_half, zero.Y - col_two[i].Y - 2);

                g.FillRectangle(ObtenexStyle.Brush(ColumnOneColor), rect_one);
                g.FillRectangle(ObtenexStyle.Brush(ColumnTwoColor), rect_two);

                // Each rectangle is reused as an 18-pixel band just above its bar to show the
                // value.
                rect_one.Y -= 18;
                rect_one.Height = 18;
                rect_two.Y -= 18;
                rect_two.Height = 18;

                g.DrawString(ColumnOne[i].ToString(), font, brush, rect_one, align);
                g.DrawString(ColumnTwo[i].ToString(), font, brush, rect_two, align);
            }
        }

        void DrawChartPoligons(Graphics g)
        {
            if (Poligons == null)
            {
                return;
            }
            // All polygons are converted first, then filled in list order, so later polygons paint
            // over earlier ones.
            List<Point[]> polis = new List<Point[]>();
            foreach (Point[] pts_poli in Poligons)
            {
                Point[] pts = new Point[pts_poli.Length];
                for (int i = 0; i < pts.Length; i++)
                {
                    pts[i].X = zero.X + (int)(pts_poli[i].X * scale_x);
                    pts[i].Y = zero.Y - (int)(pts_poli[i].Y * scale_y);
                }
                polis.Add(pts);
            }
            for (int i = 0; i < polis.Count; i++)
            {
                g.FillPolygon(ObtenexStyle.Brush(PoligonsColor[i]), polis[i]);
            }

            // The dot is drawn whenever Poligons is set; if PoligonPoint is left at its default,
            // the dot sits on zero.
            Point pt_destino = new Point(zero.X + (int)(PoligonPoint.X * scale_x), zero.Y - (int)(PoligonPoint.Y * scale_y));
            g.FillEllipse(ObtenexStyle.Brush(Color.White), pt_destino.X - 3, pt_destino.Y - 3, 6, 6);
        }
    }
}
