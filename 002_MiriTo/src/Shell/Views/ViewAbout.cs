/*
 * Builds an about screen with a picture, a text label and a two-column list without headers, which
 * its presenter fills through write-only setters and FillList.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.UI;
using MiriTo.Shell.Presenters;

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal partial class ViewAbout : ViewWizard<AboutPresenter>
    {
        #region Constructor
        // -----------------------------------------------------
        public ViewAbout()
        {
            InitializeComponent();

            // initialize info panel
            listView.BeginUpdate ( );
            listView.HeaderStyle = ColumnHeaderStyle.None;
            listView.Columns.Add ( string.Empty, 250, HorizontalAlignment.Left );
            // A width of -2 makes this last column stretch over the list's remaining width.
            listView.Columns.Add ( string.Empty, -2,  HorizontalAlignment.Left );
            listView.EndUpdate ( );

            // remove selection of item/subitem when clicked
            listView.SelectedIndexChanged += ( o, e ) =>
            {
                // Any selection made by a click is cleared at once, so the list only displays
                // data.
                if ( listView.SelectedItem != null )
                    listView.SelectedItem.Selected = false;
            };
        }
        #endregion

        #region API
        public Image Image
        {
            set { pictureBox.Image = value; }
        }
        public string MiriToText
        {
            set { labMiriTo.Text = value; }
        }
        public void FillList ( IEnumerable<string[]> data )
        {
            listView.Fill ( data );
        }
        #endregion
    }
}
