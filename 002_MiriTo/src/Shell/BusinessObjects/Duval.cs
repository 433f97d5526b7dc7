/*
 * Plots a three-gas sample on a triangular chart and classifies it into a diagnosis region. The
 * constructor reads methane, acetylene and ethylene concentrations from the shared application
 * result data and turns them into percentages of their sum. Each OnPaint call sizes the triangle
 * to the paint area, then draws the coloured regions, the outline, the tick scales, the axis
 * titles and finally the sample marker, placing everything through CalcPoint. GetDiagnosis tests
 * the percentages against fixed limits, and DiagnosisText maps its result to localized text, while
 * the public DiagnosisColor table gives a colour for each Diagnosis value.
 */
using System;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Collections.Generic;
using System.Windows.Forms;

using MiriTo.Common.BusinessObjects;
using MiriTo.UI;

using MiriTo.Resources;

namespace MiriTo.Shell.BusinessObjects
{
    /// <summary>
    /// Concentrations are captured once, at construction, so a new instance is needed to pick up
    /// changed result data.
    /// </summary>
    internal class Duval
    {
        /// <summary>
        /// Tick length in pixels; DrawScales converts it to a percentage of the side so ticks keep
        /// their size as the triangle scales.
        /// </summary>
        private const int MARKER_SIZE = 5;
        /// <summary>
        /// Pixel margin above and left of the triangle, subtracted twice from the available width
        /// and height.
        /// </summary>
        private const int BORDER_WIDTH = 5;
        /// <summary>
        /// Pixel gap between an edge and its labels; CalcTriangleRect also reserves it once below
        /// the triangle.
        /// </summary>
        private const int LABEL_DISTANCE = 5;
        /// <summary>
        /// Step between ticks: the loop in DrawScales yields 20, 40, 60 and 80 on each side.
        /// </summary>
        private const int SCALE_INTERVAL = 20;
        /// <summary>
        /// Used as both width and height of the marker circle, so the circle drawn is 5 pixels
        /// across.
        /// </summary>
        private const int DIAGNOSIS_CIRCLE_RADIUS = 5;

        /// <summary>
        /// GetDiagnosis reads these limits, and DrawRegions builds vertices from some of them plus
        /// literals (50, 46, 35), so moving a boundary means changing both methods; the T2/T3 split
        /// at 50% C2H4, for example, is LIMIT_T2_C2H4_2 in GetDiagnosis but LIMIT_T3_C2H4 and
        /// literals in DrawRegions.
        /// </summary>
        private const float LIMIT_PD_CH4 = 98;
        private const float LIMIT_D1_C2H4 = 23;
        private const float LIMIT_D1_C2H2 = 13;
        private const float LIMIT_D2_C2H4_1 = 23;
        private const float LIMIT_D2_C2H2_1 = 13;
        private const float LIMIT_D2_C2H4_2 = 38;
        private const float LIMIT_D2_C2H2_2 = 29;
        private const float LIMIT_T1_C2H2 = 4;
        private const float LIMIT_T1_C2H4 = 10;
        private const float LIMIT_T2_C2H2_1 = 4;
        private const float LIMIT_T2_C2H4_1 = 10;
        private const float LIMIT_T2_C2H4_2 = 50;
        private const float LIMIT_T3_C2H2 = 15;
        private const float LIMIT_T3_C2H4 = 50;

        /// <summary>
        /// Shares of the three-gas sum in percent, set only in the constructor; they add to 100 up
        /// to rounding, or all stay 0 when the sum is not positive.
        /// </summary>
        private readonly float m_fCH4;
        private readonly float m_fC2H2;
        private readonly float m_fC2H4;

