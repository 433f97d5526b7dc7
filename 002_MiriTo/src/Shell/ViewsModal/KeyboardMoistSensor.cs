/*
 * Modal keyboard page for editing a sensor record made of a name and two float values. The
 * constructor copies the given Sensor into three text boxes. Every edit re-checks all three,
 * enabling OK only when the name is non-empty and both numbers parse. TypedSensor turns the boxes
 * back into a new Sensor.
 */
using System;
using MiriTo.UI;

#region Using directives

using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace MiriTo.Shell.ViewsModal
{
    [DesignTimeVisible(false)]
    public partial class KeyboardMoistSensor : ViewKeyboard
    {
        public class Sensor
        {
            public string name;
            public float kw;
            public float zw;
        }

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardMoistSensor"/> class.
        /// </summary>
        public KeyboardMoistSensor(Sensor sensor)
        {
            InitializeComponent();

            LayoutManager.UseAlphabet();
            tbName.Text = sensor.name;
            tbKw.Text = sensor.kw.ToString();
            tbZw.Text = sensor.zw.ToString();

            tbName.Focus();
            tbName.SelectAll();
            ButtonOKEnabled = false;

            // These are hooked after the boxes are filled, so the initial text does not run the
            // check and OK stays disabled until the first edit.
            tbName.TextChanged += (b, c) => UpdateVew();
            tbKw.TextChanged += (b, c) => UpdateVew();
            tbZw.TextChanged += (b, c) => UpdateVew();
        }

        #endregion Constructors 


        public string SensorNameText
        {
            set { labName.Text = value; }
        }

        #region Methods (3)

        public Sensor TypedSensor()
        {
            // float.Parse throws on text that is not a number, so call this only while OK is
            // enabled; IsValidFloat parses with the same current culture, so text that passed it
            // parses here too.
            var sensor = new Sensor()
                {
                    name = tbName.Text,
                    kw = float.Parse(tbKw.Text),
                    zw = float.Parse(tbZw.Text)
                };
            return sensor;
        }


        private void UpdateVew()
        {
            ButtonOKEnabled =
                !string.IsNullOrEmpty(tbName.Text) &&
                IsValidFloat(tbKw.Text) &&
                IsValidFloat(tbZw.Text);
        }

        /// <summary>
        /// For example, "abc" or an empty box raises FormatException and returns false. Exception
        /// types other than the two caught here propagate.
        /// </summary>
        private static bool IsValidFloat(string text)
        {
            try
            {
                Convert.ToSingle(text);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }

        #endregion
    }
}
