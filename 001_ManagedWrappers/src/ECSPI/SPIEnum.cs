/*
 * Defines the setting codes for an ECSPI channel: clock source, slave or master mode, clock phase
 * and polarity, chip-select polarity, the data line's idle level, DRCTL triggering, and which of
 * four chip selects to use. None of these enums declares an underlying type, so all are int. Each
 * starts at 0 and counts up by one.
 */
namespace ManagedWrappers.ECSPI
{
    // *****************************************************************************
    public enum ECSPI_CSRC
    {
        SCLK = 0,  //clock source is SCLK
        LFR32K
    }

    // *****************************************************************************
    public enum ECSPI_CHANNELMODE
    {
        SLAVE = 0, //set as slave
        MASTER     //set as master
    }

    // *****************************************************************************
    public enum ECSPI_SCLKPHA
    {
        PHASE_0 = 0,  //phase 0
        PHASE_1       //phase 1
    }

    // *****************************************************************************
    public enum ECSPI_SSPOL
    {
        ACTIVE_LOW = 0,  //low is active
        ACTIVE_HIGH      //high is active
    }

    // *****************************************************************************
    public enum ECSPI_SCLKPOL
    {
        IDLE_LOW = 0,
        IDLE_HIGH
    }

    // *****************************************************************************
    public enum ECSPI_SCLKDATACTL
    {
        STAY_HIGH = 0,
        STAY_LOW
    }

    // *****************************************************************************
    public enum ECSPI_DRCTL
    {
        DONT_CARE = 0,
        EDGE_TRIGGER,
        LEVEL_TRIGGER
    }

    // *****************************************************************************
    public enum ECSPI_SS
    {
        /// <summary>
        /// SS0 through SS3 take the values 0 to 3, one for each chip select.
        /// </summary>
        SS0 = 0,
        SS1,
        SS2,
        SS3
    }
}