        private static readonly Color COLOR_BACKGROUND = System.Drawing.Color.FromArgb(255, 255, 255);
        private static readonly Color COLOR_TEXT = System.Drawing.Color.FromArgb(0, 0, 0);
        private static readonly Color COLOR_LINE = System.Drawing.Color.FromArgb(0, 0, 0);
        private static readonly Color COLOR_D1 = System.Drawing.Color.FromArgb(160, 200, 255);
        private static readonly Color COLOR_D2 = System.Drawing.Color.FromArgb(85, 155, 255);
        private static readonly Color COLOR_T1 = System.Drawing.Color.FromArgb(255, 205, 205);
        private static readonly Color COLOR_T2 = System.Drawing.Color.FromArgb(255, 135, 135);
        private static readonly Color COLOR_T3 = System.Drawing.Color.FromArgb(125, 0, 0);
        private static readonly Color COLOR_PD = System.Drawing.Color.FromArgb(0, 0, 255);
        private static readonly Color COLOR_DT = System.Drawing.Color.FromArgb(200, 125, 255);
        private static readonly Color COLOR_DIAGNOSIS_LINES = System.Drawing.Color.FromArgb(50, 50, 50);
        private static readonly Color COLOR_DIAGNOSIS_CIRCLE = System.Drawing.Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Has an entry for every Diagnosis value; None maps to the text colour.
        /// </summary>
        public Dictionary<Diagnosis, Color> DiagnosisColor;
        /// <summary>
        /// Pixel bounds of the triangle, recomputed at the start of each OnPaint; every conversion
        /// helper reads it, so points computed before CalcTriangleRect runs would use an empty
        /// rectangle.
        /// </summary>
        private Rectangle pTriangleRect;


        /// <summary>
        /// Holds an entry for every Diagnosis value, so the lookup in DiagnosisText always finds
        /// its key.
        /// </summary>
        private readonly Dictionary<Diagnosis, string> dictText;

        public Duval()
        {
            DiagnosisColor = new Dictionary<Diagnosis, Color>()
            {
                { Diagnosis.None, COLOR_TEXT },
                { Diagnosis.D1, COLOR_D1 },
                { Diagnosis.D2, COLOR_D2 },
                { Diagnosis.T1, COLOR_T1 },
                { Diagnosis.T2, COLOR_T2 },
                { Diagnosis.T3, COLOR_T3 },
                { Diagnosis.PD, COLOR_PD },
                { Diagnosis.DT, COLOR_DT }
            };

            dictText = new Dictionary<Diagnosis, string>()
            {
                { Diagnosis.None, string.Empty },
                { Diagnosis.D1, Res.DuvalD1 },
                { Diagnosis.D2, Res.DuvalD2 },
                { Diagnosis.T1, Res.DuvalT1 },
                { Diagnosis.T2, Res.DuvalT2 },
                { Diagnosis.T3, Res.DuvalT3 },
                { Diagnosis.PD, Res.DuvalPD },
                { Diagnosis.DT, Res.DuvalDT }
            };

            ConcData conc = AppData.Instance.resultData.conc;

            float primary = conc.methane;
            float secondary = conc.acetylene;
            float add = conc.ethylene;

            // Example: methane 60, acetylene 20 and ethylene 20 give a sum of 100 and shares of
            // 60%, 20% and 20%; methane 30, acetylene 10 and ethylene 10 give the same shares.
            float fSum = secondary + primary + add;

            // A zero or negative sum skips the division and leaves all three shares at 0;
            // GetDiagnosis then returns T1, because every T1 bound holds at zero, and the marker
            // lands on the 100% C2H4 corner.
            if (fSum > 0)
            {
                m_fCH4 = 100 * primary / fSum;
                m_fC2H2 = 100 * secondary / fSum;
                m_fC2H4 = 100 * add / fSum;
            }
        }

        /// <summary>
        /// Order matters: the fills come first, then the outline on top of them, then scales and
        /// titles, and the sample marker last so nothing covers it.
        /// </summary>
        public void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle pClipRect = e.ClipRectangle;

            g.Clear(COLOR_BACKGROUND);

            // Must come before any drawing call because CalcPoint reads pTriangleRect.
            CalcTriangleRect(g, pClipRect.Width, pClipRect.Height);

            DrawRegions(g);

            DrawTrianglePerimeter(g);

            DrawScales(g);

            DrawScaleTitles(g);

            DrawDiagnosisPoint(g);
        }

