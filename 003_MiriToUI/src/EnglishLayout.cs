/*
 * Defines the character grid for each language keyboard and wraps the grids as lowercase and
 * uppercase pairs for LayoutManager to choose from. Each grid is a jagged array of rows that
 * LayoutHelper.SetLocations positions: a row starts at its default point, and each button follows
 * the previous one plus a 5-pixel gap. The BaseLayout subclasses keep their grid in an instance
 * field, so a pair class builds two separate instances and the two share no button objects. The
 * Alt3 grid is one static array used for both cases. The Hiragana and Katakana pairs write out
 * both grids by hand and size their character keys before positioning.
 */
namespace MiriTo.UI
{
    /// <summary>
    /// Latin grid whose rows end with backspace, enter and clear. The bottom row holds the switch
    /// keys, space and the arrows.
    /// </summary>
    class EnglishLayout : BaseLayout
    {
        /// <summary>
        /// This is a field initializer, so it runs before the BaseLayout constructor, and the
        /// positioning and uppercasing there already see this array. Assigning it in the
        /// constructor body instead would leave Buttons null when the base constructor reads it.
        /// </summary>
        readonly ObtenexKeyButton[][] buttons =
            {
                new ObtenexKeyButton[]
                    {
                        new KeyCommandCharButton('q'), new KeyCommandCharButton('w'), new KeyCommandCharButton('e'),
                        new KeyCommandCharButton('r'), new KeyCommandCharButton('t'), new KeyCommandCharButton('y'),
                        new KeyCommandCharButton('u'), new KeyCommandCharButton('i'), new KeyCommandCharButton('o'),
                        new KeyCommandCharButton('p'), new KeyCommandBackspace()
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCommandCharButton('a'), new KeyCommandCharButton('s'), new KeyCommandCharButton('d'),
                        new KeyCommandCharButton('f'), new KeyCommandCharButton('g'), new KeyCommandCharButton('h'),
                        new KeyCommandCharButton('j'), new KeyCommandCharButton('k'), new KeyCommandCharButton('l'),
                        new KeyCommandEnter()
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCommandCharButton('z'), new KeyCommandCharButton('x'), new KeyCommandCharButton('c'),
                        new KeyCommandCharButton('v'), new KeyCommandCharButton('b'), new KeyCommandCharButton('n'),
                        new KeyCommandCharButton('m'), new KeyCommandCharButton(','), new KeyCommandCharButton('.'),
                        new KeyCommandUp(), new KeyCommandClear()
                    },

                new ObtenexKeyButton[]
                    {
                        new KeySwitchLayout("EN"), new KeySwitchCase(), new KeySwitchNumeric(), new KeyCommandCharSpace(),
                         new KeyCommandLeft(), new KeyCommandDown(), new KeyCommandRight()
                    }
            };

        /// <summary>
        /// Passing true makes BaseLayout uppercase every button that implements IToUppercase; for
        /// example, the KeySwitchCase label changes from "abc" to "ABC".
        /// </summary>
        public EnglishLayout(bool uppercase)
            : base(uppercase)
        {
        }

        /// <summary>
        /// Overrides the abstract property so BaseLayout can reach this instance's grid through a
        /// virtual call during construction.
        /// </summary>
        public override ObtenexKeyButton[][] Buttons
        {
            get
            {
                // Returns the same array every time, so positions set once in the constructor
                // persist and callers all see the same button objects.
                return buttons;
            }
        }
    }

