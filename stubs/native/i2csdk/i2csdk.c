/*
 * Stand-in for the board's I2C driver i2csdk.dll (TS-4900), for running under Mono on a PC.
 * Loaded through the <dllmap> in ManagedWrappers.dll.config. Entry points: I2COpenHandle,
 * I2CCloseHandle, I2CTransfer.
 *
 * Each address of a bus (I2C1:, I2C2:, I2C3:) answers as a device of 256 8-bit registers with a
 * register pointer: a write packet sets the pointer with its first byte and writes its other bytes
 * to the registers from there on; a read packet reads the registers from the pointer on. Both
 * move the pointer on, as such devices do.
 *
 * The devices keep their registers in a file so that separate processes see the same ones. The
 * folder is $STUBS_STATE_DIR, else /tmp/stubs-state:
 *   i2c.regs   one register a line, in hex: "<bus> <address> <register> <value>", e.g.
 *              "I2C1: 50 10 2A" (a register not listed reads 0; lines may be set from outside),
 *              and each device's pointer: "<bus> <address> ptr <register>"
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <unistd.h>
#include "../state.h"

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define MAX_REGISTERS 4096
#define I2C_WRITE 1
#define I2C_READ 2

typedef struct
{
    uint8_t address;
    uint8_t readwrite;
    uint8_t *buffer;
    uint16_t length;
    int32_t *result;
} I2CPacket;

typedef struct
{
    I2CPacket *packets;
    int32_t count;
} I2CTransferBlock;

typedef struct
{
    char bus[8];
} I2CHandle;

/* One register, or a device's pointer (reg -1). */
typedef struct
{
    char bus[8];
    unsigned int address;
    int reg;
    unsigned int value;
} Register;

static Register registers[MAX_REGISTERS];
static int register_count;

static void load_registers(void)
{
    char path[512], reg[8];
    Register r;
    register_count = 0;
    state_path(path, sizeof(path), "i2c.regs");
    FILE *f = fopen(path, "r");
    if (f == NULL)
    {
        return;
    }
    while (register_count < MAX_REGISTERS && fscanf(f, " %7s %x %7s %x", r.bus, &r.address, reg, &r.value) == 4)
    {
        r.reg = strcmp(reg, "ptr") == 0 ? -1 : (int)strtol(reg, NULL, 16);
        registers[register_count++] = r;
    }
    fclose(f);
}

static void save_registers(void)
{
    char path[512];
    state_path(path, sizeof(path), "i2c.regs");
    FILE *f = fopen(path, "w");
    if (f == NULL)
    {
        return;
    }
    for (int i = 0; i < register_count; i++)
    {
        Register *r = &registers[i];
        if (r->reg < 0)
        {
            fprintf(f, "%s %02X ptr %02X\n", r->bus, r->address, r->value);
        }
        else
        {
            fprintf(f, "%s %02X %02X %02X\n", r->bus, r->address, r->reg, r->value);
        }
    }
    fclose(f);
}

/* The register (or pointer, reg -1) of a device, added with value 0 when it is not there yet. */
static Register *find_register(const char *bus, unsigned int address, int reg)
{
    for (int i = 0; i < register_count; i++)
    {
        Register *r = &registers[i];
        if (r->address == address && r->reg == reg && strcmp(r->bus, bus) == 0)
        {
            return r;
        }
    }
    if (register_count == MAX_REGISTERS)
    {
        return NULL;
    }
    Register *r = &registers[register_count++];
    snprintf(r->bus, sizeof(r->bus), "%s", bus);
    r->address = address;
    r->reg = reg;
    r->value = 0;
    return r;
}

void *I2COpenHandle(const uint16_t *deviceName)
{
    I2CHandle *handle = calloc(1, sizeof(I2CHandle));
    /* The name comes as UTF-16: "I2C1:" to "I2C3:". */
    for (int i = 0; i < 7 && deviceName[i] != 0; i++)
    {
        handle->bus[i] = (char)deviceName[i];
    }
    if (strncmp(handle->bus, "I2C", 3) != 0 || handle->bus[3] < '1' || handle->bus[3] > '3' || handle->bus[4] != ':')
    {
        free(handle);
        errno = ERROR_FILE_NOT_FOUND;
        return NULL;
    }
    return handle;
}

int I2CCloseHandle(void *handle)
{
    free(handle);
    return 1;
}

int I2CTransfer(void *handle, I2CTransferBlock *block)
{
    char path[512];
    if (handle == NULL)
    {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    const char *bus = ((I2CHandle *)handle)->bus;
    state_path(path, sizeof(path), "i2c.lock");
    int fd = open(path, O_CREAT | O_RDWR, 0666);
    flock(fd, LOCK_EX);
    load_registers();
    for (int i = 0; i < block->count; i++)
    {
        I2CPacket *packet = &block->packets[i];
        Register *pointer = find_register(bus, packet->address, -1);
        for (int n = 0; n < packet->length && pointer != NULL; n++)
        {
            if (packet->readwrite == I2C_WRITE && n == 0)
            {
                pointer->value = packet->buffer[0];
                continue;
            }
            Register *r = find_register(bus, packet->address, pointer->value);
            if (r == NULL)
            {
                break;
            }
            if (packet->readwrite == I2C_WRITE)
            {
                r->value = packet->buffer[n];
            }
            else
            {
                packet->buffer[n] = (uint8_t)r->value;
            }
            pointer->value = (pointer->value + 1) & 0xFF;
        }
        if (packet->result != NULL)
        {
            *packet->result = 0;
        }
    }
    save_registers();
    flock(fd, LOCK_UN);
    close(fd);
    return 1;
}
