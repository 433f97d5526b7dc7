/*
 * Stand-in for the board's GPIO driver gpiosdk.dll (TS-4900), for running under Mono on a PC.
 * Loaded through the <dllmap> in ManagedWrappers.dll.config. Only the entry points that the
 * programs call are here: GpioInit, GpioDeinit, GpioGetConfig, GpioSetConfig, GpioReadPin,
 * GpioWritePin.
 *
 * State is kept in files so that separate processes (USBReconn, Startup, MiriTo) see the same
 * pins. The folder is $STUBS_STATE_DIR, else /tmp/stubs-state:
 *   gpio.pins    each configured pin: "PORT_n PIN_nn" then the 11 config values and the level
 *                last written (kept by this driver)
 *   gpio.inputs  levels seen on input pins, set from outside: lines "PORT_3 PIN_09 0";
 *                a pin not listed reads 1 (pulled up)
 *   gpio.log     every write: "<unix time in ms> PORT_n PIN_nn <value>"
 */
#include <errno.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>
#include "../state.h"

#define PORTS 7
#define PINS 32
#define ERROR_INVALID_PARAMETER 87

typedef struct
{
    unsigned int Port, Pin, DriveHigh, Function, Direction, Interrupt, Loopback, Slew, Drive,
        OpenDrain, Pull, Hysteresis, Voltage;
} GpioConfig;

typedef struct
{
    unsigned int Port, Pin, Value;
} Gpio;

typedef struct
{
    int used;
    unsigned int cfg[11]; /* Function .. Voltage */
    unsigned int latch;
} PinState;

static PinState pins[PORTS][PINS];

static int lock_state(void)
{
    char path[512];
    state_path(path, sizeof(path), "gpio.lock");
    int fd = open(path, O_CREAT | O_RDWR, 0666);
    if (fd >= 0)
    {
        flock(fd, LOCK_EX);
    }
    return fd;
}

static void unlock_state(int fd)
{
    if (fd >= 0)
    {
        flock(fd, LOCK_UN);
        close(fd);
    }
}

static void load_pins(void)
{
    char path[512];
    unsigned int port, pin, c[12];
    memset(pins, 0, sizeof(pins));
    state_path(path, sizeof(path), "gpio.pins");
    FILE *f = fopen(path, "r");
    if (f == NULL)
    {
        return;
    }
    while (fscanf(f, " PORT_%u PIN_%u %u %u %u %u %u %u %u %u %u %u %u %u", &port, &pin,
                  &c[0], &c[1], &c[2], &c[3], &c[4], &c[5], &c[6], &c[7], &c[8], &c[9], &c[10], &c[11]) == 14)
    {
        if (port >= 1 && port <= PORTS && pin < PINS)
        {
            PinState *p = &pins[port - 1][pin];
            p->used = 1;
            memcpy(p->cfg, c, sizeof(p->cfg));
            p->latch = c[11];
        }
    }
    fclose(f);
}

static void save_pins(void)
{
    char path[512];
    state_path(path, sizeof(path), "gpio.pins");
    FILE *f = fopen(path, "w");
    if (f == NULL)
    {
        return;
    }
    for (int port = 0; port < PORTS; port++)
    {
        for (int pin = 0; pin < PINS; pin++)
        {
            PinState *p = &pins[port][pin];
            if (!p->used)
            {
                continue;
            }
            fprintf(f, "PORT_%d PIN_%02d", port + 1, pin);
            for (int i = 0; i < 11; i++)
            {
                fprintf(f, " %u", p->cfg[i]);
            }
            fprintf(f, " %u\n", p->latch);
        }
    }
    fclose(f);
}

static unsigned int input_level(unsigned int port, unsigned int pin)
{
    char path[512];
    unsigned int p, n, v, level = 1;
    state_path(path, sizeof(path), "gpio.inputs");
    FILE *f = fopen(path, "r");
    if (f == NULL)
    {
        return level;
    }
    while (fscanf(f, " PORT_%u PIN_%u %u", &p, &n, &v) == 3)
    {
        if (p == port + 1 && n == pin)
        {
            level = v ? 1 : 0;
        }
    }
    fclose(f);
    return level;
}

static int valid(unsigned int port, unsigned int pin)
{
    if (port >= PORTS || pin >= PINS)
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    return 1;
}

int GpioInit(void)
{
    return 1;
}

int GpioDeinit(void)
{
    return 1;
}

int GpioGetConfig(GpioConfig *config)
{
    if (!valid(config->Port, config->Pin))
    {
        return 0;
    }
    int fd = lock_state();
    load_pins();
    unlock_state(fd);
    PinState *p = &pins[config->Port][config->Pin];
    memcpy(&config->Function, p->cfg, sizeof(p->cfg));
    /* The level written last, so a caller can read back what it set. */
    config->DriveHigh = p->latch;
    return 1;
}

int GpioSetConfig(GpioConfig *config)
{
    if (!valid(config->Port, config->Pin))
    {
        return 0;
    }
    int fd = lock_state();
    load_pins();
    PinState *p = &pins[config->Port][config->Pin];
    p->used = 1;
    memcpy(p->cfg, &config->Function, sizeof(p->cfg));
    save_pins();
    unlock_state(fd);
    config->DriveHigh = p->latch;
    return 1;
}

int GpioReadPin(Gpio *gpio)
{
    if (!valid(gpio->Port, gpio->Pin))
    {
        return 0;
    }
    int fd = lock_state();
    load_pins();
    unlock_state(fd);
    PinState *p = &pins[gpio->Port][gpio->Pin];
    /* cfg[1] is the direction: 1 is an output, which reads back its own level. */
    gpio->Value = p->cfg[1] == 1 ? p->latch : input_level(gpio->Port, gpio->Pin);
    return 1;
}

int GpioWritePin(Gpio *gpio)
{
    char path[512];
    struct timespec now;
    if (!valid(gpio->Port, gpio->Pin))
    {
        return 0;
    }
    int fd = lock_state();
    load_pins();
    PinState *p = &pins[gpio->Port][gpio->Pin];
    p->used = 1;
    p->latch = gpio->Value ? 1 : 0;
    save_pins();
    clock_gettime(CLOCK_REALTIME, &now);
    state_path(path, sizeof(path), "gpio.log");
    FILE *f = fopen(path, "a");
    if (f != NULL)
    {
        fprintf(f, "%lld PORT_%u PIN_%02u %u\n", (long long)now.tv_sec * 1000 + now.tv_nsec / 1000000,
                gpio->Port + 1, gpio->Pin, p->latch);
        fclose(f);
    }
    unlock_state(fd);
    return 1;
}
