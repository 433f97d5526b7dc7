/*
 * Switch keys with a caption passed to KeySwitchButton; only the case key can change its own text,
 * by uppercasing it when its grid is made uppercase.
 */
using System;
namespace MiriTo.UI
{
    class KeySwitchAlphabet : KeySwitchButton
    {
        public KeySwitchAlphabet()
            : base("ABC")
        {
        }
    }

    class KeySwitchLayout : KeySwitchButton
    {
        public KeySwitchLayout(string name)
            : base(name)
        {
        }
    }

    class KeySwitchCase : KeySwitchButton, IToUppercase
    {
        public KeySwitchCase()
            : base("abc")
        {
        }

        public KeySwitchCase(string text)
            : base(text)
        {
        }

        public void ToUppercase()
        {
            // Uppercases using the current culture; LayoutHelper.MakeUppercase calls this when an
            // uppercase grid is built.
            Text = Text.ToUpper();
        }
    }
}
