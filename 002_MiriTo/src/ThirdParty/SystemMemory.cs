/*
 * Windows CE calls read and change the memory split between object store and program RAM, and
 * query free space on three volumes. The page counts and disk figures stay in local variables
 * only.
 */
using System.Runtime.InteropServices;

namespace MiriTo.ThirdParty
{
    public static class SystemMemory
    {
        //https://support.microsoft.com/en-us/kb/137420

        [DllImport("coredll")]
        private static extern bool GetSystemMemoryDivision(ref uint lpdwStorePages, ref uint lpdwRamPages, ref uint lpdwPageSize);

        [DllImport("coredll")]
        private static extern uint SetSystemMemoryDivision(uint dwStorePages);

        public static void Divide()
        {
/*
SystemMemoryDivision is read-only in Windows CE. 
This is necessary so that the system doesn?t do anything to unbalance this setting. 
To change the memory split, you must specify the amount of storage memory at boot-time.
*/
            uint storePages = 0;
            uint ramPages = 0;
            uint pageSize = 0;
            SystemMemory.GetSystemMemoryDivision(ref storePages, ref ramPages, ref pageSize);

            // Asks for a third of all pages as store memory, truncated by integer division. For
            // example, 300 store pages plus 600 RAM pages gives 900 / 3 = 300, and 1000 total
            // pages would give 333.
            SystemMemory.SetSystemMemoryDivision((storePages + ramPages) / 3);
        }

        public static void Print()
        {
            uint storePages = 0;
            uint ramPages = 0;
            uint pageSize = 0;
            SystemMemory.GetSystemMemoryDivision(ref storePages, ref ramPages, ref pageSize);
        }


        public static void Print2()
        {
            SystemMemory.Print();

            ulong TotalNumberOfBytes00;
            ulong TotalNumberOfFreeBytes00;
            ulong FreeBytesAvailable00;
            // Each call returns, for the named volume, the free bytes available to the caller, the
            // total bytes and the total free bytes.
            NativeMethods.GetDiskFreeSpaceEx(@"\FlashFx Disk", out FreeBytesAvailable00, out TotalNumberOfBytes00, out TotalNumberOfFreeBytes00);

            ulong TotalNumberOfBytes01;
            ulong TotalNumberOfFreeBytes01;
            ulong FreeBytesAvailable01;
            NativeMethods.GetDiskFreeSpaceEx(@"\Hard Disk", out FreeBytesAvailable01, out TotalNumberOfBytes01, out TotalNumberOfFreeBytes01);

            ulong TotalNumberOfBytes02;
            ulong TotalNumberOfFreeBytes02;
            ulong FreeBytesAvailable02;
            NativeMethods.GetDiskFreeSpaceEx(@"\Storage Card", out FreeBytesAvailable02, out TotalNumberOfBytes02, out TotalNumberOfFreeBytes02);
        }
    }
}
