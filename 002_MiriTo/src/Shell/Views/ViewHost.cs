/*
 * Wires the host setup screen's controls to its presenter. The three mode buttons forward presses.
 * Each address or mask octet button passes its current text to the presenter and then displays
 * whatever string comes back.
 */
using MiriTo.Shell.Presenters;

namespace MiriTo.Shell.Views
{
    using System.ComponentModel;

    [DesignTimeVisible(false)]
    partial class ViewHost : ViewWizard<HostPresenter>
    {
        public ViewHost()
        {
            InitializeComponent();

            rbUdp.MouseDown += (o, e) => presenter.OnUdp();
            rbTcpAuto.MouseDown += (o, e) => presenter.OnTcpAuto();
            rbTcpManual.MouseDown += (o, e) => presenter.OnTcpManual();

            // The number 1 to 4 tells the presenter which octet of the local address is being
            // edited.
            loc1.MouseDown += (o, e) => { loc1.Text = presenter.OnLocal(1, loc1.Text); };
            loc2.MouseDown += (o, e) => { loc2.Text = presenter.OnLocal(2, loc2.Text); };
            loc3.MouseDown += (o, e) => { loc3.Text = presenter.OnLocal(3, loc3.Text); };
            loc4.MouseDown += (o, e) => { loc4.Text = presenter.OnLocal(4, loc4.Text); };

            // Mask buttons pass no position, so the presenter sees only the current text, not
            // which octet was pressed.
            msk1.MouseDown += (o, e) => { msk1.Text = presenter.OnMask(msk1.Text); };
            msk2.MouseDown += (o, e) => { msk2.Text = presenter.OnMask(msk2.Text); };
            msk3.MouseDown += (o, e) => { msk3.Text = presenter.OnMask(msk3.Text); };
            msk4.MouseDown += (o, e) => { msk4.Text = presenter.OnMask(msk4.Text); };
        }
    }
}
