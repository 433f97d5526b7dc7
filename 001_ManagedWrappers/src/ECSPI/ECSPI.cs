/*
 * Wraps one native ECSPI channel, chosen by index, through P/Invoke calls into ecspisdk.dll. The
 * constructor fills a four-slot cache of chip-select configurations with defaults and pushes each
 * one to the native side through SetConfig, then calls ECSPIInit. The finalizer calls ECSPIDeinit.
 * SetConfig and GetConfig share that cache, indexed by chip select. Transfers go through three
 * typed Exchange overloads, each of which accepts a bitCount range and hands off to a private
 * Exchange that pins the buffers, sizes the transfer and calls ECSPIExchange.
 */
using System;
using System.Runtime.InteropServices;

namespace ManagedWrappers.ECSPI
{
    public sealed class ECSPI
    {
        #region Public Members

        #region Constructor / Destructor

        // Constructor by channel index.
        public ECSPI(int index)
        {
            // index selects the native channel for every imported call and is kept for the
            // object's lifetime.
            this.index = index;

            // Fills all NUM_SS slots so that slot i holds chip select (ECSPI_SS)i, which is the
            // cast SetConfig uses to index the cache. The configs reach the native side before
            // ECSPIInit runs, and SetConfig's result is not checked here.
            for (int i = 0; i < NUM_SS; ++i)
            {
                // Initialize default config object.
                ecspiConfig[i] = new ECSPI_CONFIG();
                ecspiConfig[i].ChipSelect = (ECSPI_SS)(i);
                ecspiConfig[i].ChannelMode = ECSPI_CHANNELMODE.MASTER;
                ecspiConfig[i].ClockSource = ECSPI_CSRC.SCLK;
                ecspiConfig[i].CSDelay = 0;
                ecspiConfig[i].DATACTL = ECSPI_SCLKDATACTL.STAY_LOW;
                ecspiConfig[i].DRCTL = ECSPI_DRCTL.DONT_CARE;
                ecspiConfig[i].Frequency = 1000000;
                ecspiConfig[i].SCLKCTL = ECSPI_SCLKDATACTL.STAY_LOW;
                ecspiConfig[i].SCLKPHA = ECSPI_SCLKPHA.PHASE_0;
                ecspiConfig[i].SCLKPOL = ECSPI_SCLKPOL.IDLE_HIGH;
                ecspiConfig[i].SSPOL = ECSPI_SSPOL.ACTIVE_LOW;
                ecspiConfig[i].WaitStates = 0;

                // Write config.
                SetConfig(ecspiConfig[i]);
            }

            // Initialize ECSPI channel.
            Initialized = ECSPIInit(index);
        }

        // Destructor.
        ~ECSPI()
        {
            // Clean up ECSPI channel.
            ECSPIDeinit(index);
        }

        #endregion

        #region Public Properties

        // Initialized member read-only.
        public Boolean Initialized { get; private set; }

        // Loopback getter/setter.
        public Boolean Loopback
        {
            // Returns false both when loopback is off and when the native query fails, so a caller
            // cannot tell the two cases apart.
            get
            {
                Boolean succeeded = false;
                Boolean enabled;
                succeeded = ECSPILoopbackEnabled(index, out enabled);
                return succeeded && enabled;
            }
            set
            {
                // The native result is not returned; reading Loopback afterwards shows the state
                // the native side reports.
                ECSPIEnableLoopback(index, value);
            }
        }

        #endregion

        #region Public Methods

        // Set chip select configuration.
        public Boolean SetConfig(ECSPI_CONFIG ecspiConfig)
        {
            // The cache is updated before the native call and is kept even if ECSPIConfigure
            // fails, so GetConfig returns the last requested settings. ChipSelect must cast to
            // 0..NUM_SS-1, or the indexer throws IndexOutOfRangeException.
            this.ecspiConfig[(int)ecspiConfig.ChipSelect] = ecspiConfig;
            // The parameter is a struct copy, so anything the native side writes through ref lands
            // in that copy and not in the cached element.
            return ECSPIConfigure(index, ref ecspiConfig);
        }

        // Get cached chip select configuration.
        public ECSPI_CONFIG GetConfig(ECSPI_SS chipSelect)
        {
            // Returns a copy of the struct, so editing it has no effect until it is passed back to
            // SetConfig.
            return ecspiConfig[(int)chipSelect];
        }

        // Exchange data with peripheral.
        private Boolean Exchange(ECSPI_SS chipSelect, Object txData, Object rxData, int dataWidth, int arraySize, int bitCount, int timeOut)
        {
            // Buffers are pinned so the GC cannot move them while native code holds their
            // addresses. A null buffer becomes a null pointer, and its handle stays default and
            // unallocated.
            ECSPI_EXCHANGE exchange = new ECSPI_EXCHANGE();
            GCHandle rxHandle = new GCHandle();
            GCHandle txHandle = new GCHandle();

            // If no RX data, set null pointer.
            if (rxData != null)
            {
                rxHandle = GCHandle.Alloc(rxData, GCHandleType.Pinned);
                exchange.pRXBuffer = rxHandle.AddrOfPinnedObject();
            }
            else
                exchange.pRXBuffer = IntPtr.Zero;

            // If no TX data, set null pointer.
            if (txData != null)
            {
                txHandle = GCHandle.Alloc(txData, GCHandleType.Pinned);
                exchange.pTXBuffer = txHandle.AddrOfPinnedObject();
            }
            else
                exchange.pTXBuffer = IntPtr.Zero;

            // BufferSize is in bytes, and NumBursts divides the element count by the words each
            // burst needs, ceil(bitCount/dataWidth). Example: four UInt16 words at bitCount 12
            // give (12+15)/16 = 1 word per burst, so 4 bursts and 8 bytes. Six UInt32 words at
            // bitCount 48 give 2 words per burst, so 3 bursts and 24 bytes.
            exchange.BufferSize = (uint)(arraySize * (dataWidth / 8));
            exchange.BurstLength = (uint)(bitCount);
            exchange.ChipSelect = chipSelect;
            exchange.Timeout = (uint)(timeOut);
            exchange.NumBursts = (uint)(arraySize / (uint)((bitCount + (dataWidth - 1)) / dataWidth));

            Boolean retVal = ECSPIExchange(index, ref exchange);

            // Handles are released only after the native call returns. IsAllocated skips the
            // handles left default for null buffers.
            if (rxHandle.IsAllocated)
                rxHandle.Free();

            if (txHandle.IsAllocated)
                txHandle.Free();

            return retVal;
        }

