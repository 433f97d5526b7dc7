/*
 * Wraps a native FlexCAN controller library for .NET: each instance owns one hardware module
 * index, initializes it on construction and deinitializes it from the finalizer. Managed types
 * (CANFrame, CANPacket, IDTable) are copied field by field into explicitly laid-out structs. Those
 * structs are written into unmanaged memory from Marshal.AllocHGlobal, handed to the native call,
 * then read back and freed. The single-frame helpers WriteFrame, RequestFrame, WriteOnRx and
 * ReadFrame each build a one-element packet array and go through Transfer, while ReadFIFO polls
 * the receive FIFO with its own buffer handling. Configuration properties call the matching native
 * getter or setter on every access instead of caching values.
 */
using System;
using System.Runtime.InteropServices;


namespace ManagedWrappers.FlexCAN
{
    /// <summary>
    /// Instances do not implement IDisposable, so the module is released only when the finalizer
    /// runs, and its lifetime follows garbage collection.
    /// </summary>
    public sealed class FlexCAN
    {
        /// <summary>
        /// This enum wraps all non-success return values
        /// of FlexCAN.
        /// </summary>
        public enum ReturnValues
        {
            /// <summary>
            /// The numbers are the Win32 system error codes of the same names. Values reach this
            /// enum by casting the native dwError field or FlexCANReadFIFO's return. Such a cast
            /// does not validate, so an unlisted code becomes an unnamed enum value rather than an
            /// exception.
            /// </summary>
            ERROR_SUCCESS               = 0,    //Successful execution
            ERROR_INVALID_DATA          = 13,   //The frame data is invalid or points to an invalid memory address
            ERROR_INVALID_PARAMETER     = 87,   //One or more parameters failed validation
            ERROR_INSUFFICIENT_BUFFER   = 122,  //The buffer specified is not large enough to contain the original or requested data
            ERROR_MORE_DATA             = 234,  //The buffer specified is not large enough to contain the original  data, it has been filled with the first part of it
            ERROR_TIMEOUT               = 1460  //The operation timed out
        }

        /// <summary>
        /// This enum wraps the message buffer ID Formats supported
        /// by the FlexCAN module used in the MCIMX31.
        /// </summary>
        public enum MCR_ID_Formats
        {
            /// <summary>
            /// The IDTable.idFormat setter maps FORMAT_A, FORMAT_B and FORMAT_C to table sizes of
            /// 128, 256 and 512 entries, and FORMAT_D to zero entries. As an int-based enum it
            /// marshals as the 4-byte first field of internalIDTable.
            /// </summary>
            FORMAT_A = 0x00,
            FORMAT_B = 0x01,
            FORMAT_C = 0x02,
            FORMAT_D = 0x03
        }

        /// <summary>
        /// This structure contains the necessary fields to transfer
        /// and receive CAN frames.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct internalCANFrame
        {
            /// <summary>
            /// Explicit offsets fix the native layout at 24 bytes: three 4-byte words, two 2-byte
            /// fields and an 8-byte payload at offset 16. Boolean flags travel as 32-bit words
            /// holding 0 or 1 and are read back by testing for non-zero.
            /// </summary>
            [FieldOffset(0)]    public uint bExtended;
            [FieldOffset(4)]    public uint bRemote;
            [FieldOffset(8)]    public uint ui32ID;
            [FieldOffset(12)]   public ushort ui16Timestamp;
            [FieldOffset(14)]   public ushort ui16DataLen;
            /// <summary>
            /// ByValArray with SizeConst 8 embeds the payload inline. Transfer always assigns a
            /// fresh 8-byte array before marshaling so the managed array matches that size, and
            /// ui16DataLen gives how many of the bytes count.
            /// </summary>
            [FieldOffset(16), MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]   public byte[] btData;
        }

        private struct internalCANFifoBuffer
        {
            public IntPtr pCANFrameBuffer;
            uint dwSize;
            uint dwTimeout;
        }

        /// <summary>
        /// Managed form of one CAN frame, used both for packets passed to Transfer and for frames
        /// returned by ReadFIFO.
        /// </summary>
        public class CANFrame
        {
            public bool ExtendedFrame { get; set; }
            public bool RemoteRequest { get; set; }
            public uint ID { get; set; }
            /// <summary>
            /// Set only through the CANFrame(ushort) constructor, which Transfer and ReadFIFO use
            /// to carry the native timestamp back; frames built for sending keep 0.
            /// </summary>
            public ushort Timestamp { get; private set; }

            byte[] _Data;
            /// <summary>
            /// Payload bytes, capped at 8: the setter copies at most the first 8 bytes into a new
            /// array, so later changes to the caller's array do not reach the frame. Example:
            /// assigning 10 bytes keeps bytes 0 to 7. A null value throws when its Length is read.
            /// </summary>
            public byte[] Data 
            { 
                get
                {
                    return _Data;
                }
                set
                {
                    _Data = new byte[Math.Min(value.Length, 8)];
                    for (int index = 0; index < _Data.Length; index++)
                    {
                        _Data[index] = value[index];
                    }
                }
            }

            /// <summary>
            /// Leaves Data null. Every caller in this class assigns Data right after this
            /// constructor, and other code reading Data.Length on such a frame must do the same.
            /// </summary>
            public CANFrame(ushort timeStamp)
            {
                Timestamp = timeStamp;
            }
            /// <summary>
            /// Chains to the four-argument constructor with an empty payload, so Data is never null
            /// for frames built this way.
            /// </summary>
            public CANFrame(bool remoteRequest, bool extendedFrame, uint ID)
                : this(remoteRequest, extendedFrame, ID, new byte[0])
            { }
            /// <summary>
            /// The argument order puts remoteRequest before extendedFrame, unlike the property
            /// order above.
            /// </summary>
            public CANFrame(bool remoteRequest, bool extendedFrame, uint ID, byte[] canData)
            {
                ExtendedFrame = extendedFrame;
                RemoteRequest = remoteRequest;
                this.ID = ID;
                Data = canData;
            }
        }


