/*
 * Places key buttons in rows and applies bulk changes to a grid. Positioning walks each row left
 * to right from a per-row start point. The other helpers flatten the grid with SelectMany and act
 * on one button type.
 */
using System.Drawing;
using System.Linq;

namespace MiriTo.UI
{
    static class LayoutHelper
    {
        /// <summary>
        /// Row starts 60 pixels apart at x 0; a grid positioned with these can have at most four
        /// rows.
        /// </summary>
        static readonly Point[] DefaultPoints =
            {
                new Point(0, 0),
                new Point(0, 60),
                new Point(0, 120),
                new Point(0, 180)
            };

        public static void SetLocations(ObtenexKeyButton[][] Buttons, Point[] Points, int GapX)
        {
            for (int i = 0, n = Buttons.Length; i < n; i++)
            {
                var rows = Buttons[i];
                // Points needs an entry for every row, or this indexing throws. An empty row reads
                // its point and places nothing.
                int x = Points[i].X;
                int y = Points[i].Y;

                foreach (var b in rows)
                {
                    b.Location = new Point(x, y);
                    // Example with gap 5: two keys 40 wide sit at x 0 and x 45.
                    x += b.Size.Width + GapX;
                }
            }
        }

        public static void SetLocations(ObtenexKeyButton[][] Buttons)
        {
            SetLocations(Buttons, DefaultPoints, 5);
        }

        public static void MakeUppercase(ObtenexKeyButton[][] Buttons)
        {
            foreach (var b in Buttons.SelectMany(b => b).OfType<IToUppercase>())
                b.ToUppercase();
        }

        public static void ResizeKeyCharButtons(ObtenexKeyButton[][] Buttons, int width)
        {
            foreach (var b in Buttons.SelectMany(b => b).OfType<KeyCharButton>())
                b.Width = width;
        }

        public static void ReplaceButton(ObtenexKeyButton[][] Buttons, int row, int col, ObtenexKeyButton button)
        {
            // Only the new key takes the old location, and the rest of the row is not shifted, so
            // a different width leaves an overlap or a gap.
            button.Location = Buttons[row][col].Location;
            Buttons[row][col] = button;
        }
    }
}
