/*
 * Double-buffered countdown bar. Maximum sets the total in seconds and resets elapsed time to
 * zero. Value sets the elapsed seconds. Each repaints at once. DrawControl draws an outlined bar
 * filled in proportion to elapsed time, above two labels. The right label shows the remaining time
 * as hours:minutes:seconds, and TimeRemainingText sets the left label's caption. In the designer a
 * full bar and a zero time are shown instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

namespace MiriTo.UI {
    [DesignTimeVisible (true)]
    public class ObtenexProgressBar : ObtenexDoubleBufferControl {
        int timeNow;
        int timeTotal;

        public ObtenexProgressBar () {
            InitializeComponent ();
        }

        public string TimeRemainingText {
            set { labText.Text = value; }
        }

        protected override void DrawControl (Graphics g) {
            int width = Width - 1;
            // The bar's height leaves room at the bottom for the labels plus a 5-pixel gap.
            int height = Height - 1 - labText.Height - 5;
            var Pen = ObtenexStyle.Pen (ObtenexStyle.ForeColor);
            var Brush = ObtenexStyle.Brush (ObtenexStyle.ForeColor);

            g.Clear (Parent.BackColor);

            if (ObtenexView.IsDesignTime) {
                g.DrawRectangle (Pen, 0, 0, width, height);
                g.FillRectangle (Brush, 2, 2, width - 3, height - 3);
                labTime.Text = "00:00:00";
                return;
            }

            // Value + 1 gives the current second its share of the bar. With width 399, Maximum 60
            // and Value 29: 399 × 30 / 60 = 199. Results below 3 become 4, so the fill is at least
            // 1 pixel wide. Results at or past the width become width − 1. With Maximum 0, the
            // chunk is 4.
            int chunk = Maximum > 0 ? (width * (Value + 1)) / Maximum : 0;
            if (chunk < 3)
                chunk = 4;
            else if (chunk >= width)
                chunk = width - 1;

            g.DrawRectangle (Pen, 0, 0, width, height);
            // The fill starts 2 pixels inside the outline and is chunk − 3 wide, leaving a 1-pixel
            // gap to the frame.
            g.FillRectangle (Brush, 2, 2, chunk - 3, height - 3);
            // Remaining seconds are the total minus elapsed. Totals of 3600 and 1200 give 2400
            // seconds, shown as 00:40:00.
            var ts = new TimeSpan (0, 0, timeTotal - timeNow);
            // A TimeSpan format names hours hh and escapes the colons; the Compact Framework ignored
            // the format and printed hh:mm:ss.
            labTime.Text = String.Format ("{0:hh\\:mm\\:ss}", ts);
        }

        public int Maximum {
            get { return timeTotal; }
            set {
                // Setting a new total restarts elapsed time at zero, so set Maximum before Value.
                timeNow = 0;
                timeTotal = value;
                Refresh ();
            }
        }

        public int Value {
            get { return timeNow; }
            set {
                timeNow = value;
                Refresh ();
            }
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose (bool disposing) {
            // Only the designer container is released here. The child labels belong to Controls
            // and are disposed by the base class.
            if (disposing && (components != null)) {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Designer layout: a 400 × 65 control with both labels anchored to the bottom. labTime
        /// stays at the right, and labText stretches with the width.
        /// </summary>
        private void InitializeComponent () {
            labTime = new ObtenexLabel ();
            labText = new ObtenexLabel ();
            SuspendLayout ();
            // 
            // labTime
            // 
            labTime.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            labTime.Location = new System.Drawing.Point (320, 35);
            labTime.Name = "labTime";
            labTime.Size = new System.Drawing.Size (80, 30);
            labTime.Text = "00:00";
            labTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labText
            // 
            labText.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            labText.Location = new System.Drawing.Point (0, 35);
            labText.Name = "labText";
            labText.Size = new System.Drawing.Size (300, 30);
            labText.Text = "Time remaining:";
            labText.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ObtenexProgressBar
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add (labTime);
            Controls.Add (labText);
            Name = "ObtenexProgressBar";
            Size = new System.Drawing.Size (400, 65);
            ResumeLayout (false);
        }
        #endregion

        private ObtenexLabel labText;
        private ObtenexLabel labTime;
        #endregion
    }
}
