/*
 * Stand-in for Windows CE's toolhelp.dll: the process snapshot that ProcessCE walks. Loaded
 * through the <dllmap> of "toolhelp.dll" in the config file of each program that lists processes.
 * The device's processes are this machine's processes that share our root folder (a private
 * root, e.g. an overlay mount in `unshare -m`, has a root of its own), read from /proc. A process that Mono runs is
 * listed by the .exe it runs, in CE form (\eMMC3\MiriTo\MiriTo.exe); any other by its binary.
 */
#include <dirent.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define TH32CS_SNAPPROCESS 0x00000002
#define MAX_PATH 260
#define ERROR_NO_MORE_FILES 18
#define ERROR_INVALID_PARAMETER 87

typedef struct
{
    uint32_t dwSize, cntUsage, th32ProcessID, th32DefaultHeapID, th32ModuleID, cntThreads,
        th32ParentProcessID;
    int32_t pcPriClassBase;
    uint32_t dwFlags;
    uint16_t szExeFile[MAX_PATH];
    uint32_t th32MemoryBase, th32AccessKey;
} PROCESSENTRY32;

typedef struct
{
    int count, next;
    PROCESSENTRY32 entries[];
} Snapshot;

/* The executable of a process as CE names it; 0 when it can't be read (kernel threads). */
static int exe_path(const char *pid, char *path, size_t size)
{
    char link[300], exe[MAX_PATH], args[4096], cwd[MAX_PATH] = "";
    snprintf(link, sizeof(link), "/proc/%s/exe", pid);
    ssize_t n = readlink(link, exe, sizeof(exe) - 1);
    if (n <= 0)
    {
        return 0;
    }
    exe[n] = 0;
    snprintf(path, size, "%s", exe);
    const char *name = strrchr(exe, '/') ? strrchr(exe, '/') + 1 : exe;
    if (strncmp(name, "mono", 4) == 0)
    {
        /* The first argument that is no option is the assembly Mono runs. */
        snprintf(link, sizeof(link), "/proc/%s/cmdline", pid);
        FILE *f = fopen(link, "r");
        size_t len = f ? fread(args, 1, sizeof(args) - 1, f) : 0;
        if (f)
        {
            fclose(f);
        }
        args[len] = 0;
        for (char *arg = args + strlen(args) + 1; arg < args + len; arg += strlen(arg) + 1)
        {
            if (*arg != '-')
            {
                snprintf(link, sizeof(link), "/proc/%s/cwd", pid);
                n = *arg == '/' || *arg == '\\' ? 0 : readlink(link, cwd, sizeof(cwd) - 2);
                if (n > 0)
                {
                    cwd[n] = '/';
                    cwd[n + 1] = 0;
                }
                snprintf(path, size, "%s%s", cwd, arg);
                break;
            }
        }
    }
    return 1;
}

void *CreateToolhelp32Snapshot(uint32_t flags, uint32_t processID)
{
    struct stat root, other;
    char link[300], path[MAX_PATH];
    struct dirent *d;
    if (!(flags & TH32CS_SNAPPROCESS) || stat("/", &root) != 0)
    {
        errno = ERROR_INVALID_PARAMETER;
        return (void *)-1;
    }
    DIR *proc = opendir("/proc");
    if (proc == NULL)
    {
        return (void *)-1;
    }
    int capacity = 64;
    Snapshot *s = calloc(1, sizeof(Snapshot) + capacity * sizeof(PROCESSENTRY32));
    while (s != NULL && (d = readdir(proc)) != NULL)
    {
        snprintf(link, sizeof(link), "/proc/%s/root", d->d_name);
        if (d->d_name[0] < '1' || d->d_name[0] > '9' || stat(link, &other) != 0
            || other.st_dev != root.st_dev || other.st_ino != root.st_ino || !exe_path(d->d_name, path, sizeof(path)))
        {
            continue;
        }
        if (s->count == capacity)
        {
            capacity *= 2;
            s = realloc(s, sizeof(Snapshot) + capacity * sizeof(PROCESSENTRY32));
            if (s == NULL)
            {
                break;
            }
        }
        PROCESSENTRY32 *e = &s->entries[s->count++];
        memset(e, 0, sizeof(*e));
        e->dwSize = sizeof(*e);
        e->cntUsage = 1;
        e->th32ProcessID = (uint32_t)atoi(d->d_name);
        for (int i = 0; path[i] != 0 && i < MAX_PATH - 1; i++)
        {
            e->szExeFile[i] = path[i] == '/' ? '\\' : (unsigned char)path[i];
        }
        char stat_line[1024] = "";
        snprintf(link, sizeof(link), "/proc/%s/stat", d->d_name);
        FILE *f = fopen(link, "r");
        if (f)
        {
            fgets(stat_line, sizeof(stat_line), f);
            fclose(f);
        }
        char *rest = strrchr(stat_line, ')');
        if (rest)
        {
            sscanf(rest + 1, " %*c %u %*d %*d %*d %*d %*u %*u %*u %*u %*u %*u %*u %*d %*d %*d %*d %u",
                   &e->th32ParentProcessID, &e->cntThreads);
        }
    }
    closedir(proc);
    return s ? (void *)s : (void *)-1;
}

static int copy_entry(Snapshot *s, PROCESSENTRY32 *entry)
{
    if (s == NULL || entry == NULL || entry->dwSize < sizeof(PROCESSENTRY32))
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    if (s->next >= s->count)
    {
        errno = ERROR_NO_MORE_FILES;
        return 0;
    }
    *entry = s->entries[s->next++];
    return 1;
}

int Process32First(Snapshot *s, PROCESSENTRY32 *entry)
{
    if (s != NULL)
    {
        s->next = 0;
    }
    return copy_entry(s, entry);
}

int Process32Next(Snapshot *s, PROCESSENTRY32 *entry)
{
    return copy_entry(s, entry);
}

int CloseToolhelp32Snapshot(Snapshot *s)
{
    free(s);
    return 1;
}
