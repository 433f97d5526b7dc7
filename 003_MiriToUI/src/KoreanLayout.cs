/*
 * Defines a Korean on-screen keyboard as two jagged arrays of key buttons, unshifted and shifted,
 * exposed through the LangLayout overrides and sized and placed by LayoutHelper in the
 * constructor. Unlike the katakana layout, three key rows follow an empty first row. The character
 * rows therefore sit at indexes 1 to 3, and code walking these arrays meets a zero-length row
 * first.
 */
namespace MiriTo.UI
{
  class KoreanLayout : LangLayout
  {
    public override ObtenexKeyButton[][] Lowercase { get { return LowercaseButtons; } }

    public override ObtenexKeyButton[][] Uppercase { get { return UppercaseButtons; } }

    /// <summary>
    /// Unshifted set. Row 1 has ten jamo, ₩ and an 85-wide backspace, and row 2 has nine jamo
    /// followed by ; ' [ ]. Row 3 opens with the layout switch labelled KR and a case switch, then
    /// seven jamo and , . /.
    /// </summary>
    private readonly ObtenexKeyButton[][] LowercaseButtons = new ObtenexKeyButton[][]
    {
      // Row 0 empty
      new ObtenexKeyButton[]{},

      // Row 1
      new ObtenexKeyButton[] 
      {
          new KeyCharButton ('ᄇ'),
          new KeyCharButton ('ᄌ'),
          new KeyCharButton ('ᄃ'),
          new KeyCharButton ('ᄀ'),
          new KeyCharButton ('ᄉ'),
          new KeyCharButton ('ᅭ'),
          new KeyCharButton ('ᅧ'),
          new KeyCharButton ('ᅣ'),
          new KeyCharButton ('ᅢ'),
          new KeyCharButton ('ᅦ'),
          new KeyCharButton ('₩'),
          new KeyCommandBackspace { Width = 85 },
      },
      // Row 2
      new ObtenexKeyButton[] 
      {
          new KeyCharButton('ᄆ'),
          new KeyCharButton('ᄂ'),
          new KeyCharButton('ᄋ'),
          new KeyCharButton('ᄅ'),
          new KeyCharButton('ᄒ'),
          new KeyCharButton('ᅩ'),
          new KeyCharButton('ᅥ'),
          new KeyCharButton('ᅡ'),
          new KeyCharButton('ᅵ'),
          new KeyCharButton(';'),
          new KeyCharButton('\''),
          new KeyCharButton('['),
          new KeyCharButton(']')
      },
      // Row 3
      new ObtenexKeyButton[] 
      {
          new KeySwitchLayout("KR"),
          new KeySwitchCase(),
          new KeyCharButton('ᄏ'),
          new KeyCharButton('ᄐ'),
          new KeyCharButton('ᄎ'),
          new KeyCharButton('ᄑ'),
          new KeyCharButton('ᅲ'),
          new KeyCharButton('ᅮ'),
          new KeyCharButton('ᅳ'),
          new KeyCharButton(','),
          new KeyCharButton('.'),
          new KeyCharButton('/')
      }
    };

    /// <summary>
    /// Shifted set. ᄇᄌᄃᄀᄉ become the doubled ᄈᄍᄄᄁᄊ, ᅢ and ᅦ become ᅤ and ᅨ, and ₩ becomes |. The
    /// punctuation takes its shifted US-keyboard form (: " { } &lt; &gt; ?), the other jamo repeat
    /// unchanged, and the case switch is labelled ABC.
    /// </summary>
    private readonly ObtenexKeyButton[][] UppercaseButtons = new ObtenexKeyButton[][]
    {
      // Row 0 empty
      new ObtenexKeyButton[]{},

      // Row 1
      new ObtenexKeyButton[] 
      {
          new KeyCharButton ('ᄈ'),
          new KeyCharButton ('ᄍ'),
          new KeyCharButton ('ᄄ'),
          new KeyCharButton ('ᄁ'),
          new KeyCharButton ('ᄊ'),
          new KeyCharButton ('ᅭ'),
          new KeyCharButton ('ᅧ'),
          new KeyCharButton ('ᅣ'),
          new KeyCharButton ('ᅤ'),
          new KeyCharButton ('ᅨ'),
          new KeyCharButton('|'),
          new KeyCommandBackspace { Width = 85 },
      },
      // Row 2
      new ObtenexKeyButton[] 
      {
          new KeyCharButton('ᄆ'),
          new KeyCharButton('ᄂ'),
          new KeyCharButton('ᄋ'),
          new KeyCharButton('ᄅ'),
          new KeyCharButton('ᄒ'),
          new KeyCharButton('ᅩ'),
          new KeyCharButton('ᅥ'),
          new KeyCharButton('ᅡ'),
          new KeyCharButton('ᅵ'),
          new KeyCharButton(':'),
          new KeyCharButton('\"'),
          new KeyCharButton('{'),
          new KeyCharButton('}')
      },
      // Row 3
      new ObtenexKeyButton[] 
      {
          new KeySwitchLayout("KR"),
          new KeySwitchCase("ABC"),
          new KeyCharButton('ᄏ'),
          new KeyCharButton('ᄐ'),
          new KeyCharButton('ᄎ'),
          new KeyCharButton('ᄑ'),
          new KeyCharButton('ᅲ'),
          new KeyCharButton('ᅮ'),
          new KeyCharButton('ᅳ'),
          new KeyCharButton('<'),
          new KeyCharButton('>'),
          new KeyCharButton('?')
      }
    };

    /// <summary>
    /// Each set holds separate button objects, so each is resized and placed on its own. Both get
    /// the same value 40, so shifted and unshifted keys match in size.
    /// </summary>
    public KoreanLayout()
    {
      LayoutHelper.ResizeKeyCharButtons(LowercaseButtons, 40);
      LayoutHelper.ResizeKeyCharButtons(UppercaseButtons, 40);
      LayoutHelper.SetLocations(LowercaseButtons);
      LayoutHelper.SetLocations(UppercaseButtons);
    }
  }
}
