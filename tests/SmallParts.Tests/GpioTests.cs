/*
 * Checks GPIO behavior through the GPIO wrapper and the files the driver keeps in a fresh state
 * folder. The first test runs USBReconn.exe and reads gpio.log, where each line is a timestamp
 * followed by port, pin and level. The second sets and reads back a pin configuration and an
 * output level. It then reads an input level driven through gpio.inputs, and checks the error code
 * given for a port number outside the enum.
 */
using System.IO;
using System.Linq;
using ManagedWrappers.GPIO;
using Xunit;

namespace SmallParts.Tests
{
    public class GpioTests
    {
        [Fact]
        public void UsbReconnDrivesPB10LowFor100Ms()
        {
            string dir = StubState.NewFolder();
            string output;

            Assert.Equal(0, StubState.RunExe("USBReconn.exe", "", out output));

            // Each line is split on spaces into timestamp, port, pin and level; Skip(1) drops the
            // timestamp before the comparisons.
            string[][] writes = File.ReadAllLines(Path.Combine(dir, "gpio.log")).Select(l => l.Split(' ')).ToArray();
            Assert.Equal(2, writes.Length);
            Assert.Equal(new[] { "PORT_2", "PIN_10", "0" }, writes[0].Skip(1));
            Assert.Equal(new[] { "PORT_2", "PIN_10", "1" }, writes[1].Skip(1));
            // The low time is the difference of the two timestamps; the range allows up to 300
            // above the 100 the test name states.
            long gap = long.Parse(writes[1][0]) - long.Parse(writes[0][0]);
            Assert.InRange(gap, 100, 400);

            // The pin drives the hub's power line only as an output.
            GpioConfig config = new GpioConfig(new Gpio(GpioPort.PORT_2, GpioPin.PIN_10));
            // GetConfig fills the struct passed by ref and returns 0 on success.
            Assert.Equal(0, GPIO.Instance.GetConfig(ref config));
            Assert.Equal(GpioDir.DIR_OUT, config.Direction);
        }

        [Fact]
        public void ConfigLevelsAndInputsRoundTripThroughTheDriver()
        {
            string dir = StubState.NewFolder();
            Gpio output = new Gpio(GpioPort.PORT_5, GpioPin.PIN_11);
            GpioConfig config = new GpioConfig(output, GpioDir.DIR_OUT, GpioIntr.INTR_NONE, GpioLoopback.LOOPBACK_DISABLE,
                GpioSlew.SLEW_FAST, GpioDrive.DRIVE_HIGH, GpioOpendrain.OPENDRAIN_DISABLE, GpioPull.PULL_NONE,
                GpioHysteresis.HYSTERESIS_ENABLE, GpioVoltage.VOLTAGE_3V3);
            Assert.Equal(0, GPIO.Instance.SetConfig(ref config));

            GpioConfig read = new GpioConfig(output);
            Assert.Equal(0, GPIO.Instance.GetConfig(ref read));
            Assert.Equal(GpioDir.DIR_OUT, read.Direction);
            Assert.Equal(GpioSlew.SLEW_FAST, read.Slew);
            Assert.Equal(GpioDrive.DRIVE_HIGH, read.Drive);
            Assert.Equal(GpioHysteresis.HYSTERESIS_ENABLE, read.Hysteresis);

            // An output reads back the level written to it.
            output.Value = 1;
            Assert.Equal(0, GPIO.Instance.WritePin(output));
            output.Value = 0;
            // Value is cleared first, so reading back 1 shows the level came from the driver.
            Assert.Equal(0, GPIO.Instance.ReadPin(ref output));
            Assert.Equal(1u, output.Value);

            // An input reads the level set from outside; one not set reads high.
            Gpio input = new Gpio(GpioPort.PORT_3, GpioPin.PIN_09);
            // With no entry in gpio.inputs, the pin reads 1.
            Assert.Equal(0, GPIO.Instance.ReadPin(ref input));
            Assert.Equal(1u, input.Value);
            // A gpio.inputs line gives port, pin and level; 0 for PORT_3 PIN_09 makes the next
            // read of that pin low.
            File.WriteAllText(Path.Combine(dir, "gpio.inputs"), "PORT_3 PIN_09 0\n");
            Assert.Equal(0, GPIO.Instance.ReadPin(ref input));
            Assert.Equal(0u, input.Value);

            // A port the board lacks is refused with the driver's error code.
            Gpio bad = new Gpio((GpioPort)9, GpioPin.PIN_00);
            // The driver's Win32 error comes back as the method's int result.
            Assert.Equal((int)Win32Error.ERROR_INVALID_PARAMETER, GPIO.Instance.ReadPin(ref bad));
        }
    }
}
