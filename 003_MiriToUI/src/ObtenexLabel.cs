/*
 * Label that applies the shared ObtenexStyle font and colors in its constructor and repaints
 * completely after each resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

namespace MiriTo.UI {
    [DesignTimeVisible (true)]
    public class ObtenexLabel : Label {
        public ObtenexLabel () {
			// Suspending layout batches the three style assignments. ResumeLayout(false) then
			// resumes without forcing an immediate layout pass.
			SuspendLayout ();
			Font = ObtenexStyle.Font;
            BackColor = ObtenexStyle.BackColor;
            ForeColor = ObtenexStyle.ForeColor;
            ResumeLayout (false);
        }

		protected override void OnResize (EventArgs e) {
            base.OnResize (e);
            // Invalidating the whole client area makes the text redraw at its new alignment, not
            // only in the newly exposed strip.
            Invalidate ();
        }

        void InitializeComponent () {
            SuspendLayout ();
            Font = new System.Drawing.Font ("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            ResumeLayout (false);
        }
    }
}
