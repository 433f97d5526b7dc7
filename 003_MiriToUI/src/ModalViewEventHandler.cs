namespace MiriTo.UI
{
    /// <summary>
    /// Raised by a modal view with the button result; the hosting form closes with it.
    /// </summary>
    public delegate void ModalViewEventHandler(object sender, ViewModalEventArgs e);
}
