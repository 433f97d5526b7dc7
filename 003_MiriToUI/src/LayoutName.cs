namespace MiriTo.UI
{
    /// <summary>
    /// On-screen keyboard layouts that LayoutManager adds, cycles through and captures. The
    /// Japanese_* names are the ones the program adds for the Japanese language: its Hiragana,
    /// Katakana and half-width Katakana layouts.
    /// </summary>
    public enum LayoutName
    {
        English,
        Alphabet,
        Alt1,
        Alt2,
        Alt3,
        Russian,
        Hiragana,
        Katakana,
        KatakanaHalf,
        Korean,
        Japanese_Hiragana = Hiragana,
        Japanese_Katakana = Katakana,
        Japanese_Latin = KatakanaHalf
    }

    /// <summary>
    /// Input-method keyboard layouts; ImeHelper maps each to the layout identifier it loads.
    /// </summary>
    public enum KbdLayout
    {
        English,
        Japanese,
        PinYin,
        ShuangPin
    }

    /// <summary>
    /// Input-method conversion modes. None (zero) closes the input method.
    /// </summary>
    public enum ConvMode
    {
        None = 0,
        ShuangPin,
        PinYin,
        Hiragana,
        Katakana,
        KatakanaHalf,
        Hangul
    }
}
