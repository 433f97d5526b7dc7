/*
 * Stand-in for the gas analyser module (the PGA) on the board's SPI bus (ECSPI instance 1, chip
 * select 0), built into the ECSPI driver stand-in. A simulated device: it answers the register
 * protocol that MiriTo's Hardware and Measurement use, with the values of a sample file and a
 * little physics, in real time.
 *
 * SPI transaction (32-bit words, one exchange): word 0 = opcode << 24 | register address.
 *   1 read        rx[1] = the register's 32 bits
 *   2 write16     tx[1] = the value (mailbox registers 0-31)
 *   3 write32     tx[1] = the value's 32 bits
 *   4 read stream rx[1] = k words taken from the output queue (at most n-2), rx[2..k+1] = the words
 * Registers: 0 command word, 1 stream period (10 ms), 2-31 mailbox list; 30 system status (bit 0
 * chamber closed, 1 loop closed, 2 filter motor, 3 pump, 4 chopper, 5 IR source, 6 manual, 7 H2
 * sensor power, 8 H2 sensor heat cleaning, 15 bypass open); 31 active (0 -> 1 starts a run: the
 * sample's cycles from the first); 60 serial, 61 firmware version, 62 hardware revision letter;
 * 122 pressure kPa, 257 chamber pressure kPa; 253-255 cell temperatures K; 256 oil probe K (0: no
 * probe); 350 moisture probe oil K (0: no probe), 351 humidity; 243 pump state; 0xAF5-0xAFF
 * filter times, 0xB00 tube flush, 0xB04 chamber flush (ms); results 0xC3-0xCD long wave,
 * 0x14D-0x157 short wave (hydrogen, water, CO2, CO, ethylene, ethane, methane, acetylene, vapour,
 * ethanol, blank).
 * Command word: 0 stops the output; bit 15 starts a cycle (its length is the sum of the filter
 * and flush times; pump state 1-8 while it runs, 9 at its end with the results, 10 and 11 one and
 * two seconds later); the low 7 bits count the mailbox words from register 2, read as addresses
 * (bit 12) or address/count pairs (bit 9); bit 7 streams those registers every period (100 ms if
 * 0), else they are queued once.
 *
 * Sample file: $STUBS_STATE_DIR/analyser.txt (default /tmp/stubs-state), written with defaults
 * when missing and read again whenever it changes (the simulation then restarts from it).
 * Physics: the line pressure falls toward "pressure - depth" while the pump runs with the loop
 * open and the chamber closed, comes back to ambient through the open washout valve or the open
 * loop and chamber, else only the leak lets air in; the cell warms toward ambient + rise while the
 * IR source is on and is cooled by the case fan; the moisture probe's humidity rises while the
 * stirrer runs. Valves, fan and stirrer are the GPIO pins in gpio.pins (GPIO driver stand-in).
 */
#include <fcntl.h>
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>
#include "../state.h"

#define REGS 4096
#define QUEUE 8192
#define MAX_CYCLES 32
#define MAX_LIST 64

#define REG_COMMAND 0
#define REG_PERIOD 1
#define REG_STATUS 30
#define REG_ACTIVE 31
#define REG_SERIAL 60
#define REG_VERSION 61
#define REG_REVISION 62
#define REG_PRESSURE 122
#define REG_PUMP_STATE 243
#define REG_CELL 253
#define REG_OIL 256
#define REG_CHAMBER_PRESSURE 257
#define REG_MOIST_OIL 350
#define REG_HUMIDITY 351
#define REG_FILTER_TIMES 0xAF5
#define REG_TUBE_FLUSH 0xB00
#define REG_CHAMBER_FLUSH 0xB04
#define REG_RESULT_LW 0xC3
#define REG_RESULT_SW 0x14D

#define BIT_CHAMBER_CLOSED 0x1
#define BIT_LOOP_CLOSED 0x2
#define BIT_PUMP 0x8
#define BIT_IR_SOURCE 0x20
#define BIT_MANUAL 0x40