        /// <summary>
        /// Fits an equilateral triangle using the full width first, then shrinks it if the height
        /// left after two label lines and the margins is too small.
        /// </summary>
        private void CalcTriangleRect(Graphics g, int width, int height)
        {
            Font pSmallFont = ObtenexStyle.SmallFont;
            SizeF labelSize = g.MeasureString("X", pSmallFont);

            // Two text lines fit below the bottom edge: the tick numbers and, under them, the "%
            // C2H2" title drawn by DrawScaleTitles.
            float labelsHeight = labelSize.Height * 2 + LABEL_DISTANCE;

            int triangleWidth = width - 2 * BORDER_WIDTH;
            // Height of an equilateral triangle, w·√3/2; a width of 210 gives triangleWidth 200
            // and height √30000 ≈ 173.
            int triangleHeight = (int)Math.Sqrt(Math.Pow(triangleWidth, 2) - Math.Pow(triangleWidth / 2f, 2));
            // When too tall, the height is clamped and the width recomputed as 2h/√3; a height of
            // 150 with 31 pixels of labels leaves 109, giving a width of about 125.
            if (triangleHeight > height - labelsHeight - 2 * BORDER_WIDTH)
            {
                triangleHeight = (int)(height - labelsHeight - 2 * BORDER_WIDTH);
                triangleWidth = (int)(2 * Math.Sqrt(Math.Pow(triangleHeight, 2) / 3d));
            }

            pTriangleRect = new Rectangle(
                BORDER_WIDTH,
                BORDER_WIDTH,
                triangleWidth,
                triangleHeight);
        }

        /// <summary>
        /// Bottom-left corner is 100% C2H2, bottom-right is 100% C2H4 and the apex is 100% CH4; the
        /// position is computed from C2H2 and CH4 alone, and every caller here passes values
        /// summing to 100.
        /// </summary>
        private Point CalcPoint(float fC2H2, float fCH4, float fC2H4)
        {
            // 0.866 and 0.5 are sin 60° and cos 60°: CH4 lifts the point and also moves it left by
            // half as much, along the 60° edge.
            float fX = fCH4 * 0.866f;
            float fY = fCH4 * 0.5f;

            // Horizontal position in percent of the side from the left corner; for C2H2 20 and CH4
            // 40, fY is 20, fPercent is 60 and fX is 34.64, which at width 200 and left 5 gives X
            // 125 and Y at Bottom − 70.
            float fPercent = 100 - fC2H2 - fY;

            Point pPoint = new Point();
            pPoint.X = PercentToPixelX(fPercent);
            pPoint.Y = PercentToPixelY(fX);

            return pPoint;
        }

        private int PercentToPixelX(float fPercent)
        {
            float fRatio = pTriangleRect.Width / 100f;
            // Ceiling rounds up, so a point can sit up to one pixel past its exact position.
            double fPixels = Math.Ceiling(fRatio * fPercent);
            return (int)(pTriangleRect.Left + fPixels);
        }

        /// <summary>
        /// Scales by Width rather than Height because CalcPoint has already applied the 0.866
        /// factor; Y is measured upward from the bottom edge.
        /// </summary>
        private int PercentToPixelY(float fPercent)
        {
            float fRatio = pTriangleRect.Width / 100f;
            double fPixels = Math.Ceiling(fRatio * fPercent);
            return (int)(pTriangleRect.Bottom - fPixels);
        }

        /// <summary>
        /// Inverse of the ratio without the offset, for lengths rather than positions: at width
        /// 200, 5 pixels are 2.5%.
        /// </summary>
        private float PixelToPercent(int nPixels)
        {
            return nPixels * 100f / pTriangleRect.Width;
        }

        private void DrawTrianglePerimeter(Graphics g)
        {
            Point[] pPoints = new Point[]
                {
                    CalcPoint(100, 0, 0), 
                    CalcPoint(0, 0, 100), 
                    CalcPoint(0, 100, 0)
                };

            g.DrawPolygon(ObtenexStyle.Pen(COLOR_LINE), pPoints);
        }

