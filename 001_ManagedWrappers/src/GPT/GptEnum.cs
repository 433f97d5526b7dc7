/*
 * Declares the codes for a general-purpose timer: clock source, input capture edge mode, output
 * compare action, output channel, capture register, timer events and an on/off switch. Members
 * without initializers are numbered from 0 in order.
 */
namespace ManagedWrappers.GPT
{
    #region Enums
    /* enums */
    public enum GPT_CLKSRC
    {
        GPT_CLKSRC_NOCLK,
        GPT_CLKSRC_PERCLK,
        GPT_CLKSRC_HFREFCLK,
        GPT_CLKSRC_EXTCLK,    // external clk
        GPT_CLKSRC_LFREFCLK,
        GPT_CLKSRC_XTAL
    }

    public enum GPT_IM
    {
        GPT_IM_DISABLED,
        GPT_IM_RISINGEDGE,
        GPT_IM_FALLINGEDGE,
        GPT_IM_BOTHEDGES
    }

    public enum GPT_OM
    {
        GPT_OM_DISCONNECTED,
        GPT_OM_TOGGLE,
        GPT_OM_CLEAR,
        GPT_OM_SET,
        GPT_OM_LOWPULSE
    }

    public enum GPT_FO_CHANNEL
    {
        GPT_FO_CHANNEL1,
        GPT_FO_CHANNEL2,
        GPT_FO_CHANNEL3
    }

    public enum GPT_ICR
    {
        GPT_ICR1,
        GPT_ICR2
    }

    public enum GPT_EVENT
    {
        GPT_EVENT_OF1,
        GPT_EVENT_OF2,
        GPT_EVENT_OF3,
        GPT_EVENT_IF1,
        GPT_EVENT_IF2,
        GPT_EVENT_ROV,
        /// <summary>
        /// This is not an event itself: as the last member its value is 6, the number of events
        /// listed before it.
        /// </summary>
        GPT_NUM_EVENTS
    }

    public enum GPT_ENDIS
    {
        GPT_DISABLE = 0,
        GPT_ENABLE = 1
    }
    #endregion Enums
}
