/*
 * Wizard page that lays out choices for decimal, column and quote settings plus a line count, and
 * is driven by SetupNumberFormatPresenter. The view keeps no chosen values of its own. The
 * presenter fills the label texts and works the radio buttons through the exposed properties. It
 * reads or writes the line count through NumLines. Pressing any choice sets IsModified, and
 * pressing the line-count button also passes control to the presenter's OnTypeNumLines.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo;
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using NLog;


namespace MiriTo.Shell.Views
{
	[DesignTimeVisible(false)]
	class ViewSetupNumberFormat : ViewWizard<SetupNumberFormatPresenter>
	{
        private IContainer components;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private ObtenexRadioButton rbDecimalComma;
        private ObtenexRadioButton rbDecimalPeriod;
        private ObtenexLabel labDecimal;
        private ObtenexRadioButton rbColumnSemi;
        private ObtenexRadioButton rbColumnComma;
        private ObtenexRadioButton rbApos;
        private ObtenexRadioButton rbQuote;
        private ObtenexLabel labColumn;
        private ObtenexLabel labQuote;
        private Panel panel4;
        private ObtenexTypeButton tbNumLines;
        private ObtenexLabel labNumLines;
        private ObtenexRadioButton rbNone;

		/// <summary>
		/// Becomes true on the first press of any option or of the line-count button. The setter is
		/// private and only the constructor writes false, so once true it stays true for the life
		/// of the view.
		/// </summary>
		public bool IsModified { get; private set; }

        public ViewSetupNumberFormat()
        {
            InitializeComponent();
            IsModified = false;

            // Subscriptions must follow InitializeComponent because the controls are null until it
            // runs. The flag is set on MouseDown, so pressing an already selected option still
            // counts as a change. presenter is read only when the event fires.
            tbNumLines.MouseDown   += (o, e) => { IsModified = true; presenter.OnTypeNumLines(); };
            rbDecimalPeriod.MouseDown += (b, c) => { IsModified = true; };
            rbDecimalComma.MouseDown  += (b, c) => { IsModified = true; };
            rbColumnComma.MouseDown   += (b, c) => { IsModified = true; };
            rbColumnSemi.MouseDown    += (b, c) => { IsModified = true; };
            rbQuote.MouseDown         += (b, c) => { IsModified = true; };
            rbApos.MouseDown          += (b, c) => { IsModified = true; };
            rbNone.MouseDown          += (b, c) => { IsModified = true; };
        }

        /// <summary>
        /// Raw text of the line-count button; no parsing or range check happens here.
        /// </summary>
        public string NumLines
        {
            get { return tbNumLines.Text; }
            set { tbNumLines.Text = value; }
        }

        /// <summary>
        /// The label properties are write-only, so text flows from the presenter into the view and
        /// is never read back.
        /// </summary>
        public string LabelDecimal 
        { 
            set { labDecimal.Text = value; }
        }

        public string LabelColumn
        {
            set { labColumn.Text = value; }
        }

        public string LabelQuote
        {
            set { labQuote.Text = value; }
        }

        public string LabelNumLines 
        { 
            set { labNumLines.Text = value; }
        }


        /// <summary>
        /// The radio buttons are handed out whole, so the presenter can inspect and set their state
        /// directly.
        /// </summary>
        public ObtenexRadioButton RButtonDecimalPeriod
        {
            get { return rbDecimalPeriod; }
        }

        public ObtenexRadioButton RButtonDecimalComma
        {
            get { return rbDecimalComma; }
        }

        public ObtenexRadioButton RButtonColumnComma
        {
            get { return rbColumnComma; }
        }

        public ObtenexRadioButton RButtonColumnSemi
        {
            get { return rbColumnSemi; }
        }

        public ObtenexRadioButton RButtonQuote
        {
            get { return rbQuote; }
        }

        public ObtenexRadioButton RButtonApost
        {
            get { return rbApos; }
        }

        public ObtenexRadioButton RButtonNone
        {
            get { return rbNone; }
        }

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds four 590-wide panels stacked at y=50, 130, 210 and 290, each with a label at x=5
		/// and its options from x=215. Each SetChildIndex(…, 0) moves that panel to the front, so
		/// after the four calls panel4 sits at index 0 and panel1 at index 3.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbDecimalComma = new MiriTo.UI.ObtenexRadioButton();
            this.rbDecimalPeriod = new MiriTo.UI.ObtenexRadioButton();
            this.labDecimal = new MiriTo.UI.ObtenexLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labColumn = new MiriTo.UI.ObtenexLabel();
            this.rbColumnSemi = new MiriTo.UI.ObtenexRadioButton();
            this.rbColumnComma = new MiriTo.UI.ObtenexRadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.rbNone = new MiriTo.UI.ObtenexRadioButton();
            this.labQuote = new MiriTo.UI.ObtenexLabel();
            this.rbApos = new MiriTo.UI.ObtenexRadioButton();
            this.rbQuote = new MiriTo.UI.ObtenexRadioButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.tbNumLines = new MiriTo.UI.ObtenexTypeButton();
            this.labNumLines = new MiriTo.UI.ObtenexLabel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.SteelBlue;
            this.panel1.Controls.Add(this.rbDecimalComma);
            this.panel1.Controls.Add(this.rbDecimalPeriod);
            this.panel1.Controls.Add(this.labDecimal);
            this.panel1.Location = new System.Drawing.Point(25, 50);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(590, 75);
            // 
            // rbDecimalComma
            // 
            this.rbDecimalComma.Location = new System.Drawing.Point(415, 10);
            this.rbDecimalComma.Name = "rbDecimalComma";
            this.rbDecimalComma.Pushed = false;
            this.rbDecimalComma.PushedBackColor = System.Drawing.Color.Red;
            this.rbDecimalComma.Size = new System.Drawing.Size(160, 50);
            this.rbDecimalComma.TabIndex = 2;
            this.rbDecimalComma.Text = "rbDecimalComma";
            // 
            // rbDecimalPeriod
            // 
            this.rbDecimalPeriod.Location = new System.Drawing.Point(215, 10);
            this.rbDecimalPeriod.Name = "rbDecimalPeriod";
            this.rbDecimalPeriod.Pushed = false;
            this.rbDecimalPeriod.PushedBackColor = System.Drawing.Color.Red;
            this.rbDecimalPeriod.Size = new System.Drawing.Size(160, 50);
            this.rbDecimalPeriod.TabIndex = 1;
            this.rbDecimalPeriod.Text = "rbDecimalPeriod";
            // 
            // labDecimal
            // 
            this.labDecimal.Location = new System.Drawing.Point(5, 10);
            this.labDecimal.Name = "labDecimal";
            this.labDecimal.Size = new System.Drawing.Size(190, 60);
            this.labDecimal.Text = "labDecimal";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.SteelBlue;
            this.panel2.Controls.Add(this.labColumn);
            this.panel2.Controls.Add(this.rbColumnSemi);
            this.panel2.Controls.Add(this.rbColumnComma);
            this.panel2.Location = new System.Drawing.Point(25, 130);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(590, 75);
            // 
            // labColumn
            // 
            this.labColumn.Location = new System.Drawing.Point(5, 10);
            this.labColumn.Name = "labColumn";
            this.labColumn.Size = new System.Drawing.Size(190, 60);
            this.labColumn.Text = "labColumn";
            // 
            // rbColumnSemi
            // 
            this.rbColumnSemi.Location = new System.Drawing.Point(415, 10);
            this.rbColumnSemi.Name = "rbColumnSemi";
            this.rbColumnSemi.Pushed = false;
            this.rbColumnSemi.PushedBackColor = System.Drawing.Color.Red;
            this.rbColumnSemi.Size = new System.Drawing.Size(160, 50);
            this.rbColumnSemi.TabIndex = 1;
            this.rbColumnSemi.Text = "rbColumnSemi";
            // 
            // rbColumnComma
            // 
            this.rbColumnComma.Location = new System.Drawing.Point(215, 10);
            this.rbColumnComma.Name = "rbColumnComma";
            this.rbColumnComma.Pushed = false;
            this.rbColumnComma.PushedBackColor = System.Drawing.Color.Red;
            this.rbColumnComma.Size = new System.Drawing.Size(160, 50);
            this.rbColumnComma.TabIndex = 0;
            this.rbColumnComma.Text = "rbColumnComma";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.SteelBlue;
            this.panel3.Controls.Add(this.rbNone);
            this.panel3.Controls.Add(this.labQuote);
            this.panel3.Controls.Add(this.rbApos);
            this.panel3.Controls.Add(this.rbQuote);
            this.panel3.Location = new System.Drawing.Point(25, 210);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(590, 75);
            // 
            // rbNone
            // 
            this.rbNone.Location = new System.Drawing.Point(473, 10);
            this.rbNone.Name = "rbNone";
            this.rbNone.Pushed = false;
            this.rbNone.PushedBackColor = System.Drawing.Color.Red;
            this.rbNone.Size = new System.Drawing.Size(115, 50);
            this.rbNone.TabIndex = 2;
            this.rbNone.Text = "rbNone";
            // 
            // labQuote
            // 
            this.labQuote.Location = new System.Drawing.Point(5, 10);
            this.labQuote.Name = "labQuote";
            this.labQuote.Size = new System.Drawing.Size(190, 60);
            this.labQuote.Text = "labQuote";
            // 
            // rbApos
            // 
            this.rbApos.Location = new System.Drawing.Point(345, 10);
            this.rbApos.Name = "rbApos";
            this.rbApos.Pushed = false;
            this.rbApos.PushedBackColor = System.Drawing.Color.Red;
            this.rbApos.Size = new System.Drawing.Size(115, 50);
            this.rbApos.TabIndex = 1;
            this.rbApos.Text = "rbApos";
            // 
            // rbQuote
            // 
            this.rbQuote.Location = new System.Drawing.Point(215, 10);
            this.rbQuote.Name = "rbQuote";
            this.rbQuote.Pushed = false;
            this.rbQuote.PushedBackColor = System.Drawing.Color.Red;
            this.rbQuote.Size = new System.Drawing.Size(115, 50);
            this.rbQuote.TabIndex = 0;
            this.rbQuote.Text = "rbQuote";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.SteelBlue;
            this.panel4.Controls.Add(this.tbNumLines);
            this.panel4.Controls.Add(this.labNumLines);
            this.panel4.Location = new System.Drawing.Point(25, 290);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(590, 90);
            // 
            // tbNumLines
            // 
            this.tbNumLines.Location = new System.Drawing.Point(425, 20);
            this.tbNumLines.Name = "tbNumLines";
            this.tbNumLines.Size = new System.Drawing.Size(90, 50);
            this.tbNumLines.TabIndex = 1;
            this.tbNumLines.Text = "tbNumLines";
            // 
            // labNumLines
            // 
            this.labNumLines.Location = new System.Drawing.Point(5, 37);
            this.labNumLines.Name = "labNumLines";
            this.labNumLines.Size = new System.Drawing.Size(385, 53);
            this.labNumLines.Text = "labNumLines";
            // 
            // ViewSetupNumberFormat
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "ViewSetupNumberFormat";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.Controls.SetChildIndex(this.panel3, 0);
            this.Controls.SetChildIndex(this.panel4, 0);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
