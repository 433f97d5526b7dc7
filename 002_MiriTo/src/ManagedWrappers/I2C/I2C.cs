/*
 * Wraps a native I2C driver library through P/Invoke: a channel is opened by device name, its
 * mode, clock, address and slave settings are exposed as properties, and register and raw-data
 * transfers are run through one native call. Each transfer method builds an array of packet
 * structs whose buffer and result fields point at pinned managed objects, copies those packets
 * back to back into one unmanaged block, and hands the block and its count to I2CTransfer. Every
 * member uses the single handle opened in the constructor. Dispose closes it and stops the
 * finalizer, which otherwise closes it on collection.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ManagedWrappers.I2C
{
    /// <summary>
    /// Owns one native channel handle for its lifetime, and each transfer frees its own pinned
    /// handles and unmanaged block before returning.
    /// </summary>
    public sealed class I2C : IDisposable
    {
        /// <summary>
        /// Direction codes stored in a packet's readwrite byte: WRITE is 1, and READ follows as 2.
        /// </summary>
        private enum ReadWrite : byte
        {
            WRITE = 0x1,
            READ
        }

        #region Structure Definitions
        /// <summary>
        /// Per-message record the native transfer reads: target address, direction code, pointer
        /// and length of the data buffer, and a pointer where a per-packet result can be written.
        /// Field order matters because the struct is copied into unmanaged memory with the default
        /// sequential layout.
        /// </summary>
        struct internalI2CPacket
        {
            public Byte address;
            public Byte readwrite;
            public IntPtr buffer;
            /// <summary>
            /// UInt16, so a longer array keeps only the low 16 bits of its length when cast in; for
            /// example, 70000 bytes becomes 4464.
            /// </summary>
            public UInt16 bufferLength;
            public IntPtr result;
        }

        /// <summary>
        /// Block handed to I2CTransfer: a pointer to a contiguous run of packet structs and the
        /// number of packets in it.
        /// </summary>
        struct internalI2CTransferBlock
        {
            public IntPtr packets;
            public int count;
        }
        #endregion Structure Definitions

        #region Native Function Definitions
        /// <summary>
        /// Unicode marshalling passes the device name as UTF-16; the returned pointer becomes the
        /// shared handle.
        /// </summary>
        [DllImport("i2csdk.dll", EntryPoint = "I2COpenHandle", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr I2COpenHandle(String deviceName);

        [DllImport("i2csdk.dll", EntryPoint = "I2CCloseHandle", SetLastError = true)]
        private static extern int I2CCloseHandle(IntPtr i2cHandle);

        [DllImport("i2csdk.dll", EntryPoint = "I2CSetSlaveMode", SetLastError = true)]
        private static extern int I2CSetSlaveMode(IntPtr i2cHandle);

        [DllImport("i2csdk.dll", EntryPoint = "I2CSetMasterMode", SetLastError = true)]
        private static extern int I2CSetMasterMode(IntPtr i2cHandle);

        [DllImport("i2csdk.dll", EntryPoint = "I2CIsMaster", SetLastError = true)]
        private static extern int I2CIsMaster(IntPtr i2cHandle, out bool isMaster);

        [DllImport("i2csdk.dll", EntryPoint = "I2CIsSlave", SetLastError = true)]
        private static extern int I2CIsSlave(IntPtr i2cHandle, out bool isSlave);

        [DllImport("i2csdk.dll", EntryPoint = "I2CGetClockRate", SetLastError = true)]
        private static extern int I2CGetClockRate(IntPtr i2cHandle, out UInt16 clockRate);

        [DllImport("i2csdk.dll", EntryPoint = "I2CSetClockRate", SetLastError = true)]
        private static extern int I2CSetClockRate(IntPtr i2cHandle, UInt16 clockRate);

        [DllImport("i2csdk.dll", EntryPoint = "I2CSetFrequency", SetLastError = true)]
        private static extern int I2CSetFrequency(IntPtr i2cHandle, UInt32 frequency);

        [DllImport("i2csdk.dll", EntryPoint = "I2CSetSelfAddr", SetLastError = true)]
        private static extern int I2CSetSelfAddr(IntPtr i2cHandle, byte selfAddr);

        [DllImport("i2csdk.dll", EntryPoint = "I2CGetSelfAddr", SetLastError = true)]
        private static extern int I2CGetSelfAddr(IntPtr i2cHandle, out byte selfAddr);

        /// <summary>
        /// Runs every packet in the block; the wrappers below treat a nonzero return as success.
        /// </summary>
        [DllImport("i2csdk.dll", EntryPoint = "I2CTransfer", SetLastError = true)]
        private static extern int I2CTransfer(IntPtr i2cHandle, ref internalI2CTransferBlock i2cTransferBlock);

        [DllImport("i2csdk.dll", EntryPoint = "I2CReset", SetLastError = true)]
        private static extern int I2CReset(IntPtr i2cHandle);

        [DllImport("i2csdk.dll", EntryPoint = "I2CEnableSlave", SetLastError = true)]
        private static extern int I2CEnableSlave(IntPtr i2cHandle);

        [DllImport("i2csdk.dll", EntryPoint = "I2CDisableSlave", SetLastError = true)]
        private static extern int I2CDisableSlave(IntPtr i2cHandle);

        [DllImport("i2csdk.dll", EntryPoint = "I2CGetSlaveSize", SetLastError = true)]
        private static extern int I2CGetSlaveSize(IntPtr i2cHandle, out UInt32 size);

        [DllImport("i2csdk.dll", EntryPoint = "I2CSetSlaveSize", SetLastError = true)]
        private static extern int I2CSetSlaveSize(IntPtr i2cHandle, UInt32 size);

        [DllImport("i2csdk.dll", EntryPoint = "I2CGetSlaveText", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern int I2CGetSlaveText(IntPtr i2cHandle, StringBuilder textBuf, UInt32 bufSize, out UInt32 textLen);

        [DllImport("i2csdk.dll", EntryPoint = "I2CSetSlaveText", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern int I2CSetSlaveText(IntPtr i2cHandle, string textBuf, UInt32 textLen);
        #endregion Native Function Definitions

        /// <summary>
        /// Shared by every member; IntPtr.Zero means not opened or already disposed.
        /// </summary>
        private IntPtr i2cHandle = IntPtr.Zero;

        /// <summary>
        ///     Default constructor
        /// </summary>
        /// <param name="deviceName">Channel device name i.g. I2C1:</param>
        public I2C(String deviceName)
        {
            // Not checked here; if the native open returns zero, Initialized reports false.
            i2cHandle = I2COpenHandle(deviceName);
        }

        /// <summary>
        ///    Deconstructor 
        /// </summary>
        ~I2C()
        {
            // Runs when the object is collected if Dispose was not called first.
            I2CCloseHandle(i2cHandle);
        }

        /// <summary>
        ///     Closes the channel handle
        /// </summary>
        public void Dispose()
        {
            // The zero check makes repeated Dispose calls harmless: the first call closes and
            // clears the handle, and later calls skip the close.
            if (IntPtr.Zero != i2cHandle)
            {
                I2CCloseHandle(i2cHandle);
                i2cHandle = IntPtr.Zero;
            }
            // Keeps the finalizer from running, so no close call is made after Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Indicated if the I2C channel has been initialized properly and is in use
        /// </summary>
        public Boolean Initialized
        {
            get { return IntPtr.Zero != i2cHandle; }
        }

        /// <summary>
        ///     Mode of I2C channel: Master or slave
        /// </summary>
        public bool Master
        {
            set
            {
                // true selects master mode and false selects slave mode; there is no separate off
                // state on this property.
                if (value)
                {
                    I2CSetMasterMode(i2cHandle);
                }
                else
                {
                    I2CSetSlaveMode(i2cHandle);
                }
            }
            // Reads the mode from the driver on every get rather than caching what the setter last
            // wrote.
            get
            {
                bool ret;
                I2CIsMaster(i2cHandle, out ret);
                return ret;
            }
        }

        /// <summary>
        ///     Holds the clock rate that the channel is working with
        /// </summary>
        public UInt16 Clockrate
        {
            set { I2CSetClockRate(i2cHandle, value); }
            get
            {
                UInt16 ret;
                I2CGetClockRate(i2cHandle, out ret);
                return ret;
            }
        }

        /// <summary>
        ///     Frequency of the channel
        /// </summary>
        public UInt32 Frequency
        {
            // Write-only: unlike Clockrate there is no getter, so the frequency can't be read back
            // through this class.
            set { I2CSetFrequency(i2cHandle, value); }
        }

        /// <summary>
        ///     Address promised by the channel to others
        /// </summary>
        public byte Address
        {
            set { I2CSetSelfAddr(i2cHandle, value); }
            get
            {
                byte ret;
                I2CGetSelfAddr(i2cHandle, out ret);
                return ret;
            }
        }

        /// <summary>
        ///     Is the slave mode enabled
        /// </summary>
        public bool SlaveEnabled
        {
            set
            {
                if (value)
                {
                    I2CEnableSlave(i2cHandle);
                }
                else
                {
                    I2CDisableSlave(i2cHandle);
                }
            }
        }

        /// <summary>
        ///     Holds the size that the slave expects on transactions
        /// </summary>
        public uint SlaveSize
        {
            set { I2CSetSlaveSize(i2cHandle, value); }
            get
            {
                UInt32 ret;
                I2CGetSlaveSize(i2cHandle, out ret);
                return ret;
            }
        }

        /// <summary>
        ///     Holds the text that is loaded on for the slave to unload
        /// </summary>
        public string SlaveText
        {
            // The length passed is the string's character count, not a byte count; value must not
            // be null, since its Length is read.
            set { I2CSetSlaveText(i2cHandle, value, (uint)value.Length); }
            get
            {
                // The same 250 is passed as bufSize, so the native side is told it has room for
                // 250 characters; the length it reports in size is not used, and the result is
                // whatever text the builder holds after the call.
                StringBuilder buffer = new StringBuilder(250);
                UInt32 size;

                I2CGetSlaveText(i2cHandle, buffer, 250, out size);

                return buffer.ToString();
            }
        }

        /// <summary>
        ///     Write the specified 8 bit value to the specified 8 bit device register.
        /// </summary>
        /// <param name="devAddress">Device address</param>
        /// <param name="regAddress">Register address</param>
        /// <param name="regValue">Register value</param>
        public bool WriteI2CRegister(byte devAddress, byte regAddress, byte regValue)
        {
            int writeResult = 0;
            internalI2CPacket[] transactions = new internalI2CPacket[1];
            // One write packet carrying two bytes, the register address followed by the value; for
            // example, regAddress 0x10 and regValue 0x05 send 0x10 0x05.
            byte[] writeBuffer = {regAddress, regValue};
            transactions[0].address = devAddress;
            transactions[0].readwrite = (byte)ReadWrite.WRITE;
            // Pinning keeps the array from moving while the native call holds its address; the
            // handle must be freed once the transfer returns.
            GCHandle bufferHandle = GCHandle.Alloc(writeBuffer, GCHandleType.Pinned);
            transactions[0].buffer = bufferHandle.AddrOfPinnedObject();
            transactions[0].bufferLength = (UInt16)writeBuffer.Length;
            // writeResult is an int, so Alloc boxes a copy and pins the box; anything the driver
            // writes goes into that box, not into the local.
            GCHandle resultHandle = GCHandle.Alloc(writeResult, GCHandleType.Pinned);
            transactions[0].result = resultHandle.AddrOfPinnedObject();

            internalI2CTransferBlock transfer = new internalI2CTransferBlock();
            // One unmanaged block sized for all packets laid end to end; it has to be released
            // with FreeHGlobal after the transfer.
            transfer.packets = Marshal.AllocHGlobal(Marshal.SizeOf(transactions[0]) * transactions.Length);
            // ToInt32 would cut an 8-byte pointer of a 64-bit runtime.
            long marshalPtr = transfer.packets.ToInt64();
            for (int i = 0; i < transactions.Length; i++)
            {
                // false for fDeleteOld because the fresh block holds no earlier structure that
                // would need cleaning up.
                Marshal.StructureToPtr(transactions[i], (IntPtr)marshalPtr, false);
                // Advancing by the marshalled struct size places the next packet directly after
                // this one, matching the layout the count describes.
                marshalPtr += Marshal.SizeOf(transactions[i]);
            }
            transfer.count = transactions.Length;

            // Buffers stay pinned until this call returns; only after that are the handles and the
            // packet block freed.
            bool ret = I2CTransfer(i2cHandle, ref transfer) != 0;
            bufferHandle.Free();
            resultHandle.Free();
            Marshal.FreeHGlobal(transfer.packets);
            return ret;
        }

        /// <summary>
        ///     Read the specified 8 bit value from the specified 8 bit device register.
        /// </summary>
        /// <param name="devAddress">Device address</param>
        /// <param name="regAddress">Register address</param>
        /// <param name="regValue">Receives the value at the specified register address</param>
        public bool ReadI2CRegister(byte devAddress, byte regAddress, out byte regValue)
        {
            // An out parameter must be assigned before returning, so regValue is 0 whenever the
            // transfer fails.
            regValue = 0;
            int writeResult = 0;
            int readResult = 0;
            // Two packets in one transfer: a write of the register address, then a read from the
            // same device.
            internalI2CPacket[] transactions = new internalI2CPacket[2];

            transactions[0].address = devAddress;
            transactions[0].readwrite = (byte)ReadWrite.WRITE;
            // regAddress is a byte value, so this pins a boxed copy holding the single address
            // byte; SizeOf then gives a length of 1.
            GCHandle bufferHandle = GCHandle.Alloc(regAddress, GCHandleType.Pinned);
            transactions[0].buffer = bufferHandle.AddrOfPinnedObject();
            transactions[0].bufferLength = (UInt16)Marshal.SizeOf(regAddress);
            GCHandle resultHandle = GCHandle.Alloc(writeResult, GCHandleType.Pinned);
            transactions[0].result = resultHandle.AddrOfPinnedObject();

            transactions[1].address = devAddress;
            transactions[1].readwrite = (byte)ReadWrite.READ;
            // Pins a boxed copy of regValue (still 0) as a one-byte read target; the driver fills
            // that box, not the local variable.
            GCHandle bufferHandle2 = GCHandle.Alloc(regValue, GCHandleType.Pinned);
            transactions[1].buffer = bufferHandle2.AddrOfPinnedObject();
            transactions[1].bufferLength = (UInt16)Marshal.SizeOf(regValue);
            GCHandle resultHandle2 = GCHandle.Alloc(readResult, GCHandleType.Pinned);
            transactions[1].result = resultHandle2.AddrOfPinnedObject();

            internalI2CTransferBlock transfer = new internalI2CTransferBlock();
            transfer.packets = Marshal.AllocHGlobal(Marshal.SizeOf(transactions[0]) * transactions.Length);
            long marshalPtr = transfer.packets.ToInt64();
            for (int i = 0; i < transactions.Length; i++)
            {
                Marshal.StructureToPtr(transactions[i], (IntPtr)marshalPtr, false);
                marshalPtr += Marshal.SizeOf(transactions[i]);
            }
            transfer.count = transactions.Length;

            bool ret = I2CTransfer(i2cHandle, ref transfer) != 0;
            if (ret)
            {
                // Reads the byte back out of the pinned box through the packet's buffer pointer,
                // which is why this must happen before the handles are freed.
                regValue = Marshal.ReadByte(transactions[1].buffer);
            }
            bufferHandle.Free();
            resultHandle.Free();
            bufferHandle2.Free();
            resultHandle2.Free();
            Marshal.FreeHGlobal(transfer.packets);
            return ret;
        }

        /// <summary>
        ///     Write the specified 16 bit value to the specified 16 bit device register.
        /// </summary>
        /// <param name="devAddress">Device address</param>
        /// <param name="regAddress">16bit Register address</param>
        /// <param name="regValue">Value to set at the specified register
        /// address</param>
        public bool WriteI2CRegister(byte devAddress, UInt16 regAddress, UInt16 regValue)
        {
            int writeResult = 0;
            internalI2CPacket[] transactions = new internalI2CPacket[1];
            // Four bytes: two for the register address, then two for the value, each in the byte
            // order BitConverter uses on this machine. On a little-endian system, regAddress
            // 0x1234 and regValue 0xABCD give 34 12 CD AB.
            byte[] writeBuffer = new byte[4];
            byte[] address = BitConverter.GetBytes(regAddress);
            byte[] value = BitConverter.GetBytes(regValue);
            Array.Copy(address, writeBuffer, address.Length);
            Array.Copy(value, 0, writeBuffer, address.Length, value.Length);

            transactions[0].address = devAddress;
            transactions[0].readwrite = (byte)ReadWrite.WRITE;
            GCHandle bufferHandle = GCHandle.Alloc(writeBuffer, GCHandleType.Pinned);
            transactions[0].buffer = bufferHandle.AddrOfPinnedObject();
            transactions[0].bufferLength = (UInt16)writeBuffer.Length;
            GCHandle resultHandle = GCHandle.Alloc(writeResult, GCHandleType.Pinned);
            transactions[0].result = resultHandle.AddrOfPinnedObject();

            internalI2CTransferBlock transfer = new internalI2CTransferBlock();
            transfer.packets = Marshal.AllocHGlobal(Marshal.SizeOf(transactions[0]) * transactions.Length);
            long marshalPtr = transfer.packets.ToInt64();
            for (int i = 0; i < transactions.Length; i++)
            {
                Marshal.StructureToPtr(transactions[i], (IntPtr)marshalPtr, false);
                marshalPtr += Marshal.SizeOf(transactions[i]);
            }
            transfer.count = transactions.Length;

            bool ret = I2CTransfer(i2cHandle, ref transfer) != 0;
            bufferHandle.Free();
            resultHandle.Free();
            Marshal.FreeHGlobal(transfer.packets);
            return ret;
        }

        /// <summary>
        ///     Read the specified 16 bit value from the specified 16 bit device register.
        /// </summary>
        /// <param name="devAddress">Device address</param>
        /// <param name="regAddress">Register address</param>
        /// <param name="regValue">Receives the value at the specified register
        /// address</param>
        public bool ReadI2CRegister(byte devAddress, UInt16 regAddress, out UInt16 regValue)
        {
            regValue = 0;
            int writeResult = 0;
            int readResult = 0;
            internalI2CPacket[] transactions = new internalI2CPacket[2];

            transactions[0].address = devAddress;
            transactions[0].readwrite = (byte)ReadWrite.WRITE;
            // Pins a boxed UInt16, so the write packet sends two address bytes in the machine's
            // own byte order; SizeOf gives a length of 2.
            GCHandle bufferHandle = GCHandle.Alloc(regAddress, GCHandleType.Pinned);
            transactions[0].buffer = bufferHandle.AddrOfPinnedObject();
            transactions[0].bufferLength = (UInt16)Marshal.SizeOf(regAddress);
            GCHandle resultHandle = GCHandle.Alloc(writeResult, GCHandleType.Pinned);
            transactions[0].result = resultHandle.AddrOfPinnedObject();

            transactions[1].address = devAddress;
            transactions[1].readwrite = (byte)ReadWrite.READ;
            // A boxed copy of regValue gives the read packet a two-byte target for the driver to
            // fill.
            GCHandle bufferHandle2 = GCHandle.Alloc(regValue, GCHandleType.Pinned);
            transactions[1].buffer = bufferHandle2.AddrOfPinnedObject();
            transactions[1].bufferLength = (UInt16)Marshal.SizeOf(regValue);
            GCHandle resultHandle2 = GCHandle.Alloc(readResult, GCHandleType.Pinned);
            transactions[1].result = resultHandle2.AddrOfPinnedObject();

            internalI2CTransferBlock transfer = new internalI2CTransferBlock();
            transfer.packets = Marshal.AllocHGlobal(Marshal.SizeOf(transactions[0]) * transactions.Length);
            long marshalPtr = transfer.packets.ToInt64();
            for (int i = 0; i < transactions.Length; i++)
            {
                Marshal.StructureToPtr(transactions[i], (IntPtr)marshalPtr, false);
                marshalPtr += Marshal.SizeOf(transactions[i]);
            }
            transfer.count = transactions.Length;

            bool ret = I2CTransfer(i2cHandle, ref transfer) != 0;
            if (ret)
            {
                // ReadInt16 takes the two bytes in machine byte order, and the cast back to UInt16
                // keeps the bit pattern, so -1 becomes 0xFFFF.
                regValue = (UInt16)Marshal.ReadInt16(transactions[1].buffer);
            }
            bufferHandle.Free();
            resultHandle.Free();
            bufferHandle2.Free();
            resultHandle2.Free();
            Marshal.FreeHGlobal(transfer.packets);
            return ret;
        }

        /// <summary>
        ///     Write the specified data to the specified device.
        /// </summary>
        /// <param name="devAddress">Device address</param>
        /// <param name="data">Data to be written</param>
        public bool WriteI2CData(byte devAddress, byte[] data)
        {
            int writeResult = 0;
            internalI2CPacket[] transactions = new internalI2CPacket[1];

            transactions[0].address = devAddress;
            transactions[0].readwrite = (byte)ReadWrite.WRITE;
            // An array is a reference type, so the caller's own array is pinned with no copy; data
            // must not be null, since its Length is read next.
            GCHandle bufferHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
            transactions[0].buffer = bufferHandle.AddrOfPinnedObject();
            // The whole array is sent; an empty array gives a zero-length write packet.
            transactions[0].bufferLength = (UInt16)data.Length;
            GCHandle resultHandle = GCHandle.Alloc(writeResult, GCHandleType.Pinned);
            transactions[0].result = resultHandle.AddrOfPinnedObject();

            internalI2CTransferBlock transfer = new internalI2CTransferBlock();
            transfer.packets = Marshal.AllocHGlobal(Marshal.SizeOf(transactions[0]) * transactions.Length);
            long marshalPtr = transfer.packets.ToInt64();
            for (int i = 0; i < transactions.Length; i++)
            {
                Marshal.StructureToPtr(transactions[i], (IntPtr)marshalPtr, false);
                marshalPtr += Marshal.SizeOf(transactions[i]);
            }
            transfer.count = transactions.Length;

            bool ret = I2CTransfer(i2cHandle, ref transfer) != 0;
            bufferHandle.Free();
            resultHandle.Free();
            Marshal.FreeHGlobal(transfer.packets);
            return ret;
        }

        /// <summary>
        ///     Read the specified data from the specified device.
        /// </summary>
        /// <param name="devAddress">Device address</param>
        /// <param name="data">Receives the data read</param>
        public bool ReadI2CData(byte devAddress, byte[] data)
        {
            int result = 0;
            internalI2CPacket[] transactions = new internalI2CPacket[1];

            transactions[0].address = devAddress;
            transactions[0].readwrite = (byte)ReadWrite.READ;
            // Pins the caller's array so the driver fills it in place; the number of bytes
            // requested is data.Length.
            GCHandle bufferHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
            transactions[0].buffer = bufferHandle.AddrOfPinnedObject();
            transactions[0].bufferLength = (UInt16)data.Length;
            GCHandle resultHandle = GCHandle.Alloc(result, GCHandleType.Pinned);
            transactions[0].result = resultHandle.AddrOfPinnedObject();


            internalI2CTransferBlock transfer = new internalI2CTransferBlock();
            transfer.packets = Marshal.AllocHGlobal(Marshal.SizeOf(transactions[0]) * transactions.Length);
            long marshalPtr = transfer.packets.ToInt64();
            for (int i = 0; i < transactions.Length; i++)
            {
                Marshal.StructureToPtr(transactions[i], (IntPtr)marshalPtr, false);
                marshalPtr += Marshal.SizeOf(transactions[i]);
            }
            transfer.count = transactions.Length;

            // On success data already holds the bytes read, so nothing has to be copied back here.
            bool ret = I2CTransfer(i2cHandle, ref transfer) != 0;
            bufferHandle.Free();
            resultHandle.Free();
            Marshal.FreeHGlobal(transfer.packets);
            return ret;
        }
    }
}
