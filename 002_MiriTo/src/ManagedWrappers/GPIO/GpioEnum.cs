namespace ManagedWrappers.GPIO
{
    /// <summary>
    /// Standard Win32 error codes; 0x32 is 50 and 0x57 is 87 in decimal.
    /// </summary>
    public enum Win32Error
    {
        ERROR_SUCCESS           = 0x0000,
        ERROR_ACCESS_DENIED     = 0x0005,
        ERROR_INVALID_HANDLE    = 0x0006,
        ERROR_NOT_SUPPORTED     = 0x0032,
        ERROR_INVALID_PARAMETER = 0x0057,
    }
    
    /// Specifies the GPIO port numbers.
    public enum GpioPort: uint
    {
        /// <summary>
        /// Ports are numbered from 0, so PORT_n has value n-1 and B below equals 1.
        /// </summary>
        PORT_1 = 0,
        PORT_2,
        PORT_3,
        PORT_4,
        PORT_5,
        PORT_6,
        PORT_7,

        // Names used by USBReconn for the members above.
        B = PORT_2,
    }


    /// Specifies the GPIO pin numbers.
    public enum GpioPin: uint
    {
        /// <summary>
        /// Each PIN_nn has value nn, from 0 to 31; B10 is 10.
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
        PIN_31,

        // Names used by USBReconn for the members above.
        B10 = PIN_10,
    }

    /// <summary>
    /// GPIO function types.
    /// </summary>  
    public enum GpioFunction: uint
    {
        /// <summary>
        /// Set pin to functional mode 0 (main).
        /// </summary>  
        FUNCTION_ALT0 = 0,    

        /// <summary>
        /// Set pin to functional mode 1 (first alternative).
        /// </summary>  
        FUNCTION_ALT1, 

        /// <summary>
        /// Set pin to functional mode 2 (second alternative).
        /// </summary>  
        FUNCTION_ALT2,

        /// <summary>
        /// Set pin to functional mode 3 (third alternative).
        /// </summary>  
        FUNCTION_ALT3,

        /// <summary>
        /// Set pin to functional mode 4 (fourth alternative).
        /// </summary>  
        FUNCTION_ALT4,

        /// <summary>
        /// Set pin to functional mode 5 (fifth alternative).
        /// </summary>  
        FUNCTION_ALT5,

        /// <summary>
        /// Set pin to functional mode 6 (sixth alternative).
        /// </summary>  
        FUNCTION_ALT6,

        /// <summary>
        /// Set pin to functional mode 7 (seventh alternative).
        /// </summary>  
        FUNCTION_ALT7,

        /// <summary>
        /// Set pin to functional mode 8 (eighth alternative).
        /// </summary>  
        FUNCTION_ALT8,

        /// <summary>
        /// Set pin to functional mode 9 (ninth alternative ).
        /// </summary> 
        FUNCTION_ALT9,
    };

    /// <summary>
    /// GPIO drive types.
    /// </summary>  
    public enum GpioDrive: uint
    {
        /// <summary>
        /// Set pin to normal 30 Ohm. 
        /// </summary>  
        DRIVE_NORMAL  = 0,       

        /// <summary>
        /// Set pin to high 15 Ohm.
        /// </summary>  
        DRIVE_HIGH,       

        /// <summary>
        /// Set pin to max 10-12 Ohm.
        /// </summary>  
        DRIVE_MAX,        

        /// <summary>
        /// Invalid drive type.
        /// </summary>  
        DRIVE_INVALID,

        // Names used by USBReconn for the members above.
        Normal = DRIVE_NORMAL,
        /// <summary>
        /// Aliases take explicit values, so they do not extend the sequence and DRIVE_INVALID stays
        /// 3. A member added after them without a value would get Strong+1, which is 2 and collides
        /// with DRIVE_MAX. Because aliases share values, Enum.ToString may return either name.
        /// </summary>
        Strong = DRIVE_HIGH,
    }; 
    
    /// <summary>
    /// GPIO pull up/down types.
    /// </summary>  
    public enum GpioPull: uint
    {
        /// <summary>
        /// Set pin to no PULL/KEEP. 
        /// </summary>  
        PULL_NONE=0,       

        /// <summary>
        /// Set pin to Keeper.
        /// </summary>  
        PULL_KEEPER,       

        /// <summary>
        /// Set pin to Pull Down 100 KOhm.
        /// </summary>  
        PULL_DOWN_100K,    

        /// <summary>
        /// Set pin to Pull Up 100 KOhm.
        /// </summary>  
        PULL_UP_100K,      

        /// <summary>
        /// Set pin to Pull Up 47 KOhm.
        /// </summary>  
        PULL_UP_47K,       

        /// <summary>
        /// Set pin to Pull Up 22 KOhm.
        /// </summary>  
        PULL_UP_22K,       

        /// <summary>
        /// Invalid pull type.
        /// </summary>  
        PULL_INVALID,

        // Names used by USBReconn for the members above.
        Disable = PULL_NONE,
        /// <summary>
        /// PullUp is the 22 kOhm pull-up, value 5, not the 100 k or 47 k one.
        /// </summary>
        PullUp = PULL_UP_22K,
    };
 
    
    /// <summary>
    /// GPIO slew rate types.
    /// </summary>  
    public enum GpioSlew: uint
    {
        /// <summary>
        /// Slow slew rate. 
        /// </summary>  
        SLEW_SLOW=0,     

        /// <summary>
        /// Fast slew rate.
        /// </summary>  
        SLEW_FAST,   

        /// <summary>
        /// Invalid slew rate.
        /// </summary>  
        SLEW_INVALID,

        // Names used by USBReconn for the members above.
        Normal = SLEW_SLOW,
    };

    /// <summary>
    ///  GPIO open drain types.
    /// </summary>  
    public enum GpioOpendrain: uint
    {
        /// <summary>
        /// Open Drain disabled. Normal 
        /// CMOS output driver. 
        /// </summary>  
        OPENDRAIN_DISABLE=0,  

        /// <summary>
        /// Open Drain enabled. For I2C 
        /// </summary>  
        OPENDRAIN_ENABLE,    

        /// <summary>
        /// Invalid open drain
        /// </summary>  
        OPENDRAIN_INVALID,

        // Names used by USBReconn for the members above.
        Disable = OPENDRAIN_DISABLE,
    };


    /// <summary>
    /// GPIO input hysteresis types.
    /// </summary>  
    public enum GpioHysteresis: uint
    {
        /// <summary>
        /// Input hysteresis disabled.
        /// </summary>  
        HYSTERESIS_DISABLE=0,

        /// <summary>
        /// Input hysteresis enabled.
        /// </summary>  
        HYSTERESIS_ENABLE,

        /// <summary>
        /// Invalid input hysteresis.
        /// </summary>  
        HYSTERESIS_INVALID,

        // Names used by USBReconn for the members above.
        Normal = HYSTERESIS_DISABLE,
    };


    /// <summary>
    /// GPIO direction types.
    /// </summary>  
    public enum GpioDir: uint 
    {
        /// <summary>
        /// GPIO pin as input.
        /// </summary>  
        DIR_IN=0,

        /// <summary>
        /// GPIO pin as output.
        /// </summary>  
        DIR_OUT,

        // Names used by USBReconn for the members above.
        In = DIR_IN,
        /// <summary>
        /// DIR_IN is 0, so an unset GpioDir means input.
        /// </summary>
        Out = DIR_OUT,
    }
    
    /// <summary>
    /// GPIO I/O voltage. 
    /// </summary>  
    public enum GpioVoltage: uint
    {
        /// <summary>
        /// Set pin voltage 3.3V. 
        /// </summary>  
        VOLTAGE_3V3=0,

        /// <summary>
        /// Set pin voltage 1.8V. 
        /// </summary>  
        VOLTAGE_1V8,

        /// <summary>
        /// Invalid pin voltage. 
        /// </summary>  
        VOLTAGE_INVALID,

        // Names used by USBReconn for the members above.
        Volts_1p8 = VOLTAGE_1V8,
    }
    
    /// <summary>
    /// GPIO Loopback mode.
    /// </summary>  
    public enum GpioLoopback: uint
    {
        /// <summary>
        /// Disable loopback (default). 
        /// </summary>  
        LOOPBACK_DISABLE=0,
    
        /// <summary>
        /// Enable loopback. 
        /// </summary>  
        LOOPBACK_ENABLE,

        /// <summary>
        /// Invalid loopback mode. 
        /// </summary>  
        LOOPBACK_INVALID,

        // Names used by USBReconn for the members above.
        Disable = LOOPBACK_DISABLE,
    }

    /// <summary>
    /// INTR_NONE is 5, not 0, so an unset GpioIntr means a low-level interrupt rather than none.
    /// Disable also equals 5.
    /// </summary>
    public enum GpioIntr: uint
    {
        /// <summary>
        /// Interrupt on low pin state. 
        /// </summary>  
        INTR_LOW_LEV=0,
    
        /// <summary>
        /// Interrupt on high pin state.
        /// </summary>  
        INTR_HIGH_LEV,

        /// <summary>
        /// Interrupt on rising edge.
        /// </summary>  
        INTR_RISE_EDGE,

        /// <summary>
        /// Interrupt on falling edge. 
        /// </summary>  
        INTR_FALL_EDGE,

        /// <summary>
        /// Interrupt on both edges (rising and falling).
        /// </summary>  
        INTR_BOTH_EDGE,

        /// <summary>
        /// Interrupt none. 
        /// </summary>  
        INTR_NONE,

        // Names used by USBReconn for the members above.
        Disable = INTR_NONE,
    }
}
