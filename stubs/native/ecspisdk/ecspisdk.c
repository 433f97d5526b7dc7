/*
 * Stand-in for the board's ECSPI driver ecspisdk.dll (TS-4900), for running under Mono on a PC.
 * Loaded through the <dllmap> in ManagedWrappers.dll.config. Entry points: ECSPIInit,
 * ECSPIDeinit, ECSPIConfigure, ECSPIExchange, ECSPIEnableLoopback, ECSPILoopbackEnabled.
 *
 * Instances 0-2, chip selects 0-3. With loopback on, an exchange receives what it sent. Otherwise
 * a chip select with nothing attached reads all ones (the data-in line is pulled up); the gas
 * analyser module sits on instance 1, chip select 0 (analyser.c, 32-bit words).
 */
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <string.h>

#define INSTANCES 3
#define CHIP_SELECTS 4
#define ERROR_INVALID_PARAMETER 87
#define ANALYSER_INSTANCE 1
#define ANALYSER_CHIP_SELECT 0

typedef struct
{
    int ChipSelect;
    uint32_t Frequency;
    int ClockSource;
    uint32_t CSDelay, WaitStates;
    int ChannelMode, DRCTL, SCLKCTL, DATACTL, SSPOL, SCLKPOL, SCLKPHA;
} ECSPI_CONFIG;

typedef struct
{
    int ChipSelect;
    uint32_t BurstLength, NumBursts;
    void *pTXBuffer, *pRXBuffer;
    uint32_t BufferSize, Timeout;
} ECSPI_EXCHANGE;

void analyser_exchange(const uint32_t *tx, uint32_t *rx, size_t count);

static pthread_mutex_t bus = PTHREAD_MUTEX_INITIALIZER;
static int opened[INSTANCES];
static int loopback[INSTANCES];
static ECSPI_CONFIG configs[INSTANCES][CHIP_SELECTS];

static int valid(int index)
{
    if (index < 0 || index >= INSTANCES)
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    return 1;
}

int ECSPIInit(int index)
{
    if (!valid(index))
    {
        return 0;
    }
    opened[index] = 1;
    return 1;
}

int ECSPIDeinit(int index)
{
    if (!valid(index))
    {
        return 0;
    }
    opened[index] = 0;
    return 1;
}

int ECSPIConfigure(int index, ECSPI_CONFIG *config)
{
    if (!valid(index) || config->ChipSelect < 0 || config->ChipSelect >= CHIP_SELECTS)
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    configs[index][config->ChipSelect] = *config;
    return 1;
}

int ECSPIEnableLoopback(int index, int enable)
{
    if (!valid(index))
    {
        return 0;
    }
    loopback[index] = enable != 0;
    return 1;
}

int ECSPILoopbackEnabled(int index, int *isEnabled)
{
    if (!valid(index))
    {
        return 0;
    }
    *isEnabled = loopback[index];
    return 1;
}

int ECSPIExchange(int index, ECSPI_EXCHANGE *exchange)
{
    if (!valid(index) || !opened[index] || exchange->ChipSelect < 0 || exchange->ChipSelect >= CHIP_SELECTS)
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    uint32_t size = exchange->BufferSize;
    pthread_mutex_lock(&bus);
    if (loopback[index])
    {
        if (exchange->pRXBuffer != NULL && exchange->pTXBuffer != NULL)
        {
            memcpy(exchange->pRXBuffer, exchange->pTXBuffer, size);
        }
    }
    else if (index == ANALYSER_INSTANCE && exchange->ChipSelect == ANALYSER_CHIP_SELECT &&
             exchange->BurstLength == 32 && exchange->pTXBuffer != NULL && exchange->pRXBuffer != NULL)
    {
        analyser_exchange(exchange->pTXBuffer, exchange->pRXBuffer, size / 4);
    }
    else if (exchange->pRXBuffer != NULL)
    {
        memset(exchange->pRXBuffer, 0xFF, size);
    }
    pthread_mutex_unlock(&bus);
    return 1;
}