        /// <summary>
        /// Structured datatype wrapping the internal CANPacket.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        struct internalCANPacket
        {
            /// <summary>
            /// Layout of one native packet, 52 bytes in all. The 24-byte internalCANFrame sits at
            /// offset 8 and ends at 32, where bTxOnRemoteRx starts. Transfer steps through the
            /// unmanaged array by Marshal.SizeOf of this struct.
            /// </summary>
            [FieldOffset(0)]    public uint dwIndex;
            [FieldOffset(4)]    public uint bWrite;
            [FieldOffset(8)]    public internalCANFrame canFrame;
            [FieldOffset(32)]   public uint bTxOnRemoteRx;
            [FieldOffset(36)]   public uint dwPriority;
            [FieldOffset(40)]   public uint ui32IDMask;
            /// <summary>
            /// Receives CANPacket.Timeout through an unchecked uint cast, so the -1 default set by
            /// CANPacket arrives as 0xFFFFFFFF.
            /// </summary>
            [FieldOffset(44)]   public uint dwTimeout;
            /// <summary>
            /// Written by the native side and converted to CANPacket.retValue after a successful
            /// transfer.
            /// </summary>
            [FieldOffset(48)]   public uint dwError;
        }

        /// <summary>
        /// API wrapper class for CANPackets.
        /// </summary>
        public class CANPacket
        {
            /// <summary>
            /// Every constructor sets 0xFF. Transfer sends it to dwIndex unchanged and overwrites
            /// it with the value the native side returns.
            /// </summary>
            public uint mbIndex { get; set; }
            public bool Write { get; set; }
            public CANFrame canFrame { get; set; }

            public bool TxOnRemoteRx { get; set; }
            /// <summary>
            /// Only 8 bits are kept: Transfer widens it to the 32-bit dwPriority and casts the
            /// returned value back to byte.
            /// </summary>
            public byte Priority { get; set; }
            public uint IDMask { get; set; }
            public int Timeout { get; set; }

            /// <summary>
            /// Filled only by Transfer, and only when the native transfer call returns true;
            /// otherwise it keeps its previous value.
            /// </summary>
            public ReturnValues retValue { get; set; }

            /// <summary>
            /// Defaults describe a data frame to send: Write true, ID 0, no remote flag, empty
            /// payload, IDMask 0 and Timeout -1.
            /// </summary>
            public CANPacket()
            {
                mbIndex      = 0xFF;
                Write        = true;
                canFrame     = new CANFrame(false, false, 0x00);
                TxOnRemoteRx = false;
                Priority     = 0x00;
                IDMask       = 0x00;
                Timeout      = -1;
            }
            /// <summary>
            /// Keeps a reference to the caller's frame. Transfer replaces canFrame with a new
            /// object after a successful call, so the caller's original CANFrame is not updated.
            /// </summary>
            public CANPacket(CANFrame canFrame, byte    Priority, int Timeout)
            {
                mbIndex      = 0xFF;
                Write        = true;
                this.canFrame = canFrame;
                TxOnRemoteRx = false;
                this.Priority = Priority;
                IDMask       = 0x00;
                this.Timeout = Timeout;
            }
            /// <summary>
            /// Builds a packet with Write false around a non-remote frame with an empty payload;
            /// the ID, extended flag and IDMask are handed to the native side as the packet's
            /// parameters.
            /// </summary>
            public CANPacket(bool    extendedFrame, uint ID, uint IDMask, int Timeout)
            {
                mbIndex      = 0xFF;
                Write        = false;
                this.canFrame = new CANFrame(false, extendedFrame, ID);
                TxOnRemoteRx = false;
                Priority     = 0x00;
                this.IDMask  = IDMask;
                this.Timeout = Timeout;
            }
            /// <summary>
            /// Builds a send with the remote-request flag set on the frame (the first CANFrame
            /// argument is true), together with the given payload, mask and priority.
            /// </summary>
            public CANPacket(bool    extendedFrame,
                             uint    ID,
                             uint    IDMask,
                             byte    Priority,
                             int     Timeout,
                             byte[]  data)
            {
                mbIndex      = 0xFF;
                Write        = true;
                canFrame     = new CANFrame(true,
                                            extendedFrame,
                                            ID,
                                            data);
                TxOnRemoteRx = false;
                this.Priority = Priority;
                this.IDMask = IDMask;
                this.Timeout = Timeout;
            }
        }

        private struct internalCANTransferBlock
        {
            /// <summary>
            /// Points to an unmanaged array of dwNumPackets internalCANPacket structs; Transfer
            /// allocates it, fills it, and frees it after the native call.
            /// </summary>
            public IntPtr pCANPackets;
            public uint dwNumPackets;
        }

        private struct internalCANTimingReqs
        {
            /// <summary>
            /// Four one-byte bit-timing fields in default sequential layout, passed by value to
            /// FlexCANSetTimingReqs and read through FlexCANGetTimingReqs.
            /// </summary>
            public byte RJW;
            public byte PROP_SEG;
            public byte PHASE_SEG1;
            public byte PHASE_SEG2;
        }

