/*
 * Wraps a native I2C library behind a handle that the constructor opens from a device name.
 * Dispose closes the handle, or the finalizer does if Dispose was never called. Properties forward
 * to get and set calls on that handle and discard the native status codes. Every transfer method
 * follows one pattern: fill internalI2CPacket entries, pin each managed buffer and a status int
 * with GCHandle, copy the packets into an unmanaged block, call I2CTransfer, then free the pins
 * and the block. Register reads pair a write packet carrying the register address with a read
 * packet in a single transfer.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ManagedWrappers.I2C
{
    /// <summary>
    /// Dispose closes the native handle deterministically; without it, the finalizer closes the
    /// handle when the object is collected.
    /// </summary>
    public sealed class I2C : IDisposable
    {
        #region Public Members

        #region Constructor / Destructor

        public I2C(string deviceName)
        {
            // A zero handle means the open failed. Initialized reports this, while the other
            // members pass the handle to native calls without checking it.
            i2cHandle = I2COpenHandle(deviceName);
            return;
        }

        ~I2C()
        {
            // Runs when the object is collected if Dispose was not called first.
            I2CCloseHandle(i2cHandle);
            return;
        }

        /// <summary>
        ///     Closes the channel handle
        /// </summary>
        public void Dispose()
        {
            // Closing the handle, zeroing the field and suppressing finalization keep the handle
            // from being closed a second time, either by the finalizer or by a repeated Dispose.
            if (IntPtr.Zero != i2cHandle)
            {
                I2CCloseHandle(i2cHandle);
                i2cHandle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// True only while a nonzero handle is held, so it turns false after Dispose.
        /// </summary>
        public bool Initialized
        {
            get
            {
                return (System.IntPtr.Zero != i2cHandle);
            }
        }

        public bool Master
        {
            get
            {
                bool bRetVal;
                // The status code from I2CIsMaster is discarded, and only the out value is
                // returned.
                I2CIsMaster(i2cHandle, out bRetVal);
                return bRetVal;
            }
            set
            {
                // true switches to master mode and false to slave mode, each through its own
                // native call.
                if (value)
                    I2CSetMasterMode(i2cHandle);
                else
                    I2CSetSlaveMode(i2cHandle);
            }
        }

        public ushort Clockrate
        {
            get
            {
                ushort retVal;
                // The clock rate is a 16-bit value, and the native status is discarded, as in the
                // other getters.
                I2CGetClockRate(i2cHandle, out retVal);
                return retVal;
            }
            set
            {
                I2CSetClockRate(i2cHandle, value);
            }
        }

        /// <summary>
        /// Write-only: no getter exists to read the frequency back.
        /// </summary>
        public uint Frequency
        {
            set
            {
                I2CSetFrequency(i2cHandle, value);
            }
        }

        public byte Address
        {
            get
            {
                byte retVal;
                // Reads this controller's own address, which differs from the devAddress passed to
                // the transfer methods.
                I2CGetSelfAddr(i2cHandle, out retVal);
                return retVal;
            }
            set
            {
                I2CSetSelfAddr(i2cHandle, value);
            }
        }

        public bool SlaveEnabled
        {
            set
            {
                if (value)
                    I2CEnableSlave(i2cHandle);
                else
                    I2CDisableSlave(i2cHandle);
            }
        }

        public uint SlaveSize
        {
            get
            {
                uint retVal;
                I2CGetSlaveSize(i2cHandle, out retVal);
                return retVal;
            }
            set
            {
                I2CSetSlaveSize(i2cHandle, value);
            }
        }

        public string SlaveText
        {
            get
            {
                // A 250-character buffer is passed along with that capacity. The length reported
                // in len is not used; the string comes from the StringBuilder's contents.
                StringBuilder retVal = new StringBuilder(250);
                uint len;
                I2CGetSlaveText(i2cHandle, retVal, 250, out len);
                return retVal.ToString();
            }
            set
            {
                // value.Length counts UTF-16 chars, matching CharSet.Unicode. A null value throws
                // NullReferenceException before the native call.
                I2CSetSlaveText(i2cHandle, value, (uint)value.Length);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sends one write packet holding the register address followed by the value; for example,
        /// register 0x10 and value 0x55 become the two bytes {0x10, 0x55}.
        /// </summary>
        public bool WriteI2CRegister(byte devAddress,
                                     byte regAddress,
                                     byte regValue)
        {
            bool retVal;
            int  result = 0;
            internalI2CPacket[] i2cPacket = new internalI2CPacket[1];
            byte[] txBuffer = new byte[2] { regAddress, regValue };

            // Populate I2CPacket for write command
            i2cPacket[0].address = devAddress;
            i2cPacket[0].readwrite = (byte)ReadWrite.WRITE;
            // Pinning keeps the buffer's address fixed while the native transfer reads it.
            GCHandle pinnedAddress = GCHandle.Alloc(txBuffer,
                                                    GCHandleType.Pinned);
            i2cPacket[0].buffer = pinnedAddress.AddrOfPinnedObject();
            i2cPacket[0].bufferLength = (ushort)(txBuffer.Length);

            // Alloc boxes the int, so the packet points at a pinned heap copy of result rather
            // than at the local variable.
            GCHandle pinnedResult = GCHandle.Alloc(result, GCHandleType.Pinned);
            i2cPacket[0].result = pinnedResult.AddrOfPinnedObject();

            // Populate I2CTransferBlocks
            internalI2CTransferBlock i2cTransferBlock = new internalI2CTransferBlock();
            // The native call takes an unmanaged array of packets, so one block of SizeOf(packet)
            // * count bytes is allocated and each packet is copied into it in order.
            i2cTransferBlock.packets = Marshal.AllocHGlobal(
                    Marshal.SizeOf(i2cPacket[0]) * i2cPacket.Length);
            // Pointer arithmetic through ToInt64 holds both 32-bit and 64-bit addresses.
            long ptr = i2cTransferBlock.packets.ToInt64();
            for (int i = 0; i < i2cPacket.Length; i++)
            {
                // fDeleteOld is false because the memory comes fresh from AllocHGlobal and holds
                // no previous structure to release.
                Marshal.StructureToPtr(i2cPacket[i], (IntPtr)ptr, false);
                ptr += Marshal.SizeOf(i2cPacket[i]);
            }
            // count tells the native side how many packets follow the pointer. The transfer result
            // is then taken as success whenever it is nonzero.
            i2cTransferBlock.count = i2cPacket.Length;

            // Write data
            retVal = (0 != I2CTransfer(i2cHandle, ref i2cTransferBlock));

            // Cleanup
            pinnedAddress.Free();
            pinnedResult.Free();
            // The packet block is freed only after I2CTransfer returns, like the pins above,
            // because the native side reads through all of them during the call.
            Marshal.FreeHGlobal(i2cTransferBlock.packets);

            return retVal;
        }

        /// <summary>
        /// Write-then-read: packet 0 sends the one-byte register address, and packet 1 reads one
        /// byte back from the same device in the same transfer.
        /// </summary>
        public bool ReadI2CRegister(byte devAddress,
                                    byte regAddress,
                                    out byte regValue)
        {
            bool retVal = false;
            int  result = 0;
            regValue = 0;
            ushort bufferLength;
            internalI2CPacket[] i2cPacket = new internalI2CPacket[2];

            // Populate I2CPacket for write command
            i2cPacket[0].address = devAddress;
            i2cPacket[0].readwrite = (byte)ReadWrite.WRITE;
            // Alloc boxes regAddress, so the pointer refers to a pinned one-byte copy;
            // SizeOf(byte) makes the bufferLength 1.
            GCHandle handleAddr = GCHandle.Alloc(regAddress, GCHandleType.Pinned);
            i2cPacket[0].buffer = handleAddr.AddrOfPinnedObject();
            bufferLength = (ushort)(Marshal.SizeOf(regAddress));
            i2cPacket[0].bufferLength = bufferLength;

            GCHandle handleAddrResult = GCHandle.Alloc(result, GCHandleType.Pinned);
            i2cPacket[0].result = handleAddrResult.AddrOfPinnedObject();

            // Populate I2CPacket for read data
            i2cPacket[1].address = devAddress;
            i2cPacket[1].readwrite = (byte)ReadWrite.READ;
            // regValue is boxed as well, so the device writes into that heap copy and not into the
            // out parameter; the value is copied out further down.
            GCHandle handleRead = GCHandle.Alloc(regValue, GCHandleType.Pinned);
            i2cPacket[1].buffer = handleRead.AddrOfPinnedObject();
            bufferLength = (ushort)(Marshal.SizeOf(regValue));
            i2cPacket[1].bufferLength = bufferLength;

            // The read packet gets its own pinned copy of result, separate from the write packet's
            // copy.
            GCHandle handleResult = GCHandle.Alloc(result, GCHandleType.Pinned);
            i2cPacket[1].result = handleResult.AddrOfPinnedObject();

            // Populate I2CTransferBlock
            internalI2CTransferBlock i2cTransferBlock = new internalI2CTransferBlock();
            i2cTransferBlock.packets = Marshal.AllocHGlobal(
                Marshal.SizeOf(i2cPacket[0]) * i2cPacket.Length);
            long ptr = i2cTransferBlock.packets.ToInt64();
            for (int i = 0; i < i2cPacket.Length; i++)
            {
                Marshal.StructureToPtr(i2cPacket[i], (IntPtr)ptr, false);
                ptr += Marshal.SizeOf(i2cPacket[i]);
            }
            i2cTransferBlock.count = i2cPacket.Length;

            // Read data
            retVal = (0 != I2CTransfer(i2cHandle, ref i2cTransferBlock));
            // The byte is read from the pinned box before handleRead is freed, because after Free
            // that address is no longer valid.
            if (retVal)
                regValue = Marshal.ReadByte(i2cPacket[1].buffer);

            // Cleanup
            handleAddr.Free();
            handleAddrResult.Free();
            handleRead.Free();
            handleResult.Free();
            Marshal.FreeHGlobal(i2cTransferBlock.packets);

            return retVal;
        }

        // Overload with 16 bit
        public bool WriteI2CRegister(byte devAddress,
                                     ushort regAddress,
                                     ushort regValue)
        {
            bool retVal;
            int  result = 0;
            internalI2CPacket[] i2cPacket = new internalI2CPacket[1];
            byte[] txBuffer = new byte[4];
            // BitConverter emits bytes in host order. On a little-endian host, register 0x1234 and
            // value 0xABCD give {0x34, 0x12, 0xCD, 0xAB}: the two address bytes followed by the
            // two value bytes, 4 in all.
            byte[] bAddress = BitConverter.GetBytes(regAddress);
            byte[] bData = BitConverter.GetBytes(regValue);
            Array.Copy(bAddress, txBuffer, bAddress.Length);
            Array.Copy(bData, 0, txBuffer, bAddress.Length, bData.Length);

            // Populate I2CPacket for write command
            i2cPacket[0].address = devAddress;
            i2cPacket[0].readwrite = (byte)ReadWrite.WRITE;
            GCHandle pinnedAddress = GCHandle.Alloc(txBuffer,
                                                    GCHandleType.Pinned);
            i2cPacket[0].buffer = pinnedAddress.AddrOfPinnedObject();
            i2cPacket[0].bufferLength = (ushort)(txBuffer.Length);

            GCHandle pinnedResult = GCHandle.Alloc(result, GCHandleType.Pinned);
            i2cPacket[0].result = pinnedResult.AddrOfPinnedObject();

            // Populate I2CTransferBlocks
            internalI2CTransferBlock i2cTransferBlock = new internalI2CTransferBlock();
            i2cTransferBlock.packets = Marshal.AllocHGlobal(
                    Marshal.SizeOf(i2cPacket[0]) * i2cPacket.Length);
            long ptr = i2cTransferBlock.packets.ToInt64();
            for (int i = 0; i < i2cPacket.Length; i++)
            {
                Marshal.StructureToPtr(i2cPacket[i], (IntPtr)ptr, false);
                ptr += Marshal.SizeOf(i2cPacket[i]);
            }
            i2cTransferBlock.count = i2cPacket.Length;

            // Write data
            retVal = (0 != I2CTransfer(i2cHandle, ref i2cTransferBlock));

            // Cleanup
            pinnedAddress.Free();
            pinnedResult.Free();
            Marshal.FreeHGlobal(i2cTransferBlock.packets);

            return retVal;
        }

        // Overload with 16 bit
        public bool ReadI2CRegister(byte devAddress,
                                    ushort regAddress,
                                    out ushort regValue)
        {
            // The same write-then-read as the byte form, but with two bytes in each direction.
            bool retVal = false;
            int  result = 0;
            regValue = 0;
            ushort bufferLength;
            internalI2CPacket[] i2cPacket = new internalI2CPacket[2];

            // Populate I2CPacket for write command
            i2cPacket[0].address = devAddress;
            i2cPacket[0].readwrite = (byte)ReadWrite.WRITE;
            // The ushort is boxed and pinned, so its two bytes go out in host order; for example,
            // 0x1234 goes out as 0x34, 0x12 on a little-endian host.
            GCHandle handleAddr = GCHandle.Alloc(regAddress, GCHandleType.Pinned);
            i2cPacket[0].buffer = handleAddr.AddrOfPinnedObject();
            bufferLength = (ushort)(Marshal.SizeOf(regAddress));
            i2cPacket[0].bufferLength = bufferLength;

            GCHandle handleAddrResult = GCHandle.Alloc(result, GCHandleType.Pinned);
            i2cPacket[0].result = handleAddrResult.AddrOfPinnedObject();

            // Populate I2CPacket for read data
            i2cPacket[1].address = devAddress;
            i2cPacket[1].readwrite = (byte)ReadWrite.READ;
            // As in the byte read, the boxed copy receives the data, and SizeOf(ushort) makes the
            // read length 2.
            GCHandle handleRead = GCHandle.Alloc(regValue, GCHandleType.Pinned);
            i2cPacket[1].buffer = handleRead.AddrOfPinnedObject();
            bufferLength = (ushort)(Marshal.SizeOf(regValue));
            i2cPacket[1].bufferLength = bufferLength;

            GCHandle handleResult = GCHandle.Alloc(result, GCHandleType.Pinned);
            i2cPacket[1].result = handleResult.AddrOfPinnedObject();

            // Populate I2CTransferBlock
            internalI2CTransferBlock i2cTransferBlock = new internalI2CTransferBlock();
            i2cTransferBlock.packets = Marshal.AllocHGlobal(
                Marshal.SizeOf(i2cPacket[0]) * i2cPacket.Length);
            long ptr = i2cTransferBlock.packets.ToInt64();
            for (int i = 0; i < i2cPacket.Length; i++)
            {
                Marshal.StructureToPtr(i2cPacket[i], (IntPtr)ptr, false);
                ptr += Marshal.SizeOf(i2cPacket[i]);
            }
            i2cTransferBlock.count = i2cPacket.Length;

            // Read data
            retVal = (0 != I2CTransfer(i2cHandle, ref i2cTransferBlock));
            // ReadInt16 reads the two received bytes in host order. The cast to ushort keeps the
            // bit pattern, so 0xFFFF, read as -1, becomes 65535.
            if (retVal)
                regValue = (ushort)Marshal.ReadInt16(i2cPacket[1].buffer);

            // Cleanup
            handleAddr.Free();
            handleAddrResult.Free();
            handleRead.Free();
            handleResult.Free();
            Marshal.FreeHGlobal(i2cTransferBlock.packets);

            return retVal;
        }

        /// <summary>
        /// Writes the caller's array as one packet. The array itself is pinned, so no copy is made.
        /// </summary>
        public bool WriteI2CData(byte devAddress,
                                 byte[]  data)
        {
            bool retVal;
            int  result = 0;
            internalI2CPacket[] i2cPacket = new internalI2CPacket[1];

            // Populate I2CPacket for write command
            i2cPacket[0].address = devAddress;
            i2cPacket[0].readwrite = (byte)ReadWrite.WRITE;
            GCHandle pinnedAddress = GCHandle.Alloc(data, GCHandleType.Pinned);
            i2cPacket[0].buffer = pinnedAddress.AddrOfPinnedObject();
            // bufferLength is a ushort, so data.Length must be at most 65535; the cast keeps only
            // the low 16 bits.
            i2cPacket[0].bufferLength = (ushort)(data.Length);

            GCHandle pinnedResult = GCHandle.Alloc(result, GCHandleType.Pinned);
            i2cPacket[0].result = pinnedResult.AddrOfPinnedObject();

            // Populate I2CTransferBlocks
            internalI2CTransferBlock i2cTransferBlock = new internalI2CTransferBlock();
            i2cTransferBlock.packets = Marshal.AllocHGlobal(
                    Marshal.SizeOf(i2cPacket[0]) * i2cPacket.Length);
            long ptr = i2cTransferBlock.packets.ToInt64();
            for (int i = 0; i < i2cPacket.Length; i++)
            {
                Marshal.StructureToPtr(i2cPacket[i], (IntPtr)ptr, false);
                ptr += Marshal.SizeOf(i2cPacket[i]);
            }
            i2cTransferBlock.count = i2cPacket.Length;

            // Write data
            retVal = (0 != I2CTransfer(i2cHandle, ref i2cTransferBlock));

            // Cleanup
            pinnedAddress.Free();
            pinnedResult.Free();
            Marshal.FreeHGlobal(i2cTransferBlock.packets);

            return retVal;
        }

        /// <summary>
        /// Reads into the caller's array in place. Arrays are pinned directly rather than boxed, so
        /// received bytes land in data itself and nothing has to be copied out, unlike in the
        /// register reads.
        /// </summary>
        public bool ReadI2CData(byte devAddress,
                                byte[]  data)
        {
            bool retVal = false;
            int  result = 0;
            internalI2CPacket[] i2cPacket = new internalI2CPacket[1];

            // Populate I2CPacket for read data
            i2cPacket[0].address = devAddress;
            i2cPacket[0].readwrite = (byte)ReadWrite.READ;
            GCHandle handleRead = GCHandle.Alloc(data, GCHandleType.Pinned);
            i2cPacket[0].buffer = handleRead.AddrOfPinnedObject();
            // The read length is data.Length, so an empty array requests a zero-length read.
            i2cPacket[0].bufferLength = (ushort)(data.Length);

            GCHandle handleResult = GCHandle.Alloc(result, GCHandleType.Pinned);
            i2cPacket[0].result = handleResult.AddrOfPinnedObject();

            // Populate I2CTransferBlock
            internalI2CTransferBlock i2cTransferBlock = new internalI2CTransferBlock();
            i2cTransferBlock.packets = Marshal.AllocHGlobal(
                Marshal.SizeOf(i2cPacket[0]) * i2cPacket.Length);
            long ptr = i2cTransferBlock.packets.ToInt64();
            for (int i = 0; i < i2cPacket.Length; i++)
            {
                Marshal.StructureToPtr(i2cPacket[i], (IntPtr)ptr, false);
                ptr += Marshal.SizeOf(i2cPacket[i]);
            }
            i2cTransferBlock.count = i2cPacket.Length;

            // Read data
            retVal = (0 != I2CTransfer(i2cHandle, ref i2cTransferBlock));

            // Cleanup
            handleRead.Free();
            handleResult.Free();
            Marshal.FreeHGlobal(i2cTransferBlock.packets);

            return retVal;
        }

        #endregion

        #endregion

        #region Private Members

        #region Member Variables

        /// <summary>
        /// IntPtr.Zero means no handle is held, and Dispose resets the field to this value.
        /// </summary>
        private IntPtr i2cHandle = IntPtr.Zero;

        #endregion

        #region I2C Packet Structure

        /// <summary>
        /// Copied into the packet block with StructureToPtr in field order. buffer and result hold
        /// addresses of pinned managed objects.
        /// </summary>
        private struct internalI2CPacket
        {
            public byte address;
            public byte readwrite;
            public IntPtr buffer;
            public ushort bufferLength;
            public IntPtr result;
        };

        /// <summary>
        /// Stored as a byte in internalI2CPacket.readwrite.
        /// </summary>
        private enum ReadWrite : byte
        {
            WRITE = 1,
            READ  = 2
        }

        /// <summary>
        /// Passed by ref to I2CTransfer: packets points at the unmanaged packet array, and count
        /// gives its length.
        /// </summary>
        private struct internalI2CTransferBlock
        {
            public IntPtr packets;
            public int count;
        };

        #endregion

        #region DLL Import Calls

        /// <summary>
        /// CharSet.Unicode marshals deviceName as a UTF-16 string.
        /// </summary>
        [DllImport("i2csdk.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr I2COpenHandle(string deviceName);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CCloseHandle(IntPtr i2cHandle);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CSetSlaveMode(IntPtr i2cHandle);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CSetMasterMode(IntPtr i2cHandle);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CIsMaster(IntPtr i2cHandle,
                                                out bool isMaster);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CIsSlave(IntPtr i2cHandle,
                                               out bool isSlave);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CGetClockRate(IntPtr i2cHandle,
                                                    out UInt16 clockRate);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CSetClockRate(IntPtr i2cHandle,
                                                    UInt16 clockRate);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CSetFrequency(IntPtr i2cHandle,
                                                    UInt32 frequency);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CSetSelfAddr(IntPtr i2cHandle,
                                                   byte selfAddr);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CGetSelfAddr(IntPtr i2cHandle,
                                                   out byte selfAddr);

        /// <summary>
        /// Returns an Int32 status, and the transfer methods treat any nonzero value as success.
        /// </summary>
        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CTransfer(IntPtr i2cHandle,
                                                ref internalI2CTransferBlock
                                                i2cTransferBlock);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CReset(IntPtr i2cHandle);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CEnableSlave(IntPtr i2cHandle);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CDisableSlave(IntPtr i2cHandle);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CGetSlaveSize(IntPtr i2cHandle,
                                                    out UInt32 size);

        [DllImport("i2csdk.dll", SetLastError = true)]
        private static extern Int32 I2CSetSlaveSize(IntPtr i2cHandle,
                                                    UInt32 size);

        /// <summary>
        /// textBuf is filled by the native side, and its capacity is passed as bufSize.
        /// </summary>
        [DllImport("i2csdk.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern Int32 I2CGetSlaveText(IntPtr i2cHandle,
                                                    StringBuilder textBuf,
                                                    UInt32 bufSize,
                                                    out UInt32 textLen);

        [DllImport("i2csdk.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern Int32 I2CSetSlaveText(IntPtr i2cHandle,
                                                    string textBuf,
                                                    UInt32 textLen);

        #endregion

        #endregion
    }
}
