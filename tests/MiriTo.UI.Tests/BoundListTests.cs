/*
 * Checks that an ObtenexListView bound through BindData follows the inserts and removals its
 * IBindListData source reports through ListChanged, and moves its selection with them. The test
 * source Names keeps a string list and raises ItemAdded or ItemDeleted with the changed index
 * after each change. Texts reads the rows back so they can be compared with an expected array. The
 * list is put on a shown form before it is bound.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace MiriTo.UI.Tests
{
    public class BoundListTests
    {
        [Fact]
        public void ListViewFollowsItemsAddedAndDeletedInItsSource()
        {
            var source = new Names("one", "two", "three");
            var list = new ObtenexListView();
            list.Columns.Add("Name");
            var form = new Form();
            form.Controls.Add(list);
            form.Show();
            list.BindData = source;

            // After the insert at index 1, the new row must sit in the second place and be the
            // selected row.
            source.Insert(1, "new");
            Assert.Equal(new[] { "one", "new", "two", "three" }, Texts(list));
            Assert.Equal(1, list.SelectedIndex);

            // Deleting the last row selects the one before it.
            source.RemoveAt(3);
            Assert.Equal(new[] { "one", "new", "two" }, Texts(list));
            Assert.Equal(2, list.SelectedIndex);

            // Removing row 0 shifts the row selected before, "two", up to index 1, yet the
            // expected selection is 0.
            source.RemoveAt(0);
            Assert.Equal(new[] { "new", "two" }, Texts(list));
            Assert.Equal(0, list.SelectedIndex);

            // A list bound elsewhere no longer follows this source.
            list.BindData = new Names("other");
            // After rebinding, changes to the old source must leave the list alone, so only
            // "other" remains.
            source.Insert(0, "late");
            Assert.Equal(new[] { "other" }, Texts(list));
            form.Dispose();
        }

        /// <summary>
        /// Collects each row's Text in row order.
        /// </summary>
        private static List<string> Texts(ObtenexListView list)
        {
            var texts = new List<string>();
            for (var i = 0; i < list.Items.Count; i++)
                texts.Add(list.Items[i].Text);
            return texts;
        }

        /// <summary>
        /// A source as the program's binders are: it raises ItemAdded and ItemDeleted.
        /// </summary>
        private class Names : IBindListData
        {
            private readonly List<string> items;

            public Names(params string[] names)
            {
                items = new List<string>(names);
            }

            /// <summary>
            /// The empty delegate lets Insert and RemoveAt raise ListChanged without a null check
            /// when no list is bound.
            /// </summary>
            public event ListChangedEventHandler ListChanged = delegate { };

            public int Count { get { return items.Count; } }

            public TextListItem ElementAt(int index)
            {
                return new TextListItem(items[index]);
            }

            public void Insert(int index, string name)
            {
                items.Insert(index, name);
                // The event is raised after the list has changed, so a handler calling
                // ElementAt(index) or Count sees the new item.
                ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            }

            public void RemoveAt(int index)
            {
                items.RemoveAt(index);
                // For a deletion the index is the removed position, and Count has already dropped
                // by one.
                ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            }
        }
    }
}
