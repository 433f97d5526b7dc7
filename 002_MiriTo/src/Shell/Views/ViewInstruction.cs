/*
 * Instruction page. A title and instruction text go into one composite control, and an optional
 * warning line below it uses the style's warning colour and medium font. All three values arrive
 * through write-only properties.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.Shell.Presenters;
using MiriTo.UI;

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal class ViewInstruction : ViewWizard<InstructionPresenter>
    {
        private IContainer components;
        private ObtenexInstruction obtenexInstruction;
        private ObtenexLabel warningLabel;

        public ViewInstruction()
        {
            InitializeComponent();

            // Cleared here so the designer placeholder never appears. The warning line stays blank
            // until InstructionWarning is set, and setting an empty string blanks it again.
            this.warningLabel.Text = string.Empty;
            this.warningLabel.ForeColor = ObtenexStyle.WarningColor;
            this.warningLabel.Font = ObtenexStyle.MediumFont;
        }

        //*********************************************
        public string InstructionTitle
        {
            set
            {
                this.obtenexInstruction.Title = value;
            }
        }

        public string InstructionText
        {
            set
            {
                this.obtenexInstruction.Instruction = value;
            }
        }

        public string InstructionWarning
        {
            set
            {
                this.warningLabel.Text = value;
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
            this.obtenexInstruction = new ObtenexInstruction();
            this.warningLabel = new ObtenexLabel();
            this.SuspendLayout();
            // 
            // obtenexInstruction
            // 
            this.obtenexInstruction.Location = new Point(25, 60);
            this.obtenexInstruction.Name = "obtenexInstruction";
            this.obtenexInstruction.Size = new Size(590, 256);
            this.obtenexInstruction.TabIndex = 6;
            // 
            // warningLabel
            // 
            this.warningLabel.Location = new Point(25, 325);
            this.warningLabel.Name = "warningLabel";
            this.warningLabel.Size = new Size(590, 66);
            this.warningLabel.Text = "warningLabel";
            // 
            // ViewInstruction
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.obtenexInstruction);
            this.Name = "ViewInstruction";
            this.Controls.SetChildIndex(this.obtenexInstruction, 0);
            this.Controls.SetChildIndex(this.warningLabel, 0);
            this.ResumeLayout(false);
        }
    }
}