    class ALT1Layout : BaseLayout
    {
        /// <summary>
        /// The empty first row places no buttons, so the two accented rows start at y 60 and y 120
        /// and the top of the keyboard stays blank. The space key is widened to 141 before
        /// positioning, so the four keys after it start 146 pixels further right than the space
        /// key.
        /// </summary>
        readonly ObtenexKeyButton[][] buttons =
            {
                new ObtenexKeyButton[]
                    {
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('á'), new KeyCharButton('à'), new KeyCharButton('ä'), new KeyCharButton('â'), new KeyCharButton('ã'), new KeyCharButton('ß'),
                        new KeyCharButton('ç'), new KeyCharButton('é'), new KeyCharButton('è'), new KeyCharButton('ë'), new KeyCommandBackspace()
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('ê'), new KeyCharButton('í'), new KeyCharButton('ï'), new KeyCharButton('î'), new KeyCharButton('ñ'), new KeyCharButton('ó'),
                        new KeyCharButton('ö'), new KeyCharButton('ô'), new KeyCharButton('õ'), new KeyCharButton('ś'), new KeyCharButton('ú')
                    },

                new ObtenexKeyButton[]
                    {
                        new KeySwitchLayout("ALT 1"), new KeySwitchCase(), new KeySwitchNumeric(),
                        new KeyCommandCharSpace {Width = 141}
                        , new KeyCharButton('ù'), new KeyCharButton('ü'), new KeyCharButton('û'),
                        new KeyCharButton('ÿ')
                    }
            };

        /// <summary>
        /// As with the other grids, uppercase true changes only the buttons that implement
        /// IToUppercase, such as the KeySwitchCase label.
        /// </summary>
        public ALT1Layout(bool uppercase)
            : base(uppercase)
        {
        }
        public override ObtenexKeyButton[][] Buttons
        {
            get
            {
                return buttons;
            }
        }
    }

    class ALT2Layout : BaseLayout
    {
        /// <summary>
        /// Like ALT1, the first row is empty, so content begins at y 60. Here the space key keeps
        /// its default width, so the last letter follows it at the usual 5-pixel gap.
        /// </summary>
        readonly ObtenexKeyButton[][] buttons =
            {
                new ObtenexKeyButton[]
                    {
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('á'), new KeyCharButton('ą'), new KeyCharButton('ć'), new KeyCharButton('č'), new KeyCharButton('ď'), new KeyCharButton('é'),
                        new KeyCharButton('ę'), new KeyCharButton('í'), new KeyCharButton('ł'), new KeyCharButton('ń'), new KeyCommandBackspace()
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('ň'), new KeyCharButton('ó'), new KeyCharButton('ř'), new KeyCharButton('ś'), new KeyCharButton('š'), new KeyCharButton('ť'),
                        new KeyCharButton('ú'), new KeyCharButton('ů'), new KeyCharButton('ý'), new KeyCharButton('ź'), new KeyCharButton('ž')
                    },

                new ObtenexKeyButton[]
                    {
                        new KeySwitchLayout("ALT 2"), new KeySwitchCase(), new KeySwitchNumeric(),
                        new KeyCommandCharSpace()
                        , new KeyCharButton('ż')
                    }
            };

        public ALT2Layout(bool uppercase)
            : base(uppercase)
        {
        }

        public override ObtenexKeyButton[][] Buttons
        {
            get
            {
                return buttons;
            }
        }
    }

    /// <summary>
    /// One shared grid, built once in the static constructor with no uppercase variant; Alt3Layout
    /// hands out this same array for both cases.
    /// </summary>
    static class ALT3Layout
    {
        public static readonly ObtenexKeyButton[][] Buttons;

        static ALT3Layout()
        {
            // The first two rows are empty, so the punctuation row lands at y 120 and the bottom
            // row at y 180. The bottom row has the layout switch key but no case or numeric
            // switch.
            Buttons = new[]
                          {
                              new ObtenexKeyButton[]
                                        {
                                        },
                              new ObtenexKeyButton[]
                                        {
                                        },
                              new ObtenexKeyButton[]
                                        {
                                            new KeyCharButton('〜'), new KeyCharButton('・'), new KeyCharButton('ー'),
                                            new KeyCharButton('「'), new KeyCharButton('」'), new KeyCharButton('、'),
                                            new KeyCharButton('。')
                                        },
                              new ObtenexKeyButton[]
                                        {
                                            new KeySwitchLayout("ALT 3"),
                                            new KeyCharButton('々'), new KeyCharButton('ヽ'), new KeyCharButton('ヾ'),
                                            new KeyCharButton('ゝ'), new KeyCharButton('ゞ')
                                        }
                          };

            // Positioned here because this static class has no BaseLayout constructor to do it;
            // uppercasing is never applied.
            LayoutHelper.SetLocations(Buttons);
        }
    }

