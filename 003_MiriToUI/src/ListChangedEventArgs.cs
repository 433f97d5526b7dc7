/*
 * An immutable notice of one list change: its kind and the affected row index, read by
 * ObtenexListView when a bound source changes.
 */
namespace MiriTo.UI {
    public class ListChangedEventArgs {
        public ListChangedEventArgs (ListChangedType listChangedType, int newIndex) {
            ListChangedType = listChangedType;
            NewIndex = newIndex;
        }

        public ListChangedType ListChangedType {
            get; private set; 
        }

        public int NewIndex {
            get; private set; 
        }
    }
}
