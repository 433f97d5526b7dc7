/*
 * Records snapshots of a configurable set of hardware registers into one CSV file per measurement.
 * Init reads a token file to pick registers and build column names. Start opens a timestamped
 * file, writes the header and launches a pool thread. Each Log call queues a copy of the register
 * words with the pending comment and the elapsed time. The background loop drains the queue about
 * once a second, formats rows and flushes. Stop signals cancel, waits for the loop to report idle,
 * then closes the file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using NLog;
using MiriTo.Common.Helpers;
using MiriTo.Peripheral.BusinessObjects;

namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// All state is static and shared between caller threads and one pool thread. qsync guards the
    /// queue and the pending comment, csync serializes Stop, and the idle and cancel events hand
    /// control between Stop and the loop.
    /// </summary>
    internal static class PgaLog
    {
        /// <summary>
        /// Holds the addresses passed to ReadRegisterList; null means logging is disabled. It is
        /// built from the same Dictionary as colNames, whose Keys and Values enumerate in matching
        /// order, so value i read back belongs to label i.
        /// </summary>
        private static ushort[] regAddr;
        private static string[] colNames;
        /// <summary>
        /// Pending comment that is attached to the next queued snapshot and then cleared.
        /// </summary>
        private static string comment;

        private static string csvHeader;
        private static string csvFilePath;
        private static Stopwatch stopwatch;

        /// <summary>
        /// The first three registers are decoded into status flags instead of numeric columns, so
        /// colNames and BuildCsvRow both skip this many values.
        /// </summary>
        private const int DataOffset = 3;
        private static readonly Hardware hw = Hardware.Instance;
        private static TokenFile tokens;

        private static string listSeparator;
        private static NumberFormatInfo formatProvider;

        private static readonly object csync = new object();
        /// <summary>
        /// Signaled while no background loop runs. It starts signaled, so a Stop before any Start
        /// does not wait.
        /// </summary>
        private static readonly ManualResetEvent idle = new ManualResetEvent(true);
        /// <summary>
        /// Stop sets this to end the loop and resets it afterwards, so the next loop does not exit
        /// on its first wait.
        /// </summary>
        private static readonly ManualResetEvent cancel = new ManualResetEvent(false);
        /// <summary>
        /// Start and Stop open and close this on the caller's thread, and the background loop
        /// writes and flushes it. It is null when no file is open or creation failed.
        /// </summary>
        private static TextWriter fileStream;

        private static readonly object qsync = new object();
        private static readonly Queue<Dto> queue = new Queue<Dto>(10);

        public static bool Enabled
        {
            get { return regAddr != null; }
        }

        public static ushort[] Registers
        {
            get { return PgaLog.regAddr; }
        }

        /// <summary>
        /// Set from the period token and clamped to at least 1000. It keeps its earlier value (0 at
        /// first) when the token is absent.
        /// </summary>
        public static int Period { get; private set; }
        /// <summary>
        /// Updated by every Log call that carries data, whether or not logging is enabled.
        /// </summary>
        public static float PumpState { get; private set; }

        /// <summary>
        /// Runs once before first use. Without the config file, logging stays disabled until Init
        /// gets a token file.
        /// </summary>
        static PgaLog()
        {
            if (File.Exists(@"\FlashFx Disk\pgalog.cfg"))
            {
                Init(new TokenFile(@"\FlashFx Disk\pgalog.cfg", false));
            }
        }

        public static TokenFile GetTokens()
        {
            return tokens;
        }

        public static void Init(TokenFile tokenFile)
        {
            tokens = tokenFile;
            // A null token file disables logging, since Enabled only tests regAddr.
            if (tokens == null)
            {
                regAddr = null;
                colNames = null;
                return;
            }

            if (tokens.ContainsKey("period"))
            {
                try { Period = Convert.ToInt32(tokens["period"]); }
                catch { /* nop */ }
                // A missing or unparsable value leaves Period as it was before the clamp. So 500
                // becomes 1000 and 2500 stays 2500.
                Period = Math.Max(Period, 1000);
            }

            // Takes at most 15 custom registers, in the token file's enumeration order, and any
            // key starting with reg counts. For example, reg120=Flow becomes address 120 labeled
            // Flow (reg: 120).
            var regs = tokens.Where(x => x.Key.StartsWith("reg")).Take(15).ToArray();

            // The three fixed registers go in first so they fill the first DataOffset positions.
            var data = new Dictionary<ushort, string>(regs.Length + 4)
            {
                {PGAReg.PUMP_STATE, "PumpState (reg:243)"}, // pump_state
                {PGAReg.SYSTEM_STATUS, "SystemStatus (reg:30)"}, // system_status {Manual, IRSource, ChopperMotor, FilterMotor, H2Sensor, Chamber,	Bypass}
                {PGAReg.AUX_IN_OUT, "AuxInOut (reg:25)"}, // aux_in_out {AIN0, VentValve, WashoutValve, SMPChopperSync, nLoadSwitch, LPintFilter, AInOutMarker}
            };

            // custom registers from tokens {reg###}
            foreach (var reg in regs)
            {
                // If a key's suffix is not a ushort, or its address is already present, conversion
                // or Add throws and that token alone is dropped.
                try
                {
                    var r = reg.Key.Replace("reg", string.Empty);
                    var k = Convert.ToUInt16(r);
                    var v = string.Format("{0} (reg: {1})", reg.Value, r);
                    data.Add(k, v);
                }
                catch { /*nop*/ }
            }

            regAddr = data.Keys.ToArray();
            // The eleven fixed names must stay in the order BuildCsvRow writes the timestamp and
            // flags. Custom labels follow, then Comment.
            colNames = new[]
            {
                    // header of csv file
                    "Timestamp",
                    "Manual",
                    "Pump",
                    "IRSource",
                    "ChopperMotor", 
                    "FilterMotor",
                    "H2Sensor",
                    "Chamber",
                    "Bypass",
                    "VentValve",
                    "WashoutValve",
                }
                .Concat(data.Values.Skip(DataOffset)) // skip specific registers
                .Concat(new[] {"Comment"})
                .ToArray();

            NotifyCsvSettingsChanged();
        }

        /// <summary>
        /// Only files started afterwards get the new header. Rows of a file already open switch
        /// separator and decimal symbol at once.
        /// </summary>
        public static void NotifyCsvSettingsChanged()
        {
            if (Enabled)
            {
                listSeparator = AppConf.CsvListSeparator;
                // Only the decimal separator is set, so with a comma a timestamp of 1.5 is written
                // as 1,50.
                formatProvider = new NumberFormatInfo
                {
                    NumberDecimalSeparator = AppConf.CsvDecimalSymbol
                };
                csvHeader = string.Join(listSeparator, colNames);
            }
        }

        public static void Start(MeasType measType)
        {
            switch (measType)
            {
                case MeasType.Oil:
                    csvFilePath = "pga_oil_";
                    break;
                
                case MeasType.Gas:
                    csvFilePath = "pga_gas_";
                    break;
                
                case MeasType.SystemCheck:
                    csvFilePath = "pga_sgc_";
                    break;
                
                case MeasType.SystemFlush:
                    csvFilePath = "pga_flush_";
                    break;
                
                case MeasType.LeakTest:
                    csvFilePath = "pga_leak_";
                    break;
                
                default:
                    csvFilePath = "pga_";
                    break;
            }
            
            // Builds names like pga_oil_yyyy-MM-ddTHH-mm-ssZ.csv in the logs folder from the UTC
            // start time. Two starts within the same second produce the same name.
            string fileName = Path.Combine(
                FlashFx.LogsFolder,
                string.Format("{0}{1}.csv", csvFilePath, DateTime.UtcNow.ToString("yyyy-MM-ddTHH-mm-ssZ")));
            
            Start(fileName);
        }
        
        public static void Start(string logName)
        {
            if (!Enabled)
            {
                return;
            }
            
            // Ends any running loop and closes its file before the fields are replaced, so the old
            // loop never writes into the new file.
            Stop();
            
            stopwatch = Stopwatch.StartNew();
            csvFilePath = logName;
            // If the file cannot be created, fileStream stays null and every write is a no-op
            // while the loop still runs.
            CreateFileStream(csvFilePath);
            WriteToFileStream(csvHeader);

            // Snapshots queued before this Start are discarded rather than written to the new
            // file.
            queue.Clear();
            comment = null; // discard comments from previous measurement

            ThreadPool.QueueUserWorkItem(BackgroundThread);
        }

        public static void Stop()
        {
            if (!Enabled)
            {
                return;
            }

            lock (csync)
            {
                cancel.Set();
                // Waits up to 2 s for the loop to finish its final drain, and on timeout logs an
                // error and carries on.
                if (!idle.WaitOne(2000, false))
                {
                    LogManager.GetLogger("PgaLog").Error("Stop|Cancelation failed!");
                }
                // Forces idle and clears cancel even after a timeout, leaving both events ready
                // for the next Start.
                idle.Set();
                cancel.Reset();
            }

            if (stopwatch != null)
            {
                stopwatch.Stop();
            }
            
            // Closes only after the loop has drained, so rows queued before Stop reach the file
            // unless the wait timed out.
            CloseFileStream();
        }

        /// <summary>
        /// Each pass waits up to 1 s or until cancel, then writes every queued snapshot and
        /// flushes. The pass that sees cancel still drains once more, so snapshots queued just
        /// before Stop are written.
        /// </summary>
        private static void BackgroundThread(object obj)
        {
            idle.Reset();
            bool cancelled = false;
            while (!cancelled)
            {
                cancelled = cancel.WaitOne(1000, false);
                Dto dto;
                while ((dto = DequeueDto()) != null)
                {
                    WriteToFileStream(dto);
                }
                // Reads the field once, so the null check and Flush use the same writer.
                var writer = fileStream;
                if (writer != null)
                {
                    writer.Flush();
                }
            }

            idle.Set();
        }

        private static void CreateFileStream(string fileName)
        {
            try
            {
                // StreamWriter on a path creates the file or overwrites an existing one. Any
                // failure leaves fileStream null.
                fileStream = new StreamWriter(fileName);
            }
            catch (Exception)
            {
            }
        }

        private static void CloseFileStream()
        {
            if (fileStream == null)
            {
                return;
            }

            try
            {
                fileStream.Flush();
                fileStream.Close();
                fileStream.Dispose();
            }
            catch (Exception)
            {
            }

            fileStream = null;
        }

        /// <summary>
        /// Null text or a missing file is ignored and write errors are swallowed, so writing never
        /// throws to the loop.
        /// </summary>
        private static void WriteToFileStream(string text)
        {
            if (fileStream == null || text == null)
            {
                return;
            }

            try
            {
                fileStream.WriteLine(text);
            }
            catch (Exception)
            {
            }
        }

        private static void WriteToFileStream(Dto dto)
        {
            if (fileStream == null)
            {
                return;
            }
            
            // convert udata back to floats from uints for csv log
            var tmp = new float[dto.udata.Length];
            // Copies raw bits rather than converting numbers: each register word is reinterpreted
            // as a float, so 0x3F800000 becomes 1.0.
            Buffer.BlockCopy(dto.udata, 0, tmp, 0, tmp.Length * sizeof(float));

            // create status object {Manual|Pump|IRSource|ChopperMotor|FilterMotor|Bypass}
            var status = new PgaStatus(dto.udata[1], dto.udata[2], dto.bitsy);
            
            // write measurement to csv file
            WriteToFileStream(BuildCsvRow(dto.timestamp, status, tmp, dto.comment));
        }

        private static Dto DequeueDto()
        {
            lock (qsync)
            {
                return queue.Count > 0 ? queue.Dequeue() : null;    
            }
        }
        
        /// <summary>
        /// Only the last comment before the next Log survives; a second call overwrites the first
        /// text.
        /// </summary>
        public static void AddComment(string text)
        {
            if (Enabled)
            {
                lock (qsync)
                {
                    comment = text;
                }
            }
        }
        
        public static void Log()
        {
            if (Enabled)
            {
                uint[] udata;
                // Reads registers synchronously on the caller's thread; only formatting and file
                // output run on the background thread.
                hw.ReadRegisterList(Registers, out udata);
                Log(udata);
            }
        }
        
        /// <summary>
        /// udata must be non-null and non-empty even when logging is disabled, because element 0 is
        /// read first. When logging is enabled, Start must have run once, or the null stopwatch
        /// throws.
        /// </summary>
        public static void Log(uint[] udata)
        {
            // Global variable PumpState is used to Real Time plot
            PumpState = BitConverter.ToSingle(BitConverter.GetBytes(udata[0]), 0);

            if (Enabled)
            {
                lock (qsync)
                {
                    // The Dto copies udata, so the caller may reuse its array once this returns.
                    var dto = new Dto(udata, comment, hw.BitsyStateBits, stopwatch.ElapsedMilliseconds);
                    queue.Enqueue(dto);
                    // Clearing here attaches each comment to exactly one row.
                    comment = null;
                }
            }
        }
        
        public static void Log(string text)
        {
            // The comment is set before the read, so it lands on this snapshot's row.
            AddComment(text);
            Log();
        }

        private static string BuildCsvRow(float timestamp, PgaStatus pga, IList<float> data, string text)
        {
            // Writes time with two decimals, then ten 0/1 flags, then register values from index
            // DataOffset with four decimals. The comment is appended only if non-empty, so a row
            // without one has one field fewer than the header.
            var sb = new StringBuilder(128);
            
            // Timestamp
            sb.AppendFormat(formatProvider, "{0:F2}", timestamp);

            // Status
            sb.Append(listSeparator);
            sb.Append(pga.Manual ? "1" : "0");
            sb.Append(listSeparator);
            sb.Append(pga.Pump ? "1" : "0");
            sb.Append(listSeparator);
            sb.Append(pga.IRSource ? "1" : "0");
            sb.Append(listSeparator);
            sb.Append(pga.ChopperMotor ? "1" : "0");
            sb.Append(listSeparator);
            sb.Append(pga.FilterMotor ? "1" : "0");
            sb.Append(listSeparator);
            sb.Append(pga.H2Sensor ? "1" : "0");
            sb.Append(listSeparator);
            sb.Append(pga.Chamber ? "1" : "0");
            sb.Append(listSeparator);
            sb.Append(pga.Bypass ? "1" : "0");
            sb.Append(listSeparator);
            sb.Append(pga.VentValve ? "1" : "0");
            sb.Append(listSeparator);
            sb.Append(pga.WashoutValve ? "1" : "0");

            // Register values (skip pump_state, system_status, aux_in_out)
            for (int i = DataOffset; i < data.Count; i++)
            {
                sb.Append(listSeparator);
                sb.AppendFormat(formatProvider, "{0:F4}", data[i]);
            }

            // Comment
            if (!string.IsNullOrEmpty(text))
            {
                sb.Append(listSeparator);
                sb.Append(text);
            }

            return sb.ToString();
        }

        #region Helper classes

        /// <summary>
        /// Status bits 6, 3, 5, 4, 2 and 15 give Manual, Pump, IRSource, ChopperMotor, FilterMotor
        /// and Bypass, and Chamber is set if bit 0 or 1 is. For example, status 0x48 makes Manual
        /// and Pump true and the other status flags false.
        /// </summary>
        private class PgaStatus
        {
            public readonly bool Manual;
            public readonly bool Pump;
            public readonly bool IRSource;
            public readonly bool ChopperMotor;
            public readonly bool FilterMotor;
            public readonly bool H2Sensor;
            public readonly bool Chamber;
            public readonly bool Bypass;
            public readonly bool VentValve;
            public readonly bool WashoutValve;

            public PgaStatus(uint status, uint aux, uint dio)
            {
                // registers/status
                Manual = ((status >> 6) & 1) > 0;
                Pump = ((status >> 3) & 1) > 0;
                IRSource = ((status >> 5) & 1) > 0;
                ChopperMotor = ((status >> 4) & 1) > 0;
                FilterMotor = ((status >> 2) & 1) > 0;
                Bypass = ((status >> 15) & 1) > 0;
                Chamber = (status & 3) > 0;

                // registers/aux_in_out
                H2Sensor = ((aux >> 1) & 1) > 0;

                // registers/18 (DIO)
                VentValve = ((dio >> 1) & 1) > 0;
                WashoutValve = ((dio >> 2) & 1) > 0;
            }
        }
        
        /// <summary>
        /// Immutable snapshot queued by Log. The elapsed time is converted from milliseconds to
        /// seconds, so 2500 becomes 2.5.
        /// </summary>
        private class Dto
        {
            public readonly uint[] udata;
            public readonly uint bitsy;
            public readonly string comment;
            
            public readonly float timestamp;

            public Dto(uint[] data, string text, int state, long stopwatch)
            {
                timestamp = (float)stopwatch / 1000.0f;
                comment = text;
                bitsy = (uint)state;
                udata = new uint[data.Length];
                Buffer.BlockCopy(data, 0, udata, 0, data.Length * sizeof(uint));
            }
        }
        #endregion
    }
}
