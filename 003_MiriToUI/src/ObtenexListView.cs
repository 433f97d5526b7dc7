/*
 * Details-mode ListView that fills its rows in one of two ways. The Fill overloads load plain
 * data. An IBindListData source can instead be mirrored: binding rebuilds every row, and the
 * source's ListChanged events then insert, delete or replace single rows and select the row they
 * touched. Fill drops any binding before loading, so later source events cannot alter rows it
 * added. Several properties switch native window and list-view styles through Win32 calls, and the
 * Designer fix methods keep those properties and the binding out of designer-generated code. A
 * window procedure custom-paints the header with ObtenexStyle colors when it receives the header's
 * draw notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

namespace MiriTo.UI {
    public class ObtenexListView : ListView {
        /// <summary>
        /// lpPrevWndFunc is the procedure that WndProc passes every unhandled message to.
        /// headerHandle identifies the header control among WM_NOTIFY senders.
        /// </summary>
        private IntPtr lpPrevWndFunc = IntPtr.Zero;
        private IntPtr headerHandle = IntPtr.Zero;
        private IBindListData bindData;
        /// <summary>
        /// Maps a column's TextAlign to the StringFormat alignment used for header text. All three
        /// HorizontalAlignment values are present, so the lookup in CustomDrawHeader cannot miss.
        /// </summary>
        private readonly Dictionary<HorizontalAlignment, StringAlignment> Align = new Dictionary<HorizontalAlignment, StringAlignment> {
            { HorizontalAlignment.Right, StringAlignment.Far },
            { HorizontalAlignment.Left, StringAlignment.Near },
            { HorizontalAlignment.Center, StringAlignment.Center }
        };

		public ObtenexListView () : base() {
			SuspendLayout ();
			View = View.Details;
            Font = ObtenexStyle.MediumFont;
			BackColor = ObtenexStyle.FieldBackColor;
			ForeColor = ObtenexStyle.FieldForeColor;
			HeaderStyle = ColumnHeaderStyle.Nonclickable;
            FullRowSelect = true;
            // One row at a time: SelectedIndex reads the first selected row and its setter adds
            // a row to the selection, so a second selected row would hide the new one.
            MultiSelect = false;
			ResumeLayout (false);
		}

		protected override void OnResize (EventArgs e) {
			base.OnResize (e);
            Invalidate ();
		}

        public void AutoSizeLastColumn () {
            int count = Columns.Count;
            if (count > 0)
                Columns [count - 1].Width = -2;
        }

        public void AutoSizeAllColumns () {
            // BeginUpdate and EndUpdate suppress repainting while every column is resized, so the
            // list redraws once.
            BeginUpdate ();
            foreach (var tmp in Columns)
                ((ColumnHeader)tmp).Width = -2;
            EndUpdate ();
        }

        #region Win32 API
        /// <summary>
        /// Subclass window procedure. Only NM_CUSTOMDRAW notifications sent by the header are
        /// painted here. Every other message, including all notifications when no header is shown,
        /// goes to the previous procedure.
        /// </summary>
        IntPtr WndProc (IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam) {
            const uint WM_NOTIFY = 0x004E;
            const int NM_CUSTOMDRAW = -12;
            if (msg == WM_NOTIFY) {
                if (HeaderStyle != ColumnHeaderStyle.None) {
                    // Only the common NMHDR prefix is read to check the sender and code. The
                    // larger NMCUSTOMDRAW is read in CustomDrawHeader once the notification is
                    // known to be a draw request.
                    Win32.NMHDR nm = (Win32.NMHDR)Marshal.PtrToStructure (lParam, typeof (Win32.NMHDR));
                    if ((nm.hwndFrom == headerHandle) && (nm.code == NM_CUSTOMDRAW))
                        return CustomDrawHeader (hWnd, msg, wParam, lParam);
                }
            }

            return Win32.CallWindowProc (lpPrevWndFunc, hWnd, msg, wParam, lParam);
        }
        #endregion

        #region Select properties
        public int SelectedIndex {
            get {
                // The first selected row wins, then the focused row. Any exception while reading
                // either yields -1, as does having neither.
                try {
                    if (SelectedIndices.Count > 0)
                        return SelectedIndices [0];
                    if (FocusedItem != null)
                        return Items.IndexOf (FocusedItem);
                } catch {}
                return -1;
            }

            set {
                // Negative or out-of-range values are ignored silently, so selecting row 0 of an
                // empty list does nothing.
                if (value >= 0 && Items.Count > value) {
                    // The list is brought forward and focused so the highlight is visible.
                    // EnsureVisible scrolls the row into view before it is marked focused and
                    // selected.
                    BringToFront ();
                    Focus ();
                    EnsureVisible (value);
                    Items [value].Focused = true;
                    Items [value].Selected = true;
                }
            }
        }

        public ListViewItem SelectedItem {
            get {
                // Reads SelectedIndex twice, and each read evaluates the selection again.
                return SelectedIndex < 0
                    ? null
                    : Items [SelectedIndex];
            }
        }
        #endregion

        public IBindListData BindData {
            get { return bindData; }
            set {
                // Assigning the same non-null source does nothing. Assigning null always clears
                // the rows, even when nothing was bound. A new source is unbound from the old one,
                // loaded, and only then subscribed, so no event arrives during the rebuild.
                if ((value != null) && (bindData == value))
                    return;

                // Отвязка от старого
                bindData_Unbind ();
                bindData = value;

                // Заполняем данные
                if (bindData == null)
                    Items.Clear ();
                else {
                    ResetBindings ();
                    bindData.ListChanged += new ListChangedEventHandler (bindData_ListChanged);
                }
            }
        }


        #region Data bind
        void bindData_Unbind () {
            if (bindData != null) {
                // A fresh delegate still removes the handler because delegate equality compares
                // target and method. Nulling the field makes later calls, such as the one in
                // beginUpdate, do nothing.
                bindData.ListChanged -= new ListChangedEventHandler (bindData_ListChanged);
                bindData = null;
            }
        }

        void bindData_ListChanged (object sender, ListChangedEventArgs e) {
            switch (e.ListChangedType) {
                case ListChangedType.Reset:     //  всё сначала
                    ResetBindings ();
                    break;

                case ListChangedType.Insert:    //  элемент вставлен
                    // The row is built from the source at the same index, so the source must
                    // already contain the new element when it raises the event.
                    Items.Insert (e.NewIndex, CreateItem (e.NewIndex));
                    SelectedIndex = e.NewIndex;
                    break;

                case ListChangedType.Delete:    //  element removed
                    Items.RemoveAt (e.NewIndex);
                    // After a delete, the row that moved into the gap is selected, or the previous
                    // one if the last row went. With 3 rows, deleting index 2 leaves 2 rows and
                    // selects index 1. Deleting the only row gives -1, which the setter ignores.
                    SelectedIndex = e.NewIndex < Items.Count ? e.NewIndex : e.NewIndex - 1;
                    break;

                case ListChangedType.Update:    //  item updated
                    // The whole ListViewItem is replaced rather than edited, so its text and color
                    // come fresh from the source.
                    Items [e.NewIndex] = CreateItem (e.NewIndex);
                    SelectedIndex = e.NewIndex;
                    break;
            }
        }

        /// <summary>
        /// Requires a bound source. All rows are rebuilt without repainting, then the first row is
        /// selected; that selection is ignored when the source is empty.
        /// </summary>
        void ResetBindings () {
            BeginUpdate ();

            Items.Clear ();
            for (int i = 0; i < bindData.Count; i++)
                Items.Add (CreateItem (i));

            EndUpdate ();
            SelectedIndex = 0;
        }

        ListViewItem CreateItem (int index) {
            // Enumerable.ElementAt uses an indexer when the source implements IList<T>. Otherwise
            // it walks the sequence from the start on every call.
            var item = bindData.ElementAt (index);
            var result = new ListViewItem (item.Text);
            // Color.Empty means "no color", so such rows keep the list's own BackColor.
            if (!item.Color.IsEmpty)
                result.BackColor = item.Color;
            return result;
        }
        #endregion

        #region Fill
        /// <summary>
        /// All three Fill overloads replace the current rows rather than append, and drop any
        /// binding first.
        /// </summary>
        public void Fill (IEnumerable<string> data) {
            beginUpdate ();
            foreach (var tmp in data)
                Items.Add (new ListViewItem (tmp));
            endUpdate ();
        }

        public void Fill (IEnumerable<string[]> data) {
            beginUpdate ();
            foreach (var tmp in data)
                Items.Add (new ListViewItem (tmp));
            endUpdate ();
        }

        public void Fill (IEnumerable<TextListItem> items) {
            beginUpdate ();
            foreach (var tmp in items)
                Items.Add (new ListViewItem (tmp.Text) { BackColor = tmp.Color });
            endUpdate ();
        }

        /// <summary>
        /// Shared prologue for Fill. It suspends painting, detaches any bound source so its events
        /// no longer touch these rows, and clears the rows.
        /// </summary>
        void beginUpdate () {
            BeginUpdate ();
            bindData_Unbind ();
            Items.Clear ();
        }

        /// <summary>
        /// Shared epilogue for Fill. It stretches the last column before painting resumes, then
        /// gives the list focus.
        /// </summary>
        void endUpdate () {
            AutoSizeLastColumn ();
            EndUpdate ();
            Focus ();
        }
        #endregion

        #region Win32 API
        private IntPtr CustomDrawHeader (IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam) {
            int ret;
            Win32.NMCUSTOMDRAW cd = (Win32.NMCUSTOMDRAW)Marshal.PtrToStructure (lParam, typeof (Win32.NMCUSTOMDRAW));
            switch (cd.dwDrawStage) {
                // At the prepaint stage, returning CDRF_NOTIFYITEMDRAW makes the header send a
                // separate notification for each column.
                case 0x00000001:		//	CDDS_PREPAINT
                    ret = 0x00000020;	//	CDRF_NOTIFYITEMDRAW
                    break;

                case (0x00000001 | 0x00010000):		//	CDDS_ITEM | CDDS_PREPAINT
                    // rect is the whole header cell. border is one pixel smaller so the divider
                    // falls on its right edge. bound is the text area, inset 4 pixels on each
                    // side.
                    Rectangle rect = cd.rc.ToRectangle ();
                    Rectangle border = new Rectangle (rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
                    Rectangle bound = new Rectangle (border.Left + 4, border.Top, border.Width - 8, border.Height);

                    // For header items, dwItemSpec is the column index.
                    var column = Columns [cd.dwItemSpec];

                    using (Graphics g = Graphics.FromHdc (cd.hdc)) {
                        var align = new StringFormat {
                            LineAlignment = StringAlignment.Center,
                            Alignment = Align [column.TextAlign]
                        };
                        g.FillRectangle (ObtenexStyle.Brush (ObtenexStyle.HeaderBackColor), rect);
                        g.DrawLine (ObtenexStyle.Pen (ObtenexStyle.HeaderGridColor), border.Right, border.Top, border.Right, border.Bottom);
                        g.DrawString (column.Text, Font, ObtenexStyle.Brush (ObtenexStyle.HeaderForeColor), bound, align);
                    }

                    // CDRF_SKIPDEFAULT stops the control from painting the item over what was just
                    // drawn.
                    ret = 0x00000004;	//	CDRF_SKIPDEFAULT	
                    break;

                default:
                    ret = 0;			//	CDRF_DODEFAULT
                    break;
            }
            return (IntPtr)ret;
        }

		void SetStyle (uint style, bool enable) {
			// Read-modify-write of the window style. The SetWindowPos call with frame-changed
			// makes border and scroll bar changes take effect at once.
			uint flags = (uint)Win32.GetWindowLong (Handle, Win32.GWL_STYLE);
			flags = enable ? flags | style : flags & ~style;
			Win32.SetWindowLong (Handle, Win32.GWL_STYLE, flags);

			/*
			 * SWP_NOSIZE			0x0001
			 * SWP_NOMOVE			0x0002
			 * SWP_NOZORDER			0x0004
			 * SWP_NOREDRAW			0x0008
			 * SWP_NOACTIVATE		0x0010
			 * SWP_FRAMECHANGED		0x0020
			 * 
			 * SWP_NOSIZE		SWP_NOMOVE		SWP_FRAMECHANGED => 0x23
			 */
			Win32.SetWindowPos (Handle, IntPtr.Zero, 0, 0, 0, 0, 0x23);
		}

		void SetStyleEx (uint style, bool enable) {
			// LVM_SETEXTENDEDLISTVIEWSTYLE with a zero mask in wParam applies the whole lParam
			// value. The full updated flag set is therefore sent, not just the changed bit.
			uint flags = (uint)Win32.SendMessage (Handle, Win32.LVM_GETEXTENDEDLISTVIEWSTYLE, 0, 0);
			uint flags_new = enable ? flags | style : flags & ~style;
			Win32.SendMessage (Handle, Win32.LVM_SETEXTENDEDLISTVIEWSTYLE, 0, flags_new);
		}

        /// <summary>
        /// Each style property caches the last value assigned and pushes it to the window at once.
        /// The getter never reads the window, and using Handle here creates the native window if it
        /// does not exist yet.
        /// </summary>
        bool gridLines;
        public bool GridLines {
            get { return gridLines; }
            set {
                gridLines = value;
                SetStyleEx (Win32.LVS_EX_GRIDLINES, gridLines);
            }
        }

        bool doubleBuffering;
        public bool DoubleBuffering {
            get { return doubleBuffering; }
            set {
                doubleBuffering = value;
                SetStyleEx (Win32.LVS_EX_DOUBLEBUFFER, doubleBuffering);
            }
        }

        bool gradient;
        public bool Gradient {
            get { return gradient; }
            set {
                gradient = value;
                SetStyleEx (Win32.LVS_EX_GRADIENT, gradient);
            }
        }

        bool flatScrollBar;
        public bool FlatScrollBar {
            get { return flatScrollBar; }
            set {
                flatScrollBar = value;
                SetStyleEx (Win32.LVS_EX_FLATSB, flatScrollBar);
            }
        }

        /// <summary>
        /// ShowBorder and ShowVScrollBar start as true and change plain window styles through
        /// SetStyle. The other four use extended list-view styles through SetStyleEx.
        /// </summary>
        bool showBorder = true;
        public bool ShowBorder {
            get { return showBorder; }
            set {
                showBorder = value;
                SetStyle (Win32.WS_BORDER, showBorder);
            }
        }

        bool showVScrollBar = true;
        public bool ShowVScrollBar {
            get { return showVScrollBar; }
            set {
                showVScrollBar = value;
                SetStyle (Win32.WS_VSCROLL, showVScrollBar);
            }
        }
        #endregion

        #region Designer fix
        /// <summary>
        /// ShouldSerialize methods that return false keep these members out of designer-generated
        /// code, so their values are only applied when set in code at run time.
        /// </summary>
        bool ShouldSerializeGridLines () {return false;}
        bool ShouldSerializeDoubleBuffering () {return false;}
        bool ShouldSerializeGradient () {return false;}
        bool ShouldSerializeFlatScrollBar () {return false;}
        bool ShouldSerializeShowBorder () {return false;}
        bool ShouldSerializeShowVScrollBar () {return false;}
        bool ShouldSerializeBindData () {return false;}
        bool ShouldSerializeSelectedIndex () {return false;}
        #endregion
    }
}
