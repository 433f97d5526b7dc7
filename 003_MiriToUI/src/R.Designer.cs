namespace MiriTo.UI
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    [DebuggerNonUserCode]
    internal class R
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal R()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("MiriTo.UI.R", typeof(R).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap status_18x18_fan
        {
            get { return (Bitmap)ResourceManager.GetObject("status_18x18_fan", resourceCulture); }
        }

        internal static Bitmap status_18x18_ir
        {
            get { return (Bitmap)ResourceManager.GetObject("status_18x18_ir", resourceCulture); }
        }

        internal static Bitmap status_18x18_syringe
        {
            get { return (Bitmap)ResourceManager.GetObject("status_18x18_syringe", resourceCulture); }
        }
    }
}