    class RussianLayout : BaseLayout
    {
        /// <summary>
        /// The first row ends with the only backspace; the first three rows hold 11 keys each, and
        /// the bottom row holds the switch keys, space and three punctuation keys.
        /// </summary>
        readonly ObtenexKeyButton[][] buttons =
            {
                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('й'), new KeyCharButton('ц'), new KeyCharButton('у'),
                        new KeyCharButton('к'), new KeyCharButton('е'), new KeyCharButton('н'),
                        new KeyCharButton('г'), new KeyCharButton('ш'), new KeyCharButton('щ'),
                        new KeyCharButton('з'), new KeyCommandBackspace()
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('ф'), new KeyCharButton('ы'), new KeyCharButton('в'),
                        new KeyCharButton('а'), new KeyCharButton('п'), new KeyCharButton('р'),
                        new KeyCharButton('о'), new KeyCharButton('л'), new KeyCharButton('д'),
                        new KeyCharButton('х'), new KeyCharButton('ъ')
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('я'), new KeyCharButton('ч'), new KeyCharButton('с'),
                        new KeyCharButton('м'), new KeyCharButton('и'), new KeyCharButton('т'),
                        new KeyCharButton('ь'), new KeyCharButton('б'), new KeyCharButton('ю'),
                        new KeyCharButton('ж'), new KeyCharButton('э')
                    },

                new ObtenexKeyButton[]
                    {
                        new KeySwitchLayout("RU"), new KeySwitchCase(), new KeySwitchNumeric(),
                        new KeyCommandCharSpace(), new KeyCharButton(','), new KeyCharButton('.'), new KeyCharButton(':')
                    }
            };

        public RussianLayout(bool uppercase)
            : base(uppercase)
        {
        }