        private void DrawRegions(Graphics g)
        {
            Point[] pPoints = new Point[]
                {
                    CalcPoint(100, 0, 0), 
                    CalcPoint(0, 0, 100), 
                    CalcPoint(0, 100, 0)
                };

            // White base fill; the regions are painted over it in sequence, and later fills cover
            // earlier ones where they overlap.
            g.FillPolygon(ObtenexStyle.Brush(COLOR_BACKGROUND), pPoints);

            // D1 region
            Point[] pPointsD1 = new Point[]
            {
                CalcPoint(100, 0, 0),
                CalcPoint(LIMIT_D1_C2H2,        100-LIMIT_D1_C2H2, 0),
                CalcPoint(LIMIT_D1_C2H2,        100-LIMIT_D1_C2H2-LIMIT_D1_C2H4, LIMIT_D1_C2H4),
                CalcPoint(100-LIMIT_D1_C2H4,        0, LIMIT_D1_C2H4)
            };

            // D1 is bounded by the C2H2 corner, 13% C2H2 and 23% C2H4; D2 reuses its last two
            // vertices, so the shared edge matches pixel for pixel.
            g.FillPolygon(ObtenexStyle.Brush(COLOR_D1), pPointsD1);

            // D2 region
            Point[] pPointsLine = new Point[]
            {
                pPointsD1[3],
                pPointsD1[2],
                CalcPoint(LIMIT_D2_C2H2_1, 100-LIMIT_D2_C2H2_1-LIMIT_D2_C2H4_2,LIMIT_D2_C2H4_2),
                CalcPoint(LIMIT_D2_C2H2_2, 100-LIMIT_D2_C2H2_2-LIMIT_D2_C2H4_2,LIMIT_D2_C2H4_2),
                CalcPoint(LIMIT_D2_C2H2_2, 0, 100-LIMIT_D2_C2H2_2)
            };

            // DT reuses the last three D2 vertices, so their shared edges coincide exactly.
            g.FillPolygon(ObtenexStyle.Brush(COLOR_D2), pPointsLine);

            // T1 region
            pPoints = new Point[]
                {
                    CalcPoint(LIMIT_T1_C2H2, 100-LIMIT_T1_C2H2 - LIMIT_T1_C2H4, LIMIT_T1_C2H4),
                    CalcPoint(LIMIT_T1_C2H2, 100-LIMIT_T1_C2H2, 0),
                    CalcPoint(100-LIMIT_PD_CH4, LIMIT_PD_CH4, 0), 
                    CalcPoint(0, LIMIT_PD_CH4, 100-LIMIT_PD_CH4),
                    CalcPoint(0, 100-LIMIT_T1_C2H4, LIMIT_T1_C2H4)
                };

            // T1 covers up to 4% C2H2 and up to 10% C2H4, capped at 98% CH4; T2, PD and DT reuse
            // its vertices.
            g.FillPolygon(ObtenexStyle.Brush(COLOR_T1), pPoints);

            // T2 region
            Point[] pPointsT2 = new Point[]
            { 
                CalcPoint(LIMIT_T1_C2H2, 46, LIMIT_T3_C2H4), 
                pPoints[0],
                pPoints[4],
                CalcPoint(0, LIMIT_T3_C2H4, LIMIT_T3_C2H4)
            };

            // The first T2 vertex lies at 4% C2H2 and 50% C2H4, so the literal 46 is the CH4
            // remainder.
            g.FillPolygon(ObtenexStyle.Brush(COLOR_T2), pPointsT2);

            // T3 region
            Point[] pPointsT3 = new Point[]
            {
                CalcPoint(LIMIT_T3_C2H2, 0, 100-LIMIT_T3_C2H2),
                CalcPoint(LIMIT_T3_C2H2, 35,50), 
                pPointsT2[3],
                CalcPoint(0,0,100),
            };

            // T3 spans up to 15% C2H2 from 50% C2H4 on; the literal 35 is the CH4 remainder of 15
            // and 50.
            g.FillPolygon(ObtenexStyle.Brush(COLOR_T3), pPointsT3);

            // PD region
            Point[] pPointsPD = new Point[]
                {
                    pPoints[2],
                    CalcPoint(0, 100, 0), 
                    pPoints[3],
                };

            // PD is the tip above 98% CH4, between T1's two top vertices and the apex.
            g.FillPolygon(ObtenexStyle.Brush(COLOR_PD), pPointsPD);

            // DT region
            Point[] pPointsDT = new Point[]
            {
                pPointsLine[4],
                pPointsLine[3],
                pPointsLine[2],
                pPointsD1[1],
                pPoints[1],
                pPointsT2[0],
                pPointsT3[1],
                pPointsT3[0]
            };

            // DT fills the middle band from vertices already computed for D2, D1, T1, T2 and T3,
            // so its edges coincide with theirs.
            g.FillPolygon(ObtenexStyle.Brush(COLOR_DT), pPointsDT);
        }

