/*
 * Exercises the SPI, I2C and CAN wrappers of ManagedWrappers against the drivers the tests run on.
 * I2C and CAN first get a fresh state folder from StubState.NewFolder. SPI and CAN are checked in
 * loopback, where what is sent comes back. I2C checks that register writes are kept per device
 * address and are seen by a second handle on the same bus.
 */
using ManagedWrappers.ECSPI;
using ManagedWrappers.FlexCAN;
using ManagedWrappers.I2C;
using Xunit;

namespace SmallParts.Tests
{
    /// <summary>
    /// The board's buses through ManagedWrappers over the driver stand-ins.
    /// </summary>
    public class BusTests
    {
        [Fact]
        public void SpiExchangeInLoopbackReceivesWhatItSent()
        {
            ECSPI spi = new ECSPI(0);
            spi.Loopback = true;
            Assert.True(spi.Loopback);

            // In loopback the three bytes come back unchanged and in order.
            Assert.Equal(new byte[] { 0xA5, 0x01, 0xFE }, spi.Exchange(ECSPI_SS.SS2, new byte[] { 0xA5, 0x01, 0xFE }, 8, 100));
        }

        [Fact]
        public void I2cRegistersWrittenAreReadBackPerDeviceAddress()
        {
            StubState.NewFolder();
            I2C bus = new I2C("I2C2:");
            Assert.True(bus.Initialized);
            Assert.True(bus.WriteI2CRegister((byte)0x50, (byte)0x10, (byte)0x2A));
            Assert.True(bus.WriteI2CRegister((byte)0x51, (byte)0x10, (byte)0x55));

            // Another handle on the bus reads the same devices.
            byte value;
            Assert.True(new I2C("I2C2:").ReadI2CRegister((byte)0x50, (byte)0x10, out value));
            Assert.Equal(0x2A, value);
            Assert.True(bus.ReadI2CRegister((byte)0x51, (byte)0x10, out value));
            Assert.Equal(0x55, value);

            // A bus name the driver does not serve leaves the handle uninitialized.
            Assert.False(new I2C("I2C7:").Initialized);
        }

        [Fact]
        public void CanFrameSentInLoopbackIsReadFromTheFifo()
        {
            StubState.NewFolder();
            FlexCAN can = new FlexCAN(1);
            can.FIFOEnabled = true;

            // Without loopback no node on the bus acknowledges the frame.
            Assert.Equal(FlexCAN.ReturnValues.ERROR_TIMEOUT, can.WriteFrame(0, false, 0x7FF, new byte[] { 1 }, 10));

            can.Loopback = true;
            // 0x1ABCDEF is above the 11-bit standard limit of 0x7FF, so it is sent with the
            // extended flag set to true.
            Assert.Equal(FlexCAN.ReturnValues.ERROR_SUCCESS, can.WriteFrame(0, true, 0x1ABCDEF, new byte[] { 9, 8, 7 }, 10));
            FlexCAN.CANFrame[] frames = can.ReadFIFO(100);

            FlexCAN.CANFrame frame = Assert.Single(frames);
            Assert.Equal(0x1ABCDEFu, frame.ID);
            Assert.True(frame.ExtendedFrame);
            Assert.Equal(new byte[] { 9, 8, 7 }, frame.Data);
            // Once its single frame has been read, the FIFO is empty and ReadFIFO gives null
            // rather than an empty array.
            Assert.Null(can.ReadFIFO(10));
        }
    }
}
