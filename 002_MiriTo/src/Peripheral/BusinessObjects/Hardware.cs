namespace MiriTo.Peripheral.BusinessObjects
{
    using System;
    using System.Globalization;
    using System.Threading;
    using ManagedWrappers.ECSPI;
    using MiriTo.Peripheral.Physical;

    /// <summary>
    /// The instrument: the board's valves, stirrer, buzzer, fan and case temperature through
    /// TS4900, and the gas analyser module (PGA) on the board's SPI bus. An SPI transaction is one
    /// exchange of 32-bit words: the first is the opcode in the top byte and the register address
    /// in the low 16 bits; the analyser answers in the following words. What the analyser streams
    /// (the "serial port") waits in its output queue until it is read.
    /// </summary>
    internal sealed class Hardware : IDisposable
    {
        public static readonly Hardware Instance = new Hardware();

        private const int SpiIndex = 1;
        private const ECSPI_SS ChipSelect = ECSPI_SS.SS0;
        private const int WordBits = 32;
        private const int SpiTimeout = 100;
        private const int StreamPollTime = 20;

        private const uint OpRead = 1;
        private const uint OpWrite16 = 2;
        private const uint OpWrite32 = 3;
        private const uint OpReadStream = 4;

        // bits of PhysicalRegister.SystemStatus
        private const uint ChamberClosed = 0x0001;
        private const uint LoopClosed = 0x0002;
        private const uint FilterMotor = 0x0004;
        private const uint Pump = 0x0008;
        private const uint IRSource = 0x0020;
        private const uint Manual = 0x0040;
        private const uint H2Sensor = 0x0080;
        private const uint HeatCleaning = 0x0100;
        private const uint Bypass = 0x8000;

        private const uint NoAnswer = 0xFFFFFFFF;

        private readonly TS4900 board = new TS4900();
        private readonly ECSPI spi = new ECSPI(SpiIndex);
        private readonly object bus = new object();
        private volatile bool cancelled;

        public readonly string PgaSerial;
        public readonly string PgaVersion;
        private readonly bool revisionD;

        /// <summary>
        /// Explicit, so the board is opened when Instance is first read rather than whenever the
        /// runtime chooses to initialise the type.
        /// </summary>
        static Hardware()
        {
        }

        private Hardware()
        {
            // An absent module leaves its data line high: every word reads all ones.
            uint serial = ReadWord((ushort)PhysicalRegister.PgaSerial);
            if (serial != NoAnswer)
            {
                PgaSerial = serial.ToString(CultureInfo.InvariantCulture);
                PgaVersion = ReadRegister((ushort)PhysicalRegister.PgaVersion).ToString("F2", CultureInfo.InvariantCulture);
                revisionD = ReadWord((ushort)PhysicalRegister.PgaRevision) == 'D';
            }
        }

        public bool RevisionD { get { return revisionD; } }

        /// <summary>
        /// While set, the hydrogen sensor is never switched off.
        /// </summary>
        public bool HydrSensorAlwaysOn { get; set; }

        public int BitsyStateBits { get { return board.StateBits; } }

        #region Run control

        /// <summary>
        /// Called by the thread that runs the analyser, which configures the SPI channel for
        /// itself. true starts a run (blocking reads wait for the analyser again), false ends it
        /// and stops what the analyser was sending.
        /// </summary>
        public void Activate(bool on)
        {
            spi.SetConfig(spi.GetConfig(ChipSelect));
            cancelled = !on;
            if (!on)
            {
                WriteRegister(0, 0);
            }
            WriteRegister32((ushort)PhysicalRegister.Active, on ? 1u : 0u);
        }

        /// <summary>
        /// Releases a blocked ReadSerialPort; reads return at once until the next Activate(true).
        /// </summary>
        public void Cancel()
        {
            cancelled = true;
        }

        public void Dispose()
        {
            WriteRegister(0, 0);
            board.Dispose();
        }

        #endregion

        #region Register port

        private uint[] Exchange(uint op, ushort reg, uint value, int words)
        {
            uint[] tx = new uint[2 + words];
            tx[0] = op << 24 | reg;
            tx[1] = value;
            uint[] rx;
            lock (bus)
            {
                rx = spi.Exchange(ChipSelect, tx, WordBits, SpiTimeout);
            }
            if (rx == null || rx.Length != tx.Length)
            {
                rx = new uint[tx.Length];
                for (int i = 0; i < rx.Length; i++)
                    rx[i] = NoAnswer;
            }
            return rx;
        }

        private uint ReadWord(ushort reg)
        {
            return Exchange(OpRead, reg, 0, 0)[1];
        }

        private static float ToFloat(uint word)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(word), 0);
        }

        public float ReadRegister(ushort reg)
        {
            return ToFloat(ReadWord(reg));
        }

        public void ReadRegisterList(ushort[] regs, out uint[] words)
        {
            words = new uint[regs.Length];
            for (int i = 0; i < regs.Length; i++)
                words[i] = ReadWord(regs[i]);
        }

        /// <summary>
        /// Mailbox registers (0: command word, 1: period, 2 on: the registers to send) take 16
        /// bits.
        /// </summary>
        public void WriteRegister(ushort reg, ushort value)
        {
            Exchange(OpWrite16, reg, value, 0);
        }

        public void WriteRegister32(ushort reg, uint value)
        {
            Exchange(OpWrite32, reg, value, 0);
        }

        public void WriteRegister32(ushort reg, float value)
        {
            WriteRegister32(reg, BitConverter.ToUInt32(BitConverter.GetBytes(value), 0));
        }

        /// <summary>
        /// Takes up to count words from the analyser's output queue; 0 words when none is there
        /// (or no module answers).
        /// </summary>
        private int ReadStream(uint[] words, int offset, int count)
        {
            uint[] rx = Exchange(OpReadStream, 0, 0, count);
            int n = rx[1] <= count ? (int)rx[1] : 0;
            Array.Copy(rx, 2, words, offset, n);
            return n;
        }

        /// <summary>
        /// Waits for the next count words the analyser sends. After Cancel it returns at once,
        /// with zeros for the words not received.
        /// </summary>
        public void ReadSerialPort(int count, out uint[] words)
        {
            words = new uint[count];
            int n = 0;
            while (n < count && !cancelled)
            {
                n += ReadStream(words, n, count - n);
                if (n < count)
                    Thread.Sleep(StreamPollTime);
            }
        }

        public void ReadSerialPort(out float state)
        {
            uint[] words;
            ReadSerialPort(1, out words);
            state = ToFloat(words[0]);
        }

        public void ClearSerialPort()
        {
            uint[] words = new uint[64];
            while (ReadStream(words, 0, words.Length) > 0)
            {
            }
        }

        /// <summary>
        /// Lets what the analyser still sends arrive for msec, then drops it.
        /// </summary>
        public void ClearSerialPort(int msec)
        {
            Thread.Sleep(msec);
            ClearSerialPort();
        }

        #endregion

        #region Analyser actuators

        private void SetStatus(uint bits, bool on)
        {
            lock (bus)
            {
                uint status = ReadWord((ushort)PhysicalRegister.SystemStatus);
                WriteRegister32((ushort)PhysicalRegister.SystemStatus, on ? status | bits : status & ~bits);
            }
        }

        /// <summary>
        /// Valves and pump follow the calls below instead of the analyser's own cycle sequence.
        /// </summary>
        public void SetManual()
        {
            SetStatus(Manual, true);
        }

        public void OpenLoop()
        {
            SetStatus(LoopClosed, false);
        }

        public void ClosedLoop()
        {
            SetStatus(LoopClosed, true);
        }

        public void ChamberOpen()
        {
            SetStatus(ChamberClosed, false);
        }

        public void ChamberClose()
        {
            SetStatus(ChamberClosed, true);
        }

        public void BypassOpen()
        {
            SetStatus(Bypass, true);
        }

        public void BypassClose()
        {
            SetStatus(Bypass, false);
        }

        public void SetPump(bool on)
        {
            SetStatus(Pump, on);
        }

        public void SetFilterMotor(bool on)
        {
            SetStatus(FilterMotor, on);
        }

        public void SetIRSource(bool on)
        {
            SetStatus(IRSource, on);
        }

        public bool GetIRSource()
        {
            return (ReadWord((ushort)PhysicalRegister.SystemStatus) & IRSource) != 0;
        }

        public void SetHydrSensorPower(bool on)
        {
            if (on || !HydrSensorAlwaysOn)
                SetStatus(H2Sensor, on);
        }

        public void EnableHeatCleaning(bool on)
        {
            SetStatus(HeatCleaning, on);
        }

        /// <summary>
        /// Hands the water compensation factor to the analyser's IR channel.
        /// </summary>
        public void InitialiseIR(float kcorr)
        {
            WriteRegister32((ushort)PhysicalRegister.IRCorrection, kcorr);
        }

        #endregion

        #region Board actuators

        public void VentValveOpen()
        {
            board.VentValveOpen();
        }

        public void VentValveClose()
        {
            board.VentValveClose();
        }

        public void WashoutValveOpen()
        {
            board.WashoutValveOpen();
        }

        public void WashoutValveClose()
        {
            board.WashoutValveClose();
        }

        public void StartStirrerSlow()
        {
            board.StartStirrerSlow();
        }

        public void StartStirrerFast()
        {
            board.StartStirrerFast();
        }

        public void StopStirrer()
        {
            board.StopStirrer();
        }

        public void SetBuzzer(bool on)
        {
            board.SetBuzzer(on);
        }

        public void SetCaseFan(bool on)
        {
            board.SetCaseFan(on);
        }

        public bool GetCaseFan()
        {
            return board.GetCaseFan();
        }

        #endregion

        #region Temperatures and probes

        public float GetCellTemperature()
        {
            return ReadRegister((ushort)PhysicalRegister.CellTemperature) - 273.15f;
        }

        public float GetOilTemperatureK()
        {
            return ReadRegister((ushort)PhysicalRegister.OilTemperature);
        }

        public float GetOilTemperature()
        {
            return GetOilTemperatureK() - 273.15f;
        }

        /// <summary>
        /// Oil temperature at the moisture probe, in kelvin.
        /// </summary>
        public float GetOilAvgTemperatureK()
        {
            return ReadRegister((ushort)PhysicalRegister.OilAvgTemperature);
        }

        public float GetBoardTemperature()
        {
            return board.ReadTemperatureProbe();
        }

        /// <summary>
        /// A probe that is not plugged in reads 0 K.
        /// </summary>
        public bool IsTemperatureProbeConnected()
        {
            return GetOilTemperatureK() > 0;
        }

        public bool IsMoistureProbeConnected()
        {
            return GetOilAvgTemperatureK() > 0;
        }

        #endregion
    }
}
