/*
 * Modal numeric keyboard for entering a year, month and day in three text boxes. Each edit re-runs
 * Validate, which parses all three boxes and enables OK only for a real calendar date from 2000 to
 * 2099. Callers read the result through Day, Month and Year.
 */
using System;
using System.Globalization;
using MiriTo.UI;

#region Using directives

using System.ComponentModel;

#endregion

namespace MiriTo.Shell.ViewsModal
{
    [DesignTimeVisible(false)]
    public partial class KeyboardSmallDate : ViewKeyboard
    {
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardSmallDate"/> class.
        /// </summary>
        public KeyboardSmallDate()
            : base(true)
        {
            InitializeComponent();
            ButtonOKEnabled = false;

            LayoutManager.UseSmallNumeric();


            tbYear.SelectAll();
            tbYear.Focus();

            tbDay.TextChanged += (o, e) => Validate();
            tbMonth.TextChanged += (o, e) => Validate();
            tbYear.TextChanged += (o, e) => Validate();
        }

        #endregion Constructors 

        #region Properties (6) 

        public string DayText
        {
            set { labDay.Text = value; }
        }

        public string MonthText
        {
            set { labMonth.Text = value; }
        }

        public string YearText
        {
            set { labYear.Text = value; }
        }

        public int Day
        {
            // int.Parse throws on empty or non-numeric text, so read these only after OK has been
            // enabled.
            get { return int.Parse(tbDay.Text, NumberStyles.Integer); }
            set { tbDay.Text = value.ToString(); }
        }

        public int Month
        {
            get { return int.Parse(tbMonth.Text, NumberStyles.Integer); }
            set { tbMonth.Text = value.ToString(); }
        }

        public int Year
        {
            get { return int.Parse(tbYear.Text, NumberStyles.Integer); }
            // Each setter changes a box's text, which fires TextChanged and re-runs Validate.
            set { tbYear.Text = value.ToString(); }
        }

        #endregion Properties 

        #region Methods (2) 

        private void Validate()
        {
            // Any parse failure, such as an empty box while the user is still typing, lands in the
            // catch and disables OK.
            try
            {
                int d = Day;
                int m = Month;
                // The && order matters: month and year are range-checked before DaysInMonth, which
                // throws for a month outside 1 to 12. For example, 2024-02-29 passes because
                // February 2024 has 29 days, while 2023-02-29 fails.
                int y = Year;

                // Only a date that exists passes: the day is checked against its month's last day.
                ButtonOKEnabled =
                    m >= 1 && m <= 12 &&
                    y >= 2000 && y <= 2099 &&
                    d >= 1 && d <= DateTime.DaysInMonth(y, m);
            }
            catch (Exception)
            {
                ButtonOKEnabled = false;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Invalidate runs after the base resize handling so the whole surface is repainted at
            // the new size.
            Invalidate();
        }

        #endregion Methods 
    }
}
