namespace NativeSync
{
    internal enum EventAction
    {
        Pulse = 1,
        Reset = 2,
        Set = 3,
    }

    /// <summary>
    /// The long base keeps WAIT_FAILED at 4294967295, so an int -1 will not match it.
    /// </summary>
    public enum WaitObjectReturnValue : long
    {
        WAIT_OBJECT_0 = 0,
        WAIT_TIMEOUT = 0x102,
        WAIT_ABANDONED = 0x80,
        WAIT_FAILED = 0xFFFFFFFF,
    }
}
