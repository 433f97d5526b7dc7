/*
 * Static message-box API over ObtenexModalForm. ShowModal builds a ViewMsgBox with OK or Yes/No
 * labels and blocks until the view closes, returning its DialogResult; that result is Abort when
 * CloseModal ended it. ChangeModalText updates the open message, and the popup pair shows a
 * message without blocking and later closes it.
 */
using System.Windows.Forms;

namespace MiriTo.UI
{
  public static class MsgBox
  {
    public static DialogResult ShowModal(string msg, string textOK)
    {
      var view = new ViewMsgBox(msg, MsgBoxButton.OK){ButtonOKText = textOK};
      return ObtenexModalForm.ShowModal(view);
    }

    public static DialogResult ShowModal(string msg, string textYes, string textNo)
    {
      var view = new ViewMsgBox(msg, MsgBoxButton.YesNo) { ButtonYesText = textYes, ButtonNoText = textNo };
      return ObtenexModalForm.ShowModal(view);
    }

    public static void CloseModal()
    {
      ObtenexModalForm.CloseModal();
    }

    public static void ChangeModalText(string text)
    {
      ObtenexModalForm.ChangeModalText(text);
    }

    public static void ShowPopUp(string msg)
    {
      var view = new ViewMsgBox(msg);
      ObtenexModalForm.ShowPopUp(view);
    }

    public static void ClosePopUp()
    {
      ObtenexModalForm.ClosePopUp();
    }
  }
}
