using System;
using System.Runtime.InteropServices;

namespace ManagedWrappers.ECSPI
{
    /// <summary>
    /// Wraps one ECSPI instance and keeps a managed copy of the configuration for each chip select.
    /// </summary>
    public sealed class ECSPI
    {
        /// <summary>
        /// The config array is indexed by the chip select value. A value of 4 or more throws
        /// IndexOutOfRangeException in SetConfig and GetConfig.
        /// </summary>
        private const int NUM_SS = 4;
        private int index = 0;

        #region Structure Definitions

        /// <summary>
        /// Passed by ref to ECSPIConfigure, so the field order and types must match the native
        /// layout.
        /// </summary>
        public struct ECSPI_CONFIG
        {
            public ECSPI_SS ChipSelect;
            public UInt32 Frequency;
            public ECSPI_CSRC ClockSource;
            public UInt32 CSDelay;
            public UInt32 WaitStates;
            public ECSPI_CHANNELMODE ChannelMode;       //Only used in master mode
            public ECSPI_DRCTL DRCTL;                   //Only used in master mode
            public ECSPI_SCLKDATACTL SCLKCTL;           //Only used in master mode
            public ECSPI_SCLKDATACTL DATACTL;           //Only used in master mode
            public ECSPI_SSPOL SSPOL;
            public ECSPI_SCLKPOL SCLKPOL;
            public ECSPI_SCLKPHA SCLKPHA;
        }

        /// <summary>
        /// Passed by ref to ECSPIExchange, so the field layout must match the native structure.
        /// </summary>
        struct ECSPI_EXCHANGE
        {
            public ECSPI_SS ChipSelect;
            public UInt32 BurstLength;
            public UInt32 NumBursts;
            public IntPtr pTXBuffer;
            public IntPtr pRXBuffer;
            public UInt32 BufferSize;
            public UInt32 Timeout;
        }

        #endregion Structure Definitions

        #region Native Functions
        [DllImport("ecspisdk.dll", EntryPoint = "ECSPIInit", SetLastError = true)]
        private static extern bool ECSPIInit(int index);

        [DllImport("ecspisdk.dll", EntryPoint = "ECSPIDeinit", SetLastError = true)]
        private static extern bool ECSPIDeinit(int index);

        [DllImport("ecspisdk.dll", EntryPoint = "ECSPIConfigure", SetLastError = true)]
        private static extern bool ECSPIConfigure(int index, ref ECSPI_CONFIG ecspiConfig);

        [DllImport("ecspisdk.dll", SetLastError = true)]
        private static extern bool ECSPIExchange(int index, ref ECSPI_EXCHANGE ecspiExchange);

        [DllImport("ecspisdk.dll", SetLastError = true)]
        private static extern bool ECSPIEnableLoopback(int index, bool enable);

        [DllImport("ecspisdk.dll", SetLastError = true)]
        private static extern bool ECSPILoopbackEnabled(int index, out bool isEnabled);
        #endregion Native Functions

        private ECSPI_CONFIG[] ecspiConfig = new ECSPI_CONFIG[NUM_SS];

        /// <summary>
        /// Constructor for the SPI device
        /// </summary>
        /// <param name="index">SPI device instance 0-2</param>
        public ECSPI(int index)
        {
            this.index = index;

            //Setup the configuration arrays
            for(int i = 0; i < NUM_SS; i++)
            {
                //Setup the config
                ecspiConfig[i] = new ECSPI_CONFIG();
                // Each slot's ChipSelect equals its index, which SetConfig relies on to store the
                // slot.
                ecspiConfig[i].ChipSelect = (ECSPI_SS)i;
                ecspiConfig[i].ChannelMode = ECSPI_CHANNELMODE.MASTER;
                ecspiConfig[i].ClockSource = ECSPI_CSRC.SCLK;
                ecspiConfig[i].CSDelay = 0;				//Not implemented on i.MX21
                ecspiConfig[i].DATACTL = ECSPI_SCLKDATACTL.STAY_LOW;
                ecspiConfig[i].DRCTL = ECSPI_DRCTL.DONT_CARE;
                // The default clock is 1 MHz.
                ecspiConfig[i].Frequency = 1000000;     //Kept less than 25MHz to work on all devices
                ecspiConfig[i].SCLKCTL = ECSPI_SCLKDATACTL.STAY_LOW;
                ecspiConfig[i].SCLKPHA = ECSPI_SCLKPHA.PHASE_0;
                ecspiConfig[i].SCLKPOL = ECSPI_SCLKPOL.IDLE_HIGH;
                ecspiConfig[i].SSPOL = ECSPI_SSPOL.ACTIVE_LOW;
                ecspiConfig[i].WaitStates = 0;			//Not implemented on i.MX21
                // The defaults are sent to the device before ECSPIInit runs. Each result is
                // discarded, but the managed copies are kept.
                SetConfig(ecspiConfig[i]);
            }

            // This is the only place Initialized is set. The other members call the SDK whatever
            // its value.
            Initialized = ECSPIInit(index);
        }

        /// <summary>
        /// Deconstructor for the SPI device
        /// </summary>
        ~ECSPI()
        {
            // Runs only when the object is collected, so the instance stays initialized until
            // then.
            ECSPIDeinit(index);
        }

        /// <summary>
        /// Indicates whether the device instance is in use or not
        /// true: Initialized and in use
        /// false: Uninitialized
        /// </summary>
        public bool Initialized { get; private set; }

        public bool Loopback
        {
            set { ECSPIEnableLoopback(index, value); }
            get
            {
                bool isEnabled;
                // Reads false when the native call fails, whatever isEnabled holds.
                return ECSPILoopbackEnabled(index, out isEnabled) && isEnabled;
            }
        }


