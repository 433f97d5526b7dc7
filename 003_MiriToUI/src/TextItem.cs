/*
 * Value pairing a display string with a colour; the one-argument constructor leaves Color as
 * Color.Empty.
 */
using System.Drawing;


namespace MiriTo.UI
{
  public struct TextItem
  {
    public string Text { get; set; }
    public Color Color { get; set; }

    public TextItem(string text) : this(text, Color.Empty) { }

    public TextItem(string text, Color color) : this()
    {
      Text = text;
      Color = color;
    }
  }
}
