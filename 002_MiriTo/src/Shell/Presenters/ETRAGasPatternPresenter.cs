/*
 * Shows how the last measurement's five gas levels compare with a set of fixed reference patterns,
 * and lets the user choose the pattern that fits best. OnStart reads the five gas concentrations
 * and scales them so the largest is 100. It then starts on either the pattern stored in the result
 * data or the first pattern of the gas that peaked. OnPrevDiagnosis and OnNextDiagnosis step
 * through the circular prev/next links in info, and each step redraws through DrawPatternGas. Home
 * writes the pattern on screen back into the result data and sets the diagnosis-changed flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Views;
using System.Drawing;
using Point = System.Drawing.Point;
using MiriTo.Shell.BusinessObjects;

namespace MiriTo.Shell.Presenters
{
    /// <summary>
    /// A wizard page that hides the Next button and labels the Home button as select, so Home is
    /// the only way to confirm a choice.
    /// </summary>
    class ETRAGasPatternPresenter : PresenterWizard<ViewETRAGasPattern>
    {
        //--------------------------------------
        // Gas
        //--------------------------------------
        private enum IndexGas
        {
            /// <summary>
            /// Member order must match the order of the measured array in OnStart, because the
            /// array position of the peak value is cast straight to this enum.
            /// </summary>
            H2,
            CH4,
            C2H6,
            C2H4,
            C2H2
        }
        /// <summary>
        /// The starting pattern for each gas when no pattern has been saved yet. Every gas maps to
        /// its "A" pattern, so browsing begins at the head of that gas's ring.
        /// </summary>
        private static readonly Dictionary<IndexGas, DiagnosisETRAPattern> firstPattern = new Dictionary<IndexGas, DiagnosisETRAPattern>()
        {
            {IndexGas.H2, DiagnosisETRAPattern.H2_A},
            {IndexGas.CH4, DiagnosisETRAPattern.CH4_A},
            {IndexGas.C2H6, DiagnosisETRAPattern.C2H6_A},
            {IndexGas.C2H4, DiagnosisETRAPattern.C2H4_A},
            {IndexGas.C2H2, DiagnosisETRAPattern.C2H2_A}
        };
        /// <summary>
        /// The pattern on screen right now. It is changed by OnStart, OnPrevDiagnosis and
        /// OnNextDiagnosis, and it is only saved to the result data when Home runs.
        /// </summary>
        private DiagnosisETRAPattern pattern;

        /// <summary>
        /// With Next hidden, leaving the page through Home is the only step that saves a selection.
        /// </summary>
        protected override bool VisibleNext { get { return false; } }
        protected override string TextHome { get { return Res.BtnSelect; } }
        protected override string StatusText { get { return Res.TitleNewMeasResultDiagnosisJapanPattern; } }
        public override string CaptureName { get { return "NewMeas_Record_DiagnosisTools_ETRAPattern"; } }

        //--------------------------------------
        // Info
        //--------------------------------------
        private struct Info
        {
            /// <summary>
            /// The links to the neighbouring patterns. They always stay within the same gas, so
            /// stepping never moves to another gas's patterns.
            /// </summary>
            public DiagnosisETRAPattern prev;
            public DiagnosisETRAPattern next;
            /// <summary>
            /// The main reference series: one relative level per gas, in IndexGas order. Only the
            /// position of each entry matters when it is drawn, and every table used here has its
            /// highest value at exactly 1.
            /// </summary>
            public Pair<int, float>[] plot0;
            /// <summary>
            /// An optional second series, null for most patterns. Its X values are kept as
            /// horizontal positions, so it may cover only some of the gases.
            /// </summary>
            public Pair<int, float>[] plot1;
            public string name;
        }
        /// <summary>
        /// Built once per instance in the constructor. It is keyed by every selectable pattern, and
        /// DrawPatternGas and the navigation methods index it directly.
        /// </summary>
        private readonly Dictionary<DiagnosisETRAPattern, Info> info = new Dictionary<DiagnosisETRAPattern, Info>();
        /// <summary>
        /// Builds the circular navigation per gas. H2, CH4 and C2H4 each form a four-step ring, A
        /// to B to C to D and back to A. C2H6 swaps between its two patterns. C2H2 has a single
        /// pattern that links to itself, so prev and next leave it unchanged.
        /// </summary>
        public ETRAGasPatternPresenter()
        {
            // Adding a key twice would throw from Dictionary.Add, so each pattern may appear in
            // this list only once.
            info.Add(
                DiagnosisETRAPattern.H2_A, 
                new Info
                {
                    next = DiagnosisETRAPattern.H2_B, 
                    prev = DiagnosisETRAPattern.H2_D, 
                    plot0 = plotH2_A, 
                    plot1 = null, 
                    name = "H2-A"
                });
            info.Add(
                DiagnosisETRAPattern.H2_B,
                new Info
                {
                    next = DiagnosisETRAPattern.H2_C,
                    prev = DiagnosisETRAPattern.H2_A,
                    plot0 = plotH2_B0,
                    plot1 = plotH2_B1,
                    name = "H2-B"
                });
            info.Add(
                DiagnosisETRAPattern.H2_C,
                new Info
                {
                    next = DiagnosisETRAPattern.H2_D,
                    prev = DiagnosisETRAPattern.H2_B,
                    plot0 = plotH2_C,
                    plot1 = null,
                    name = "H2-C"
                });
            info.Add(
                DiagnosisETRAPattern.H2_D,
                new Info
                {
                    next = DiagnosisETRAPattern.H2_A,
                    prev = DiagnosisETRAPattern.H2_C,
                    plot0 = plotH2_D,
                    plot1 = null,
                    name = "H2-D"
                });
            //----------------------
            info.Add(
                DiagnosisETRAPattern.CH4_A,
                new Info
                {
                    next = DiagnosisETRAPattern.CH4_B,
                    prev = DiagnosisETRAPattern.CH4_D,
                    plot0 = plotCH4_A,
                    plot1 = null,
                    name = "CH4-A"
                });
            info.Add(
                DiagnosisETRAPattern.CH4_B,
                new Info
                {
                    next = DiagnosisETRAPattern.CH4_C,
                    prev = DiagnosisETRAPattern.CH4_A,
                    plot0 = plotCH4_B,
                    plot1 = null,
                    name = "CH4-B"
                });
            info.Add(
                DiagnosisETRAPattern.CH4_C,
                new Info
                {
                    next = DiagnosisETRAPattern.CH4_D,
                    prev = DiagnosisETRAPattern.CH4_B,
                    plot0 = plotCH4_C,
                    plot1 = null,
                    name = "CH4-C"
                });
            info.Add(
                DiagnosisETRAPattern.CH4_D,
                new Info
                {
                    next = DiagnosisETRAPattern.CH4_A,
                    prev = DiagnosisETRAPattern.CH4_C,
                    plot0 = plotCH4_D,
                    plot1 = null,
                    name = "CH4-D"
                });
            //----------------------
            info.Add(
                DiagnosisETRAPattern.C2H6_A,
                new Info
                {
                    next = DiagnosisETRAPattern.C2H6_B,
                    prev = DiagnosisETRAPattern.C2H6_B,
                    plot0 = plotC2H6_A0,
                    plot1 = plotC2H6_A1,
                    name = "C2H6-A"
                });
            // With only two C2H6 patterns, prev and next both point to the other one.
            info.Add(
                DiagnosisETRAPattern.C2H6_B,
                new Info
                {
                    next = DiagnosisETRAPattern.C2H6_A,
                    prev = DiagnosisETRAPattern.C2H6_A,
                    plot0 = plotC2H6_B0,
                    plot1 = plotC2H6_B1,
                    name = "C2H6-B"
                });
            //----------------------
            info.Add(
                DiagnosisETRAPattern.C2H4_A,
                new Info
                {
                    next = DiagnosisETRAPattern.C2H4_B,
                    prev = DiagnosisETRAPattern.C2H4_D,
                    plot0 = plotC2H4_A0,
                    plot1 = plotC2H4_A1,
                    name = "C2H4-A"
                });
            info.Add(
                DiagnosisETRAPattern.C2H4_B,
                new Info
                {
                    next = DiagnosisETRAPattern.C2H4_C,
                    prev = DiagnosisETRAPattern.C2H4_A,
                    plot0 = plotC2H4_B,
                    plot1 = null,
                    name = "C2H4-B"
                });
            info.Add(
                DiagnosisETRAPattern.C2H4_C,
                new Info
                {
                    next = DiagnosisETRAPattern.C2H4_D,
                    prev = DiagnosisETRAPattern.C2H4_B,
                    plot0 = plotC2H4_C,
                    plot1 = null,
                    name = "C2H4-C"
                });
            info.Add(
                DiagnosisETRAPattern.C2H4_D,
                new Info
                {
                    next = DiagnosisETRAPattern.C2H4_A,
                    prev = DiagnosisETRAPattern.C2H4_C,
                    plot0 = plotC2H4_D,
                    plot1 = null,
                    name = "C2H4-D"
                });
            //-----------------------------
            info.Add(
                DiagnosisETRAPattern.C2H2_A,
                new Info
                {
                    next = DiagnosisETRAPattern.C2H2_A,
                    prev = DiagnosisETRAPattern.C2H2_A,
                    plot0 = plotC2H2_A,
                    plot1 = null,
                    name = "C2H2-A"
                });
        }

        /// <summary>
        /// Draws the measured bars first, then chooses the starting pattern. If no gas reads above
        /// zero, it returns early and leaves pattern, the pattern texts and the pattern chart
        /// untouched.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            //--------------------------------------
            // Measured
            //--------------------------------------
            var app = AppData.Instance; 
            // The concentrations come from the shared result data of the current measurement, not
            // from this presenter.
            var conc = app.resultData.conc;

            // The order here must match IndexGas: hydrogen, methane, ethane, ethylene, acetylene.
            var measured = new float[] { //INDEX = IndexGas
                conc.hydrogen, 
                conc.methane, 
                conc.ethane,
                conc.ethylene, 
                conc.acetylene
            };
            // A peak of zero or below would make the scaling below divide by zero or flip signs,
            // so that case stops here.
            var peak = measured.Max();
            if (peak <= 0f) //nothing hit
                return;

            // Array.IndexOf returns the first match, so when two gases tie for the peak, the one
            // earlier in IndexGas order decides the starting pattern.
            var peakIndex = (IndexGas)Array.IndexOf(measured, peak);
            // Scales each gas to a percentage of the peak and truncates toward zero. For example,
            // {50, 20, 5, 10, 0} gives {100, 40, 10, 20, 0}, so the peak gas always plots at 100.
            var plotMeasured = measured.Select(x => (int)(x * 100f / peak)).ToArray();
            view.DrawMeasuredGas(plotMeasured);
            view.GasMeasuredText = Res.ETRAMeasuredPattern;
            view.GasSelectedText = Res.ETRAResemblesPattern;

            // A stored pattern other than None means a choice was already saved, and browsing
            // resumes from that choice.
            pattern = app.resultData.etra_pattern;
            if (pattern == DiagnosisETRAPattern.None)
            {
                view.GasPatternText = Res.ETRANone;
                // GasPatternText stays at the "none" text, while the chart still shows the peak
                // gas's A pattern as a first suggestion. Nothing is saved until Home runs.
                pattern = firstPattern[peakIndex];
            }
            else
            {
                // The saved pattern's display name, such as "H2-B", is looked up from info.
                view.GasPatternText = info[pattern].name;
            }
            DrawPatternGas();
        }

        /// <summary>
        /// Saves the pattern now on screen as the user's choice and shows its name as the selected
        /// pattern.
        /// </summary>
        public override void Home()
        {
            // Stops if pattern has no entry in info, so nothing is saved or flagged in that case.
            if (!info.ContainsKey(pattern))
                return;
            // The flag is set before the value is stored. It is set even when the user confirms
            // the pattern that was already saved.
            DiagnosisChangedFlag.Set();
             
            //--------------------------------------
            // Save
            //--------------------------------------
            AppData.Instance.resultData.etra_pattern = pattern;
            // GasPatternText shows the saved choice, while GasCurrentPatternText in DrawPatternGas
            // shows the pattern being browsed. After this line both show the same name.
            view.GasPatternText = info[pattern].name;
        }
        /// <summary>
        /// Moves to the previous pattern in the current gas's ring and redraws it. OnNextDiagnosis
        /// does the same in the other direction. Both do nothing if pattern has no entry in info.
        /// </summary>
        public void OnPrevDiagnosis()
        {
            if (!info.ContainsKey(pattern))
                return;
            pattern = info[pattern].prev;
            DrawPatternGas();
        }
        public void OnNextDiagnosis()
        {
            if (!info.ContainsKey(pattern))
                return;
            pattern = info[pattern].next;
            DrawPatternGas();
        }

        /// <summary>
        /// Indexes info with no check, so callers must make sure pattern is a key. OnStart,
        /// OnPrevDiagnosis and OnNextDiagnosis reach this only after setting a linked or mapped
        /// pattern.
        /// </summary>
        private void DrawPatternGas()
        {
            var plot = info[pattern];

            // Turns the fractions into whole percentages and drops the X values. For example,
            // plotH2_C starts with 1f and 0.5f, which give 100 and 50.
            var patternH = plot.plot0.Select(p => (int)(p.Y * 100)).ToArray();
            // Keeps each X as the point's horizontal position. For example, the entry (2, 1f) in
            // plotC2H6_B1 becomes Point(2, 100). A null second series is passed on as null.
            var patternC = plot.plot1 == null ? null : plot.plot1.Select(p => new Point(p.X, (int)(p.Y * 100))).ToArray();
            view.DrawPatternGas(patternH, patternC);
            view.GasCurrentPatternText = plot.name;
            view.Refresh();
        }

        //---------------------------
        // List of each pattern's data
        //---------------------------
        static readonly Pair<int, float>[] plotH2_A = new Pair<int, float>[] {
            new Pair<int, float>(0, 1f),
            new Pair<int, float>(1, 0.29f),
            new Pair<int, float>(2, 0.09f),
            new Pair<int, float>(3, 0.15f),
            new Pair<int, float>(4, 0.25f)
        };
        static readonly Pair<int, float>[] plotH2_B0 = new Pair<int, float>[] {
            new Pair<int, float>(0, 1f),
            new Pair<int, float>(1, 0.29f),
            new Pair<int, float>(2, 0.16f),
            new Pair<int, float>(3, 0.156f),
            new Pair<int, float>(4, 0.01f)
        }; 
        /// <summary>
        /// Second-series tables list only some gas positions, given by their X values. Unlike the
        /// first-series tables, they do not have to reach 1.
        /// </summary>
        static readonly Pair<int, float>[] plotH2_B1 = new Pair<int, float>[] {
            new Pair<int, float>(2, 0.16f),
            new Pair<int, float>(3, 0.07f),
            new Pair<int, float>(4, 0.01f)
        }; 
        static readonly Pair<int, float>[] plotH2_C = new Pair<int, float>[] {
            new Pair<int, float>(0, 1f),
            new Pair<int, float>(1, 0.5f),
            new Pair<int, float>(2, 0.09f),
            new Pair<int, float>(3, 0.68f),
            new Pair<int, float>(4, 0.31f)
        };
        static readonly Pair<int, float>[] plotH2_D = new Pair<int, float>[] {
            new Pair<int, float>(0, 1f),
            new Pair<int, float>(1, 0.162f),
            new Pair<int, float>(2, 0f),
            new Pair<int, float>(3, 0.353f),
            new Pair<int, float>(4, 0.747f)
        };


        static readonly Pair<int, float>[] plotCH4_A = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.5f),
            new Pair<int, float>(1, 1f),
            new Pair<int, float>(2, 0.27f),
            new Pair<int, float>(3, 0.54f),
            new Pair<int, float>(4, 0f)
        };  
        static readonly Pair<int, float>[] plotCH4_B = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.17f),
            new Pair<int, float>(1, 1f),
            new Pair<int, float>(2, 0.2f),
            new Pair<int, float>(3, 0.49f),
            new Pair<int, float>(4, 0.07f)
        };  
        static readonly Pair<int, float>[] plotCH4_C = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.83f),
            new Pair<int, float>(1, 1f),
            new Pair<int, float>(2, 0.091f),
            new Pair<int, float>(3, 0.9f),
            new Pair<int, float>(4, 0.5f)
        };  
        static readonly Pair<int, float>[] plotCH4_D = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.58f),
            new Pair<int, float>(1, 1.0f),
            new Pair<int, float>(2, 0.28f),
            new Pair<int, float>(3, 0.12f),
            new Pair<int, float>(4, 0f)
        };


        static readonly Pair<int, float>[] plotC2H6_A0 = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.29f),
            new Pair<int, float>(1, 0.39f),
            new Pair<int, float>(2, 1f),
            new Pair<int, float>(3, 0.12f),
            new Pair<int, float>(4, 0f) 
        };
        /// <summary>
        /// Covers only the H2 and CH4 positions, at 0 and 1.
        /// </summary>
        static readonly Pair<int, float>[] plotC2H6_A1 = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.08f),
            new Pair<int, float>(1, 0.39f), 
        };
        static readonly Pair<int, float>[] plotC2H6_B0 = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.39f),
            new Pair<int, float>(1, 0.29f),
            new Pair<int, float>(2, 1f),
            new Pair<int, float>(3, 0.11f),
            new Pair<int, float>(4, 0.0f)
        };
        /// <summary>
        /// The third entry sits at position 2 with a level of 1, matching the C2H6 peak in
        /// plotC2H6_B0.
        /// </summary>
        static readonly Pair<int, float>[] plotC2H6_B1 = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.08f),
            new Pair<int, float>(1, 0.034f),
            new Pair<int, float>(2, 1f)
        };


        static readonly Pair<int, float>[] plotC2H4_A0 = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.3f),
            new Pair<int, float>(1, 0.64f),
            new Pair<int, float>(2, 0.16f),
            new Pair<int, float>(3, 1f),
            new Pair<int, float>(4, 0f)
        };
        /// <summary>
        /// Covers positions 0 and 1. Its value at position 1 is the same as the one at position 1
        /// in plotC2H4_A0.
        /// </summary>
        static readonly Pair<int, float>[] plotC2H4_A1 = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.08f),
            new Pair<int, float>(1, 0.64f)
        };
        static readonly Pair<int, float>[] plotC2H4_B = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.08f),
            new Pair<int, float>(1, 0.28f),
            new Pair<int, float>(2, 0.03f),
            new Pair<int, float>(3, 1f),
            new Pair<int, float>(4, 0f)
        };
        static readonly Pair<int, float>[] plotC2H4_C = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.07f),
            new Pair<int, float>(1, 0.3f),
            new Pair<int, float>(2, 0.50f),
            new Pair<int, float>(3, 1f),
            new Pair<int, float>(4, 0f)
        }; 
        static readonly Pair<int, float>[] plotC2H4_D = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.9f),
            new Pair<int, float>(1, 0.95f),
            new Pair<int, float>(2, 0.09f),
            new Pair<int, float>(3, 1f),
            new Pair<int, float>(4, 0.33f)
        };


        /// <summary>
        /// The only C2H2 pattern. It peaks at position 4, which is the C2H2 slot in IndexGas order.
        /// </summary>
        static readonly Pair<int, float>[] plotC2H2_A = new Pair<int, float>[] {
            new Pair<int, float>(0, 0.73f),
            new Pair<int, float>(1, 0.26f),
            new Pair<int, float>(2, 0.13f),
            new Pair<int, float>(3, 0.27f),
            new Pair<int, float>(4, 1.0f)
        };
    }

    //----------------------------------------
    // Saved
    //----------------------------------------
    class ETRAGasPatternSavedPresenter : ETRAGasPatternPresenter
    {
        /// <summary>
        /// Behaves exactly like the base presenter and keeps its select-and-save flow. Only the
        /// status title and capture name change, for the view-results path.
        /// </summary>
        protected override string StatusText { get { return Res.TitleViewResultsRecordDiagnosisJapanPattern; } }
        public override string CaptureName { get { return "ViewResults_Record_DiagnosisTools_ETRAPattern"; } }
    }
}
