/*
 * Lets the user pick one equipment type from four radio-style buttons: a press reports the type to
 * the presenter, and the presenter marks the current choice back through the EquipmentType setter,
 * which pushes the matching button. Button captions are likewise set from outside through
 * write-only properties.
 */
using MiriTo.Shell.Presenters;
using System.Windows.Forms;
using MiriTo.UI;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Shell.Views
{
    [System.ComponentModel.DesignTimeVisible(false)]
    partial class ViewEquipType : ViewWizard<EquipTypePresenter>
    {
        /// <summary>
        /// Holds the last value passed to the EquipmentType setter; nothing else in this class
        /// assigns it.
        /// </summary>
        EquipmentType equipmentType;

        public ViewEquipType()
        {
            InitializeComponent();

            // Bind

            this.btnTransformer.MouseDown += (object b, MouseEventArgs c) => { this.presenter.OnEquipTypeChanged(EquipmentType.Transformer); };
            this.btnTapCharger.MouseDown += (object b, MouseEventArgs c) => { this.presenter.OnEquipTypeChanged(EquipmentType.TapChanger); };
            this.btnCircuitBreaker.MouseDown += (object b, MouseEventArgs c) => { this.presenter.OnEquipTypeChanged(EquipmentType.CircuitBreaker); };
            this.btnOther.MouseDown += (object b, MouseEventArgs c) => { this.presenter.OnEquipTypeChanged(EquipmentType.Other); };
        }

        /// <summary>
        /// Write-only: stores the value, then pushes the one button that matches it; the other
        /// buttons are left as they are, and a value outside the four listed cases is stored
        /// without pushing any button.
        /// </summary>
        public EquipmentType EquipmentType
        {
            set
            {
                equipmentType = value;

                switch (equipmentType)
                {
                    case EquipmentType.Transformer:
                        this.btnTransformer.Pushed = true;
                        break;
                    case EquipmentType.TapChanger:
                        this.btnTapCharger.Pushed = true;
                        break;
                    case EquipmentType.CircuitBreaker:
                        this.btnCircuitBreaker.Pushed = true;
                        break;
                    case EquipmentType.Other:
                        this.btnOther.Pushed = true;
                        break;
                }
            }
        }

        public string BtnTransformerText
        {
            set { this.btnTransformer.Text = value; }
        }

        public string BtnTapChargerText
        {
            set { this.btnTapCharger.Text = value; }
        }

        public string BtnCircuitBreakerText
        {
            set { this.btnCircuitBreaker.Text = value; }
        }

        public string BtnOtherText
        {
            set { this.btnOther.Text = value; }
        }
    }
}
