/*
 * Plots two log-log gas-ratio diagrams and highlights the region the measured sample falls in. The
 * constructor holds axis ticks, region polygons and legends in ratio units. OnStart derives three
 * ratios from AppData, converts everything to integer chart coordinates on a 0 to 100 scale, and
 * calls Show. Show draws diagram A (C2H2/C2H4 against C2H4/C2H6) or diagram B (C2H2/C2H6 against
 * the same x), picked by ToggleDiagramm, which OnSwitch flips. The legend highlight comes from a
 * point-in-polygon test on the unconverted ratios.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Linq;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Views;

namespace MiriTo.Shell.Presenters
{
    class ETRADiagramPresenter : PresenterWizard<ViewETRADiagram>
    {
        private const string TitleX = "C2H4/C2H6";
        private const string TitleYA = "C2H2/C2H4";
        private const string TitleYB = "C2H2/C2H6";

        private readonly float[] AxisX;

        private readonly string[] LabelsX;

        private readonly float[] AxisYA;
        private readonly string[] LabelsYA;

        private readonly float[] AxisYB;
        private readonly string[] LabelsYB;

        private readonly Dictionary<Color, string> LegendaA;
        private readonly Dictionary<Color, string> LegendaB;

        private readonly List<PointF[]> DiagrammA;
        private readonly List<PointF[]> DiagrammB;

        /// <summary>
        /// Colors serve both as legend keys and as polygon fills; ArcDischarges shares Discharges'
        /// color, which works because the two never appear in the same legend.
        /// </summary>
        private static readonly Color LowTemp = Color.Pink;
        private static readonly Color MediumTemp = Color.Plum;
        private static readonly Color HightTemp = Color.DarkSalmon;
        private static readonly Color Discharges = Color.MediumBlue;
        private static readonly Color DischargesOverheating = Color.Violet;
        private static readonly Color LowEnergy = Color.RoyalBlue;
        private static readonly Color MiddleEnergy = Color.CornflowerBlue;
        private static readonly Color ArcDischarges = Discharges;

        /// <summary>
        /// This nested PointF hides System.Drawing.PointF inside the class, so every PointF here is
        /// this immutable pair of ratio values, not a drawing coordinate.
        /// </summary>
        struct PointF
        {
            public readonly float X, Y;

            public PointF(float x, float y)
            {
                X = x;
                Y = y;
            }
        };

        /// <summary>
        /// False shows diagram A, true shows diagram B; it starts false.
        /// </summary>
        bool ToggleDiagramm;

        List<Point[]> diagrammA, diagrammB;
        List<Color> colorsA, colorsB;

        int[] axisX, axisYA, axisYB;

        Point pointA, pointB;
        PointF pointFA, pointFB;

        float C2H4_C2H6, C2H2_C2H4, C2H2_C2H6;

        public ETRADiagramPresenter()
        {
            AxisX = new[] { 0.01f, 0.1f, 1f, 4f, 10f, 100f, 1000f };
            LabelsX = new[] { "0.01", "0.1", "1", "4", "10", "100", "1000" };

            AxisYA = new[] { 0.001f, 0.01f, 0.2f, 1f, 10f, 100f };
            LabelsYA = new[] { "0.001", "0.01", "0.2", "1", "10", "100" };

            AxisYB = new[] { 0.001f, 0.01f, 0.1f, 1f, 10f, 100f };
            LabelsYB = new[] { "0.001", "0.01", "0.1", "1", "10", "100" };

            LegendaA = new Dictionary<Color, string>
                       {
                           {LowTemp, Res.ETRALowTempA},
                           {MediumTemp, Res.ETRAMediumTempA},
                           {HightTemp, Res.ETRAHightTempA},
                           {DischargesOverheating, Res.ETRADischargesOverheatingA},
                           {Discharges, Res.ETRADischargesA}
                       };

            LegendaB = new Dictionary<Color, string>
                       {
                           {LowTemp, Res.ETRALowTempB},
                           {MediumTemp, Res.ETRAMediumTempB},
                           {HightTemp, Res.ETRAHightTempB},
                           {LowEnergy, Res.ETRALowEnergy},
                           {DischargesOverheating, Res.ETRADischargesOverheatingB},
                           {MiddleEnergy, Res.ETRAMiddleEnergy},
                           {ArcDischarges, Res.ETRAArcDischarges}
                       };

            // Each polygon's index must equal the position of its color in LegendaA, because
            // drawing and the legend highlight both pair by index; five regions for five legend
            // entries.
            DiagrammA = new List<PointF[]>
                        {
                            new[] { new PointF(0.01f, 0.001f), new PointF(0.01f, 0.01f), new PointF(1f, 0.01f), new PointF(1f, 0.001f) },
                            new[] { new PointF(1f, 0.001f), new PointF(1f, 0.01f), new PointF(4f, 0.01f), new PointF(4f, 0.001f) },
                            new[] { new PointF(4f, 0.001f), new PointF(4f, 0.01f), new PointF(1000f, 0.01f), new PointF(1000f, 0.001f) },
                            new[] { new PointF(0.01f, 0.01f), new PointF(0.01f, 0.2f), new PointF(1000f, 0.2f), new PointF(1000f, 0.01f) },
                            new[] { new PointF(0.01f, 0.2f), new PointF(0.01f, 100f), new PointF(1000f, 100f), new PointF(1000f, 0.2f) }
                        };

            // Seven regions for LegendaB's seven entries; the last is six-sided and wraps around
            // the square before it, covering y 10 to 100 across all x plus y 1 to 10 for x above
            // 10.
            DiagrammB = new List<PointF[]>
                        {
                            new[] { new PointF(0.01f, 0.001f), new PointF(0.01f, 0.01f), new PointF(1f, 0.01f), new PointF(1f, 0.001f) },
                            new[] { new PointF(1f, 0.001f), new PointF(1f, 0.01f), new PointF(4f, 0.01f), new PointF(4f, 0.001f) },
                            new[] { new PointF(4f, 0.001f), new PointF(4f, 0.01f), new PointF(1000f, 0.01f), new PointF(1000f, 0.001f) },
                            new[] { new PointF(0.01f, 0.01f), new PointF(0.01f, 1f), new PointF(1f, 1f), new PointF(1f, 0.01f) },
                            new[] { new PointF(1f, 0.01f), new PointF(1f, 1f), new PointF(1000f, 1f), new PointF(1000f, 0.01f) },
                            new[] { new PointF(0.01f, 1f), new PointF(0.01f, 10f), new PointF(10f, 10f), new PointF(10f, 1f) },
                            new[] { new PointF(0.01f, 10f), new PointF(0.01f, 100f), new PointF(1000f, 100f), new PointF(1000f, 1f), new PointF(10f, 1f), new PointF(10f, 10f) }
                        };
        }

        protected override bool VisibleNext { get { return false; } }

        protected override string StatusText { get { return Res.TitleNewMeasResultDiagnosisJapanDiagram; } }
        public override string CaptureName { get { return "NewMeas_Record_DiagnosisTools_ETRADiagram"; } }

        public static bool IsAvailable
        {
            get
            {
                var conc = AppData.Instance.resultData.conc;

                // Each gas must exceed 0.001 so the divisions in OnStart have nonzero denominators
                // and every ratio is positive, as Math.Log10 needs; OnStart does not repeat this
                // check.
                return conc.ethane > 0.001f && conc.ethylene > 0.001f && conc.acetylene > 0.001f;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            view.BtnSwitchText = Res.BtnETRASwitch;

            var conc = AppData.Instance.resultData.conc;

            // Example: ethylene 8 and ethane 2 give C2H4/C2H6 = 4, which lands on the x gridline
            // at chart coordinate 52.
            C2H4_C2H6 = conc.ethylene / conc.ethane;
            C2H2_C2H4 = conc.acetylene / conc.ethylene;
            C2H2_C2H6 = conc.acetylene / conc.ethane;

            diagrammA = Convert(DiagrammA);
            diagrammB = Convert(DiagrammB);

            axisX = ConvertX(AxisX);
            axisYA = ConvertY(AxisYA);
            axisYB = ConvertY(AxisYB);

            // Taking the keys as a list gives each converted polygon its color by position, in the
            // order the dictionary enumerates them.
            colorsA = LegendaA.Keys.ToList();
            colorsB = LegendaB.Keys.ToList();

            // The float point is kept for the region test and the integer point for drawing the
            // marker.
            pointFA = new PointF(C2H4_C2H6, C2H2_C2H4);
            pointA = Relative(pointFA);

            pointFB = new PointF(C2H4_C2H6, C2H2_C2H6);
            pointB = Relative(pointFB);

            Show();
        }

        public void OnSwitch()
        {
            ToggleDiagramm = !ToggleDiagramm;
            Show();
        }

        void Show()
        {
            // Both branches draw axes, regions and marker first, then set the legend with the
            // index of the region holding the sample, or -1 when none does.
            if (ToggleDiagramm)
            {
                view.DrawChart(TitleX, TitleYB, axisX, LabelsX, axisYB, LabelsYB);
                view.DrawPoligons(diagrammB, colorsB, pointB);
                view.SetLegenda(LegendaB, ActivePolygonIndex(DiagrammB, pointFB), Res.TitleDiagnosis);
            }
            else
            {
                view.DrawChart(TitleX, TitleYA, axisX, LabelsX, axisYA, LabelsYA);
                view.DrawPoligons(diagrammA, colorsA, pointA);
                view.SetLegenda(LegendaA, ActivePolygonIndex(DiagrammA, pointFA), Res.TitleDiagnosis);
            }

            view.Refresh();
        }

        static double RelatX(float val)
        {
            // Maps 0.01..1000 to 0..100 at 20 units per decade: 0.01 gives 0, 1 gives 40, 1000
            // gives 100.
            return 20d * (Math.Log10(val) + 2d);
        }

        static double RelatY(float val)
        {
            // Same scale shifted one decade lower, so 0.001..100 maps to 0..100; 0.2 gives 20 ×
            // 2.301 ≈ 46.02.
            return 20d * (Math.Log10(val) + 3d);
        }

        static Point Relative(PointF p)
        {
            // Casting truncates toward zero, so 46.02 becomes 46; ratios below an axis minimum
            // give negative coordinates.
            return new Point((int)RelatX(p.X), (int)RelatY(p.Y));
        }

        static int[] ConvertX(IList<float> array)
        {
            var result = new int[array.Count];

            for (int i = 0; i < result.Length; i++)
                result[i] = (int)RelatX(array[i]);

            return result;
        }

        static int[] ConvertY(IList<float> array)
        {
            var result = new int[array.Count];

            for (int i = 0; i < result.Length; i++)
                result[i] = (int)RelatY(array[i]);

            return result;
        }

        /// <summary>
        /// Converts each polygon vertex by vertex, keeping list and vertex order so indices still
        /// match the legend colors.
        /// </summary>
        static List<Point[]> Convert(IEnumerable<PointF[]> diagramm)
        {
            var result = new List<Point[]>();

            foreach (var polygon in diagramm)
            {
                var points = new Point[polygon.Length];

                for (int i = 0; i < points.Length; i++)
                    points[i] = Relative(polygon[i]);

                result.Add(points);
            }

            return result;
        }

        /// <summary>
        /// Returns the first region containing the point. When no region does, it returns -1, which
        /// highlights no legend entry.
        /// </summary>
        static int ActivePolygonIndex(IEnumerable<PointF[]> diagramm, PointF testPoint)
        {
            // Example: ratio point (1, 0.005) lies on the border between the first two regions of
            // A; the crossing test counts it inside the first only, so 0 is returned.
            int index = 0;

            foreach (var polygon in diagramm)
            {
                if (IsPointInPolygon(polygon, testPoint))
                    return index;

                index++;
            }

            return -1;
        }

        /// <summary>
        /// Ray casting: walks each edge from vertex j to vertex i and flips inside whenever the
        /// edge crosses the horizontal line through the test point to its left; an odd count means
        /// inside.
        /// </summary>
        static bool IsPointInPolygon(IList<PointF> polygon, PointF testPoint)
        {
            bool inside = false;
            int count = polygon.Count;
            int j = count - 1;

            for (int i = 0; i < count; i++)
            {
                var pi = polygon[i];
                var pj = polygon[j];

                // One end strictly below and the other at or above makes the test half-open, so
                // horizontal edges are skipped and pj.Y − pi.Y is never zero in the division
                // below.
                if ((pi.Y < testPoint.Y && pj.Y >= testPoint.Y) || (pj.Y < testPoint.Y && pi.Y >= testPoint.Y))
                {
                    // Computes the x where the edge meets the line y = testPoint.Y; a crossing
                    // exactly at testPoint.X is not counted, so a point on a rectangle's right
                    // border is inside and on its left border outside.
                    if (pi.X + (testPoint.Y - pi.Y) / (pj.Y - pi.Y) * (pj.X - pi.X) < testPoint.X)
                        inside = !inside;
                }

                j = i;
            }

            return inside;
        }

        public override void CaptureScreen(string prefix, int n1)
        {
            // Forces diagram A first so the two captures always come out in A, B order; the view
            // is left showing B afterwards.
            ToggleDiagramm = false;
            Show();
            ScreenCapture.Save(prefix, n1, CaptureName + "_LegendaA");

            OnSwitch();
            ScreenCapture.Save(prefix, n1, CaptureName + "_LegendaB");
        }
    }
}
