/*
 * Holds the keyboard grid currently shown and switches it between languages, cases and the numeric
 * pads. Registered languages sit in a dictionary, and an index plus an uppercase flag pick which
 * language grid Buttons holds. The numeric calls replace Buttons without touching either value, so
 * a later UseAlphabet returns to the same language and case. The static constructor registers
 * English and fills Buttons before any member is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiriTo.UI
{
    /// <summary>
    /// Provides key buttons for virtual keyboard
    /// </summary>
    public static class LayoutManager
    {
        /// <summary>
        /// Entries are found by position through ElementAt, so index refers to enumeration order
        /// rather than to a LayoutName.
        /// </summary>
        static readonly Dictionary<LayoutName, LangLayout> Layouts = new Dictionary<LayoutName, LangLayout>();
        /// <summary>
        /// Position of the current language in Layouts; NextLanguage keeps it below Layouts.Count.
        /// </summary>
        static int index;

        internal static ObtenexKeyButton[][] Buttons { get; private set; }

        static LayoutManager()
        {
            // Registering English first means Layouts is never empty, so index 0 is valid when
            // UseAlphabet reads it on the next line.
            AddLayout(LayoutName.English);
            UseAlphabet();
        }

        /// <summary>
        /// Adds a virtual keyboard layout
        /// </summary>
        public static void AddLayout(LayoutName name)
        {
            // Adding a name that is already registered does nothing. A name with no case below
            // adds nothing either.
            if (Layouts.ContainsKey(name))
                return;

            switch (name)
            {
                case LayoutName.English:
                    Layouts.Add(name, new EnLayout());
                    break;

                case LayoutName.Alt1:
                    Layouts.Add(name, new Alt1Layout());
                    break;

                case LayoutName.Alt2:
                    Layouts.Add(name, new Alt2Layout());
                    break;

                case LayoutName.Alt3:
                    Layouts.Add(name, new Alt3Layout());
                    break;

                case LayoutName.Russian:
                    Layouts.Add(name, new RuLayout());
                    break;

                case LayoutName.Hiragana:
                    Layouts.Add(name, new HiraganaLayout());
                    break;

                case LayoutName.Katakana:
                    Layouts.Add(name, new KatakanaLayout());
                    break;

                case LayoutName.KatakanaHalf:
                    Layouts.Add(name, new KatakanaHalfLayout());
                    break;

                case LayoutName.Korean:
                    Layouts.Add(name, new KoreanLayout());
                    break;
            }
        }

        /// <summary>
        /// Swiches to the next language
        /// </summary>
        public static void NextLanguage()
        {
            // Wraps around: with three languages, index 2 becomes 3 and is reset to 0. It also
            // leaves a numeric pad, because UseAlphabet reassigns Buttons.
            if (++index >= Layouts.Count)
                index = 0;
            UseAlphabet();
        }

        /// <summary>
        /// Shared by all languages, so the chosen case carries over through NextLanguage and the
        /// numeric pads.
        /// </summary>
        static bool uppercase;

        /// <summary>
        /// Toggles between lowercase and uppercase alphabetical keys
        /// </summary>
        public static void SwitchCase()
        {
            // Flipping the flag has no visible effect on a language whose two grids are the same
            // array, such as Alt3.
            uppercase = !uppercase;
            UseAlphabet();
        }

        /// <summary>
        /// Replaces the current keyboard with smaller numeric one
        /// </summary>
        public static void UseSmallNumeric()
        {
            // Neither index nor the case flag changes, so the next UseAlphabet restores the
            // previous alphabet grid.
            Buttons = NumericSmallLayout.Buttons;
        }

        /// <summary>
        /// Replaces the current keyboard with a numeric one
        /// </summary>
        public static void UseNumeric()
        {
            Buttons = NumericLayout.Buttons;
        }

        /// <summary>
        /// Replaces the current keyboard with the selected language keyboard
        /// </summary>
        public static void UseAlphabet()
        {
            // The grids come from the cached LangLayout instances, so the same button objects are
            // shown again each time a language is selected.
            Buttons = uppercase ? CurrentLangLayout.Uppercase : CurrentLangLayout.Lowercase;
        }

        /// <summary>
        /// Gets the current selected language name
        /// </summary>
        public static LayoutName CurrentLayoutName
        {
            get
            {
                // ElementAt walks the dictionary from its start, so each lookup takes time linear
                // in the number of languages.
                return Layouts.ElementAt(index).Key;
            }
        }

        /// <summary>
        /// Gets the current selected language keyboard layout
        /// </summary>
        static LangLayout CurrentLangLayout
        {
            get
            {
                return Layouts.ElementAt(index).Value;
            }
        }

        /// <summary>
        /// Shows a language's lowercase grid from a new instance that is not added to Layouts, so
        /// index, the case flag and Layouts stay unchanged. English and Korean leave Buttons as it
        /// is.
        /// </summary>
        public static void ScreenCapture(LayoutName layoutName)
        {
            switch (layoutName)
            {
                case LayoutName.English:
                    break;

                case LayoutName.Alt1:
                    Buttons = new Alt1Layout().Lowercase;
                    break;

                case LayoutName.Alt2:
                    Buttons = new Alt2Layout().Lowercase;
                    break;

                case LayoutName.Alt3:
                    Buttons = new Alt3Layout().Lowercase;
                    break;

                case LayoutName.Russian:
                    Buttons = new RuLayout().Lowercase;
                    break;

                case LayoutName.Hiragana:
                    Buttons = new HiraganaLayout().Lowercase;
                    break;

                case LayoutName.Katakana:
                    Buttons = new KatakanaLayout().Lowercase;
                    break;

                case LayoutName.KatakanaHalf:
                    Buttons = new KatakanaHalfLayout().Lowercase;
                    break;

                case LayoutName.Korean:
                    break;
            }
        }
    }
}
