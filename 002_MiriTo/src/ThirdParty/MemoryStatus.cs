/*
 * Reads the system memory counters with GlobalMemoryStatus and formats them as one line of text.
 * PrintStatus writes that line at debug level, behind a tag chosen by the caller.
 */
using System.Runtime.InteropServices;
using NLog;

namespace MiriTo.ThirdParty
{
    /// <summary>
    /// The device's memory load, as a text for the logs and the unit report.
    /// </summary>
    public static class MemoryStatus
    {
        private static readonly Logger logger = LogManager.GetLogger("MemoryStatus");

        /// <summary>
        /// The fields follow the native struct's order, which a C# struct keeps by default when
        /// marshalled; reordering them would put the values in the wrong fields.
        /// </summary>
        private struct MEMORYSTATUS
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public uint dwTotalPhys;
            public uint dwAvailPhys;
            public uint dwTotalPageFile;
            public uint dwAvailPageFile;
            public uint dwTotalVirtual;
            public uint dwAvailVirtual;
        }

        [DllImport("coredll.dll")]
        private static extern void GlobalMemoryStatus(ref MEMORYSTATUS buffer);

        public static string GetStatus()
        {
            MEMORYSTATUS status = new MEMORYSTATUS();
            status.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUS));
            GlobalMemoryStatus(ref status);

            // Example: a load of 40 with 10000000 of 25000000 physical bytes free gives "Memory
            // load 40%, physical 10,000,000 of 25,000,000 bytes free, ...". The N0 format adds the
            // current culture's group separators.
            return string.Format("Memory load {0}%, physical {1:N0} of {2:N0} bytes free, virtual {3:N0} of {4:N0} bytes free",
                status.dwMemoryLoad, status.dwAvailPhys, status.dwTotalPhys, status.dwAvailVirtual, status.dwTotalVirtual);
        }

        public static void PrintStatus(string tag)
        {
            // The tag comes first, split from the status by a bar, e.g. "Startup|Memory load 40%,
            // ...".
            logger.Debug(string.Format("{0}|{1}", tag, GetStatus()));
        }
    }
}
