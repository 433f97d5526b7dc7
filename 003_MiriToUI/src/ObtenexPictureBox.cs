/*
 * Double-buffered picture control that draws its Image at natural size from the top-left corner,
 * with the color of the image's top-left pixel shown as transparent. Setting Image repaints at
 * once.
 */
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

namespace MiriTo.UI {
    [DesignTimeVisible (true)]
    public class ObtenexPictureBox : ObtenexDoubleBufferControl {
        Image image;
        public Image Image {
            get { return image; }
            set {
                image = value;
                Refresh ();
            }
        }

        protected override void DrawControl (Graphics g) {
            g.Clear (Parent.BackColor);

            if (Image == null)
                return;

            Rectangle rect = new Rectangle (0, 0, Image.Width, Image.Height);
            // DrawImageTransparent needs a Bitmap to read the key pixel, so each paint makes a
            // temporary copy and disposes it afterwards.
            using (Bitmap img = new Bitmap (Image))
                g.DrawImageTransparent (img, rect);
        }
    }
}
