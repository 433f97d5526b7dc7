/*
 * Names five standard Win32 error codes by their numeric values for code in the GPT namespace.
 */
namespace ManagedWrappers.GPT
{
    #region Enums
    public enum Win32Error
    {
        ERROR_SUCCESS = 0,
        ERROR_ACCESS_DENIED = 5,
        ERROR_INVALID_HANDLE = 6,
        ERROR_NOT_SUPPORTED = 50,
        ERROR_INVALID_PARAMETER = 87
    }
    #endregion Enums
}
