/*
 * Checks that ScreenMaker's saved pictures show the screens their file names give. The test resets
 * and opens the device, then on the screens' thread (Screens.Run) puts the shared workspace on a
 * borderless 640 by 480 form, points ScreenCapture at a results folder and runs ScreenMaker. Two
 * screens are then shown again and copied from the display by Shown, and Alike compares each copy
 * pixel by pixel with the saved files. A /Screens folder that the run creates is removed at the
 * end.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Presenters;
using MiriTo.UI.MVP;
using Xunit;

namespace MiriTo.Tests
{
    [Collection("Device")]
    public class ScreenshotTests
    {
        /// <summary>
        /// Advanced, screenshots: ScreenMaker captures every screen on the program's form at the
        /// screen's corner; a file is the picture of the screen its name gives, not of another.
        /// </summary>
        [Fact]
        public void EveryScreenIsSavedAsThePictureOfTheScreenItNames()
        {
            Device.Reset();
            Device.Open(false);
            // Whether /Screens was there before, so that only a folder made during this run is
            // deleted at the end.
            bool screens = Directory.Exists("/Screens");
            string folder = Path.Combine(Instrument.Folder, "Screenshots");
            Directory.CreateDirectory(folder);
            Screens.Run(() =>
            {
                // Borderless and with a manual start position, so the client area is exactly 640
                // by 480, the size that Shown's bitmaps and Alike's loops assume.
                var form = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, ClientSize = new Size(640, 480) };
                form.Controls.Add(ViewManager.Workspace);
                form.Show();
                try
                {
                    ScreenCapture.ScreensFolder = folder;
                    ScreenMaker.Start();

                    // More than 150 pictures show that ScreenMaker went through the screens before
                    // any one of them is compared.
                    Assert.True(Directory.GetFiles(folder, "*.png").Length > 150);
                    using (Bitmap about = Shown(new AboutPresenter()), setup = Shown(new SetupPresenter()))
                    using (Bitmap aboutFile = Saved(folder, "System_About"), setupFile = Saved(folder, "Setup"))
                    {
                        // A saved file must match its own screen shown again in at least 98% of
                        // its pixels, while the About file compared with the Setup screen must
                        // stay at or below 90%, so a file that holds the wrong screen fails.
                        Assert.InRange(Alike(aboutFile, about), 0.98, 1);
                        Assert.InRange(Alike(setupFile, setup), 0.98, 1);
                        Assert.InRange(Alike(aboutFile, setup), 0, 0.9);
                    }
                }
                finally
                {
                    // The workspace is shared with later tests, so it is taken off the form first;
                    // disposing a form also disposes the controls it still holds.
                    form.Controls.Remove(ViewManager.Workspace);
                    form.Dispose();
                }
            });
            if (!screens)
                Directory.Delete("/Screens", true);
        }

        /// <summary>
        /// The screen shown again, as the runtime's own copy of the display gives it.
        /// </summary>
        private static Bitmap Shown(Presenter presenter)
        {
            // Shows the presenter's screen in the workspace, and DoEvents lets it paint before the
            // display is copied.
            ViewManager.StartPresenter(presenter);
            Application.DoEvents();
            // Copies the 640 by 480 area at the display's top left corner.
            var bitmap = new Bitmap(640, 480);
            using (Graphics graphics = Graphics.FromImage(bitmap))
                graphics.CopyFromScreen(0, 0, 0, 0, bitmap.Size);
            return bitmap;
        }

        private static Bitmap Saved(string folder, string name)
        {
            // Takes the first file whose name ends in _<name>.png; if none was saved, indexing the
            // empty array throws.
            return new Bitmap(Directory.GetFiles(folder, "*_" + name + ".png")[0]);
        }

        /// <summary>
        /// The share of pixels of the same colour.
        /// </summary>
        private static double Alike(Bitmap a, Bitmap b)
        {
            // Compares ARGB values over a fixed 640 by 480 area, so both bitmaps must be at least
            // that size. For example, 300,000 equal pixels out of 307,200 give about 0.977, just
            // under the 0.98 bound.
            int same = 0;
            for (int y = 0; y < 480; y++)
                for (int x = 0; x < 640; x++)
                    if (a.GetPixel(x, y).ToArgb() == b.GetPixel(x, y).ToArgb())
                        same++;
            return same / (640.0 * 480);
        }
    }
}