        /// <summary>
        /// Structured datatype representing a single Mailboxes ID table element.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct internalIDTableEntry
        {
            /// <summary>
            /// One 24-byte native ID filter entry. Each flag and mask flag is a 32-bit word holding
            /// 0 or 1, converted to and from bool by the IdTable property.
            /// </summary>
            [FieldOffset(0)]   public uint bRemote;
            [FieldOffset(4)]   public uint bRemMask;
            [FieldOffset(8)]   public uint bExtended;
            [FieldOffset(12)]  public uint bExtMask;
            [FieldOffset(16)]  public uint ui32ID;
            [FieldOffset(20)]  public uint ui32IDMask;
        }

        /// <summary>
        /// Structured datatype representing a Mailboxes ID filters table.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct internalIDTable
        {
            /// <summary>
            /// Header for the native ID-table calls: the format, the entry count, and a pointer to
            /// count consecutive internalIDTableEntry structs that the IdTable property allocates.
            /// </summary>
            [FieldOffset(0)]   public MCR_ID_Formats idFormat;
            [FieldOffset(4)]   public Int32 count;
            [FieldOffset(8)]   public IntPtr pIdTable;
        }

        /// <summary>
        /// Structured datatype holding the ID filter fields for
        /// a single Mailbox.
        /// </summary>
        public class IDTableEntry
        {
            /// <summary>
            /// Managed ID filter entry. The IdTable setter copies it field by field into
            /// internalIDTableEntry, and the getter fills it from that struct.
            /// </summary>
            public bool Remote { get; set; }
            public bool RemoteMask { get; set; }
            public bool Extended { get; set; }
            public bool ExtendedMask { get; set; }
            public uint ID { get; set; }
            public uint IDMask { get; set; }

            /// <summary>
            /// New entries start with IDMask 0xFFFFFFFF and both mask flags true, while ID, Remote
            /// and Extended keep their zero and false defaults.
            /// </summary>
            public IDTableEntry()
            {
                IDMask = 0xFFFFFFFF;
                RemoteMask = true;
                ExtendedMask = true;
            }
        }

