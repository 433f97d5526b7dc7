using System.Drawing;
using MiriTo.Shell.Presenters;

#region Using directives

using System.ComponentModel;

#endregion

namespace MiriTo.Shell.Views
{
    [DesignTimeVisible(false)]
    internal partial class ViewWelcome : View<WelcomePresenter>
    {
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewWelcome"/> class.
        /// </summary>
        public ViewWelcome()
        {
            InitializeComponent();
            // The start-up screen turns ShowBars off and shows just the logo and wait text.
            ShowBars = false;
            // A tap anywhere on the screen is the presenter's button: on the goodbye screen it
            // closes the program.
            MouseDown += (b, c) => presenter.OnButton();
            pictureBox.MouseDown += (b, c) => presenter.OnButton();
            labWait.MouseDown += (b, c) => presenter.OnButton();
        }

        #endregion Constructors 

        public Image Logo
        {
            set { pictureBox.Image = value; }
        }

        public string WaitText
        {
            set { labWait.Text = value; }
        }
    }
}
