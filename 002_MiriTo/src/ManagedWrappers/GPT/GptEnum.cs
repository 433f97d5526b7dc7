namespace ManagedWrappers.GPT
{
    /// <summary>
    /// Has the same values as the GPIO Win32Error but is a separate type, so converting between
    /// them needs a cast.
    /// </summary>
    public enum Win32Error
    {
        ERROR_SUCCESS           = 0x0000,
        ERROR_ACCESS_DENIED     = 0x0005,
        ERROR_INVALID_HANDLE    = 0x0006,
        ERROR_NOT_SUPPORTED     = 0x0032,
        ERROR_INVALID_PARAMETER = 0x0057,
    }
    
    public enum GPT_ENDIS
    {
        GPT_DISABLE = 0,
        GPT_ENABLE  = 1,
    }

    public enum GPT_CLKSRC
    {
        /// <summary>
        /// NOCLK is 0, so default(GPT_CLKSRC) is the stopped state.
        /// </summary>
        GPT_CLKSRC_NOCLK = 0,           /*! Timer Stopped, OFF */          
        GPT_CLKSRC_PERCLK = 1,          /*! HF Clock Source */          
        GPT_CLKSRC_HFREFCLK = 2,        /*! NOT default, divided by 8 @ 13MHz */          
        GPT_CLKSRC_EXTCLK = 3,
        GPT_CLKSRC_LFREFCLK = 4,        /*! External 32.768KHz refclock */          
        GPT_CLKSRC_XTAL = 5,            /*! Default @ 215Hz */          
    }

    //----------------------- Interrupts 
    public enum GPT_EVENT
    {
       /// <summary>
       /// Events run contiguously from 0, which is what GPT_NUM_EVENTS relies on.
       /// </summary>
       GPT_EVENT_OF1 = 0,   //! Output compare 1 interrupt bit
       GPT_EVENT_OF2 = 1,   //! Output compare 2 interrupt bit
       GPT_EVENT_OF3 = 2,   //! Output compare 3 interrupt bit
       GPT_EVENT_IF1 = 3,   //! Input capture 1 interrupt bit
       GPT_EVENT_IF2 = 4,   //! Input capture 2 interrupt bit
       GPT_EVENT_ROV = 5,   //! Rollover interrupt bit
       /// <summary>
       /// This is the count of the events above, 6, not an event itself; new events belong before
       /// it.
       /// </summary>
       GPT_NUM_EVENTS,
    }
    
    //----------------------- OutputMode Register 
    public enum GPT_OM
    {
        GPT_OM_DISCONNECTED = 0,  //! Pin disconnected from timer module 
        GPT_OM_TOGGLE       = 1,  //! Toggle the pin.  Might not work with GPIO module
        GPT_OM_CLEAR        = 2,  //! Clear the pin.  Requires GPIO to be configured as an output.
        GPT_OM_SET          = 3,  //! Set the pin.  Requires GPIO to be configured as an output.
        GPT_OM_LOWPULSE     = 4,  //! Generate a low going pulse on each output compare event
    }
    
    //----------------------- InputMode Register 
    public enum GPT_IM
    {
        GPT_IM_DISABLED       = 0,  //! Input capture disabled (default) 
        GPT_IM_RISINGEDGE     = 1,  //! Input capture on rising edge 
        GPT_IM_FALLINGEDGE    = 2,  //! Input capture on falling edge
        GPT_IM_BOTHEDGES      = 3,  //! Input capture on both edges.
    }


    //----------------------- Input capture registers
    public enum GPT_ICR
    {
        GPT_ICR1 = 0, 
        GPT_ICR2 = 1,
    }


    //----------------------- Output compare registers
    public enum GPT_FO_CHANNEL
    {
        /// <summary>
        /// Channels are zero-based, so channel 1 is value 0, as in GPT_ICR.
        /// </summary>
        GPT_FO_CHANNEL1 = 0, //! Channel 1 output compare register 
        GPT_FO_CHANNEL2,     //! Channel 2 output compare register 
        GPT_FO_CHANNEL3,     //! Channel 3 output compare register 
    }


}
