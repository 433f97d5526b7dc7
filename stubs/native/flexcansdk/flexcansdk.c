/*
 * Stand-in for the board's CAN driver flexcansdk.dll (TS-4900: FlexCAN modules 0 and 1), for
 * running under Mono on a PC. Loaded through the <dllmap> in ManagedWrappers.dll.config. Entry
 * points: FlexCANInit, FlexCANDeinit, FlexCANEnableFIFO, FlexCANEnableLoopback, FlexCANTransfer,
 * FlexCANReadFIFO.
 *
 * No other node is on the bus. With loopback on, a module receives the frames it sends into its
 * receive FIFO; without it, nothing acknowledges a frame and its packet ends in ERROR_TIMEOUT. A
 * read packet takes the first received frame whose ID matches under its mask, waiting up to its
 * timeout. ReadFIFO hands out the received frames while the FIFO is enabled.
 *
 * Each module keeps its modes and received frames in a file so that separate processes see the
 * same module. The folder is $STUBS_STATE_DIR, else /tmp/stubs-state:
 *   flexcan<n>   "loopback 0|1", "fifo 0|1", then one received frame a line:
 *                "frame <ID hex> <extended> <remote> <timestamp> <length> <data bytes hex>"
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>
#include "../state.h"

#define MODULES 2
#define MAX_FRAMES 256
#define ERROR_SUCCESS 0
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_TIMEOUT 1460

typedef struct
{
    uint32_t bExtended, bRemote, ui32ID;
    uint16_t ui16Timestamp, ui16DataLen;
    uint8_t btData[8];
} CANFrame;

typedef struct
{
    uint32_t dwIndex, bWrite;
    CANFrame canFrame;
    uint32_t bTxOnRemoteRx, dwPriority, ui32IDMask, dwTimeout, dwError;
} CANPacket;

typedef struct
{
    CANPacket *pCANPackets;
    uint32_t dwNumPackets;
} CANTransferBlock;

typedef struct
{
    int lock;
    unsigned int loopback, fifo;
    int count;
    CANFrame frames[MAX_FRAMES];
} Module;

static void module_path(char *buf, size_t size, unsigned int index, const char *suffix)
{
    char name[32];
    snprintf(name, sizeof(name), "flexcan%u%s", index, suffix);
    state_path(buf, size, name);
}

static int valid(unsigned int index)
{
    if (index >= MODULES)
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    return 1;
}

/* Locks the module's state and reads it. */
static void load(unsigned int index, Module *m)
{
    char path[512];
    unsigned int id, ext, rtr, stamp, len, b[8];
    memset(m, 0, sizeof(*m));
    module_path(path, sizeof(path), index, ".lock");
    m->lock = open(path, O_CREAT | O_RDWR, 0666);
    flock(m->lock, LOCK_EX);
    module_path(path, sizeof(path), index, "");
    FILE *f = fopen(path, "r");
    if (f == NULL)
    {
        return;
    }
    if (fscanf(f, " loopback %u fifo %u", &m->loopback, &m->fifo) == 2)
    {
        while (m->count < MAX_FRAMES && fscanf(f, " frame %x %u %u %u %u %x %x %x %x %x %x %x %x", &id, &ext, &rtr,
                                               &stamp, &len, &b[0], &b[1], &b[2], &b[3], &b[4], &b[5], &b[6], &b[7]) == 13)
        {
            CANFrame *c = &m->frames[m->count++];
            c->ui32ID = id;
            c->bExtended = ext;
            c->bRemote = rtr;
            c->ui16Timestamp = (uint16_t)stamp;
            c->ui16DataLen = (uint16_t)len;
            for (int i = 0; i < 8; i++)
            {
                c->btData[i] = (uint8_t)b[i];
            }
        }
    }
    fclose(f);
}

