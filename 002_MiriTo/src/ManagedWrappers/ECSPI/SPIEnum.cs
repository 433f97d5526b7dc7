namespace ManagedWrappers.ECSPI
{
    /// Specifies the clocking source of ECSPI. 
    public enum ECSPI_CSRC
    {
        /// <summary>
        /// Values are explicit, so reordering members in these enums leaves them unchanged.
        /// </summary>
        SCLK    = 0,
        LFR32K  = 1,
    }

    /// Specifies the mode of ECSPI.
    public enum ECSPI_CHANNELMODE
    {
        SLAVE   = 0,
        MASTER  = 1,
    }

    ///Specifies whether to ignore targeted SS signal during data phase.
    public enum ECSPI_DRCTL
    {
        /// <summary>
        /// This is the only three-valued mode here, running 0 to 2.
        /// </summary>
        DONT_CARE       = 0,
        EDGE_TRIGGER    = 1,
        LEVEL_TRIGGER   = 2,
    }

    ///Specifies whether to keep SCLK low or high during idle state.
    public enum ECSPI_SCLKDATACTL
    {
        STAY_HIGH   = 0,
        STAY_LOW    = 1,
    }

    ///Specifies the SCLK phase.
    public enum ECSPI_SCLKPHA
    {
        PHASE_0 = 0,
        PHASE_1 = 1,
    }

    ///Specifies whether to operate on SCLK polarity.
    public enum ECSPI_SCLKPOL
    {
        IDLE_LOW    = 0,
        IDLE_HIGH   = 1,
    }

    ///Select which SS to use.
    public enum ECSPI_SS
    {
        /// <summary>
        /// Chip selects are numbered from 0, four in all.
        /// </summary>
        SS0 = 0,
        SS1 = 1,
        SS2 = 2,
        SS3 = 3,
    }

    ///Specifies the polarity of the SS.
    public enum ECSPI_SSPOL
    {
        ACTIVE_LOW  = 0,
        ACTIVE_HIGH = 1,
    }
}
