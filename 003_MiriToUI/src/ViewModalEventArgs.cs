/*
 * Carries the DialogResult a modal view reports; it is set only at construction.
 */
using System;
using System.Windows.Forms;

namespace MiriTo.UI
{
  public class ViewModalEventArgs : EventArgs
  {
    public DialogResult DialogResult { get; private set; }

    public ViewModalEventArgs(DialogResult dr)
    {
      DialogResult = dr;
    }
  }
}
