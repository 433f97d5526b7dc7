using System.Drawing;

namespace MiriTo.UI 
{
    /// <summary>
    /// One coloured piece of text. An empty Color means the panel uses its parent's ForeColor
    /// instead.
    /// </summary>
    public class TextPair
    {
        public string Text { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>
    /// A label/value row for ObtenexInfoPanel. Both items must be non-null.
    /// </summary>
    public class TextPairItem {
        public TextPair Item1 { get; set; }
        public TextPair Item2 { get; set; }
    }
}
