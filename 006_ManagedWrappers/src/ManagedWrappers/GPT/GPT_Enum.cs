namespace ManagedWrappers.GPT
{
	/// <summary>
	/// Origin from gpt.h
	/// </summary>
	public enum GPT_CLKSRC : int
	{
		/// <summary>
		/// Implicit values 0 to 5 in header order.
		/// </summary>
		GPT_CLKSRC_NOCLK,
		GPT_CLKSRC_PERCLK,
		GPT_CLKSRC_HFREFCLK,
		GPT_CLKSRC_EXTCLK,
		GPT_CLKSRC_LFREFCLK,
		GPT_CLKSRC_XTAL
	}

	/// <summary>
	/// Origin from gpt.h
	/// </summary>
	public enum GPT_ENDIS : int
	{
		GPT_DISABLE,
		GPT_ENABLE
	}

	/// <summary>
	/// Origin from gpt.h
	/// </summary>
	public enum GPT_EVENT : int
	{
		/// <summary>
		/// GPT_NUM_EVENTS is a count of the preceding six events, not an event itself.
		/// </summary>
		GPT_EVENT_OF1,
		GPT_EVENT_OF2,
		GPT_EVENT_OF3,
		GPT_EVENT_IF1,
		GPT_EVENT_IF2,
		GPT_EVENT_ROV,
		GPT_NUM_EVENTS
	}

	/// <summary>
	/// Origin from gpt.h
	/// </summary>
	public enum GPT_FO_CHANNEL : int
	{
		GPT_FO_CHANNEL1,
		GPT_FO_CHANNEL2,
		GPT_FO_CHANNEL3
	}

	/// <summary>
	/// Origin from gpt.h
	/// </summary>
	public enum GPT_ICR : int
	{
		GPT_ICR1,
		GPT_ICR2
	}

	/// <summary>
	/// Origin from gpt.h
	/// </summary>
	public enum GPT_IM : int
	{
		/// <summary>
		/// Input capture modes 0 to 3; zero disables capture.
		/// </summary>
		GPT_IM_DISABLED,
		GPT_IM_RISINGEDGE,
		GPT_IM_FALLINGEDGE,
		GPT_IM_BOTHEDGES
	}

	/// <summary>
	/// Origin from gpt.h
	/// </summary>
	public enum GPT_OM : int
	{
		/// <summary>
		/// Output compare modes 0 to 4; zero leaves the pin disconnected.
		/// </summary>
		GPT_OM_DISCONNECTED,
		GPT_OM_TOGGLE,
		GPT_OM_CLEAR,
		GPT_OM_SET,
		GPT_OM_LOWPULSE
	}

	/// <summary>
	/// Origin from Winerror.h
	/// </summary>
	public enum Win32Error : int
	{
		/// <summary>
		/// Same codes as the GPIO copy, kept separately in this namespace.
		/// </summary>
		ERROR_SUCCESS = 0,
		ERROR_ACCESS_DENIED = 5,
		ERROR_INVALID_HANDLE = 6,
		ERROR_NOT_SUPPORTED = 50,
		ERROR_INVALID_PARAMETER = 87
	}
}
