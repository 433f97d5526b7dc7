/*
 * Derives a numeric zip password from a device serial and the current month, and recovers it again
 * from a packed archive. The constructor clamps the serial and creates an empty marker file in
 * FlashFx.TempFolder whose name carries the serial and a timestamp. It then computes Password from
 * both, and ZipHelper stores that marker inside the archive. GetPassword(string) reverses this:
 * after trying no password and a fixed one, it reads the marker name back from the archive's entry
 * list and recomputes the candidate. The finalizer deletes the marker file, so packing has to
 * happen while the object is still alive.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Ionic.Zip;
using System.Linq;

namespace MiriTo.Common.BusinessObjects
{
    public class Potm
    {
        private DateTime timestamp;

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

            // A serial that fails to parse becomes 0, and any value outside 800000–809999 is
            // replaced by 809999, so "812345" and "abc" both end up as 809999.
            if (sn < 800000 || sn > 809999)
            {
                sn = 809999;
            }

            timestamp = DateTime.Now;

            // T and Z are literal characters and the time is local. Serial 805123 at 13:45:10 on 1
            // May 2020 gives 805123_2020-05-01T13-45-10Z, the shape the second regex in
            // GetPassword(string) matches.
            string stamp = String.Format("{0}_{1}", sn, timestamp.ToString("yyyy-MM-ddTHH-mm-ssZ"));
            if (!Directory.Exists(FlashFx.TempFolder))
            {
                Directory.CreateDirectory(FlashFx.TempFolder);
            }

            Filestamp = Path.Combine(FlashFx.TempFolder, stamp);
            (File.Create(Filestamp)).Close();

            this.Password = Potm.GetPassword(sn, this.timestamp);
        }

        ~Potm()
        {
            File.Delete(Filestamp);
        }

        public static string GetPassword(string zipFile)
        {
            if (!ZipFile.IsZipFile(zipFile))
            {
                return null;
            }

            // Candidates are tried in order: no password, the fixed one, a timestamp-only marker,
            // then a serial_timestamp marker. The first candidate that checks out is returned.
            if (CheckZipPassword(zipFile, String.Empty))
            {
                return String.Empty;
            }

            string master = "99201804201576";
            if (CheckZipPassword(zipFile, master))
            {
                return master;
            }

            // Timestamp-only marker names are hashed from year and month alone. A missing entry
            // throws, so the empty catch falls through to the serial format.
            try
            {
                using (ZipFile zf = ZipFile.Read(zipFile))
                {
                    Regex regex = new Regex(@"^[0-9]{4}-[0-9]{2}-[0-9]{2}T[0-9]{2}-[0-9]{2}-[0-9]{2}Z");
                    string entry = zf.EntryFileNames.FirstOrDefault(regex.IsMatch);
                    if (String.IsNullOrEmpty(entry))
                    {
                        throw new Exception("Potm|GetPassword");
                    }

                    DateTime timestamp = DateTime.ParseExact(entry, "yyyy-MM-ddTHH-mm-ssZ",
                        null, DateTimeStyles.None);
                    string candidate = Potm.GetPassword(timestamp);

                    if (ZipFile.CheckZipPassword(zipFile, candidate))
                    {
                        return candidate;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Splitting the name on '_' gives the serial and a timestamp, whose year and month
            // feed the hash. Any read, parse or check failure lands in the catch and ends with
            // null.
            try
            {
                using (ZipFile zf = ZipFile.Read(zipFile))
                {
                    Regex regex = new Regex(@"^80[0-9]{4}_[0-9]{4}-[0-9]{2}-[0-9]{2}T[0-9]{2}-[0-9]{2}-[0-9]{2}Z");
                    string entry = zf.EntryFileNames.FirstOrDefault(regex.IsMatch);
                    if (String.IsNullOrEmpty(entry))
                    {
                        return null;
                    }

                    string[] e = entry.Split('_');
                    uint sn = Convert.ToUInt32(e[0]);
                    DateTime timestamp = DateTime.ParseExact(e[1], "yyyy-MM-ddTHH-mm-ssZ",
                        null, DateTimeStyles.None);
                    string candidate = Potm.GetPassword(sn, timestamp);

                    if (ZipFile.CheckZipPassword(zipFile, candidate))
                    {
                        return candidate;
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// A wrong password passes the one-byte check of a zip's encryption header about once in
        /// 256 zips; ZipFile.CheckZipPassword then throws on the garbled data instead of saying false.
        /// </summary>
        private static bool CheckZipPassword(string zipFile, string password)
        {
            try
            {
                return ZipFile.CheckZipPassword(zipFile, password);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string GetPassword(DateTime dt)
        {
            return potm_factory((ushort)dt.Year, (ushort)dt.Month).ToString(CultureInfo.InvariantCulture);
        }

        private static string GetPassword(uint sn, DateTime dt)
        {
            return potm_factory(sn, (ushort)dt.Year, (ushort)dt.Month).ToString(CultureInfo.InvariantCulture);
        }

        public static ushort potm_factory(ushort year, ushort month)
        {
            // Packs year and month into 16 bits before the shift/xor rounds; for May 2020, 2020<<5
            // plus 5 gives 64645.
            ushort value = (ushort)((year << 5) + (month << 0));
            value = (ushort)(value ^ (value >> 7));
            value = (ushort)(value + (value << 2));
            value = (ushort)(value ^ (value >> 13));
            value = (ushort)(value + (~(value << 5)));
            return value;
        }

        public static ushort potm_factory(uint sn, ushort year, ushort month)
        {
            // Hashes 12 bytes: serial, year and month, each widened to uint and laid out in
            // machine byte order. The cast then keeps only the low 16 bits of the hash.
            ushort value = (ushort)(ComputeHash(new uint[] { sn, year, month }
                .SelectMany(x => BitConverter.GetBytes(x)).ToArray()));

            if (value == 0)
            {
                value = 65535;
            }

            while (value > 65535)
            {
                value /= 10;
            }

            // A value below 10000 is multiplied by ten until it reaches at least 10000, so 1234
            // becomes 12340 and the password usually has five digits.
            for (; value < 10000; value *= 10)
            {
                ;
            }

            return value;
        }

        private static int ComputeHash(params byte[] data)
        {
            // FNV-1a over the bytes, followed by shift-add and shift-xor rounds that spread the
            // bits. Unchecked lets the constant cast and the multiplications wrap instead of
            // failing.
            unchecked
            {
                const int p = 16777619;
                int hash = (int)2166136261;
                for (int i = 0; i < data.Length; i++)
                {
                    hash = (hash ^ data[i]) * p;
                }

                hash += hash << 13;
                hash ^= hash >> 7;
                hash += hash << 3;
                hash ^= hash >> 17;
                hash += hash << 5;

                return hash;
            }
        }
    }
}
