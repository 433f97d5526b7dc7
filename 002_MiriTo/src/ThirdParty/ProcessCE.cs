/*
 * Takes a toolhelp snapshot of the running processes and wraps each entry's ID and executable name
 * in a ProcessCE. GetProcesses walks the snapshot with Process32First and Process32Next, then
 * closes it. Kill opens the process by the stored ID, terminates it with exit code 0 and closes
 * the handle. The ID is read once, so a ProcessCE names the process as it was when the snapshot
 * was taken.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MiriTo.ThirdParty
{
    /// <summary>
    /// A running process of the device, as the toolhelp snapshot lists it.
    /// </summary>
    public class ProcessCE
    {
        private const int TH32CS_SNAPPROCESS = 0x00000002;
        private const int MAX_PATH = 260;
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        /// <summary>
        /// The sequential layout with Unicode strings matches the native entry. szExeFile is
        /// marshalled inline as a fixed buffer of MAX_PATH (260) characters, so the two fields
        /// after it sit at fixed offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct PROCESSENTRY32
        {
            public uint dwSize;
            public uint cntUsage;
            public uint th32ProcessID;
            public uint th32DefaultHeapID;
            public uint th32ModuleID;
            public uint cntThreads;
            public uint th32ParentProcessID;
            public int pcPriClassBase;
            public uint dwFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string szExeFile;
            public uint th32MemoryBase;
            public uint th32AccessKey;
        }

        [DllImport("toolhelp.dll", SetLastError = true)]
        private static extern IntPtr CreateToolhelp32Snapshot(int flags, uint processID);

        [DllImport("toolhelp.dll", SetLastError = true)]
        private static extern bool Process32First(IntPtr snapshot, ref PROCESSENTRY32 entry);

        [DllImport("toolhelp.dll", SetLastError = true)]
        private static extern bool Process32Next(IntPtr snapshot, ref PROCESSENTRY32 entry);

        [DllImport("toolhelp.dll", SetLastError = true)]
        private static extern bool CloseToolhelp32Snapshot(IntPtr snapshot);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(int access, bool inherit, uint processID);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool TerminateProcess(IntPtr process, uint exitCode);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        private readonly uint processID;

        private ProcessCE(PROCESSENTRY32 entry)
        {
            processID = entry.th32ProcessID;
            FullPath = entry.szExeFile;
        }

        /// <summary>
        /// The process's executable. Callers compare only its file name, such as "MiriTo.exe".
        /// </summary>
        public string FullPath { get; private set; }

        /// <summary>
        /// The processes running now; none when no snapshot can be taken.
        /// </summary>
        public static ProcessCE[] GetProcesses()
        {
            List<ProcessCE> processes = new List<ProcessCE>();
            IntPtr snapshot = CreateToolhelp32Snapshot(TH32CS_SNAPPROCESS, 0);
            if (snapshot == INVALID_HANDLE_VALUE)
            {
                return processes.ToArray();
            }

            PROCESSENTRY32 entry = new PROCESSENTRY32();
            // Process32First fails on an entry whose dwSize is not set. The same entry is then
            // reused for every call of the loop.
            entry.dwSize = (uint)Marshal.SizeOf(typeof(PROCESSENTRY32));
            // The loop ends when either call returns false, which also covers a snapshot with no
            // entries. Each pass takes the entry's ID and name into a new ProcessCE.
            for (bool more = Process32First(snapshot, ref entry); more; more = Process32Next(snapshot, ref entry))
            {
                processes.Add(new ProcessCE(entry));
            }
            CloseToolhelp32Snapshot(snapshot);

            return processes.ToArray();
        }

        /// <summary>
        /// Ends the process at once; a process that has already ended is left alone.
        /// </summary>
        public void Kill()
        {
            IntPtr process = OpenProcess(0, false, processID);
            // A zero handle means the process could not be opened, e.g. because it has ended.
            // Otherwise the handle is closed right after TerminateProcess, so none is kept.
            if (process != IntPtr.Zero)
            {
                TerminateProcess(process, 0);
                CloseHandle(process);
            }
        }
    }
}
