using System.Windows.Forms;

namespace MiriTo.UI.MVP
{
    /// <summary>
    /// Fills its form and shows one SmartPart at a time.
    /// </summary>
    public class Workspace : Panel
    {
        private SmartPart activeSmartPart;

        public Workspace()
        {
            Size = ObtenexStyle.Size;
            Dock = DockStyle.Fill;
        }

        public SmartPart ActiveSmartPart
        {
            get { return activeSmartPart; }
        }

        /// <summary>
        /// Shows the smart part over the previous one and creates its handle, so that its
        /// presenter may Invoke on it from another thread as soon as it starts.
        /// </summary>
        internal void Show(SmartPart smartPart)
        {
            if (!Controls.Contains(smartPart))
                Controls.Add(smartPart);
            smartPart.Visible = true;
            smartPart.BringToFront();
            if (activeSmartPart != null && activeSmartPart != smartPart)
                activeSmartPart.Visible = false;
            activeSmartPart = smartPart;
            if (!smartPart.IsHandleCreated)
                smartPart.CreateControl();
        }
    }
}
