using System;

namespace ManagedWrappers.GPIO
{
    /// <summary>
    /// Structures used for each of the configuration interfaces required in the Gpio class
    /// Struct Gpio: Used for accessing a desired GPIO pin.  Pin value can only be modified through
    ///              read and write, and the direction must be configured first unless the pin
    ///              has already been pre-configured.  Mask is a value set by the user externally
    ///              to be used as a mask in specific cases they made need to mask the pin.
    /// Struct GpioConfig: Used for configuring the pin.  By default the configure constructor will
    ///                    configure it as an input pin.  The configuration is broken up into two 
    ///                    regions, Port/Pin which are commonly paired with each other, and 
    ///                    Direction/Interrupt/Loopback/Slew/Drive/Opendrain/Pull/Hysteresis/Voltage.
    ///                    The struct allows arguments
    ///                    assignment with no assignment but sets default values that keep the
    ///                    device healthy.
    /// Note: By default all GPIO pin configurations will initialize them as standard GPIO pins.
    ///       In cases where the pin requires pwm they need to be configured after calling 
    ///       configure in this class.
    /// </summary>

    public struct GpioConfig
    {
        public GpioPort Port;
        public GpioPin Pin;
        public Boolean DriveHigh;
        public GpioFunction Function;
        public GpioDir Direction;
        public GpioIntr Interrupt;
        public GpioLoopback Loopback;
        public GpioSlew Slew;
        public GpioDrive Drive;
        public GpioOpendrain OpenDrain;
        public GpioPull Pull;
        public GpioHysteresis Hysteresis;
        public GpioVoltage Voltage;

        /// <summary>
        /// Defaults to an input with no interrupt. Every other setting is left as its INVALID
        /// member.
        /// </summary>
        public GpioConfig(Gpio gpio)
            : this(gpio.Port, gpio.Pin, GpioDir.DIR_IN, GpioIntr.INTR_NONE,GpioLoopback.LOOPBACK_INVALID,
                   GpioSlew.SLEW_INVALID,	GpioDrive.DRIVE_INVALID,GpioOpendrain.OPENDRAIN_INVALID,
                   GpioPull.PULL_INVALID,	GpioHysteresis.HYSTERESIS_INVALID,GpioVoltage.VOLTAGE_INVALID)
        {
            
        }
        public GpioConfig(GpioPort port, GpioPin pin)
            : this(port, pin, GpioDir.DIR_IN, GpioIntr.INTR_NONE, GpioLoopback.LOOPBACK_INVALID,
                   GpioSlew.SLEW_INVALID, GpioDrive.DRIVE_INVALID, GpioOpendrain.OPENDRAIN_INVALID,
                   GpioPull.PULL_INVALID, GpioHysteresis.HYSTERESIS_INVALID, GpioVoltage.VOLTAGE_INVALID)
        {

        }

        public GpioConfig(Gpio gpio, GpioDir direction, GpioIntr interrupt, GpioLoopback loopback, GpioSlew slew,
                            GpioDrive drive, GpioOpendrain opendrain, GpioPull pull,
                            GpioHysteresis hysteresis, GpioVoltage voltage)
            : this(gpio.Port, gpio.Pin, direction, interrupt, loopback, slew, drive, opendrain, pull, hysteresis, voltage)
        {
        }

        /// <summary>
        /// Every constructor ends here, so DriveHigh and Function are set the same way for every
        /// config.
        /// </summary>
        public GpioConfig(GpioPort port, GpioPin pin, GpioDir direction, GpioIntr interrupt, GpioLoopback loopback, 
                            GpioSlew slew,GpioDrive drive,GpioOpendrain opendrain,GpioPull pull,
                            GpioHysteresis hysteresis,GpioVoltage voltage)
        {
            this.Port = port;
            this.Pin = pin;
            // Every config starts with DriveHigh false.
            this.DriveHigh = false;
            // Every constructor sets FUNCTION_ALT5, so a pin that needs another function must be
            // changed after construction.
            this.Function = GpioFunction.FUNCTION_ALT5; //Setup as a proper sing GPIO
            this.Direction = direction;
            this.Interrupt = interrupt;
            this.Loopback = loopback;
            this.Slew = slew;
            this.Drive = drive;
            this.OpenDrain = opendrain;
            this.Pull = pull;
            this.Hysteresis = hysteresis;
            this.Voltage = voltage;
        }
    }

    /// <summary>
    /// Addresses either one pin, through Pin, or a set of pins, through Mask, on a port.
    /// </summary>
    public struct Gpio
    {
        public GpioPort Port;
        public GpioPin Pin;
        public UInt32 Mask;
        public UInt32 Value;

        public Gpio(GpioPort port, GpioPin pin)
            : this(port, pin, 0x00000000)
        {
        }

        public Gpio(GpioPort port, GpioPin pin, UInt32 value)
        {
            this.Port = port;
            // The pin form always leaves Mask at zero.
            this.Mask = 0x00000000;
            this.Pin = pin;
            this.Value = value;
        }

        public Gpio(GpioPort port, UInt32 mask)
            : this(port, mask, 0x00000000)
        {
        }

        public Gpio(GpioPort port, UInt32 mask, UInt32 value)
        {
            this.Port = port;
            // The mask form fixes Pin at PIN_00, so Pin does not identify the pins in this form.
            this.Pin = GpioPin.PIN_00;
            this.Mask = mask;
            this.Value = value;
        }
    }
}
