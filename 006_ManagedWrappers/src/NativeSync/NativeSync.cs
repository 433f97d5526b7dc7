namespace NativeSync
{
	/// <summary>
	/// Values that indicate the action to take on an event that already has a state of 0 set.  
	/// </summary>
	internal enum EventAction : int
	{
		/// <summary>
		/// Values 1 to 3 start at 1, not 0, to match the native event action codes.
		/// </summary>
		Pulse = 1,

		Reset = 2,

		Set = 3
	}

	/// <summary>
	/// Return values for <see cref="Win32Wrapper.WaitForMultipleObjects"/> and <see cref="WinCE.WaitForSingleObject"/>  
	/// </summary>
	public enum WaitObjectReturnValue : long
	{
		/// <summary>The specified object is a mutex object that was not released by the thread that owned the mutex object before the owning thread terminated. Ownership of the mutex object is granted to the calling thread and the mutex is set to nonsignaled.</summary>
		WAIT_ABANDONED  = 0x00000080,

		/// <summary>The state of the specified object is signaled.</summary>
		WAIT_OBJECT_0 = 0x00000000,

		/// <summary>The time-out interval elapsed, and the object's state is nonsignaled.</summary>
		WAIT_TIMEOUT = 0x00000102,

		/// <summary>OBSCURE -Returned by CeWaitForMultipleObjects in case of failure.</summary>
		WAIT_FAILED = 0xFFFFFFFF
	}
}