        private void DrawScales(Graphics g)
        {
            Pen pPen = ObtenexStyle.Pen(COLOR_LINE);
            Font pSmallFont = ObtenexStyle.SmallFont;
            Brush pBrushText = ObtenexStyle.Brush(COLOR_TEXT);
            // Tick length as a percentage step, rounded up: at width 200, 5 pixels become 2.5 and
            // then 3.
            float fMarkerSize = (float)Math.Ceiling(PixelToPercent(MARKER_SIZE));

            for (int i = SCALE_INTERVAL; i < 100; i += SCALE_INTERVAL)
            {
                string fTitle = string.Format("{0}", i);
                SizeF pTittleSize = g.MeasureString(fTitle, pSmallFont);

                // C2H2 scale
                Point pPointA = CalcPoint(i, 0, 100 - i);
                // Bottom-edge tick at i% C2H2, which lies (100−i)% from the left because C2H2
                // grows toward the left corner; moving fMarkerSize from C2H4 to CH4 makes it lean
                // inward.
                Point pPointB = CalcPoint(i, fMarkerSize, 100 - i - fMarkerSize);
                g.DrawLine(pPen, pPointA.X, pPointA.Y, pPointB.X, pPointB.Y);

                // The label sits LABEL_DISTANCE below the edge, shifted left by half the text
                // width to centre it under the tick.
                RectangleF pTextPoint = new RectangleF(
                    pPointA.X - pTittleSize.Width / 2,
                    pPointA.Y + LABEL_DISTANCE,
                    pPointA.X + pTittleSize.Width / 2,
                    pPointA.Y + pTittleSize.Height + LABEL_DISTANCE);
                g.DrawString(fTitle, pSmallFont, pBrushText, pTextPoint);

                // CH4 scale
                pPointA = CalcPoint(100 - i, i, 0);
                // Left-edge tick at i% CH4 that points inward by moving fMarkerSize from C2H2 to
                // C2H4; its label ends LABEL_DISTANCE left of the edge.
                pPointB = CalcPoint(100 - i - fMarkerSize, i, fMarkerSize);
                g.DrawLine(pPen, pPointA.X, pPointA.Y, pPointB.X, pPointB.Y);

                pTextPoint = new RectangleF(
                    pPointA.X - pTittleSize.Width - LABEL_DISTANCE,
                    pPointA.Y - pTittleSize.Height / 2,
                    pPointA.X - LABEL_DISTANCE,
                    pPointA.Y + pTittleSize.Height / 2);
                g.DrawString(fTitle, pSmallFont, pBrushText, pTextPoint);

                // C2H4 scale
                pPointA = CalcPoint(0, 100 - i, i);
                // Right-edge tick at i% C2H4 that points inward by moving fMarkerSize from CH4 to
                // C2H2; its label starts LABEL_DISTANCE right of the edge.
                pPointB = CalcPoint(fMarkerSize, 100 - i - fMarkerSize, i);
                g.DrawLine(pPen, pPointA.X, pPointA.Y, pPointB.X, pPointB.Y);

                pTextPoint = new RectangleF(
                    pPointA.X + LABEL_DISTANCE,
                    pPointA.Y - pTittleSize.Height / 2,
                    pPointA.X + pTittleSize.Width + LABEL_DISTANCE,
                    pPointA.Y + pTittleSize.Height / 2);
                g.DrawString(fTitle, pSmallFont, pBrushText, pTextPoint);
            }
        }

