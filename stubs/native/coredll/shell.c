/*
 * Stand-in for Windows CE's coredll.dll: the calls of the shell and its launcher (memory
 * division, the taskbar window, posted messages, processes, soft reset). Part of the coredll
 * stand-in built from this folder; each function does the plain thing on this machine, with its
 * state in $STUBS_STATE_DIR (default /tmp/stubs-state):
 *   memory.division  the store pages last set (the rest of the physical pages is program RAM)
 *   taskbar          "shown" or "hidden": the HHTaskBar window of the CE shell
 *   messages         every posted message, a line "<hwnd> <msg> <wParam> <lParam>"; a
 *                    Microsoft.WindowsCE.Forms.MessageWindow reads the lines posted to its
 *                    handle or to HWND_BROADCAST (0xFFFF) after it was made
 * Strings come as the declarations marshal them under Mono: FindWindow's, declared without a
 * CharSet, as 8-bit text. A process handle is the process id.
 */
#include <errno.h>
#include <fcntl.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>
#include "../state.h"

#define ERROR_INVALID_PARAMETER 87
#define SYSMEM_CHANGED 0
#define SYSMEM_FAILED 3
#define SW_HIDE 0
#define POWER_STATE_RESET 0x00800000
#define TASKBAR_HWND ((void *)0x7A5B)

static int read_state(const char *name, const char *format, void *value)
{
    char path[512];
    state_path(path, sizeof(path), name);
    FILE *f = fopen(path, "r");
    int found = f != NULL && fscanf(f, format, value) == 1;
    if (f != NULL)
    {
        fclose(f);
    }
    return found;
}

static void write_state(const char *name, const char *text)
{
    char path[512];
    state_path(path, sizeof(path), name);
    FILE *f = fopen(path, "w");
    if (f != NULL)
    {
        fputs(text, f);
        fclose(f);
    }
}

static uint32_t total_pages(void)
{
    uint64_t pages = (uint64_t)sysconf(_SC_PHYS_PAGES);
    return pages > 0xFFFFFFFFu ? 0xFFFFFFFFu : (uint32_t)pages;
}

/* Physical memory split into storage and program RAM; half each until a split is set. */
int GetSystemMemoryDivision(uint32_t *storePages, uint32_t *ramPages, uint32_t *pageSize)
{
    uint32_t total = total_pages(), store = total / 2;
    read_state("memory.division", "%u", &store);
    *storePages = store;
    *ramPages = total - store;
    *pageSize = (uint32_t)sysconf(_SC_PAGESIZE);
    return 1;
}

uint32_t SetSystemMemoryDivision(uint32_t storePages)
{
    char text[32];
    if (storePages > total_pages())
    {
        return SYSMEM_FAILED;
    }
    snprintf(text, sizeof(text), "%u\n", storePages);
    write_state("memory.division", text);
    return SYSMEM_CHANGED;
}

/* The only top-level window the device has besides the programs' own is the taskbar. */
void *FindWindow(const char *className, const char *windowName)
{
    return className != NULL && strcmp(className, "HHTaskBar") == 0 ? TASKBAR_HWND : NULL;
}

/* Returns whether the window was visible before. */
int ShowWindow(void *hWnd, int cmdShow)
{
    char shown[16] = "shown";
    if (hWnd != TASKBAR_HWND)
    {
        return 0;
    }
    read_state("taskbar", "%15s", shown);
    write_state("taskbar", cmdShow == SW_HIDE ? "hidden\n" : "shown\n");
    return strcmp(shown, "shown") == 0;
}

int PostMessage(void *hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    char path[512], line[128];
    state_path(path, sizeof(path), "messages");
    int fd = open(path, O_WRONLY | O_CREAT | O_APPEND, 0666);
    if (fd < 0)
    {
        return 0;
    }
    /* One write per line, so that readers never see half a message. */
    int n = snprintf(line, sizeof(line), "%lld %d %lld %lld\n", (long long)(intptr_t)hWnd, msg,
                     (long long)wParam, (long long)lParam);
    int written = write(fd, line, n) == n;
    close(fd);
    return written;
}

/*
 * A reset reboots the device: the calling program ends at once, and the device starts again
 * as at power-up, by running \eMMC3\Startup\Startup.exe (under the Mono that runs the caller,
 * with the caller's environment). Other power states change nothing here.
 */
uint32_t SetSystemPowerState(const char *state, uint32_t stateFlags, uint32_t options)
{
    char mono[512];
    if (!(stateFlags & POWER_STATE_RESET))
    {
        return 0;
    }
    ssize_t n = readlink("/proc/self/exe", mono, sizeof(mono) - 1);
    mono[n > 0 ? n : 0] = 0;
    if (fork() == 0)
    {
        setsid();
        if (chdir("/") == 0)
        {
            execl(mono, "mono", "/eMMC3/Startup/Startup.exe", (char *)NULL);
        }
        _exit(127);
    }
    _exit(0);
}

/* Process handles are process ids: nothing to open or free. */
void *OpenProcess(uint32_t access, int inherit, uint32_t processID)
{
    if (processID == 0 || kill((pid_t)processID, 0) != 0)
    {
        errno = ERROR_INVALID_PARAMETER;
        return NULL;
    }
    return (void *)(intptr_t)processID;
}

int TerminateProcess(void *process, uint32_t exitCode)
{
    return kill((pid_t)(intptr_t)process, SIGKILL) == 0;
}

int CloseHandle(void *handle)
{
    return 1;
}
