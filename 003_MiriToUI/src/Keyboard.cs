/*
 * Shows a ViewKeyboard as a blocking dialog and returns its closing result.
 */
using System.Windows.Forms;

namespace MiriTo.UI
{
  public static class Keyboard
  {
    public static DialogResult ShowModal(ViewKeyboard view)
    {
      return ObtenexModalForm.ShowModal(view);
    }
  }
}