        public override ObtenexKeyButton[][] Buttons
        {
            get
            {
                return buttons;
            }
        }
    }

    /// <summary>
    /// A language as a pair of grids; LayoutManager.UseAlphabet returns one of them according to
    /// its shared case flag.
    /// </summary>
    abstract class LangLayout
    {
        /// <summary>
        /// Grid shown while LayoutManager's case flag is off.
        /// </summary>
        public abstract ObtenexKeyButton[][] Lowercase { get; }

        /// <summary>
        /// Grid shown while the flag is on; it may be the same array as Lowercase, as in
        /// Alt3Layout.
        /// </summary>
        public abstract ObtenexKeyButton[][] Uppercase { get; }
    }

    class EnLayout : LangLayout
    {
        /// <summary>
        /// The two instances are separate, so uppercasing the buttons of one grid leaves the
        /// other's untouched. Both grids are built and positioned as soon as an EnLayout is
        /// created.
        /// </summary>
        readonly BaseLayout lowercase = new EnglishLayout(false);

        readonly BaseLayout uppercase = new EnglishLayout(true);

        public override ObtenexKeyButton[][] Lowercase
        {
            get
            {
                return lowercase.Buttons;
            }
        }

        public override ObtenexKeyButton[][] Uppercase
        {
            get
            {
                return uppercase.Buttons;
            }
        }
    }

    class Alt1Layout : LangLayout
    {
        /// <summary>
        /// Same pairing as EnLayout, applied to the ALT1 grid.
        /// </summary>
        readonly BaseLayout lowercase = new ALT1Layout(false);

        readonly BaseLayout uppercase = new ALT1Layout(true);

        public override ObtenexKeyButton[][] Lowercase
        {
            get
            {
                return lowercase.Buttons;
            }
        }

        public override ObtenexKeyButton[][] Uppercase
        {
            get
            {
                return uppercase.Buttons;
            }
        }
    }

    class Alt2Layout : LangLayout
    {
        /// <summary>
        /// Same pairing as EnLayout, applied to the ALT2 grid.
        /// </summary>
        readonly BaseLayout lowercase = new ALT2Layout(false);

        readonly BaseLayout uppercase = new ALT2Layout(true);

        public override ObtenexKeyButton[][] Lowercase
        {
            get
            {
                return lowercase.Buttons;
            }
        }

        public override ObtenexKeyButton[][] Uppercase
        {
            get
            {
                return uppercase.Buttons;
            }
        }
    }

    /// <summary>
    /// Both properties return the one static ALT3 array, so switching case on this language shows
    /// the same keys. The first access runs ALT3Layout's static constructor.
    /// </summary>
    class Alt3Layout : LangLayout
    {
        public override ObtenexKeyButton[][] Lowercase
        {
            get
            {
                return ALT3Layout.Buttons;
            }
        }

        public override ObtenexKeyButton[][] Uppercase
        {
            get
            {
                return ALT3Layout.Buttons;
            }
        }
    }

    class RuLayout : LangLayout
    {
        /// <summary>
        /// Same pairing as EnLayout, applied to the Russian grid.
        /// </summary>
        readonly BaseLayout lowercase = new RussianLayout(false);

        readonly BaseLayout uppercase = new RussianLayout(true);

        public override ObtenexKeyButton[][] Lowercase
        {
            get
            {
                return lowercase.Buttons;
            }
        }

        public override ObtenexKeyButton[][] Uppercase
        {
            get
            {
                return uppercase.Buttons;
            }
        }
    }

    class HiraganaLayout : LangLayout
    {
        /// <summary>
        /// Lowercase kana grid with rows of 12, 13, 13 and 12 buttons. The backspace is set to 85
        /// wide here, and the constructor narrows every character key to 40.
        /// </summary>
        readonly ObtenexKeyButton[][] LowercaseButtons =
            {
                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('ろ'), new KeyCharButton('ぬ'), new KeyCharButton('ふ'), new KeyCharButton('あ'),
                        new KeyCharButton('う'), new KeyCharButton('え'), new KeyCharButton('お'), new KeyCharButton('や'),
                        new KeyCharButton('ゆ'), new KeyCharButton('よ'), new KeyCharButton('わ'),
                        new KeyCommandBackspace {Width = 85}
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('た'), new KeyCharButton('て'), new KeyCharButton('い'), new KeyCharButton('す'),
                        new KeyCharButton('か'), new KeyCharButton('ん'), new KeyCharButton('な'), new KeyCharButton('に'),
                        new KeyCharButton('ら'), new KeyCharButton('せ'), new KeyCharButton('゛'), new KeyCharButton('゜'),
                        new KeyCharButton('む')
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('ち'), new KeyCharButton('と'), new KeyCharButton('し'), new KeyCharButton('は'),
                        new KeyCharButton('き'), new KeyCharButton('く'), new KeyCharButton('ま'), new KeyCharButton('の'),
                        new KeyCharButton('り'), new KeyCharButton('れ'), new KeyCharButton('け'), new KeyCharButton('ほ'),
                        new KeyCharButton('へ')
                    },

                new ObtenexKeyButton[]
                    {
                        new KeySwitchLayout("ひら"), new KeySwitchCase(), new KeyCharButton('つ'), new KeyCharButton('さ'),
                        new KeyCharButton('そ'), new KeyCharButton('ひ'), new KeyCharButton('こ'), new KeyCharButton('み'),
                        new KeyCharButton('も'), new KeyCharButton('ね'), new KeyCharButton('る'), new KeyCharButton('め')
                    }
            };

        /// <summary>
        /// Separate array with its own button objects, so resizing and positioning it does not
        /// affect the lowercase grid. Several keys become small kana and punctuation, and the case
        /// key is labelled "ABC" instead of the default "abc".
        /// </summary>
        readonly ObtenexKeyButton[][] UppercaseButtons =
            {
                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('ろ'), new KeyCharButton('ぬ'), new KeyCharButton('ふ'), new KeyCharButton('ぁ'),
                        new KeyCharButton('ぅ'), new KeyCharButton('ぇ'), new KeyCharButton('ぉ'), new KeyCharButton('ゃ'),
                        new KeyCharButton('ゅ'), new KeyCharButton('ょ'), new KeyCharButton('を'),
                        new KeyCommandBackspace {Width = 85}
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('た'), new KeyCharButton('て'), new KeyCharButton('ぃ'), new KeyCharButton('す'),
                        new KeyCharButton('か'), new KeyCharButton('ん'), new KeyCharButton('な'), new KeyCharButton('に'),
                        new KeyCharButton('ら'), new KeyCharButton('せ'), new KeyCharButton('「'), new KeyCharButton('」'),
                        new KeyCharButton('む')
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('ち'), new KeyCharButton('と'), new KeyCharButton('し'), new KeyCharButton('は'),
                        new KeyCharButton('き'), new KeyCharButton('く'), new KeyCharButton('ま'), new KeyCharButton('の'),
                        new KeyCharButton('り'), new KeyCharButton('れ'), new KeyCharButton('け'), new KeyCharButton('ー'),
                        new KeyCharButton('へ')
                    },

                new ObtenexKeyButton[]
                    {
                        new KeySwitchLayout("ひら"), new KeySwitchCase("ABC"), new KeyCharButton('っ'),
                        new KeyCharButton('さ'), new KeyCharButton('そ'), new KeyCharButton('ひ'), new KeyCharButton('こ'),
                        new KeyCharButton('み'), new KeyCharButton('も'), new KeyCharButton('、'), new KeyCharButton('。'),
                        new KeyCharButton('・')
                    }
            };

        /// <summary>
        /// Resizes first and then positions each grid. No BaseLayout is involved, so no
        /// IToUppercase conversion runs.
        /// </summary>
        public HiraganaLayout()
        {
            // Resizing must come before SetLocations, which advances x by each button's current
            // width. Only KeyCharButton entries change, so the backspace keeps 85 and the switch
            // keys keep their own widths. Example: row 0 has 11 character keys at 40 plus a
            // 5-pixel gap each, so the backspace lands at x 11 × 45 = 495.
            LayoutHelper.ResizeKeyCharButtons(LowercaseButtons, 40);
            LayoutHelper.ResizeKeyCharButtons(UppercaseButtons, 40);

            // Each grid is positioned on its own because the two share no buttons.
            LayoutHelper.SetLocations(LowercaseButtons);
            LayoutHelper.SetLocations(UppercaseButtons);
        }

        public override ObtenexKeyButton[][] Lowercase
        {
            get
            {
                return LowercaseButtons;
            }
        }

        public override ObtenexKeyButton[][] Uppercase
        {
            get
            {
                return UppercaseButtons;
            }
        }
    }

    class KatakanaLayout : LangLayout
    {
        /// <summary>
        /// Katakana counterpart of the Hiragana grid with the same row shapes, so the resize and
        /// positioning give the same coordinates key for key.
        /// </summary>
        readonly ObtenexKeyButton[][] LowercaseButtons =
            {
                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('ロ'), new KeyCharButton('ヌ'), new KeyCharButton('フ'), new KeyCharButton('ア'),
                        new KeyCharButton('ウ'), new KeyCharButton('エ'), new KeyCharButton('オ'), new KeyCharButton('ヤ'),
                        new KeyCharButton('ユ'), new KeyCharButton('ヨ'), new KeyCharButton('ワ'),
                        new KeyCommandBackspace {Width = 85}
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('タ'), new KeyCharButton('テ'), new KeyCharButton('イ'), new KeyCharButton('ス'),
                        new KeyCharButton('カ'), new KeyCharButton('ン'), new KeyCharButton('ナ'), new KeyCharButton('ニ'),
                        new KeyCharButton('ラ'), new KeyCharButton('セ'), new KeyCharButton('゛'), new KeyCharButton('゜'),
                        new KeyCharButton('ム')
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('チ'), new KeyCharButton('ト'), new KeyCharButton('シ'), new KeyCharButton('ハ'),
                        new KeyCharButton('キ'), new KeyCharButton('ク'), new KeyCharButton('マ'), new KeyCharButton('ノ'),
                        new KeyCharButton('リ'), new KeyCharButton('レ'), new KeyCharButton('ケ'), new KeyCharButton('ホ'),
                        new KeyCharButton('ヘ')
                    },

                new ObtenexKeyButton[]
                    {
                        new KeySwitchLayout("カタ 全"), new KeySwitchCase(), new KeyCharButton('ツ'), new KeyCharButton('サ'),
                        new KeyCharButton('ソ'), new KeyCharButton('ヒ'), new KeyCharButton('コ'), new KeyCharButton('ミ'),
                        new KeyCharButton('モ'), new KeyCharButton('ネ'), new KeyCharButton('ル'), new KeyCharButton('メ')
                    }
            };

        /// <summary>
        /// As with Hiragana, the uppercase grid swaps in small kana and punctuation and labels its
        /// case key "ABC".
        /// </summary>
        readonly ObtenexKeyButton[][] UppercaseButtons =
            {
                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('ロ'), new KeyCharButton('ヌ'), new KeyCharButton('フ'), new KeyCharButton('ァ'),
                        new KeyCharButton('ゥ'), new KeyCharButton('ェ'), new KeyCharButton('ォ'), new KeyCharButton('ャ'),
                        new KeyCharButton('ュ'), new KeyCharButton('ョ'), new KeyCharButton('ヲ'),
                        new KeyCommandBackspace {Width = 85}
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('タ'), new KeyCharButton('テ'), new KeyCharButton('ィ'), new KeyCharButton('ス'),
                        new KeyCharButton('カ'), new KeyCharButton('ン'), new KeyCharButton('ナ'), new KeyCharButton('ニ'),
                        new KeyCharButton('ラ'), new KeyCharButton('セ'), new KeyCharButton('「'), new KeyCharButton('」'),
                        new KeyCharButton('ム')
                    },

                new ObtenexKeyButton[]
                    {
                        new KeyCharButton('チ'), new KeyCharButton('ト'), new KeyCharButton('シ'), new KeyCharButton('ハ'),
                        new KeyCharButton('キ'), new KeyCharButton('ク'), new KeyCharButton('マ'), new KeyCharButton('ノ'),
                        new KeyCharButton('リ'), new KeyCharButton('レ'), new KeyCharButton('ケ'), new KeyCharButton('ー'),
                        new KeyCharButton('ヘ')
                    },

                new ObtenexKeyButton[]
                    {
                        new KeySwitchLayout("カタ 全"), new KeySwitchCase("ABC"), new KeyCharButton('ッ'),
                        new KeyCharButton('サ'), new KeyCharButton('ソ'), new KeyCharButton('ヒ'), new KeyCharButton('コ'),
                        new KeyCharButton('ミ'), new KeyCharButton('モ'), new KeyCharButton('、'), new KeyCharButton('。'),
                        new KeyCharButton('・')
                    }
            };

        public KatakanaLayout()
        {
            // Same order as HiraganaLayout: widths first, then positions, since positions depend
            // on the final widths.
            LayoutHelper.ResizeKeyCharButtons(LowercaseButtons, 40);
            LayoutHelper.ResizeKeyCharButtons(UppercaseButtons, 40);

            LayoutHelper.SetLocations(LowercaseButtons);
            LayoutHelper.SetLocations(UppercaseButtons);
        }

        public override ObtenexKeyButton[][] Lowercase
        {
            get
            {
                return LowercaseButtons;
            }
        }

        public override ObtenexKeyButton[][] Uppercase
        {
            get
            {
                return UppercaseButtons;
            }
        }
    }
}
