using System;
using ManagedWrappers.ECSPI;
using ManagedWrappers.FlexCAN;
using ManagedWrappers.GPIO;
using ManagedWrappers.I2C;

namespace ManagedWrappersExample
{
    /// <summary>
    /// The example of ManagedWrappers.dll (README): each of the board's drivers once, through its
    /// wrapper, and what came back.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // GPIO: a free pin as an output, written and read back; the programming-rig pin as an input.
            Gpio pin = new Gpio(GpioPort.PORT_6, GpioPin.PIN_03, 1);
            GpioConfig config = new GpioConfig(pin, GpioDir.DIR_OUT, GpioIntr.INTR_NONE, GpioLoopback.LOOPBACK_DISABLE,
                GpioSlew.SLEW_FAST, GpioDrive.DRIVE_NORMAL, GpioOpendrain.OPENDRAIN_DISABLE, GpioPull.PULL_NONE,
                GpioHysteresis.HYSTERESIS_ENABLE, GpioVoltage.VOLTAGE_3V3);
            Console.WriteLine("GPIO: SetConfig PORT_6 PIN_03 as {0}: error {1}", config.Direction, GPIO.Instance.SetConfig(ref config));
            Console.WriteLine("GPIO: WritePin PORT_6 PIN_03 1: error {0}", GPIO.Instance.WritePin(pin));
            uint level;
            GPIO.Instance.ReadPin(GpioPort.PORT_6, GpioPin.PIN_03, out level);
            Console.WriteLine("GPIO: ReadPin PORT_6 PIN_03: {0}", level);
            GPIO.Instance.ReadPin(GpioPort.PORT_3, GpioPin.PIN_09, out level);
            Console.WriteLine("GPIO: ReadPin PORT_3 PIN_09 (programming rig when 0): {0}", level);

            // ECSPI: instance 0 with loopback on receives what it sends.
            ECSPI spi = new ECSPI(0);
            spi.Loopback = true;
            byte[] sent = { 0x12, 0x34, 0x56 };
            byte[] received = spi.Exchange(ECSPI_SS.SS0, sent, 8, 100);
            Console.WriteLine("ECSPI: loopback {0}, sent {1}, received {2}", spi.Loopback, BitConverter.ToString(sent),
                received == null ? "nothing (failed)" : BitConverter.ToString(received));

            // I2C: register 0x10 of the device at address 0x50 on I2C1:, written and read back.
            I2C i2c = new I2C("I2C1:");
            Console.WriteLine("I2C: WriteI2CRegister 50/10 = 2A: {0}", i2c.WriteI2CRegister((byte)0x50, (byte)0x10, (byte)0x2A));
            byte value;
            bool read = i2c.ReadI2CRegister((byte)0x50, (byte)0x10, out value);
            Console.WriteLine("I2C: ReadI2CRegister 50/10: {0}, {1:X2}", read, value);

            // FlexCAN: module 0 in loopback receives the frame it sends into its FIFO.
            FlexCAN can = new FlexCAN(0);
            can.FIFOEnabled = true;
            can.Loopback = true;
            Console.WriteLine("FlexCAN: WriteFrame ID 123 data 01-02-03: {0}", can.WriteFrame(0, false, 0x123, new byte[] { 1, 2, 3 }, 100));
            FlexCAN.CANFrame[] frames = can.ReadFIFO(100);
            foreach (FlexCAN.CANFrame frame in frames ?? new FlexCAN.CANFrame[0])
            {
                Console.WriteLine("FlexCAN: ReadFIFO: ID {0:X} data {1}", frame.ID, BitConverter.ToString(frame.Data));
            }
        }
    }
}
