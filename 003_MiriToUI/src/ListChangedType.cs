namespace MiriTo.UI
{
    /// <summary>
    /// Kind of change in a bound list. The sources raise Reset, ItemAdded and ItemDeleted;
    /// ObtenexListView reads the same values as Insert, Delete and Update.
    /// </summary>
    public enum ListChangedType
    {
        Reset,
        ItemAdded,
        ItemDeleted,
        ItemChanged,
        Insert = ItemAdded,
        Delete = ItemDeleted,
        Update = ItemChanged
    }

    public delegate void ListChangedEventHandler(object sender, ListChangedEventArgs e);

    /// <summary>
    /// A list that ObtenexListView mirrors: Count rows, each read with ElementAt, and a ListChanged
    /// notice after every change.
    /// </summary>
    public interface IBindListData
    {
        event ListChangedEventHandler ListChanged;
        int Count { get; }
        TextListItem ElementAt(int index);
    }
}