static const char *default_sample =
    "# Simulated gas analyser (stubs/native/ecspisdk/analyser.c). Edit freely: the analyser reads\n"
    "# this file again when it changes and restarts from it. '#' starts a comment.\n"
    "serial 4711\n"
    "version 2.14\n"
    "revision D\n"
    "pressure 101.3     # ambient pressure, kPa\n"
    "filter 3           # pressure drop over the chamber filter, kPa\n"
    "pump 40 20         # pump: kPa below ambient it draws the closed line to, time constant s\n"
    "leak 0             # air leaking into the closed line, kPa/min at an empty line (0: tight)\n"
    "ambient 22         # air around the cell, C\n"
    "cell 32            # cell temperature at the start, C\n"
    "heater 15 300      # IR source: warms the cell to ambient + 15 C, time constant s\n"
    "fan 4              # case fan: cools the cell by 4 C\n"
    "case 30            # case temperature, C (the board's A2D input)\n"
    "oil 20             # oil temperature probe, C ('-': no probe)\n"
    "moisture 20 82 60  # moisture probe: oil C, humidity reached while stirring, time constant s ('-': none)\n"
    "reg 53 85          # supply voltage, %\n"
    "reg 348 0.3        # microphone 1\n"
    "reg 349 0.3        # microphone 2\n"
    "# cycle: H2 H2O CO2 CO C2H4 C2H6 CH4 C2H2 (ppm), one line per cycle of a run, the last repeats.\n"
    "# Oil: zero, interim, main, washout, interferent. Gas: zero, sample. System check: test gas.\n"
    "cycle 1 5000 400 2 1 1 1 0.5\n"
    "cycle 20 6000 900 10 30 20 25 4\n"
    "cycle 15 7000 1000 12 32 22 27 5\n"
    "cycle 5 6500 700 5 10 8 9 2\n"
    "cycle 3 6200 600 2 6 5 6 1\n";

static struct
{
    uint32_t serial;
    float version;
    char revision;
    float pressure, filter, pump_depth, pump_tau, leak;
    float ambient, cell, heat_rise, heat_tau, fan_cooling;
    int oil_probe, moist_probe;
    float oil, moist_oil, humidity, humidity_tau;
    int cycles;
    float cycle[MAX_CYCLES][8];
} sample;

static uint32_t regs[REGS];
static struct timespec sample_mtime;
static off_t sample_size = -1;
static double last_time, line_pressure, cell_temp, stir_seconds;
static int run_cycle;
static double cycle_start, cycle_length;
static int cycle_running, results_ready;
static int streaming;
static double stream_next, stream_period;
static uint16_t stream_list[MAX_LIST];
static int stream_count;
static uint32_t queue[QUEUE];
static int queue_head, queue_count;

static double now_seconds(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec / 1e9;
}

static float get_float(int reg)
{
    float value;
    memcpy(&value, &regs[reg], sizeof(value));
    return value;
}

static void set_float(int reg, float value)
{
    memcpy(&regs[reg], &value, sizeof(value));
}

/* A line of the sample file: a name and its values. */
static void read_line(char *line)
{
    char name[32];
    float v[8];
    unsigned int reg;
    char *hash = strchr(line, '#');
    if (hash != NULL)
    {
        *hash = 0;
    }
    if (sscanf(line, "%31s", name) != 1)
    {
        return;
    }
    char *rest = line + strspn(line, " \t");
    rest += strlen(name);
    if (strcmp(name, "serial") == 0) sscanf(rest, "%u", &sample.serial);
    else if (strcmp(name, "version") == 0) sscanf(rest, "%f", &sample.version);
    else if (strcmp(name, "revision") == 0) sscanf(rest, " %c", &sample.revision);
    else if (strcmp(name, "pressure") == 0) sscanf(rest, "%f", &sample.pressure);
    else if (strcmp(name, "filter") == 0) sscanf(rest, "%f", &sample.filter);
    else if (strcmp(name, "pump") == 0) sscanf(rest, "%f %f", &sample.pump_depth, &sample.pump_tau);
    else if (strcmp(name, "leak") == 0) sscanf(rest, "%f", &sample.leak);
    else if (strcmp(name, "ambient") == 0) sscanf(rest, "%f", &sample.ambient);
    else if (strcmp(name, "cell") == 0) sscanf(rest, "%f", &sample.cell);
    else if (strcmp(name, "heater") == 0) sscanf(rest, "%f %f", &sample.heat_rise, &sample.heat_tau);
    else if (strcmp(name, "fan") == 0) sscanf(rest, "%f", &sample.fan_cooling);
    else if (strcmp(name, "oil") == 0) sample.oil_probe = sscanf(rest, "%f", &sample.oil) == 1;
    else if (strcmp(name, "moisture") == 0)
        sample.moist_probe = sscanf(rest, "%f %f %f", &sample.moist_oil, &sample.humidity, &sample.humidity_tau) == 3;
    else if (strcmp(name, "reg") == 0 && sscanf(rest, "%u %f", &reg, &v[0]) == 2 && reg < REGS) set_float(reg, v[0]);
    else if (strcmp(name, "cycle") == 0 && sample.cycles < MAX_CYCLES &&
             sscanf(rest, "%f %f %f %f %f %f %f %f", &v[0], &v[1], &v[2], &v[3], &v[4], &v[5], &v[6], &v[7]) == 8)
    {
        memcpy(sample.cycle[sample.cycles++], v, sizeof(v));
    }
}

