using Ionic.Zip;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// Creates an empty marker file named after serial and creation time, and derives zip passwords
    /// from a serial, year and month.
    /// </summary>
    public class Potm
    {
        DateTime timestamp;

        public string Password { get; private set; }
        public string Filestamp { get; private set; }

        public Potm(string serial)
        {
            uint sn;
            try
            {
                sn = Convert.ToUInt32(serial);
            }
            catch
            {
                sn = 0;
            }
            // Unparsable serials give 0, and they and any out-of-range serial become 809999, so
            // the file name always fits the serial pattern GetPassword(string) looks for.
            if (sn < 800000 || sn > 809999)
                sn = 809999;

            timestamp = DateTime.Now;

            // Time is local, and T and Z are literal characters. This layout must stay in step
            // with both regexes and the ParseExact format below.
            var id = string.Format("{0}_{1}", sn, timestamp.ToString("yyyy-MM-ddTHH-mm-ssZ"));
            if (!Directory.Exists(FlashFx.TempFolder))
                Directory.CreateDirectory(FlashFx.TempFolder);
            Filestamp = Path.Combine(FlashFx.TempFolder, id);
            // Close releases the handle that File.Create opens, leaving an empty file.
            File.Create(Filestamp).Close();
            Password = GetPassword(sn, timestamp);
        }

        /// <summary>
        /// Runs only when the instance is collected, so the file's lifetime is not tied to any
        /// scope.
        /// </summary>
        ~Potm()
        {
            File.Delete(Filestamp);
        }

        /// <summary>
        /// Tries, in order: no password, the default, a month-only password from a timestamp entry
        /// name, then a serial-and-month password from a serial_timestamp entry name. Returns null
        /// for a non-zip or when nothing matches; read and parse errors are swallowed.
        /// </summary>
        public static string GetPassword(string zipFile)
        {
            if (!ZipFile.IsZipFile(zipFile))
                return null;
            if (ZipFile.CheckZipPassword(zipFile, string.Empty))
                return string.Empty;
            if (ZipFile.CheckZipPassword(zipFile, ECmdConst.DefaultPass))
                return ECmdConst.DefaultPass;

            try
            {
                using (ZipFile zf = ZipFile.Read(zipFile))
                {
                    var rgx = new Regex(@"^[0-9]{4}-[0-9]{2}-[0-9]{2}T[0-9]{2}-[0-9]{2}-[0-9]{2}Z");
                    var entryName = zf.EntryFileNames.FirstOrDefault(rgx.IsMatch);
                    // Throwing jumps to the catch, so the serial form below is still tried.
                    if (string.IsNullOrEmpty(entryName)) throw new Exception("Potm|GetPassword");
                    var pasw = GetPassword(DateTime.ParseExact(entryName, "yyyy-MM-ddTHH-mm-ssZ", null));
                    if (ZipFile.CheckZipPassword(zipFile, pasw))
                        return pasw;
                }
            }
            catch (Exception) { }

            try
            {
                using (ZipFile zf = ZipFile.Read(zipFile))
                {
                    var rgx = new Regex(@"^80[0-9]{4}_[0-9]{4}-[0-9]{2}-[0-9]{2}T[0-9]{2}-[0-9]{2}-[0-9]{2}Z");
                    var entryName = zf.EntryFileNames.FirstOrDefault(rgx.IsMatch);
                    if (string.IsNullOrEmpty(entryName)) return null;
                    var parts = entryName.Split('_');
                    var sn = Convert.ToUInt32(parts[0]);
                    var dt = DateTime.ParseExact(parts[1], "yyyy-MM-ddTHH-mm-ssZ", null);
                    var pasw = GetPassword(sn, dt);
                    if (ZipFile.CheckZipPassword(zipFile, pasw))
                        return pasw;
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Only year and month count, so every timestamp within one month yields the same password.
        /// </summary>
        static string GetPassword(DateTime dt)
        {
            return potm_factory((ushort)dt.Year, (ushort)dt.Month).ToString(CultureInfo.InvariantCulture);
        }

        static string GetPassword(uint sn, DateTime dt)
        {
            return potm_factory(sn, (ushort)dt.Year, (ushort)dt.Month).ToString(CultureInfo.InvariantCulture);
        }

        public static ushort potm_factory(ushort year, ushort month)
        {
            // Months 1 to 12 fit below the year's five-bit shift; each cast keeps the arithmetic
            // within 16 bits.
            ushort seed = (ushort)((year << 5) + month);

            seed ^= (ushort)(seed >> 7);
            seed += (ushort)(seed << 2);
            seed ^= (ushort)(seed >> 13);
            seed += (ushort)~(seed << 5);

            return seed;
        }

        public static ushort potm_factory(uint sn, ushort year, ushort month)
        {
            // Hashes 12 bytes: sn, year and month, each as a four-byte uint in machine byte order.
            // The cast keeps the low 16 bits.
            ushort seed = (ushort)ComputeHash((new uint[] { sn, year, month }).SelectMany(x => BitConverter.GetBytes(x)).ToArray());

            while (seed == 0)
                seed = 65535;
            while (seed > 65535)
                seed /= 10;
            // Scales small values up by tens, so 123 becomes 12300. The result lies in
            // 10000..65535 and always prints as five digits.
            for (; seed < 10000; seed *= 10) ;

            return seed;
        }

        /// <summary>
        /// Uses the FNV-1a offset basis and prime, then adds extra shift-and-add mixing. unchecked
        /// lets the products wrap.
        /// </summary>
        static int ComputeHash(params byte[] data)
        {
            // Hash function FNV-1a
            unchecked
            {
                const int p = 16777619;
                int seed = (int)2166136261;
                for (var i = 0; i < data.Length; i++)
                    seed = (seed ^ data[i]) * p;
                seed += seed << 13;
                seed ^= seed >> 7;
                seed += seed << 3;
                seed ^= seed >> 17;
                seed += seed << 5;
                return seed;
            }
        }
    }
}
