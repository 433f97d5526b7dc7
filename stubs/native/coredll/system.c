/*
 * Stand-in for Windows CE's coredll.dll: storage and memory queries. Loaded through the
 * <dllmap> of "coredll" and "coredll.dll" in the config file of each assembly that calls it.
 * Each function does the plain thing on this machine. Strings come as UTF-16, as on CE; CE
 * paths ("\eMMC3\...") are read with '/' for '\', like MONO_IOMAP does.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/statvfs.h>
#include <unistd.h>

#define ERROR_PATH_NOT_FOUND 3

/* A UTF-16 CE path as a host path (ASCII characters are enough for the device's paths). */
void coredll_host_path(const uint16_t *path, char *buf, size_t size)
{
    size_t n = 0;
    while (path != NULL && path[n] != 0 && n + 1 < size)
    {
        buf[n] = path[n] == '\\' ? '/' : (char)path[n];
        n++;
    }
    buf[n] = 0;
}

int GetDiskFreeSpaceEx(const uint16_t *directoryName, uint64_t *freeBytesAvailable,
                       uint64_t *totalNumberOfBytes, uint64_t *totalNumberOfFreeBytes)
{
    char path[1024];
    struct statvfs st;
    coredll_host_path(directoryName, path, sizeof(path));
    if (statvfs(path, &st) != 0)
    {
        errno = ERROR_PATH_NOT_FOUND;
        return 0;
    }
    *freeBytesAvailable = (uint64_t)st.f_bavail * st.f_frsize;
    *totalNumberOfBytes = (uint64_t)st.f_blocks * st.f_frsize;
    *totalNumberOfFreeBytes = (uint64_t)st.f_bfree * st.f_frsize;
    return 1;
}

typedef struct
{
    uint32_t dwLength, dwMemoryLoad, dwTotalPhys, dwAvailPhys, dwTotalPageFile, dwAvailPageFile,
        dwTotalVirtual, dwAvailVirtual;
} MEMORYSTATUS;

static uint32_t clamp32(uint64_t value)
{
    return value > 0xFFFFFFFFu ? 0xFFFFFFFFu : (uint32_t)value;
}

/* Physical memory from the machine; the 32-bit fields of CE saturate at 4 GiB. */
void GlobalMemoryStatus(MEMORYSTATUS *status)
{
    uint64_t page = (uint64_t)sysconf(_SC_PAGESIZE);
    uint64_t total = page * (uint64_t)sysconf(_SC_PHYS_PAGES);
    uint64_t avail = page * (uint64_t)sysconf(_SC_AVPHYS_PAGES);
    status->dwMemoryLoad = total ? (uint32_t)(100 - avail * 100 / total) : 0;
    status->dwTotalPhys = clamp32(total);
    status->dwAvailPhys = clamp32(avail);
    status->dwTotalPageFile = 0;
    status->dwAvailPageFile = 0;
    status->dwTotalVirtual = clamp32(total);
    status->dwAvailVirtual = clamp32(avail);
}
