/*
 * Declares a screen capture taking a name prefix and a group number, plus a capture name.
 */
namespace MiriTo.Shell.Interfaces
{
    internal interface IScreenCapture
    {
        string CaptureName { get; }

        void CaptureScreen(string prefix, int group);
    }
}
