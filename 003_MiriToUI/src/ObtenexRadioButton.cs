/*
 * Flat button that acts as a radio button. Pushing one clears Pushed on every ObtenexRadioButton
 * with the same parent, so only one stays pushed per container. A mouse press pushes the button
 * before the base handler runs. The pushed colors come from ObtenexStyle.
 */
#region Using

using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

#endregion

namespace MiriTo.UI {
    [DesignTimeVisible (true)]
    public class ObtenexRadioButton : ObtenexFlatButton {
        public ObtenexRadioButton () : base () {
			SuspendLayout ();
            Font = ObtenexStyle.Font;
            PushedBackColor = ObtenexStyle.RadioButtonBackColor;
            PushedForeColor = ObtenexStyle.RadioButtonForeColor;
			ResumeLayout (false);
        }

		protected override void OnMouseDown (MouseEventArgs e) {
            Pushed = true;
            base.OnMouseDown (e);
        }

        public override bool Pushed
{
            get { return base.Pushed; }
            set {
                // Siblings are cleared only when pushing. The loop also clears this button, which
                // is then set again on the next line. Setting false does not loop again. Parent
                // must be non-null when pushing.
                if (value)
                    foreach (var tmp in base.Parent.Controls.OfType<ObtenexRadioButton> ())
                        tmp.Pushed = false;
                base.Pushed = value;
            }
        }
    }
}
