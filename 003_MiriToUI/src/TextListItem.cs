/*
 * Value holding several display lines with one colour. A single string is wrapped in a one-element
 * array, and Color defaults to Color.Empty.
 */
using System.Drawing;

namespace MiriTo.UI
{
  public struct TextListItem
  {
    public string[] Text { get; set; }
    public Color Color { get; set; }

    public TextListItem(string[] text, Color color) : this()
    {
      Text = text;
      Color = color;
    }

    public TextListItem(string[] text) : this(text, Color.Empty) { }

    public TextListItem(string text) : this(new string[] { text }, Color.Empty) { }
  }
}
