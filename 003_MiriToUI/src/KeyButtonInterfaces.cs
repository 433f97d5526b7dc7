using System.Drawing;

namespace MiriTo.UI
{
    /// <summary>
    /// A key whose caption changes on an uppercase layout.
    /// </summary>
    interface IToUppercase
    {
        void ToUppercase();
    }

    /// <summary>
    /// A key drawn with a text caption.
    /// </summary>
    interface ITextKeyButton
    {
        string Text { get; }
    }

    /// <summary>
    /// A key drawn with an image.
    /// </summary>
    interface IImageKeyButton
    {
        Bitmap Image { get; }
    }
}