        private void DrawScaleTitles(Graphics g)
        {
            Font pSmallFont = ObtenexStyle.SmallFont;
            Brush pBrushText = ObtenexStyle.Brush(COLOR_TEXT);

            // C2H2 %
            string fTitle = "% C2H2";
            SizeF pTextSize = g.MeasureString(fTitle, pSmallFont);
            // Midpoint of the bottom edge; the extra text height drops the title below the tick
            // numbers.
            Point pPoint = CalcPoint(50, 0, 50);
            RectangleF pTextPoint = new RectangleF(
                pPoint.X - pTextSize.Width / 2,
                pPoint.Y + LABEL_DISTANCE + pTextSize.Height,
                pTextSize.Width,
                pTextSize.Height);
            g.DrawString(fTitle, pSmallFont, pBrushText, pTextPoint);

            // CH4 %
            fTitle = "% CH4";
            pTextSize = g.MeasureString(fTitle, pSmallFont);
            // Only the Y of the 70% CH4 point is used; the title is pinned to the triangle's left
            // bound.
            pPoint = CalcPoint(30, 70, 0);
            pTextPoint = new RectangleF(
                pTriangleRect.Left,
                pPoint.Y - pTextSize.Height / 2,
                pTextSize.Width,
                pTextSize.Height);
            g.DrawString(fTitle, pSmallFont, pBrushText, pTextPoint);

            // C2H4 %
            fTitle = "% C2H4";
            pTextSize = g.MeasureString(fTitle, pSmallFont);
            // An extra text width of offset makes the title clear the right-edge tick numbers.
            pPoint = CalcPoint(0, 70, 30);
            pTextPoint = new RectangleF(
                pPoint.X + LABEL_DISTANCE + pTextSize.Width,
                pPoint.Y - pTextSize.Height / 2,
                pTextSize.Width,
                pTextSize.Height);
            g.DrawString(fTitle, pSmallFont, pBrushText, pTextPoint);
        }

        private void DrawDiagnosisPoint(Graphics g)
        {
            Point pPoint3 = CalcPoint(m_fC2H2, m_fCH4, m_fC2H4);

            // Each edge point shares one percentage with the sample: the left edge at its CH4 (a
            // horizontal line, since Y depends only on CH4), the right edge at its C2H4 and the
            // bottom edge at its C2H2, so the lines lead from each scale to the marker.
            Point pPoint1 = CalcPoint(100 - m_fCH4, m_fCH4, 0);
            Point pPoint2 = CalcPoint(0, 100 - m_fC2H4, m_fC2H4);
            Point pPoint4 = CalcPoint(m_fC2H2, 0, 100 - m_fC2H2);

            Pen pPen = ObtenexStyle.Pen(COLOR_DIAGNOSIS_LINES);
            Brush pBrush = ObtenexStyle.Brush(COLOR_DIAGNOSIS_CIRCLE);

            g.DrawLine(pPen, pPoint1.X, pPoint1.Y, pPoint3.X, pPoint3.Y);
            g.DrawLine(pPen, pPoint2.X, pPoint2.Y, pPoint3.X, pPoint3.Y);
            g.DrawLine(pPen, pPoint4.X, pPoint4.Y, pPoint3.X, pPoint3.Y);

            // Offset by 5/2 = 2 in integer arithmetic, which centres the 5-pixel circle on the
            // sample point.
            Rectangle rect = new Rectangle(
                pPoint3.X - DIAGNOSIS_CIRCLE_RADIUS / 2,
                pPoint3.Y - DIAGNOSIS_CIRCLE_RADIUS / 2,
                DIAGNOSIS_CIRCLE_RADIUS,
                DIAGNOSIS_CIRCLE_RADIUS);
            g.FillEllipse(pBrush, rect);
        }

