/*
 * Thin static entry points that build a ViewMsgBox with OK or Yes/No labels, or take a
 * ViewKeyboard, and show it as the single non-blocking popup through ObtenexModalForm. ClosePopUp
 * must run before the next popup, because a second ShowPopUp throws.
 */
using System.Windows.Forms;

namespace MiriTo.UI
{
  public static class CaptureFormHelper
  {
    public static void ShowPopUp(string msg, string textOK)
    {
      var view = new ViewMsgBox(msg, MsgBoxButton.OK) { ButtonOKText=textOK};
      ObtenexModalForm.ShowPopUp(view);
    } 
    
    public static void ShowPopUp(string msg, string textYes, string textNo)
    {
      var view = new ViewMsgBox(msg, MsgBoxButton.YesNo) { ButtonYesText = textYes, ButtonNoText = textNo };
      ObtenexModalForm.ShowPopUp(view);
    }

    public static void ShowPopUp(ViewKeyboard view)
    {
      ObtenexModalForm.ShowPopUp(view);
    }

    public static void ClosePopUp()
    {
      ObtenexModalForm.ClosePopUp();
    }
  }
}
