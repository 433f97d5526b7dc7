/*
 * TextBox that takes the shared field font and colors from ObtenexStyle in its constructor and
 * invalidates itself after every resize so it is fully redrawn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

namespace MiriTo.UI {
    [DesignTimeVisible (true)]
    public class ObtenexTextBox : TextBox {
        public ObtenexTextBox () {
			SuspendLayout ();
			Font = ObtenexStyle.Font;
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
