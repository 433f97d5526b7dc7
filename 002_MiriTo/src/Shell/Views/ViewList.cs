/*
 * Single-column selectable list page. The presenter fills it with strings plus a selection, and
 * can narrow it from 590 to 330 wide. SelectedIndex exposes the current choice for reading back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal class ViewList : ViewWizard<ListPresenter>
    {
        private const int Width1 = 330;
        private const int Width2 = 590;

        private IContainer components;
        private ObtenexListView listView;

        public ViewList()
        {
            InitializeComponent();

            listView.BeginUpdate();

            listView.HeaderStyle = ColumnHeaderStyle.None;
            // The one column always takes the wide width, even after WideList narrows the control.
            listView.Columns.Add(string.Empty, Width2, HorizontalAlignment.Left);

            listView.EndUpdate();
        }

        public void FillList(string[] data, int index)
        {
            listView.Fill(data);
            listView.SelectedIndex = index;
        }

        public void FillList(string[] data, string selected)
        {
            // Array.IndexOf picks the first matching entry. A value not in the list gives -1,
            // which is passed on as the selected index, and null data throws
            // ArgumentNullException.
            FillList(data, Array.IndexOf(data, selected));
        }

        public int SelectedIndex
        {
            get { return listView.SelectedIndex; }
        }

        public bool WideList
        {
            set { listView.Width = value ? Width2 : Width1; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listView = new ObtenexListView();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = ColumnHeaderStyle.None;
            this.listView.Location = new Point(25, 55);
            this.listView.Name = "listView";
            this.listView.Size = new Size(Width2, 325);
            this.listView.TabIndex = 0;
            this.listView.View = View.Details;
            // 
            // ViewList
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.listView);
            this.Name = "ViewList";
            this.Controls.SetChildIndex(this.listView, 0);
            this.ResumeLayout(false);
        }
    }
}