/* Reads the sample file when it is new or changed, and restarts the simulation from it. */
static void load_sample(double now)
{
    char path[512], line[256];
    struct stat st;
    state_path(path, sizeof(path), "analyser.txt");
    if (stat(path, &st) != 0)
    {
        FILE *f = fopen(path, "w");
        if (f != NULL)
        {
            fputs(default_sample, f);
            fclose(f);
        }
        if (stat(path, &st) != 0)
        {
            return;
        }
    }
    if (st.st_size == sample_size && st.st_mtim.tv_sec == sample_mtime.tv_sec &&
        st.st_mtim.tv_nsec == sample_mtime.tv_nsec)
    {
        return;
    }
    FILE *f = fopen(path, "r");
    if (f == NULL)
    {
        return;
    }
    sample_mtime = st.st_mtim;
    sample_size = st.st_size;
    memset(&sample, 0, sizeof(sample));
    sample.pump_tau = sample.heat_tau = sample.humidity_tau = 1;
    while (fgets(line, sizeof(line), f) != NULL)
    {
        read_line(line);
    }
    fclose(f);
    regs[REG_SERIAL] = sample.serial;
    set_float(REG_VERSION, sample.version);
    regs[REG_REVISION] = (uint32_t)sample.revision;
    line_pressure = sample.pressure;
    cell_temp = sample.cell;
    stir_seconds = 0;
    run_cycle = 0;
    last_time = now;
}

/* The level last written to an output pin of the GPIO driver stand-in. */
static int pin_level(const char *pins, int port, int pin)
{
    char key[32];
    snprintf(key, sizeof(key), "PORT_%d PIN_%02d", port, pin);
    const char *line = strstr(pins, key);
    if (line == NULL)
    {
        return 0;
    }
    const char *end = strchr(line, '\n');
    while (end != NULL && end > line && end[-1] == ' ')
    {
        end--;
    }
    return end != NULL && end > line && end[-1] == '1';
}

static void read_pins(int *washout, int *fan, int *stirrer)
{
    char path[512], pins[8192];
    size_t n = 0;
    state_path(path, sizeof(path), "gpio.lock");
    int lock = open(path, O_CREAT | O_RDWR, 0666);
    if (lock >= 0)
    {
        flock(lock, LOCK_SH);
    }
    state_path(path, sizeof(path), "gpio.pins");
    FILE *f = fopen(path, "r");
    if (f != NULL)
    {
        n = fread(pins, 1, sizeof(pins) - 1, f);
        fclose(f);
    }
    if (lock >= 0)
    {
        close(lock);
    }
    pins[n] = 0;
    *washout = pin_level(pins, 2, 15);
    *fan = pin_level(pins, 7, 12);
    *stirrer = pin_level(pins, 5, 30);
}

static double approach(double value, double target, double seconds, double tau)
{
    return target + (value - target) * exp(-seconds / (tau > 0 ? tau : 1));
}

static float pump_state_at(double t)
{
    if (!cycle_running)
    {
        return get_float(REG_PUMP_STATE);
    }
    double e = t - cycle_start;
    if (e < cycle_length)
    {
        return 1 + (int)(8 * e / cycle_length);
    }
    return e < cycle_length + 1 ? 9 : e < cycle_length + 2 ? 10 : 11;
}

static void write_results(void)
{
    float gases[8] = {0};
    if (sample.cycles > 0)
    {
        int row = run_cycle < sample.cycles ? run_cycle - 1 : sample.cycles - 1;
        memcpy(gases, sample.cycle[row < 0 ? 0 : row], sizeof(gases));
    }
    for (int i = 0; i < 11; i++)
    {
        set_float(REG_RESULT_LW + i, i < 8 ? gases[i] : 0);
        set_float(REG_RESULT_SW + i, i < 8 ? gases[i] : 0);
    }
    /* Revision D reports the short-wave ethylene in the ethanol place. */
    if (sample.revision == 'D')
    {
        set_float(REG_RESULT_SW + 9, gases[4]);
    }
}

static void push(uint32_t word)
{
    if (queue_count == QUEUE)
    {
        queue_head = (queue_head + 1) % QUEUE;
        queue_count--;
    }
    queue[(queue_head + queue_count++) % QUEUE] = word;
}

static void push_list(void)
{
    for (int i = 0; i < stream_count; i++)
    {
        push(regs[stream_list[i]]);
    }
}