        /// <summary>
        /// Tests run in order and the first match wins, so PD (CH4 ≥ 98%) takes precedence over
        /// every other bound; None is returned only when no branch matches.
        /// </summary>
        public Diagnosis GetDiagnosis()
        {
            Diagnosis emDiagnosis = Diagnosis.None;

            if (m_fCH4 >= LIMIT_PD_CH4)
            {
                emDiagnosis = Diagnosis.PD;
            }
            else if (m_fC2H4 <= LIMIT_D1_C2H4 && m_fC2H2 >= LIMIT_D1_C2H2)
            {
                // Example: CH4 60, C2H2 20 and C2H4 20 stop here, since 20 ≤ 23 and 20 ≥ 13.
                emDiagnosis = Diagnosis.D1;
            }
            else if (m_fC2H4 > LIMIT_D2_C2H4_1 &&
                m_fC2H4 <= LIMIT_D2_C2H4_2 &&
                m_fC2H2 >= LIMIT_D2_C2H2_1 &&
                m_fC2H2 < LIMIT_D2_C2H2_2)
            {
                emDiagnosis = Diagnosis.D2;
            }
            else if (m_fC2H4 > LIMIT_D2_C2H4_1 && m_fC2H2 >= LIMIT_D2_C2H2_2)
            {
                // Second D2 band: any C2H4 above 23% once C2H2 reaches 29%.
                emDiagnosis = Diagnosis.D2;
            }
            else if (m_fCH4 < LIMIT_PD_CH4
                && m_fC2H4 <= LIMIT_T1_C2H4
                && m_fC2H2 <= LIMIT_T1_C2H2)
            {
                // The CH4 < 98 test is already implied by the PD branch having failed.
                emDiagnosis = Diagnosis.T1;
            }
            else if (m_fC2H4 > LIMIT_T1_C2H4
                && m_fC2H4 < LIMIT_T2_C2H4_2
                && m_fC2H2 <= LIMIT_T2_C2H2_1)
            {
                emDiagnosis = Diagnosis.T2;
            }
            else if (m_fC2H4 >= LIMIT_T2_C2H4_2 && m_fC2H2 <= LIMIT_T3_C2H2)
            {
                // Example: CH4 40, C2H2 5 and C2H4 55 fail every earlier test (55 > 23 for D1, 55
                // ≥ 50 for T2) and land here.
                emDiagnosis = Diagnosis.T3;
            }
            else if (m_fC2H4 < LIMIT_T2_C2H4_2 &&
                m_fC2H2 > LIMIT_T2_C2H2_1 && m_fC2H2 < LIMIT_D1_C2H2)
            {
                // The three DT branches cover C2H2 between 4 and 13 below 50% C2H4, C2H2 between
                // 15 and 29 above 38% C2H4, and the 13–15 strip between 38% and 50% C2H4.
                emDiagnosis = Diagnosis.DT;
            }
            else if (m_fC2H4 > LIMIT_D2_C2H4_2 &&
                m_fC2H2 > LIMIT_T3_C2H2 && m_fC2H2 < LIMIT_D2_C2H2_2)
            {
                emDiagnosis = Diagnosis.DT;
            }
            else if (m_fC2H4 > LIMIT_D2_C2H4_2 &&
                m_fC2H4 < LIMIT_T2_C2H4_2 &&
                m_fC2H2 >= LIMIT_D1_C2H2 && m_fC2H2 <= LIMIT_T3_C2H2)
            {
                emDiagnosis = Diagnosis.DT;
            }

            return emDiagnosis;
        }

        public enum Diagnosis
        {
            /// <summary>
            /// Default value; it maps to empty text and to COLOR_TEXT.
            /// </summary>
            None = 0,
            D1,
            D2,
            T1,
            T2,
            T3,
            PD,
            DT
        }

        public string DiagnosisText
        {
            // Recomputes the diagnosis on each read; the result does not change because the shares
            // are readonly.
            get { return dictText[GetDiagnosis()]; }
        }
    }
}