        // Public overloaded exchange functions.
        public byte[] Exchange(ECSPI_SS chipSelect, byte[] txData, int bitCount, int timeOut)
        {
            byte[] rxData = new byte[0];

            // Handles bitCount up to 8 only. Other values return an empty array without any
            // transfer, while a failed transfer returns null. rxData matches txData's length, so
            // each sent element has one receive slot.
            if (bitCount <= 8)
            {
                rxData = new byte[txData.Length];
                if (!Exchange(chipSelect, txData, rxData, 8, txData.Length, bitCount, timeOut))
                    rxData = null;
            }

            return rxData;
        }

        public UInt16[] Exchange(ECSPI_SS chipSelect, UInt16[] txData, int bitCount, int timeOut)
        {
            UInt16[] rxData = new UInt16[0];

            // Accepts 9 to 16 bits. Outside that range the result is an empty array rather than
            // null.
            if (bitCount > 8 && bitCount <= 16)
            {
                rxData = new UInt16[txData.Length];
                if (!Exchange(chipSelect, txData, rxData, 16, txData.Length, bitCount, timeOut))
                    rxData = null;
            }

            return rxData;
        }

        public UInt32[] Exchange(ECSPI_SS chipSelect, UInt32[] txData, int bitCount, int timeOut)
        {
            UInt32[] rxData = new UInt32[0];

            // Takes any bitCount above 16, so a burst can span several 32-bit words,
            // ceil(bitCount/32) of them.
            if (bitCount > 16)
            {
                rxData = new UInt32[txData.Length];
                if (!Exchange(chipSelect, txData, rxData, 32, txData.Length, bitCount, timeOut))
                    rxData = null;
            }

            return rxData;
        }

        #endregion

        #endregion

        #region Private Members

        #region Member Variables

        /// <summary>
        /// Number of chip-select slots; it sizes the config cache and bounds the constructor's
        /// loop.
        /// </summary>
        private const int NUM_SS = 4;
        private int index;
        private ECSPI_CONFIG[] ecspiConfig = new ECSPI_CONFIG[NUM_SS];

        #endregion

        #region ECSPI Channel Configuration Structure

        /// <summary>
        /// Passed by ref to ECSPIConfigure, so its field order and types form the layout the native
        /// side reads. Reordering the fields changes that layout.
        /// </summary>
        public struct ECSPI_CONFIG
        {
            public ECSPI_SS ChipSelect;
            public uint Frequency;
            public ECSPI_CSRC ClockSource;
            public uint CSDelay;
            public uint WaitStates;
            public ECSPI_CHANNELMODE ChannelMode;
            public ECSPI_DRCTL DRCTL;
            public ECSPI_SCLKDATACTL SCLKCTL;
            public ECSPI_SCLKDATACTL DATACTL;
            public ECSPI_SSPOL SSPOL;
            public ECSPI_SCLKPOL SCLKPOL;
            public ECSPI_SCLKPHA SCLKPHA;
        }

        #endregion
        
        #region ECSPI Exchange Structure

        /// <summary>
        /// Marshaled to ECSPIExchange in this field order. The two IntPtr fields carry the
        /// addresses of pinned managed buffers, or zero.
        /// </summary>
        private struct ECSPI_EXCHANGE
        {
            public ECSPI_SS ChipSelect;
            public uint BurstLength;
            public uint NumBursts;
            public IntPtr pTXBuffer;
            public IntPtr pRXBuffer;
            public uint BufferSize;
            public uint Timeout;
        }

        #endregion

        #region DLL Import Calls

        /// <summary>
        /// SetLastError lets callers read the native error with Marshal.GetLastWin32Error after a
        /// false return.
        /// </summary>
        [DllImport("ecspisdk.dll", SetLastError = true)]
        private static extern bool ECSPIInit(int index);

        [DllImport("ecspisdk.dll", SetLastError = true)]
        private static extern bool ECSPIDeinit(int index);

        [DllImport("ecspisdk.dll", SetLastError = true)]
        private static extern bool ECSPIConfigure(int index, ref ECSPI_CONFIG ecspiConfig);

        [DllImport("ecspisdk.dll", SetLastError = true)]
        private static extern bool ECSPIExchange(int index, ref ECSPI_EXCHANGE ecspiExchange);

        [DllImport("ecspisdk.dll", SetLastError = true)]
        private static extern bool ECSPIEnableLoopback(int index, bool enable);

        [DllImport("ecspisdk.dll", SetLastError = true)]
        private static extern bool ECSPILoopbackEnabled(int index, out Boolean isEnabled);

        #endregion

        #endregion
    }
}
