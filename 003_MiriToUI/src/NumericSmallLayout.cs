/*
 * Builds a compact three-row keypad of digits, decimal point, minus, backspace and cursor keys. It
 * is positioned once in the static constructor and returned to every caller of
 * LayoutManager.UseSmallNumeric.
 */
using System.Drawing;

namespace MiriTo.UI
{
    static class NumericSmallLayout
    {
        public static ObtenexKeyButton[][] Buttons;

        /// <summary>
        /// Each row starts 80 pixels in. There are exactly three points, one for each row that
        /// SetLocations indexes.
        /// </summary>
        static readonly Point[] Points =
            {
                new Point(80, 0),
                new Point(80, 60),
                new Point(80, 120)
            };


        static NumericSmallLayout()
        {
            Buttons = new[]
                          {
                              new ObtenexKeyButton[]
                                  {
                                       new KeyCharButton('1'), new KeyCharButton('2'), new KeyCharButton('3'),new KeyCharButton('0'), new KeyCommandBackspace(),
                                  },
                              new ObtenexKeyButton[]
                                  {
                                      new KeyCharButton('4'), new KeyCharButton('5'), new KeyCharButton('6'), new KeyCommandLeft(), new KeyCommandRight()
                                  },
                              new ObtenexKeyButton[]
                                  {
                                      new KeyCharButton('7'), new KeyCharButton('8'), new KeyCharButton('9'), new KeyCharButton('.'), new KeyCharButton('-')
                                  }
                          };

            // Uses a 10-pixel gap instead of the default 5, so each key starts its width plus 10
            // after the previous one.
            LayoutHelper.SetLocations(Buttons, Points, 10);
        }
    }
}
