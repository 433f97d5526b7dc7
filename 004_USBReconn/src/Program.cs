/*
 * After a four-second wait, sets port B pin 10 up as an output, writes 0, waits 100 ms, then
 * writes 1, leaving the pin at 1 when Main returns.
 */
using ManagedWrappers.GPIO;
using System.Threading;

namespace USBReconn
{
    class Program
    {
        static void Main(string[] args)
        {
            // Changes the PB10 high to reset the USB hub power supply
            // The power supply will then be off for 100 ms

            Thread.Sleep(4000);

            Gpio pin = new Gpio(GpioPort.B, GpioPin.B10);

            // The pin is set to output before any write, so the values below reach the pin.
            InitialisePin(ref pin, GpioDir.Out);

            pin.Value = 0;
            GPIO.Instance.WritePin(pin);

            // This sleep alone sets how long the pin stays at 0 between the two writes.
            Thread.Sleep(100);

            pin.Value = 1;
            GPIO.Instance.WritePin(pin);
        }

        private static void InitialisePin(ref Gpio gpio, GpioDir direction)
        {
            if (direction == GpioDir.Out)
            {
                GpioConfig config = new GpioConfig(gpio);

                // Reading the current config first means any field not assigned below keeps the
                // value GetConfig returned.
                GPIO.Instance.GetConfig(ref config);

                config.Direction = GpioDir.Out;
                config.Drive = GpioDrive.Normal;
                config.Hysteresis = GpioHysteresis.Normal;
                config.Interrupt = GpioIntr.Disable;
                config.Loopback = GpioLoopback.Disable;
                config.OpenDrain = GpioOpendrain.Disable;
                config.Pull = GpioPull.Disable;
                config.Slew = GpioSlew.Normal;
                config.Voltage = GpioVoltage.Volts_1p8;

                GPIO.Instance.SetConfig(ref config);
            }
            else
            {
                // Any direction other than Out gets an input with pull-up, written without first
                // reading the current config.
                GpioConfig config = new GpioConfig(gpio, GpioDir.In, GpioIntr.Disable, GpioLoopback.Disable, GpioSlew.Normal, GpioDrive.Strong, GpioOpendrain.Disable, GpioPull.PullUp, GpioHysteresis.Normal, GpioVoltage.Volts_1p8);
                GPIO.Instance.SetConfig(ref config);
            }
        }

    }
}
