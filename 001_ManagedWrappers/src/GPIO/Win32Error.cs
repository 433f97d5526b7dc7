/*
 * Names five standard Win32 error codes by value, for comparing GPIO wrapper results.
 */
namespace ManagedWrappers.GPIO
{
    public enum Win32Error
    {
        ERROR_SUCCESS = 0,
        ERROR_ACCESS_DENIED = 5,
        ERROR_INVALID_HANDLE = 6,
        ERROR_NOT_SUPPORTED = 50,
        ERROR_INVALID_PARAMETER = 87
    }
}