/* Brings the simulated device up to the present. */
static void update(void)
{
    double now = now_seconds();
    load_sample(now);
    double dt = now - last_time;
    last_time = now;
    int washout, fan, stirrer;
    read_pins(&washout, &fan, &stirrer);
    uint32_t status = regs[REG_STATUS];

    int manual = (status & BIT_MANUAL) != 0;
    int loop_open = !(status & BIT_LOOP_CLOSED);
    int chamber_open = !(status & BIT_CHAMBER_CLOSED);
    if (manual && washout)
    {
        line_pressure = approach(line_pressure, sample.pressure, dt, 1);
    }
    else if (manual && loop_open && chamber_open)
    {
        line_pressure = approach(line_pressure, sample.pressure, dt, 2);
    }
    else if (manual && loop_open && (status & BIT_PUMP))
    {
        line_pressure = approach(line_pressure, sample.pressure - sample.pump_depth, dt, sample.pump_tau);
    }
    if (sample.pressure > 0 && line_pressure < sample.pressure)
    {
        line_pressure += sample.leak / 60 * dt * (sample.pressure - line_pressure) / sample.pressure;
    }

    double cell_target = sample.ambient + ((status & BIT_IR_SOURCE) ? sample.heat_rise : 0) - (fan ? sample.fan_cooling : 0);
    cell_temp = approach(cell_temp, cell_target, dt, sample.heat_tau);
    if (stirrer)
    {
        stir_seconds += dt;
    }

    set_float(REG_PRESSURE, (float)line_pressure);
    set_float(REG_CHAMBER_PRESSURE, (float)(line_pressure - sample.filter));
    for (int reg = REG_CELL; reg < REG_CELL + 3; reg++)
    {
        set_float(reg, (float)(cell_temp + 273.15));
    }
    set_float(REG_OIL, sample.oil_probe ? sample.oil + 273.15f : 0);
    set_float(REG_MOIST_OIL, sample.moist_probe ? sample.moist_oil + 273.15f : 0);
    set_float(REG_HUMIDITY, sample.moist_probe ? (float)(sample.humidity * (1 - exp(-stir_seconds / sample.humidity_tau))) : 0);

    while (streaming && stream_next <= now)
    {
        set_float(REG_PUMP_STATE, pump_state_at(stream_next));
        push_list();
        stream_next += stream_period;
    }
    set_float(REG_PUMP_STATE, pump_state_at(now));
    if (cycle_running && !results_ready && get_float(REG_PUMP_STATE) >= 9)
    {
        results_ready = 1;
        write_results();
    }
}

static void command(uint16_t word)
{
    double now = now_seconds();
    if (word == 0)
    {
        streaming = 0;
        return;
    }
    if (word & 0x8000)
    {
        run_cycle++;
        cycle_length = get_float(REG_TUBE_FLUSH) + get_float(REG_CHAMBER_FLUSH);
        for (int reg = REG_FILTER_TIMES; reg < REG_FILTER_TIMES + 11; reg++)
        {
            cycle_length += get_float(reg);
        }
        cycle_length /= 1000;
        cycle_start = now;
        cycle_running = 1;
        results_ready = 0;
        set_float(REG_PUMP_STATE, 1);
    }
    int words = word & 0x7F;
    stream_count = 0;
    for (int i = 0; i < words && 2 + i < 32; i++)
    {
        uint16_t reg = (uint16_t)regs[2 + i];
        int count = 1;
        if (word & 0x0200)
        {
            count = ++i < words ? (int)regs[2 + i] : 0;
        }
        while (count-- > 0 && stream_count < MAX_LIST && reg < REGS)
        {
            stream_list[stream_count++] = reg++;
        }
    }
    if (word & 0x80)
    {
        streaming = 1;
        stream_next = now;
        stream_period = regs[REG_PERIOD] ? regs[REG_PERIOD] / 100.0 : 0.1;
    }
    else
    {
        streaming = 0;
        update();
        push_list();
    }
}

void analyser_exchange(const uint32_t *tx, uint32_t *rx, size_t count)
{
    memset(rx, 0, count * 4);
    if (count < 2)
    {
        return;
    }
    update();
    unsigned int op = tx[0] >> 24, reg = tx[0] & 0xFFFF;
    if (reg >= REGS)
    {
        return;
    }
    switch (op)
    {
    case 1:
        rx[1] = regs[reg];
        break;
    case 2:
        regs[reg] = tx[1] & 0xFFFF;
        if (reg == REG_COMMAND)
        {
            command((uint16_t)tx[1]);
        }
        break;
    case 3:
        if (reg == REG_ACTIVE && tx[1] && !regs[REG_ACTIVE])
        {
            run_cycle = 0;
            stir_seconds = 0;
        }
        regs[reg] = tx[1];
        break;
    case 4:
        while (rx[1] < count - 2 && queue_count > 0)
        {
            rx[2 + rx[1]++] = queue[queue_head];
            queue_head = (queue_head + 1) % QUEUE;
            queue_count--;
        }
        break;
    }
}
