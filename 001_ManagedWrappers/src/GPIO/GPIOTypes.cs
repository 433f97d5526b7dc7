/*
 * Defines the value types that describe GPIO pins. Gpio identifies either a single pin or a bit
 * mask of pins on a port, together with a value. GpioConfig holds a pin's full setup. All
 * GpioConfig constructors chain to the eleven-argument form, so a config can be built from a Gpio
 * or from a port and pin. Settings that are not given are left as input, with no interrupt and the
 * INVALID members.
 */
namespace ManagedWrappers.GPIO
{
    /// <summary>
    /// Full setup for one pin. The other three constructors funnel into the eleven-argument one, so
    /// the field assignments live in one place.
    /// </summary>
    public struct GpioConfig
    {
        public GpioPort      Port;
        public GpioPin       Pin;
        public bool          DriveHigh;
        public GpioFunction  Function;
        public GpioDir       Direction;
        public GpioIntr      Interrupt;
        public GpioLoopback  Loopback;
        public GpioSlew      Slew;
        public GpioDrive     Drive;
        public GpioOpendrain OpenDrain;
        public GpioPull      Pull;
        public GpioHysteresis Hysteresis;
        public GpioVoltage   Voltage;

        /// <summary>
        /// Takes only Port and Pin from the Gpio; its Mask and Value are not used. Direction
        /// defaults to input with no interrupt, and the electrical settings default to their
        /// INVALID members.
        /// </summary>
        public GpioConfig(Gpio gpio) : this(gpio.Port,
                                            gpio.Pin,
                                            GpioDir.DIR_IN,
                                            GpioIntr.INTR_NONE,
                                            GpioLoopback.LOOPBACK_INVALID,
                                            GpioSlew.SLEW_INVALID,
                                            GpioDrive.DRIVE_INVALID,
                                            GpioOpendrain.OPENDRAIN_INVALID,
                                            GpioPull.PULL_INVALID,
                                            GpioHysteresis.HYSTERESIS_INVALID,
                                            GpioVoltage.VOLTAGE_INVALID)
        { }

        public GpioConfig(GpioPort port,
                          GpioPin pin) : this(port,
                                              pin,
                                              GpioDir.DIR_IN,
                                              GpioIntr.INTR_NONE,
                                              GpioLoopback.LOOPBACK_INVALID,
                                              GpioSlew.SLEW_INVALID,
                                              GpioDrive.DRIVE_INVALID,
                                              GpioOpendrain.OPENDRAIN_INVALID,
                                              GpioPull.PULL_INVALID,
                                              GpioHysteresis.HYSTERESIS_INVALID,
                                              GpioVoltage.VOLTAGE_INVALID)
        { }

        /// <summary>
        /// Same as the full form, except that port and pin are read from a Gpio.
        /// </summary>
        public GpioConfig(Gpio gpio,
                          GpioDir       direction,
                          GpioIntr      interrupt,
                          GpioLoopback  loopback,
                          GpioSlew      slew,
                          GpioDrive     drive,
                          GpioOpendrain opendrain,
                          GpioPull      pull,
                          GpioHysteresis hysteresis,
                          GpioVoltage   voltage) : this(gpio.Port,
                                                        gpio.Pin,
                                                        direction,
                                                        interrupt,
                                                        loopback,
                                                        slew,
                                                        drive,
                                                        opendrain,
                                                        pull,
                                                        hysteresis,
                                                        voltage)
        { }

        public GpioConfig(GpioPort port,
                          GpioPin pin,
                          GpioDir       direction,
                          GpioIntr      interrupt,
                          GpioLoopback  loopback,
                          GpioSlew      slew,
                          GpioDrive     drive,
                          GpioOpendrain opendrain,
                          GpioPull      pull,
                          GpioHysteresis hysteresis,
                          GpioVoltage   voltage)
        {
           // DriveHigh and Function are not parameters: every constructor sets them to false and
           // FUNCTION_ALT5, so a caller changes them by assigning the fields after construction.
           Port       = port;
           Pin        = pin;
           DriveHigh  = false;
           Function   = GpioFunction.FUNCTION_ALT5;
           Direction  = direction;
           Interrupt  = interrupt;
           Loopback   = loopback;
           Slew       = slew;
           Drive      = drive;
           OpenDrain  = opendrain;
           Pull       = pull;
           Hysteresis = hysteresis;
           Voltage    = voltage;
        }
    }

    /// <summary>
    /// Names either one pin, with Mask 0, or a set of pins on a port by bit mask, with Pin fixed at
    /// PIN_00. Value defaults to 0 in the shorter constructors.
    /// </summary>
    public struct Gpio
    {
        public GpioPort Port;
        public GpioPin  Pin;
        public uint     Mask;
        public uint     Value;

        public Gpio(GpioPort port,
                    GpioPin  pin) : this(port,
                                         pin,
                                         0)
        { }

        public Gpio(GpioPort port,
                    GpioPin  pin,
                    uint     value)
        {
            Port  = port;
            // Mask 0 marks the single-pin form.
            Mask  = 0;
            Pin   = pin;
            Value = value;
        }

        public Gpio(GpioPort port,
                    uint     mask) : this(port,
                                          mask,
                                          0)
        { }

        public Gpio(GpioPort port,
                    uint     mask,
                    uint     value)
        {
            Port  = port;
            // In mask form Pin is always PIN_00, so code reading a mask Gpio should use Mask, not
            // Pin.
            Pin   = GpioPin.PIN_00;
            Mask  = mask;
            Value = value;
        }
    }
}