/* Writes the module's state back (unless save is 0) and unlocks it. */
static void store(unsigned int index, Module *m, int save)
{
    char path[512];
    module_path(path, sizeof(path), index, "");
    FILE *f = save ? fopen(path, "w") : NULL;
    if (f != NULL)
    {
        fprintf(f, "loopback %u\nfifo %u\n", m->loopback, m->fifo);
        for (int n = 0; n < m->count; n++)
        {
            CANFrame *c = &m->frames[n];
            fprintf(f, "frame %X %u %u %u %u", c->ui32ID, c->bExtended, c->bRemote, c->ui16Timestamp, c->ui16DataLen);
            for (int i = 0; i < 8; i++)
            {
                fprintf(f, " %02X", c->btData[i]);
            }
            fprintf(f, "\n");
        }
        fclose(f);
    }
    flock(m->lock, LOCK_UN);
    close(m->lock);
}

static void take(Module *m, int n, CANFrame *out)
{
    *out = m->frames[n];
    memmove(&m->frames[n], &m->frames[n + 1], (m->count - n - 1) * sizeof(CANFrame));
    m->count--;
}

static long long now_ms(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (long long)now.tv_sec * 1000 + now.tv_nsec / 1000000;
}

int FlexCANInit(unsigned int index)
{
    return valid(index);
}

int FlexCANDeinit(unsigned int index)
{
    return valid(index);
}

static int enable(unsigned int index, int fifo, int on)
{
    Module m;
    if (!valid(index))
    {
        return 0;
    }
    load(index, &m);
    *(fifo ? &m.fifo : &m.loopback) = on != 0;
    store(index, &m, 1);
    return 1;
}

int FlexCANEnableFIFO(unsigned int index, int *fifoEnable)
{
    return enable(index, 1, *fifoEnable);
}

int FlexCANEnableLoopback(unsigned int index, int *lbEnable)
{
    return enable(index, 0, *lbEnable);
}

/* A read packet: the first received frame that matches, waiting up to the packet's timeout. */
static void receive(unsigned int index, CANPacket *p)
{
    Module m;
    long long end = now_ms() + p->dwTimeout;
    for (;;)
    {
        load(index, &m);
        for (int n = 0; n < m.count; n++)
        {
            CANFrame *c = &m.frames[n];
            if (c->bExtended == p->canFrame.bExtended && (c->ui32ID & p->ui32IDMask) == (p->canFrame.ui32ID & p->ui32IDMask))
            {
                take(&m, n, &p->canFrame);
                store(index, &m, 1);
                p->dwError = ERROR_SUCCESS;
                return;
            }
        }
        store(index, &m, 0);
        if (p->dwTimeout != 0xFFFFFFFF && now_ms() >= end)
        {
            p->dwError = ERROR_TIMEOUT;
            return;
        }
        usleep(1000);
    }
}

int FlexCANTransfer(unsigned int index, CANTransferBlock *block)
{
    Module m;
    if (!valid(index))
    {
        return 0;
    }
    for (uint32_t i = 0; i < block->dwNumPackets; i++)
    {
        CANPacket *p = &block->pCANPackets[i];
        if (!p->bWrite)
        {
            receive(index, p);
            continue;
        }
        load(index, &m);
        p->canFrame.ui16Timestamp = (uint16_t)now_ms();
        p->dwError = m.loopback ? ERROR_SUCCESS : ERROR_TIMEOUT;
        if (m.loopback && m.count < MAX_FRAMES)
        {
            m.frames[m.count++] = p->canFrame;
        }
        store(index, &m, m.loopback);
    }
    return 1;
}

unsigned int FlexCANReadFIFO(unsigned int index, CANFrame *buffer, unsigned int *size)
{
    Module m;
    if (!valid(index))
    {
        return ERROR_INVALID_PARAMETER;
    }
    load(index, &m);
    unsigned int result = ERROR_SUCCESS;
    if (!m.fifo)
    {
        result = ERROR_INVALID_PARAMETER;
    }
    else if (buffer == NULL)
    {
        /* Asked how many frames wait: that many, and the buffer is too small for them. */
        *size = m.count;
        result = m.count > 0 ? ERROR_INSUFFICIENT_BUFFER : ERROR_SUCCESS;
    }
    else
    {
        unsigned int n = 0;
        while (n < *size && m.count > 0)
        {
            take(&m, 0, &buffer[n++]);
        }
        *size = n;
    }
    store(index, &m, buffer != NULL && result == ERROR_SUCCESS);
    return result;
}
