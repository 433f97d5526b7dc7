/*
 * Value grouping two TextItem entries; the string constructor gives both items Color.Empty.
 */
namespace MiriTo.UI
{
  public struct TextPairItem
  {
    public TextItem Item1 { get; set; }
    public TextItem Item2 { get; set; }

    public TextPairItem(TextItem item1, TextItem item2) : this()
    {
      Item1 = item1;
      Item2 = item2;
    }

    public TextPairItem(string text1, string text2) : this(new TextItem(text1), new TextItem(text2)) { }
  }
}