        /// <summary>
        /// Updates the config of the device for use with a transfer
        /// </summary>
        /// <param name="ecspiConfig">Configuration of the chip select pin desired</param>
        /// <returns>
        /// true: Success
        /// false: Failure
        /// </returns>
        public bool SetConfig(ECSPI_CONFIG ecspiConfig)
        {
            //Load configuration into the device for use
            this.ecspiConfig[(int)ecspiConfig.ChipSelect] = ecspiConfig;
            // The cached copy is updated before the native call, so it changes even when
            // configuring fails.
            return ECSPIConfigure(index, ref ecspiConfig);
        }

        /// <summary>
        /// Returns the current configuration associated with the associated chip select pin
        /// </summary>
        /// <param name="chipSelect">Chip select that the current configuration is needed for</param>
        /// <returns>Current worfing configuration in use with that chip select</returns>
        public ECSPI_CONFIG GetConfig(ECSPI_SS chipSelect)
        {
            return ecspiConfig[(int)chipSelect];
        }


        /// <summary>
        /// Allows you to Tx and Rx SPI bits in a structured way.  Apply a chip select, setup the number of bits,
        /// the clocking, the polarity of the clocking, and the polarity of the chip select.  Some fields are optional
        /// based on the device, however, many fields, like chip select and count are required.  Currently there is
        /// not both hardware and software implementation of SPI on the i.MX21 and the i.MX27 device.  However for
        /// consistency the register structs and interface remain the same for future use.
        /// </summary>
        /// <returns>
        /// true: Success
        /// false: Failure
        /// </returns>
        private bool Exchange(ECSPI_SS chipSelect, object txData, object rxData, int dataWidth, int arraySize, int bitCount, int timeOut)
        {
            // Shared by the typed overloads. dataWidth is the element size in bits, and arraySize
            // is the element count.
            ECSPI_EXCHANGE ecspiExchange = new ECSPI_EXCHANGE();
            GCHandle rxHandle = new GCHandle();
            GCHandle txHandle = new GCHandle();

            if(rxData != null)
            {
                rxHandle = GCHandle.Alloc(rxData, GCHandleType.Pinned);
                ecspiExchange.pRXBuffer = rxHandle.AddrOfPinnedObject();
            }
            else
            {
                ecspiExchange.pRXBuffer = IntPtr.Zero;
            }

            if(txData != null)
            {
                txHandle = GCHandle.Alloc(txData, GCHandleType.Pinned);
                ecspiExchange.pTXBuffer = txHandle.AddrOfPinnedObject();
            }
            else
            {
                ecspiExchange.pTXBuffer = IntPtr.Zero;
            }
            // The size is in bytes. For example, 10 ushort elements with a width of 16 give 10 * 2
            // = 20.
            ecspiExchange.BufferSize = (uint)(arraySize * (dataWidth / 8));
            ecspiExchange.BurstLength = (uint)bitCount;
            ecspiExchange.Timeout = (uint)timeOut;
            ecspiExchange.ChipSelect = chipSelect;
            // Words per burst is ceil(bitCount / dataWidth). For example, 4 uint elements with
            // bitCount 40 give 2 words per burst, so 2 bursts. 10 bytes with bitCount 8 give 10
            // bursts.
            ecspiExchange.NumBursts = (uint)(arraySize / ((bitCount + (dataWidth - 1)) / dataWidth));

            bool ret = ECSPIExchange(index, ref ecspiExchange);

            // A handle is allocated only for a non-null buffer, so only those handles are freed.
            if(rxHandle.IsAllocated)
            {
                rxHandle.Free();
            }
            if(txHandle.IsAllocated)
            {
                txHandle.Free();
            }

            return ret;
        }

        /// <summary>
        /// Used only when bitCount is 8 or less. Otherwise an empty array comes back. A failed
        /// exchange returns null.
        /// </summary>
        public byte[] Exchange(ECSPI_SS chipSelect, byte[] txData, int bitCount, int timeOut)
        {
            byte[] rxData = new byte[0];
            // if the bits per clock pulse are 8 or less, use byte SPI, otherwise use uint16
            if(bitCount <= 8)
            {
                rxData = new byte[txData.Length];
                if(!Exchange(chipSelect, txData, rxData, 8, txData.Length, bitCount, timeOut))
                {
                    rxData = null;
                }
            }
            return rxData;
        }

        /// <summary>
        /// Used only when bitCount is from 9 through 16. Otherwise an empty array comes back. A
        /// failure returns null.
        /// </summary>
        public ushort[] Exchange(ECSPI_SS chipSelect, ushort[] txData, int bitCount, int timeOut)
        {
            ushort[] rxData = new ushort[0];
            // if the bits per clock pulse are less than 8 or greater, use uint16 or uint32 SPI
            if(bitCount > 8 && bitCount <= 16)
            {
                rxData = new ushort[txData.Length];
                if(!Exchange(chipSelect, txData, rxData, 16, txData.Length, bitCount, timeOut))
                {
                    rxData = null;
                }
            }
            return rxData;
        }

        /// <summary>
        /// Used only when bitCount is above 16. Otherwise an empty array comes back. A failure
        /// returns null.
        /// </summary>
        public uint[] Exchange(ECSPI_SS chipSelect, uint[] txData, int bitCount, int timeOut)
        {
            uint[] rxData = new uint[0];
            // if the bits per clock pulse are less than 8 or greater, use uint16 or uint32 SPI
            if(bitCount > 16)
            {
                rxData = new uint[txData.Length];
                if(!Exchange(chipSelect, txData, rxData, 32, txData.Length, bitCount, timeOut))
                {
                    rxData = null;
                }
            }
            return rxData;
        }
    }
}
