/*
 * Lists the numeric codes the GPIO wrapper exchanges with the native library for pin settings,
 * ports and pins. GPIO casts each member straight to and from uint, so the declared values are
 * exactly what is sent and received, and reordering members changes them.
 */
namespace ManagedWrappers.GPIO
{
    public enum GpioDir : uint
    {
        DIR_IN = 0,
        DIR_OUT,
    }

    public enum GpioDrive : uint
    {
        DRIVE_NORMAL,
        DRIVE_HIGH,
        DRIVE_MAX,
        DRIVE_INVALID,
    }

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
        FUNCTION_ALT9,
    }

    public enum GpioHysteresis : uint
    {
        HYSTERESIS_DISABLE,
        HYSTERESIS_ENABLE,
        HYSTERESIS_INVALID,
    }

    public enum GpioIntr : uint
    {
        /// <summary>
        /// INTR_NONE is 5, not 0, so a zero Interrupt field decodes as INTR_LOW_LEV.
        /// </summary>
        INTR_LOW_LEV = 0,
        INTR_HIGH_LEV,
        INTR_RISE_EDGE,
        INTR_FALL_EDGE,
        INTR_BOTH_EDGE,
        INTR_NONE,
    }

    public enum GpioLoopback : uint
    {
        LOOPBACK_DISABLE,
        LOOPBACK_ENABLE,
        LOOPBACK_INVALID,
    }

    public enum GpioOpendrain : uint
    {
        OPENDRAIN_DISABLE,
        OPENDRAIN_ENABLE,
        OPENDRAIN_INVALID,
    }

    public enum GpioPin : uint
    {
        /// <summary>
        /// PIN_n has the value n, from PIN_00 = 0 to PIN_31 = 31.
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
    }

    public enum GpioPort : uint
    {
        /// <summary>
        /// PORT_1 is 0, so each port's value is one less than its number: PORT_3 is sent as 2.
        /// </summary>
        PORT_1 = 0,
        PORT_2,
        PORT_3,
        PORT_4,
        PORT_5,
        PORT_6,
        PORT_7,
    }

    public enum GpioPull : uint
    {
        PULL_NONE = 0,
        PULL_KEEPER,
        PULL_DOWN_100K,
        PULL_UP_100K,
        PULL_UP_47K,
        PULL_UP_22K,
        PULL_INVALID,
    }

    public enum GpioSlew : uint
    {
        SLEW_SLOW,
        SLEW_FAST,
        SLEW_INVALID,
    }

    public enum GpioVoltage : uint
    {
        VOLTAGE_3V3,
        VOLTAGE_1V8,
        VOLTAGE_INVALID,
    }
}
