namespace ManagedWrappers.GPIO
{
	/// <summary>
	/// Origin from GPIO.h
	/// </summary>
	public enum GpioPin : uint
	{
		/// <summary>
		/// Numbered from 0, so each member's value equals its pin number, from 0 to 31.
		/// </summary>
		PIN_00 = 0,
		PIN_01,
		PIN_02,
		PIN_03,
		PIN_04,
		PIN_05,
		PIN_06,
		PIN_07,
		PIN_08,
		PIN_09,
		PIN_10,
		PIN_11,
		PIN_12,
		PIN_13,
		PIN_14,
		PIN_15,
		PIN_16,
		PIN_17,
		PIN_18,
		PIN_19,
		PIN_20,
		PIN_21,
		PIN_22,
		PIN_23,
		PIN_24,
		PIN_25,
		PIN_26,
		PIN_27,
		PIN_28,
		PIN_29,
		PIN_30,
		PIN_31
	}

	/// <summary>
	/// Origin from GPIO.h
	/// </summary>
	public enum GpioPort : uint
	{
		/// <summary>
		/// PORT_1 is 0, so each value is one less than the port number in its name; PORT_3 is 2.
		/// </summary>
		PORT_1 = 0,
		PORT_2,
		PORT_3,
		PORT_4,
		PORT_5,
		PORT_6,
		PORT_7
	}

	/// <summary>
	/// Origin from GPIO.h
	/// </summary>
	public enum GpioDir : uint
	{
		DIR_IN = 0,
		DIR_OUT
	}

	/// <summary>
	/// Origin from GPIO.h
	/// </summary>
	public enum GpioDrive : uint
	{
		/// <summary>
		/// The INVALID members in these enums are the last value and are not valid settings.
		/// </summary>
		DRIVE_NORMAL = 0,
		DRIVE_HIGH,
		DRIVE_MAX,
		DRIVE_INVALID
	}

	/// <summary>
	/// Origin from GPIO.h
	/// </summary>
	public enum GpioFunction : uint
	{
		FUNCTION_ALT0 = 0,
		FUNCTION_ALT1,
		FUNCTION_ALT2,
		FUNCTION_ALT3,
		FUNCTION_ALT4,
		FUNCTION_ALT5,
		FUNCTION_ALT6,
		FUNCTION_ALT7,
		FUNCTION_ALT8,
		FUNCTION_ALT9
	}

	/// <summary>
	/// Origin from GPIO.h
	/// </summary>
	public enum GpioHysteresis : uint
	{
		HYSTERESIS_DISABLE = 0,
		HYSTERESIS_ENABLE,
		HYSTERESIS_INVALID
	}

	/// <summary>
	/// Origin from GPIO.h
	/// </summary>
	public enum GpioIntr : uint
	{
		/// <summary>
		/// INTR_NONE is 5, last, not 0; the zero value enables low-level interrupts.
		/// </summary>
		INTR_LOW_LEV = 0,
		INTR_HIGH_LEV,
		INTR_RISE_EDGE,
		INTR_FALL_EDGE,
		INTR_BOTH_EDGE,
		INTR_NONE
	}

	/// <summary>
	/// Origin from GPIO.h
	/// </summary>
	public enum GpioLoopback : uint
	{
		LOOPBACK_DISABLE = 0,
		LOOPBACK_ENABLE,
		LOOPBACK_INVALID
	}

	/// <summary>
	/// Origin from GPIO.h
	/// </summary>
	public enum GpioOpendrain : uint
	{
		OPENDRAIN_DISABLE = 0,
		OPENDRAIN_ENABLE,
		OPENDRAIN_INVALID
	}

	/// <summary>
	/// Origin from GPIO.h
	/// </summary>
	public enum GpioPull : uint
	{
		/// <summary>
		/// PULL_UP_22K is 5; values are positional from PULL_NONE.
		/// </summary>
		PULL_NONE = 0,
		PULL_KEEPER,
		PULL_DOWN_100K,
		PULL_UP_100K,
		PULL_UP_47K,
		PULL_UP_22K,
		PULL_INVALID
	}

	/// <summary>
	/// Origin from GPIO.h
	/// </summary>
	public enum GpioSlew : uint
	{
		SLEW_SLOW = 0,
		SLEW_FAST,
		SLEW_INVALID
	}

	/// <summary>
	/// Origin from GPIO.h
	/// </summary>
	public enum GpioVoltage : uint
	{
		/// <summary>
		/// Zero selects 3.3 V, so an unset voltage field means 3V3.
		/// </summary>
		VOLTAGE_3V3 = 0,
		VOLTAGE_1V8,
		VOLTAGE_INVALID
	}

	/// <summary>
	/// Origin from Winerror.h
	/// </summary>
	public enum Win32Error : int
	{
		/// <summary>
		/// Values match the Win32 error codes returned by the native driver.
		/// </summary>
		ERROR_SUCCESS = 0,
		ERROR_ACCESS_DENIED = 5,
		ERROR_INVALID_HANDLE = 6,
		ERROR_NOT_SUPPORTED = 50,
		ERROR_INVALID_PARAMETER = 87
	}
}
