/*
 * Restore screen with a one-column list of entries, a single action button and a version label.
 * Pressing the button passes the selected entry's text, or an empty string when nothing is
 * selected, to the form's ConfirmRestore. FillList reloads the entries and preselects the first
 * one.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Upgrade
{
    [DesignTimeVisible(false)]
    public partial class UCRestore : UCBase
    {
        private IContainer components = null;
        private ListView listView;
        private Startup.FlatButton btnRestore;
        private Label labVersion;

        public UCRestore(UpgradeForm form)
          : base(form)
        {
            InitializeComponent();

            btnRestore.Text = string.Empty;
            btnRestore.MouseDown += (sender, args) =>
            {
                var item = listView.SelectedIndices.Count > 0 ? listView.Items[listView.SelectedIndices[0]].Text : string.Empty;
                form.ConfirmRestore(item);
            };

            // A headerless single column with width -2 stretches to fill the view, so the list
            // reads like a plain list box with whole-row selection.
            listView.FullRowSelect = true;
            listView.HeaderStyle = ColumnHeaderStyle.None;
            listView.Columns.Add("", -2, HorizontalAlignment.Left);

            listView.SelectedIndexChanged += (sender, args) =>
                {
                };
        }

        public string ButtonText
        {
            set
            {
                btnRestore.Text = value;
            }
        }

        public string VersionText
        {
            set
            {
                this.labVersion.Text = value;
            }
        }

        /// <summary>
        /// Runs inside BeginUpdate/EndUpdate so the list repaints once; a null array throws at the
        /// foreach after the old items have already been cleared.
        /// </summary>
        public void FillList(string[] items)
        {
            listView.BeginUpdate();
            listView.Items.Clear();

            foreach (var item in items)
            {
                listView.Items.Add(new ListViewItem(item));
            }

            if (listView.Items.Count > 0)
            {
                listView.Items[0].Focused = true;
                listView.Items[0].Selected = true;
            }

            // Setting the width to -2 again after the reload makes the column fit the new
            // contents.
            listView.Columns[0].Width = -2;
            listView.EndUpdate();

            listView.Focus();
        }

        public bool EnableButtons
        {
            get
            {
                return btnRestore.Enabled;
            }
            // An empty list forces the button off and grey whatever value is given, so it cannot
            // be pressed when there is no entry to pick.
            set
            {
                if (listView.Items.Count == 0)
                {
                    btnRestore.Enabled = false;
                    btnRestore.ForeColor = Color.LightGray;
                    return;
                }

                if (btnRestore.Enabled != value)
                {
                    btnRestore.Enabled = value;
                    btnRestore.ForeColor = value ? Color.White : Color.LightGray;
                }
            }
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
            this.listView = new ListView();
            this.btnRestore = new Startup.FlatButton();
            this.labVersion = new Label();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.BackColor = Color.WhiteSmoke;
            this.listView.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.listView.HeaderStyle = ColumnHeaderStyle.None;
            this.listView.Location = new Point(25, 38);
            this.listView.Name = "listView";
            this.listView.Size = new Size(580, 210);
            this.listView.TabIndex = 0;
            this.listView.View = View.Details;
            // 
            // btnRestore
            // 
            this.btnRestore.BackColor = Color.SteelBlue;
            this.btnRestore.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.btnRestore.ForeColor = Color.WhiteSmoke;
            this.btnRestore.Location = new Point(25, 260);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new Size(580, 80);
            this.btnRestore.TabIndex = 3;
            this.btnRestore.Text = "flatButton3";
            // 
            // labVersion
            // 
            this.labVersion.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.labVersion.ForeColor = Color.WhiteSmoke;
            this.labVersion.Location = new Point(25, 356);
            this.labVersion.Name = "labVersion";
            this.labVersion.Size = new Size(580, 30);
            this.labVersion.Text = "label1";
            // 
            // UCRestore
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.SteelBlue;
            this.Controls.Add(this.labVersion);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.listView);
            this.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.ForeColor = Color.WhiteSmoke;
            this.Name = "UCRestore";
            this.Size = new Size(640, 400);
            this.ResumeLayout(false);
        }
    }
}
