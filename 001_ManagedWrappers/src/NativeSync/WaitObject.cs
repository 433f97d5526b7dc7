/*
 * Names the standard Win32 wait results, plus three event actions numbered 1 to 3.
 */
namespace NativeSync
{
    public enum WaitObjectReturnValue : long
    {
        WAIT_OBJECT_0 = 0x00000000,
        WAIT_TIMEOUT = 0x00000102,
        WAIT_ABANDONED = 0x00000080,
        /// <summary>
        /// Using long as the underlying type lets 0xFFFFFFFF be stored as a positive value.
        /// </summary>
        WAIT_FAILED = 0xFFFFFFFF
    }

    enum EventAction : int
    {
        Pulse = 1,
        Reset = 2,
        Set = 3
    }
}