        /// <summary>
        /// Collection of ID filters for the MCIMX31's FlexCAN
        /// module message buffers.
        /// </summary>
        public class IDTable
        {
            /// <summary>
            /// Public backing field: writing it directly skips the resizing and null-filling done
            /// by the idFormat setter.
            /// </summary>
            public MCR_ID_Formats _idFormat;
            public MCR_ID_Formats idFormat
            {
                get
                {
                    return _idFormat;
                }
                // Setting the format caps the table at that format's size and fills empty slots.
                // It never grows the array and does nothing to a null table, so IDTable(format)
                // alone leaves idTable null. Example: a 300-entry table set to FORMAT_B is cut to
                // 256 entries, and set to FORMAT_D it becomes empty.
                set
                {
                    _idFormat = value;
                    int count;
                    switch (_idFormat)
                    {
                        case MCR_ID_Formats.FORMAT_A: count = 128; break;
                        case MCR_ID_Formats.FORMAT_B: count = 256; break;
                        case MCR_ID_Formats.FORMAT_C: count = 512; break;
                        default:                      count = 0;   break;
                    }
                    if (idTable != null)
                    {
                        // Array.Resize runs on a local because a property cannot be passed by ref;
                        // the shortened copy is then stored back.
                        if(idTable.Length > count)
                        {
                            IDTableEntry[] resized = idTable;
                            Array.Resize<IDTableEntry>(ref resized, count);
                            idTable = resized;
                        }
                        // Fills null slots so every entry can be used. This matters for arrays
                        // passed to the IDTable(format, entries) constructor, which may contain
                        // nulls.
                        for (int index = 0; index < idTable.Length; index++)
                        {
                            if (idTable[index] == null)
                            {
                                idTable[index] = new IDTableEntry();
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Private set: only the constructors and the idFormat setter's resize replace the
            /// array, though any holder can change its elements.
            /// </summary>
            public IDTableEntry[] idTable { get; private set; }

            public IDTable(MCR_ID_Formats idFormat)
            {
                this.idFormat = idFormat;
            }

            /// <summary>
            /// Allocates count entries before the format is applied, so the format setter can then
            /// trim them. Example: IDTable(FORMAT_A, 200) ends with 128 entries.
            /// </summary>
            public IDTable(MCR_ID_Formats idFormat, int count)
            {
                idTable = new IDTableEntry[count];
                for (int index = 0; index < idTable.Length; index++)
                {
                    idTable[index] = new IDTableEntry();
                }
                this.idFormat = idFormat;
            }

            /// <summary>
            /// Copies the array into a new one, but the IDTableEntry objects are shared with the
            /// caller, so later edits to an entry show in both.
            /// </summary>
            public IDTable(MCR_ID_Formats idFormat, IDTableEntry[] idTable)
            {
                this.idTable = new IDTableEntry[idTable.Length];
                idTable.CopyTo(this.idTable, 0);
                this.idFormat = idFormat;
            }
        }


        //
        //API method definitions
        //
        [DllImport("flexcansdk.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool FlexCANInit(uint canIndex);
        /// <summary>
        /// SetLastError lets callers read the native error code with Marshal.GetLastWin32Error
        /// after a call reports failure. The bool results and bool parameters use the default
        /// 4-byte Win32 BOOL marshaling.
        /// </summary>
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANDeinit(uint canIndex);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANTransfer(uint canIndex, ref internalCANTransferBlock canTransferBlock);
        /// <summary>
        /// Returns a status code instead of a bool, which ReadFIFO casts to ReturnValues. ReadFIFO
        /// calls it with a null buffer to learn how many frames are waiting, and treats bufferSize
        /// as a frame count both going in and coming back.
        /// </summary>
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern uint FlexCANReadFIFO(uint canIndex, IntPtr canFrameBuffer, ref uint bufferSize);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANPurgeFIFO(uint canIndex);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANEnableFIFO(uint canIndex, ref bool fifoEnable);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANFIFOEnabled(uint canIndex, out bool fifoEnabled);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANEnableReceiveOwn(uint canIndex, ref bool roEnable);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANReceiveOwnEnabled(uint canIndex, out bool roEnabled);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANEnableOversample(uint canIndex, ref bool osEnable);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANOversampleEnabled(uint canIndex, out bool osEnabled);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANEnableListenOnly(uint canIndex, ref bool loEnable);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANListenOnlyEnabled(uint canIndex, out bool loEnabled);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANEnableLoopback(uint canIndex, ref bool lbEnable);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANLoopbackEnabled(uint canIndex, out bool lbEnabled);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANEnableTimerSync(uint canIndex, ref bool tsEnable);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANTimerSyncEnabled(uint canIndex, out bool tsEnabled);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANSetBitrate(uint canIndex, ref uint tsEnable);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANGetBitrate(uint canIndex, out uint tsEnabled);
        /// <summary>
        /// The timing struct is passed by value here but by out reference in FlexCANGetTimingReqs.
        /// </summary>
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANSetTimingReqs(uint canIndex, internalCANTimingReqs canTimingReqs);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANGetTimingReqs(uint canIndex, out internalCANTimingReqs canTimingReqs);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANSetClockFreq(uint canIndex, ref uint clockFreq);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANGetClockFreq(uint canIndex, out uint clockFreq);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANSetIDTable(uint canIndex, ref internalIDTable idTable);
        [DllImport("flexcansdk.dll", SetLastError = true)]
        static extern bool FlexCANGetIDTable(uint canIndex, out internalIDTable idTable);

        /// <summary>
        /// Module index passed to every native call; it is fixed at construction.
        /// </summary>
        uint canIndex;

        /// <summary>
        /// Optional scratch array set by PreAllocateFrameBuffer. When non-null, ReadFIFO uses its
        /// length as the largest number of frames per read and reuses it to hold the copied native
        /// frames, instead of asking for the size first.
        /// </summary>
        internalCANFrame[] intFrameBuffer;

        /// <summary>
        /// Contructor.
        /// </summary>
        /// <param name="index">FlexCAN hardware module index</param>
        public FlexCAN(int index)
        {
            // A failed initialization is recorded in Initialized rather than thrown, so callers
            // must check it. The instance is still created, and the finalizer still calls deinit.
            canIndex    = (uint)index;
            Initialized = FlexCANInit(canIndex);
        }
        ~FlexCAN()
        {
            // Runs on the finalizer thread when the object is collected, whatever Initialized
            // holds.
            FlexCANDeinit(canIndex);
        }

        /// <summary>
        /// Indicates whether the module has been initialized or not.
        /// </summary>
        public bool Initialized
        {
            // Holds the FlexCANInit result from construction only and is not updated afterwards.
            get; private set;
        }

        /// <summary>
        /// If True, enables the FIFO, otherwise disables it.
        /// </summary>
        public bool FIFOEnabled
        {
            // The getter discards the bool result of the native query and returns the out value.
            // The same pattern holds for the other feature flags below.
            get
            {
                bool enabled = false;
                FlexCANFIFOEnabled(canIndex, out enabled);
                return enabled;
            }
            // The setter passes a copy of value by reference and ignores both the result and
            // anything the native side writes back into it.
            set
            {
                bool enable = value;
                FlexCANEnableFIFO(canIndex, ref enable);
            }
        }

        /// <summary>
        /// If True, enables the Recieve Own feature, otherwise disables it.
        /// </summary>
        public bool ReceiveOwn
        {
            // Each read or write is a separate native call; nothing is cached between them.
            get
            {
                bool enabled = false;
                FlexCANReceiveOwnEnabled(canIndex, out enabled);
                return enabled;
            }
            set
            {
                bool enable = value;
                FlexCANEnableReceiveOwn(canIndex, ref enable);
            }
        }

        /// <summary>
        /// If True, enables the Oversample feature, otherwise disables it.
        /// </summary>
        public bool Oversample
        {
            get
            {
                bool enabled = false;
                FlexCANOversampleEnabled(canIndex, out enabled);
                return enabled;
            }
            set
            {
                bool enable = value;
                FlexCANEnableOversample(canIndex, ref enable);
            }
        }

        /// <summary>
        /// If True, enables the Listen Only feature, otherwise disables it.
        /// </summary>
        public bool ListenOnly
        {
            // Same get and set pattern as FIFOEnabled, using the listen-only native pair.
            get
            {
                bool enabled = false;
                FlexCANListenOnlyEnabled(canIndex, out enabled);
                return enabled;
            }
            set
            {
                bool enable = value;
                FlexCANEnableListenOnly(canIndex, ref enable);
            }
        }

        /// <summary>
        /// If True, enables the Loopback feature, otherwise disables it.
        /// </summary>
        public bool Loopback
        {
            // Same get and set pattern as FIFOEnabled, using the loopback native pair.
            get
            {
                bool enabled = false;
                FlexCANLoopbackEnabled(canIndex, out enabled);
                return enabled;
            }
            set
            {
                bool enable = value;
                FlexCANEnableLoopback(canIndex, ref enable);
            }
        }

        /// <summary>
        /// If True, enables the TimerSync feature, otherwise disables it.
        /// </summary>
        public bool TimerSync
        {
            // Same get and set pattern as FIFOEnabled, using the timer-sync native pair.
            get
            {
                bool enabled = false;
                FlexCANTimerSyncEnabled(canIndex, out enabled);
                return enabled;
            }
            set
            {
                bool enable = value;
                FlexCANEnableTimerSync(canIndex, ref enable);
            }
        }

        /// <summary>
        /// Sets/returns the CAN bus bitrate. Returns -1 on error.
        /// </summary>
        public int Bitrate
        {
            get
            {
                // Starts at -1 and is replaced only when FlexCANGetBitrate returns true. The
                // uint-to-int cast is unchecked, so a value above int.MaxValue would read as
                // negative.
                int bitrate = -1;
                uint _bitrate;
                if (FlexCANGetBitrate(canIndex, out _bitrate))
                {
                    bitrate = (int)_bitrate;
                }
                return bitrate;
            }
            set
            {
                // Unchecked cast: a negative value becomes a large uint, for example -1 becomes
                // 0xFFFFFFFF. The native result is ignored.
                uint bitrate = (uint)value;
                FlexCANSetBitrate(canIndex, ref bitrate);
            }
        }

        /// <summary>
        /// Sets/returns the clock frequency the FlexCAN hardware runs at. Returns -1 on error.
        /// </summary>
        public int ClockFrequency
        {
            get
            {

                // Follows the same -1-on-failure rule as Bitrate.
                int frequency = -1;
                uint _frequency;
                if (FlexCANGetClockFreq(canIndex, out _frequency))
                {
                    frequency = (int)_frequency;

                }
                return frequency;
            }
            set
            {
                // The outcome of the native set is not reported to the caller.
                uint frequency = (uint)value;
                FlexCANSetClockFreq(canIndex, ref frequency);
            }
        }

        /// <summary>
        /// Sets/returns the CAN bus ID table.
        /// </summary>
        public IDTable IdTable
        {
            get
            {
                // Uses two calls: the first FlexCANGetIDTable reports the format and entry count,
                // then a buffer of count entries is allocated and the second call fills it.
                // Returns null if the first call fails.
                IDTable table = null;
                internalIDTable _table = new internalIDTable();
                _table.count = 0;
                _table.pIdTable = IntPtr.Zero;

                if (FlexCANGetIDTable(canIndex, out _table))
                {
                    // Example: a count of 128 gives 128 x 24 = 3072 bytes.
                    _table.pIdTable = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(internalIDTableEntry)) * _table.count));
                    if(true == FlexCANGetIDTable(canIndex, out _table))
                    {
                        // IDTable(format, count) applies the format's size cap, so a FORMAT_D
                        // header yields an empty table and the switch below copies nothing.
                        table = new IDTable(_table.idFormat, _table.count);
                        switch(_table.idFormat)
                        {
                            case MCR_ID_Formats.FORMAT_A: //Table_A:                  
                            case MCR_ID_Formats.FORMAT_B: //Table_B:                  
                            case MCR_ID_Formats.FORMAT_C: //Table_C:
                                internalIDTableEntry _table_C = new internalIDTableEntry();
                                // Offsets are computed as 64-bit integers, one 24-byte entry after
                                // another: ToInt32 would cut an 8-byte pointer of a 64-bit runtime.
                                long offset = _table.pIdTable.ToInt64();
                                for(int index = 0; index < _table.count; index++)
                                {
                                    // Each bool is rebuilt by testing the 32-bit word for
                                    // non-zero.
                                    _table_C = (internalIDTableEntry)Marshal.PtrToStructure((IntPtr)offset, typeof(internalIDTableEntry));
                                    offset += Marshal.SizeOf(_table_C);
                                    table.idTable[index].Extended       = (0 != _table_C.bExtended);
                                    table.idTable[index].ExtendedMask   = (0 != _table_C.bExtMask);
                                    table.idTable[index].Remote         = (0 != _table_C.bRemote);
                                    table.idTable[index].RemoteMask     = (0 != _table_C.bRemMask);
                                    table.idTable[index].ID             = _table_C.ui32ID;
                                    table.idTable[index].IDMask         = _table_C.ui32IDMask;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    // Freed whether or not the second call succeeded; the pointer freed is the one
                    // held in _table after that call.
                    Marshal.FreeHGlobal(_table.pIdTable);
                }
                return table;
            }
            set
            {
                internalIDTable _table = new internalIDTable();
                // value must have a non-null idTable; its full length is sent as the count,
                // whatever the format's size cap.
                _table.count    = value.idTable.Length;
                _table.pIdTable = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(internalIDTableEntry))) * _table.count);
                long offset     = _table.pIdTable.ToInt64();

                internalIDTableEntry _table_C = new internalIDTableEntry();

                for (int index = 0; index < value.idTable.Length; index++)
                {
                    // Bools become words holding 0 or 1, the inverse of the getter's non-zero
                    // test.
                    _table_C.bExtended  = (uint)(value.idTable[index].Extended ? 1:0);
                    _table_C.bExtMask   = (uint)(value.idTable[index].ExtendedMask ? 1 : 0);
                    _table_C.bRemote    = (uint)(value.idTable[index].Remote ? 1 : 0);
                    _table_C.bRemMask   = (uint)(value.idTable[index].RemoteMask ? 1 : 0);
                    _table_C.ui32ID     = value.idTable[index].ID;
                    _table_C.ui32IDMask = value.idTable[index].IDMask;
                    // fDeleteOld is false because the target memory comes fresh from AllocHGlobal
                    // and holds no earlier structure to release.
                    Marshal.StructureToPtr(_table_C, (IntPtr)offset, false);
                    offset += Marshal.SizeOf(_table_C);
                }
                FlexCANSetIDTable(canIndex, ref _table);
            }
        }

        /// <summary>
        /// Switches ReadFIFO to its fixed-capacity path, where maxFrames becomes the largest number
        /// of frames read per call. Calling it again replaces the array.
        /// </summary>
        public void PreAllocateFrameBuffer(int maxFrames)
        {
            intFrameBuffer = new internalCANFrame[maxFrames];
        }

        /// <summary>
        /// Sends a remote-request frame. On a successful transfer, extendedFrame, ID and data are
        /// overwritten with the frame the native side returns.
        /// </summary>
        public ReturnValues RequestFrame(byte priority, ref bool extendedFrame, ref uint ID, out ushort timeStamp, ref byte[] data, int timeout, uint IDMask)
        {
            return Write(true, false, priority, ref extendedFrame, ref ID, out timeStamp, ref data, timeout, IDMask);
        }
        /// <summary>
        /// Sends with TxOnRemoteRx set. extendedFrame and ID are copied to locals because Write
        /// takes them by ref and this method does not hand them back.
        /// </summary>
        public ReturnValues WriteOnRx(byte priority, bool extendedFrame, uint ID, out ushort timeStamp, byte[] data, int timeout, uint IDMask)
        {
            bool _extendedFrame = extendedFrame;
            uint _ID = ID;
            return Write(false, true, priority, ref _extendedFrame, ref _ID, out timeStamp, ref data, timeout, IDMask);
        }
        /// <summary>
        /// Plain send with no remote flag and IDMask 0; the returned timestamp is discarded.
        /// </summary>
        public ReturnValues WriteFrame(byte priority, bool extendedFrame, uint ID, byte[] data, int timeout)
        {
            ushort timestamp;
            bool _extendedFrame = extendedFrame;
            uint _ID = ID;
            return Write(false, false, priority, ref _extendedFrame, ref _ID, out timestamp, ref data, timeout, 0x00);
        }
        /// <summary>
        /// Receives one frame. extendedFrame and ID go in as the packet's parameters and, on a
        /// successful transfer, come back as the received frame's values. If Transfer returns
        /// false, the result is ERROR_INVALID_PARAMETER and the outputs keep their defaults: no
        /// remote request, timestamp 0 and empty data.
        /// </summary>
        public ReturnValues ReadFrame(out bool remoteRequest, ref bool extendedFrame, ref uint ID, out ushort timeStamp, out byte[] data, int timeout, uint IDMask)
        {
            ReturnValues retValue = ReturnValues.ERROR_INVALID_PARAMETER;
            remoteRequest         = false;
            timeStamp             = 0;
            data                  = new byte[0];

            CANPacket[] packets   = new CANPacket[1] { new CANPacket() };
            packets[0].IDMask     = IDMask;
            packets[0].mbIndex    = 0xFF;
            packets[0].Priority   = 0;
            packets[0].Timeout    = timeout;
            packets[0].TxOnRemoteRx = false;
            packets[0].Write      = false;
            packets[0].canFrame   = new CANFrame(false, extendedFrame, ID);

            if (Transfer(packets))
            {
                retValue       = packets[0].retValue;
                timeStamp      = packets[0].canFrame.Timestamp;
                extendedFrame  = packets[0].canFrame.ExtendedFrame;
                remoteRequest  = packets[0].canFrame.RemoteRequest;
                ID             = packets[0].canFrame.ID;
                // Clone gives the caller an array separate from the packet's frame.
                data           = (byte[])packets[0].canFrame.Data.Clone();
            }
            return retValue;
        }

        /// <summary>
        /// Shared send path. The Write flag is always true, and remoteRequest and txOnRemoteRx
        /// choose the kind of send. The ref arguments are updated from the returned frame only for
        /// remote requests; otherwise the caller keeps its own ID, flag and data.
        /// </summary>
        private ReturnValues Write(bool remoteRequest, bool txOnRemoteRx, byte priority, ref bool extendedFrame, ref uint ID, out ushort timeStamp, ref byte[] data, int timeout, uint IDMask)
        {
            ReturnValues retValue = ReturnValues.ERROR_INVALID_PARAMETER;
            timeStamp             = 0;
            // A null payload is replaced with an empty array, so Clone below has an array to copy
            // and the frame is sent with length 0.
            if (data == null)
                data = new byte[0];

            CANPacket[] packets   = new CANPacket[1] { new CANPacket() };
            packets[0].IDMask     = IDMask;
            packets[0].mbIndex    = 0xFF;
            packets[0].Priority   = priority;
            packets[0].Timeout    = timeout;
            packets[0].TxOnRemoteRx = txOnRemoteRx;
            packets[0].Write      = true;
            packets[0].canFrame   = new CANFrame(remoteRequest, extendedFrame, ID);
            // The Data setter trims to 8 bytes, so bytes past the eighth are not sent.
            packets[0].canFrame.Data = (byte[])data.Clone();

            if (Transfer(packets))
            {
                // retValue comes from the packet's native dwError. The default
                // ERROR_INVALID_PARAMETER is returned only when Transfer itself fails.
                retValue       = packets[0].retValue;
                timeStamp      = packets[0].canFrame.Timestamp;

                if (remoteRequest)
                {
                    extendedFrame = packets[0].canFrame.ExtendedFrame;
                    ID = packets[0].canFrame.ID;
                    data = (byte[])packets[0].canFrame.Data.Clone();
                }
            }

            return retValue;
        }

        /// <summary>
        /// Wraps a single packet in a one-element array; the packet object is updated in place on
        /// success.
        /// </summary>
        public bool Transfer(CANPacket canPacket)
        {
            CANPacket[] _canPacket = new CANPacket[1] { canPacket };
            return Transfer(_canPacket);
        }
        public bool Transfer(CANPacket[] canPackets)
        {
            bool rcvdFrame = false;
            // Managed mirror of the unmanaged array; each element is marshaled with StructureToPtr
            // at consecutive offsets. Example: 3 packets take 3 x 52 = 156 bytes.
            internalCANPacket[] _packets = new internalCANPacket[canPackets.Length];
            internalCANTransferBlock canTransferBlock = new internalCANTransferBlock();

            //Setup input param
            canTransferBlock.pCANPackets    = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(internalCANPacket)) * _packets.Length);
            canTransferBlock.dwNumPackets   = (uint)_packets.Length;

            var offset = canTransferBlock.pCANPackets.ToInt64();
            for (int index = 0; index < _packets.Length; index++)
            {
                _packets[index].dwIndex = canPackets[index].mbIndex;
                _packets[index].dwPriority = canPackets[index].Priority;
                _packets[index].bTxOnRemoteRx = (uint)(canPackets[index].TxOnRemoteRx ? 1 : 0);
                _packets[index].bWrite = (uint)(canPackets[index].Write ? 1 : 0);
                // The int timeout is cast unchecked, so -1 arrives as 0xFFFFFFFF.
                _packets[index].dwTimeout = (uint)canPackets[index].Timeout;
                _packets[index].canFrame.bExtended = (uint)(canPackets[index].canFrame.ExtendedFrame ? 1 : 0);
                _packets[index].canFrame.bRemote = (uint)(canPackets[index].canFrame.RemoteRequest ? 1 : 0);
                _packets[index].canFrame.ui32ID = canPackets[index].canFrame.ID;
                _packets[index].ui32IDMask = canPackets[index].IDMask;
                // A new 8-byte array each time matches SizeConst. CopyTo cannot overflow it,
                // because Data never holds more than 8 bytes.
                _packets[index].canFrame.btData = new byte[8];
                canPackets[index].canFrame.Data.CopyTo(_packets[index].canFrame.btData, 0);
                // Math.Min keeps the length at most 8 before it is stored in the 16-bit field.
                _packets[index].canFrame.ui16DataLen = (byte)Math.Min(canPackets[index].canFrame.Data.Length, 8);
                // fDeleteOld is false because memory from AllocHGlobal holds no earlier structure.
                Marshal.StructureToPtr(_packets[index], (IntPtr)offset, false);
                offset += Marshal.SizeOf(_packets[index]);
            }

            //Call the API
            rcvdFrame = FlexCANTransfer(canIndex, ref canTransferBlock);

            //Marshal the result back to our _packet array
            if (rcvdFrame)
            {
                // Results are read back only when the native call returns true; on false the
                // caller's packets are left untouched.
                offset = canTransferBlock.pCANPackets.ToInt64();
                for (int index = 0; index < _packets.Length; index++)
                {
                    _packets[index] = (internalCANPacket)Marshal.PtrToStructure((IntPtr)offset, typeof(internalCANPacket));
                    offset += Marshal.SizeOf(_packets[index]);

                    canPackets[index].mbIndex = _packets[index].dwIndex;
                    canPackets[index].Priority = (byte)_packets[index].dwPriority;
                    canPackets[index].TxOnRemoteRx = _packets[index].bTxOnRemoteRx != 0;
                    canPackets[index].Write = _packets[index].bWrite != 0;
                    canPackets[index].Timeout = (int)_packets[index].dwTimeout;
                    // Each packet gets a new CANFrame carrying the native timestamp, replacing the
                    // frame object the caller supplied.
                    canPackets[index].canFrame = new CANFrame(_packets[index].canFrame.ui16Timestamp);
                    canPackets[index].canFrame.ExtendedFrame = _packets[index].canFrame.bExtended != 0;
                    canPackets[index].canFrame.RemoteRequest = _packets[index].canFrame.bRemote != 0;
                    canPackets[index].canFrame.ID = _packets[index].canFrame.ui32ID;
                    // The Data setter caps the new array at 8 bytes, so Array.Copy below never
                    // reads past btData. Example: a reported length of 12 yields 8 bytes.
                    canPackets[index].canFrame.Data = new byte[_packets[index].canFrame.ui16DataLen];
                    Array.Copy(_packets[index].canFrame.btData, canPackets[index].canFrame.Data, canPackets[index].canFrame.Data.Length);
                    // Unchecked cast of the native error word, so codes outside ReturnValues still
                    // convert.
                    canPackets[index].retValue = (ReturnValues)_packets[index].dwError;
                }
            }

            // Freed on both outcomes, after any results have been copied out.
            Marshal.FreeHGlobal(canTransferBlock.pCANPackets);
            return rcvdFrame;
        }

        /// <summary>
        /// Call to read out the contents of the CAN message buffer's FIFO.
        /// </summary>
        /// <param name="timeout">Timeout in MS to wait for a frame to by dequeued.</param>
        /// <returns>Dequeued CAN frame on success, otherwise null.</returns>
        public CANFrame[] ReadFIFO(uint timeout)
        {
            // Stays null when no frames are read. The one exception is the preallocated path: a
            // successful read that reports zero frames when the timeout ends returns an empty
            // array.
            CANFrame[] canFrames                = null;
            internalCANFrame[] _canFrame        = null;
            ReturnValues retValue               = ReturnValues.ERROR_INVALID_PARAMETER;
            IntPtr pCanFrameBuff;
            if (intFrameBuffer == null)
            {
                uint buffSize = 0;
                // Elapsed time is the unsigned difference of TickCount values, which stays right
                // when TickCount wraps. Example: start 100, now 150 gives 50 ms, so with a timeout
                // of 40 the loop stops.
                uint timeStamp = (uint)Environment.TickCount;

                while (buffSize== 0)
                {
                    // A null buffer asks how many frames are waiting. A non-zero buffSize together
                    // with ERROR_INSUFFICIENT_BUFFER means frames are ready.
                    retValue = (ReturnValues)FlexCANReadFIFO(canIndex, IntPtr.Zero, ref buffSize);

                    if ((uint)(Environment.TickCount-(int)timeStamp) >= timeout || retValue != ReturnValues.ERROR_SUCCESS && retValue != ReturnValues.ERROR_INSUFFICIENT_BUFFER)
                        break;

                    // Sleep(1) spaces out the native queries while nothing is waiting.
                    System.Threading.Thread.Sleep(1);
                }
                
                // Only the size-query answer leads on. A timeout, a success with zero frames, or
                // any other code returns null.
                if (retValue == ReturnValues.ERROR_INSUFFICIENT_BUFFER && buffSize > 0)
                {
                    _canFrame = new internalCANFrame[buffSize];
                    // Example: 5 waiting frames need 5 x 24 = 120 bytes.
                    pCanFrameBuff = Marshal.AllocHGlobal((int)(Marshal.SizeOf(typeof(internalCANFrame)) * buffSize));

                    // buffSize goes in as the capacity in frames and comes back as the number
                    // read; the copy loop uses the returned value.
                    retValue = (ReturnValues)FlexCANReadFIFO(canIndex, pCanFrameBuff, ref buffSize);

                    if (retValue == ReturnValues.ERROR_SUCCESS)
                    {
                        var offset = pCanFrameBuff.ToInt64();

                        for (int index = 0; index < buffSize; index++)
                        {
                            _canFrame[index] = (internalCANFrame)Marshal.PtrToStructure((IntPtr)offset, typeof(internalCANFrame));
                            offset += Marshal.SizeOf(_canFrame[index]);
                        }
                        Marshal.FreeHGlobal(pCanFrameBuff);

                        canFrames = new CANFrame[_canFrame.Length];

                        for (int index = 0; index < canFrames.Length; index++)
                        {
                            canFrames[index]                = new CANFrame(_canFrame[index].ui16Timestamp);
                            // The Data setter caps the length at 8, so the inner loop reads at
                            // most the 8 bytes of btData.
                            canFrames[index].Data           = new byte[_canFrame[index].ui16DataLen];
                            for (int index2 = 0; index2 < canFrames[index].Data.Length; index2++)
                            {
                                canFrames[index].Data[index2] = _canFrame[index].btData[index2];
                            }
                            canFrames[index].ExtendedFrame  = _canFrame[index].bExtended != 0;
                            canFrames[index].RemoteRequest  = _canFrame[index].bRemote != 0;
                            canFrames[index].ID             = _canFrame[index].ui32ID;
                        }
                        _canFrame = null;
                    }
                    else
                    {
                        Marshal.FreeHGlobal(pCanFrameBuff);
                    }
                }
            }
            else
            {
                // The unmanaged buffer is sized for the preallocated capacity and is allocated
                // anew on each call.
                pCanFrameBuff = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(internalCANFrame)) * intFrameBuffer.Length);
                uint buffSize;
                uint timeStamp = (uint)Environment.TickCount;
                do
                {
                    // buffSize is reset before every attempt because the native call overwrites it
                    // with the number of frames returned.
                    buffSize = (uint)intFrameBuffer.Length;
                    retValue = (ReturnValues)FlexCANReadFIFO(canIndex, pCanFrameBuff, ref buffSize);

                    // The loop stops once frames are returned, on timeout, or on any error other than
                    // ERROR_INSUFFICIENT_BUFFER. A zero timeout therefore means a single attempt.
                    if ((uint)(Environment.TickCount - (int)timeStamp) >= timeout || (retValue != ReturnValues.ERROR_SUCCESS && retValue != ReturnValues.ERROR_INSUFFICIENT_BUFFER))
                        break;

                    System.Threading.Thread.Sleep(1);
                }while (buffSize == 0);
                    
                // Any other final code, ERROR_INSUFFICIENT_BUFFER included, frees the buffer and
                // returns null.
                if (retValue == ReturnValues.ERROR_SUCCESS)
                {
                    var offset = pCanFrameBuff.ToInt64();

                    for (int index = 0; index < buffSize; index++)
                    {
                        // Only the first buffSize entries of intFrameBuffer are rewritten by this
                        // read; later entries keep data from earlier calls.
                        intFrameBuffer[index] = (internalCANFrame)Marshal.PtrToStructure((IntPtr)offset, typeof(internalCANFrame));
                        offset += Marshal.SizeOf(intFrameBuffer[index]);
                    }
                    Marshal.FreeHGlobal(pCanFrameBuff);

                    // The result holds exactly buffSize frames, which is zero when a successful
                    // read returned none before the timeout.
                    canFrames = new CANFrame[buffSize];

                    for (int index = 0; index < canFrames.Length; index++)
                    {
                        canFrames[index] = new CANFrame(intFrameBuffer[index].ui16Timestamp);
                        canFrames[index].Data = new byte[intFrameBuffer[index].ui16DataLen];
                        for (int index2 = 0; index2 < canFrames[index].Data.Length; index2++)
                        {
                            canFrames[index].Data[index2] = intFrameBuffer[index].btData[index2];
                        }
                        canFrames[index].ExtendedFrame = intFrameBuffer[index].bExtended != 0;
                        canFrames[index].RemoteRequest = intFrameBuffer[index].bRemote != 0;
                        canFrames[index].ID = intFrameBuffer[index].ui32ID;
                    }
                }
                else
                {
                    Marshal.FreeHGlobal(pCanFrameBuff);
                }
            }


            return canFrames;
        }

        /// <summary>
        /// Purges the FIFO contents.
        /// </summary>
        /// <returns>TRUE on success, otherwise FALSE.</returns>
        public bool PurgeFIFO()
        {
            // Returns the native result directly.
            return FlexCANPurgeFIFO(canIndex);
        }
    }
}
