namespace ManagedWrappers.ECSPI
{
	/// <summary>
	/// Origin From ECSPI.h
	/// </summary>
	public enum ECSPI_CHANNELMODE : int
	{
		/// <summary>
		/// Values are positional, 0 and 1, and must keep the order of the native header.
		/// </summary>
		SLAVE,	// ECSPI channel is in slave mode.
		MASTER	// ECSPI channel is in master mode.
	}

	/// <summary>
	/// Origin From ECSPI.h
	/// </summary>
	public enum ECSPI_CSRC : int
	{
		/// <summary>
		/// Selects the rate generator's clock: the serial clock or the 32K reference.
		/// </summary>
		SCLK,			// SCLK is used for rate generator
		LFR32K			// 32K low frequency reference is used for rate generator
	}

	/// <summary>
	/// Origin From ECSPI.h
	/// </summary>
	public enum ECSPI_DRCTL : int
	{
		/// <summary>
		/// Member order gives the native values 0 to 2; do not reorder.
		/// </summary>
		DONT_CARE,		// ECSPI ignures SPI_RDY.
		EDGE_TRIGGER,	// During transfer, ECSPI considers SPI_RDY as a trigger to sample next transfer of data. 
		LEVEL_TRIGGER	// During transfer, ECSPI bursts the data if SPI_RDY is active.
	}

	/// <summary>
	/// Origin From ECSPI.h
	/// </summary>
	public enum ECSPI_SCLKDATACTL : int
	{
		STAY_HIGH,		// SCLK keeps high when ECSPI is not actively shifting data.
		STAY_LOW		// SCLK keeps low when ECSPI is not actively shifting data.
	}

	/// <summary>
	/// Origin From ECSPI.h
	/// </summary>
	public enum ECSPI_SCLKPHA : int
	{
		/// <summary>
		/// PHASE_0 and PHASE_1 map to 0 and 1 in the native configuration.
		/// </summary>
		PHASE_0, 		// SCLK starts toggling at the beginning first data bit is captured
		PHASE_1			// SCLK starts toggling at the middle of the first data bit is captured,
	}

	/// <summary>
	/// Origin From ECSPI.h
	/// </summary>
	public enum ECSPI_SCLKPOL : int
	{
		IDLE_LOW,		// SCLK is in low state when idle
		IDLE_HIGH		// SCLK is in high state when idle
	}

	/// <summary>
	/// Origin From ECSPI.h
	/// </summary>
	public enum ECSPI_SS : int
	{
		/// <summary>
		/// Chip-select lines 0 to 3 by position.
		/// </summary>
		SS0,
		SS1,
		SS2,
		SS3
	}

	/// <summary>
	/// Origin From ECSPI.h
	/// </summary>
	public enum ECSPI_SSPOL : int
	{
		ACTIVE_LOW,		// Slave Selection Signal active low
		ACTIVE_HIGH		// Slave Selection Signal active high
	}


}
