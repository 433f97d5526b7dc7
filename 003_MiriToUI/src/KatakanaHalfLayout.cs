/*
 * Defines a half-width katakana on-screen keyboard as two jagged arrays of key buttons, one for
 * each case, which the LangLayout overrides hand out. Each array owns its own button objects, so
 * the constructor sizes and then positions both sets through LayoutHelper.
 */
namespace MiriTo.UI
{
  class KatakanaHalfLayout : LangLayout
  {
    /// <summary>
    /// Both getters return the same array instances on every call, so changes a caller makes to
    /// these buttons stay in the layout.
    /// </summary>
    public override ObtenexKeyButton[][] Lowercase { get { return LowercaseButtons; } }

    public override ObtenexKeyButton[][] Uppercase { get { return UppercaseButtons; } }

    /// <summary>
    /// Unshifted set with rows of 12, 13, 13 and 12 keys. Row 1 ends in a backspace 85 wide, the
    /// voicing marks ﾞ and ﾟ are plain character keys in row 2, and row 4 opens with the layout
    /// switch labelled カタ 半 and a case switch given no label.
    /// </summary>
    private readonly ObtenexKeyButton[][] LowercaseButtons = new ObtenexKeyButton[][]
    {
      // Row 1
      new ObtenexKeyButton[] 
      {
          new KeyCharButton('ﾛ'),
          new KeyCharButton('ﾇ'),
          new KeyCharButton('ﾌ'),
          new KeyCharButton('ｱ'),
          new KeyCharButton('ｳ'),
          new KeyCharButton('ｴ'),
          new KeyCharButton('ｵ'),
          new KeyCharButton('ﾔ'),
          new KeyCharButton('ﾕ'),
          new KeyCharButton('ﾖ'),
          new KeyCharButton('ﾜ'),
          new KeyCommandBackspace { Width = 85 }
      },
      // Row 2
      new ObtenexKeyButton[] 
      {
          new KeyCharButton('ﾀ'),
          new KeyCharButton('ﾃ'),
          new KeyCharButton('ｲ'),
          new KeyCharButton('ｽ'),
          new KeyCharButton('ｶ'),
          new KeyCharButton('ﾝ'),
          new KeyCharButton('ﾅ'),
          new KeyCharButton('ﾆ'),
          new KeyCharButton('ﾗ'),
          new KeyCharButton('ｾ'),
          new KeyCharButton('ﾞ'),
          new KeyCharButton('ﾟ'),
          new KeyCharButton('ﾑ')
      },
      // Row 3
      new ObtenexKeyButton[] 
      {
          new KeyCharButton('ﾁ'),
          new KeyCharButton('ﾄ'),
          new KeyCharButton('ｼ'),
          new KeyCharButton('ﾊ'),
          new KeyCharButton('ｷ'),
          new KeyCharButton('ｸ'),
          new KeyCharButton('ﾏ'),
          new KeyCharButton('ﾉ'),
          new KeyCharButton('ﾘ'),
          new KeyCharButton('ﾚ'),
          new KeyCharButton('ｹ'),
          new KeyCharButton('ﾎ'),
          new KeyCharButton('ﾍ')
      },
      // Row 4
      new ObtenexKeyButton[] 
      {
          new KeySwitchLayout("カタ 半"),
          new KeySwitchCase(),
          new KeyCharButton('ﾂ'),
          new KeyCharButton('ｻ'),
          new KeyCharButton('ｿ'),
          new KeyCharButton('ﾋ'),
          new KeyCharButton('ｺ'),
          new KeyCharButton('ﾐ'),
          new KeyCharButton('ﾓ'),
          new KeyCharButton('ﾈ'),
          new KeyCharButton('ﾙ'),
          new KeyCharButton('ﾒ'),
      }
    };

    /// <summary>
    /// Shifted set, whose case switch is labelled ABC. It has the same row lengths and keys, except
    /// ｱｳｴｵﾔﾕﾖ become small ｧｩｪｫｬｭｮ, ﾜ becomes ｦ, ｲ becomes ｨ, the voicing marks become 「 and 」, ﾎ
    /// becomes ｰ, ﾂ becomes ｯ, and ﾈﾙﾒ become 、。・.
    /// </summary>
    private readonly ObtenexKeyButton[][] UppercaseButtons = new ObtenexKeyButton[][]
    {
      // Row 1
      new ObtenexKeyButton[] 
      {
          new KeyCharButton('ﾛ'),
          new KeyCharButton('ﾇ'),
          new KeyCharButton('ﾌ'),
          new KeyCharButton('ｧ'),
          new KeyCharButton('ｩ'),
          new KeyCharButton('ｪ'),
          new KeyCharButton('ｫ'),
          new KeyCharButton('ｬ'),
          new KeyCharButton('ｭ'),
          new KeyCharButton('ｮ'),
          new KeyCharButton('ｦ'),
          new KeyCommandBackspace { Width = 85 }
      },
      // Row 2
      new ObtenexKeyButton[] 
      {
          new KeyCharButton('ﾀ'),
          new KeyCharButton('ﾃ'),
          new KeyCharButton('ｨ'),
          new KeyCharButton('ｽ'),
          new KeyCharButton('ｶ'),
          new KeyCharButton('ﾝ'),
          new KeyCharButton('ﾅ'),
          new KeyCharButton('ﾆ'),
          new KeyCharButton('ﾗ'),
          new KeyCharButton('ｾ'),
          new KeyCharButton('「'),
          new KeyCharButton('」'),
          new KeyCharButton('ﾑ')
      },
      // Row 3
      new ObtenexKeyButton[] 
      {
          new KeyCharButton('ﾁ'),
          new KeyCharButton('ﾄ'),
          new KeyCharButton('ｼ'),
          new KeyCharButton('ﾊ'),
          new KeyCharButton('ｷ'),
          new KeyCharButton('ｸ'),
          new KeyCharButton('ﾏ'),
          new KeyCharButton('ﾉ'),
          new KeyCharButton('ﾘ'),
          new KeyCharButton('ﾚ'),
          new KeyCharButton('ｹ'),
          new KeyCharButton('ｰ'),
          new KeyCharButton('ﾍ')
      },
      // Row 4
      new ObtenexKeyButton[] 
      {
          new KeySwitchLayout("カタ 半"),
          new KeySwitchCase("ABC"),
          new KeyCharButton('ｯ'),
          new KeyCharButton('ｻ'),
          new KeyCharButton('ｿ'),
          new KeyCharButton('ﾋ'),
          new KeyCharButton('ｺ'),
          new KeyCharButton('ﾐ'),
          new KeyCharButton('ﾓ'),
          new KeyCharButton('、'),
          new KeyCharButton('。'),
          new KeyCharButton('・'),
      }
    };

    /// <summary>
    /// Both sets get the same value 40, so switching case keeps the key size. Each set is resized
    /// before SetLocations runs on it.
    /// </summary>
    public KatakanaHalfLayout()
    {
      LayoutHelper.ResizeKeyCharButtons(LowercaseButtons, 40);
      LayoutHelper.ResizeKeyCharButtons(UppercaseButtons, 40);
      LayoutHelper.SetLocations(LowercaseButtons);
      LayoutHelper.SetLocations(UppercaseButtons);
    }
  }
}
