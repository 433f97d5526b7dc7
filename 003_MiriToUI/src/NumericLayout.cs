/*
 * Builds the full numeric and symbol grid once, and every caller gets the same array.
 * LayoutManager.UseNumeric assigns this array to its Buttons, so the first such call runs the
 * static constructor. That constructor fills the four rows and positions them at the default row
 * starts with a 5-pixel gap.
 */
namespace MiriTo.UI
{
    static class NumericLayout
    {
        /// <summary>
        /// One array for every language and case; LayoutManager's case flag has no effect on this
        /// grid.
        /// </summary>
        public static ObtenexKeyButton[][] Buttons;

        static NumericLayout()
        {
            // Rows hold 11, 11, 10 and 9 keys. There are four rows to match the four default row
            // starts, and a fifth row would overrun DefaultPoints.
            Buttons = new[]
                          {
                              new ObtenexKeyButton[]
                                  {
                                      new KeyCharButton('1'), new KeyCharButton('2'), new KeyCharButton('3'),
                                      new KeyCharButton('4'), new KeyCharButton('5'), new KeyCharButton('6'),
                                      new KeyCharButton('7'), new KeyCharButton('8'), new KeyCharButton('9'),
                                      new KeyCharButton('0'), new KeyCommandBackspace()
                                  },
                              new ObtenexKeyButton[]
                                  {
                                      new KeyCharButton('!'), new KeyCharButton('?'), new KeyCharButton('@'),
                                      new KeyCharButton('#'), new KeyCharButton('$'), new KeyCharButton('%'),
                                      new KeyCharButton('^'), new KeyCharButton('&'), new KeyCharButton('*'),
                                      new KeyCharButton('/'), new KeyCharButton('\\')
                                  },
                              new ObtenexKeyButton[]
                                  {
                                      new KeyCharButton('¡'), new KeyCharButton('¿'), new KeyCharButton('{'),
                                      new KeyCharButton('}'), new KeyCharButton('['), new KeyCharButton(']'),
                                      new KeyCharButton('('), new KeyCharButton(')'), new KeyCharButton('-'), new KeyCharButton('+')
                                  },
                              new ObtenexKeyButton[]
                                  {
                                      new KeySwitchAlphabet(), new KeyCharButton('.'), new KeyCharButton(','),
                                      new KeyCharButton(':'), new KeyCharButton(';'), new KeyCharButton('`'),
                                      new KeyCharButton('~'), new KeyCharButton('\''), new KeyCharButton('"')
                                  }
                          };

            // Runs after every row exists, giving rows y values of 0, 60, 120 and 180.
            LayoutHelper.SetLocations(Buttons);
        }
    }
}
