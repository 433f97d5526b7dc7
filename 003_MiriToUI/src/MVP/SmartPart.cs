using System.Windows.Forms;

namespace MiriTo.UI.MVP
{
    /// <summary>
    /// A screen that the Workspace shows, one at a time.
    /// </summary>
    public class SmartPart : UserControl
    {
    }
}
