/*
 * Final system-check screen: it inherits the bottle clean-up layout, and before moving on it saves
 * application data while a please-wait popup is shown.
 */
using System.Diagnostics.CodeAnalysis;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Resources;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
    internal class SystemCheckCompletedPresenter : SystemCheckBottleCleanUpPresenter
    {
        public override void Next()
        {
            // The popup stays up while SaveAppData runs on this thread and is closed before
            // base.Next moves on, so the data is saved before navigation.
            MsgBox.ShowPopUp(Res.MsgPleaseWait);
            Database.Instance.SaveAppData();
            MsgBox.ClosePopUp();
            base.Next();
        }
    }
}
