/*
 * Lets the user pick one of three measurement sources and maps the chosen radio button to a
 * MeasType. Pressing a source button stores it as the current selection, marks it pushed and
 * notifies the presenter. The MeasType property reads or sets that selection through the
 * button-to-type table. Start and reset presses go straight to the presenter.
 */
namespace MiriTo.Shell.Views
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Shell.Presenters;
    using MiriTo.UI;

    [DesignTimeVisible(false)]
    partial class ViewHydrCalibr : ViewWizard<HydrCalibrPresenter>
    {
        /// <summary>
        /// Null until a source button is pressed or MeasType is set, so reading MeasType before
        /// then fails on the dictionary lookup.
        /// </summary>
        private ObtenexRadioButton btn;

        private readonly Dictionary<ObtenexRadioButton, MeasType> dict;

        public ViewHydrCalibr()
        {
            InitializeComponent();

            dict = new Dictionary<ObtenexRadioButton, MeasType>()
            {
                { ButtonOil, MeasType.Oil },
                { ButtonGas, MeasType.Gas },
                { ButtonSystemCheck, MeasType.SystemCheck }
            };

            this.ButtonOil.MouseDown += new MouseEventHandler(btn_Click);
            this.ButtonGas.MouseDown += new MouseEventHandler(btn_Click);
            this.ButtonSystemCheck.MouseDown += new MouseEventHandler(btn_Click);

            this.btnStart.MouseDown += (o, e) => presenter.OnStartCalibr();
            this.btnReset.MouseDown += (o, e) => presenter.OnReset();
        }

        private void btn_Click(object sender, EventArgs e)
        {
            btn = (ObtenexRadioButton)sender;
            btn.Pushed = true;

            this.presenter.OnSourceChanged();
        }

        public MeasType MeasType
        {
            get
            {
                return dict[btn];
            }

            set
            {
                // Reverse lookup: picks the first button whose mapped type equals value; First
                // throws if no button maps to it.
                btn = dict.Keys.First(key => dict[key] == value);
                btn.Pushed = true;
            }
        }

        private void rbtnOil_Click(object sender, EventArgs e)
        {

        }
    }
}
