/*
 * Wizard page for choosing between showing all results or a filtered set, with buttons to change
 * or reset the filter and a panel listing details. Unlike the other views, it hands the controls
 * themselves to the presenter through getters, so the presenter reads and sets their state
 * directly. Its only setter is for the footer label text. It also scales by DPI from a 96 dpi base
 * instead of turning auto-scaling off.
 */
using MiriTo.Shell.Presenters;
using MiriTo.UI;
using System.Drawing;

namespace MiriTo.Shell.Views
{
	[System.ComponentModel.DesignTimeVisible(false)]
	class ViewResults : MiriTo.Shell.Views.ViewWizard<ResultsPresenter>
	{     

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private System.ComponentModel.IContainer components;

        private MiriTo.UI.ObtenexRadioButton btnAll;
        private MiriTo.UI.ObtenexRadioButton btnFilter;
        private MiriTo.UI.ObtenexButton btnChange;
        private MiriTo.UI.ObtenexInfoPanel infoPanel;
        private MiriTo.UI.ObtenexButton btnReset;
        private MiriTo.UI.ObtenexLabel labViewAll;

		public ViewResults()
        {
            InitializeComponent();

            // Both radio buttons call the same OnRadioClick, so the call itself does not say which
            // one was pressed. That is left to the button states exposed through ButtonShowAll and
            // ButtonFilter.
            btnAll.MouseDown += (b, c) => presenter.OnRadioClick();
            btnFilter.MouseDown += (b, c) => presenter.OnRadioClick();
            btnReset.MouseDown += (b, c) => presenter.OnResetFilter();
            btnChange.MouseDown += (b, c) => presenter.OnChangeFilter();
		}

        public MiriTo.UI.ObtenexInfoPanel InfoPanel
        {
            get { return infoPanel; }
        }

        public MiriTo.UI.ObtenexRadioButton ButtonShowAll
        {
            get { return btnAll; }
        }

        public MiriTo.UI.ObtenexRadioButton ButtonFilter
        {
            get { return btnFilter; }
        }

        public MiriTo.UI.ObtenexButton ButtonChangeFilter
        {
            get { return btnChange; }
        }

        public MiriTo.UI.ObtenexButton ButtonResetFilter
        {
            get { return btnReset; }
        }

        public string ViewFiltersText
        {
            set { labViewAll.Text = value; }
        }

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnAll = new MiriTo.UI.ObtenexRadioButton();
            this.btnFilter = new MiriTo.UI.ObtenexRadioButton();
            this.btnChange = new MiriTo.UI.ObtenexButton();
            this.infoPanel = new MiriTo.UI.ObtenexInfoPanel();
            this.btnReset = new MiriTo.UI.ObtenexButton();
            this.labViewAll = new MiriTo.UI.ObtenexLabel();
            this.SuspendLayout();
            // 
            // btnAll
            // 
            this.btnAll.Location = new System.Drawing.Point(25, 65);
            this.btnAll.Name = "btnAll";
            this.btnAll.Pushed = false;
            this.btnAll.PushedBackColor = System.Drawing.Color.Red;
            this.btnAll.Size = new System.Drawing.Size(270, 55);
            this.btnAll.TabIndex = 8;
            this.btnAll.Text = "btnAll";
            // 
            // btnFilter
            // 
            this.btnFilter.Location = new System.Drawing.Point(345, 65);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Pushed = false;
            this.btnFilter.PushedBackColor = System.Drawing.Color.Red;
            this.btnFilter.Size = new System.Drawing.Size(270, 55);
            this.btnFilter.TabIndex = 9;
            this.btnFilter.Text = "btnFilter";
            // 
            // btnChange
            // 
            this.btnChange.Location = new System.Drawing.Point(25, 135);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(270, 55);
            this.btnChange.TabIndex = 11;
            this.btnChange.Text = "btnChange";
            // 
            // infoPanel
            // 
            this.infoPanel.Location = new System.Drawing.Point(25, 205);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new System.Drawing.Size(590, 145);
            this.infoPanel.TabIndex = 15;
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(345, 135);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(270, 55);
            this.btnReset.TabIndex = 16;
            this.btnReset.Text = "btnReset";
            // 
            // labViewAll
            // 
            this.labViewAll.Location = new System.Drawing.Point(25, 365);
            this.labViewAll.Name = "labViewAll";
            this.labViewAll.Size = new System.Drawing.Size(590, 20);
            this.labViewAll.Text = "labViewAll";
            // 
            // ViewResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.labViewAll);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.btnAll);
            this.Controls.Add(this.btnFilter);
            this.Name = "ViewResults";
            this.Controls.SetChildIndex(this.btnFilter, 0);
            this.Controls.SetChildIndex(this.btnAll, 0);
            this.Controls.SetChildIndex(this.btnChange, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.btnReset, 0);
            this.Controls.SetChildIndex(this.labViewAll, 0);
            this.ResumeLayout(false);

		}
		#endregion

    }
}
