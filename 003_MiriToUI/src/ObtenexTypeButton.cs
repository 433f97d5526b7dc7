/*
 * Flat button styled with the large ObtenexStyle font and the field colors. It repaints completely
 * after each resize so its drawing matches the new size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

namespace MiriTo.UI {
    [DesignTimeVisible (true)]
    public class ObtenexTypeButton : ObtenexFlatButton {
        public ObtenexTypeButton () {
			SuspendLayout ();
			Font = ObtenexStyle.LargeFont;
			BackColor = ObtenexStyle.FieldBackColor;
			ForeColor = ObtenexStyle.FieldForeColor;
			ResumeLayout (false);
        }

		protected override void OnResize (EventArgs e) {
            base.OnResize (e);
            Invalidate ();
        }
    }
}
