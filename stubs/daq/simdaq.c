/* Stand-in for the data-acquisition card drivers mp9401.dll and mp401.dll, written from the program's calls
 * (MP9401.cs, MP401.cs) and mapped to this library by <dllmap> entries in ChromManager.exe.config.
 * It is a plain stand-in for a device, not a driver: one MP9401 card at the first position (device number 0);
 * open, speed, calibrate and poll succeed; ADREAD returns 24-bit offset-binary counts (full scale +-1250 mV) of a
 * signal that replays the text file named by the environment setting CHROM_DAQ_SIGNAL_FILE (two columns:
 * seconds since the card was opened, response in mV); without a file the signal is a flat 0 mV baseline.
 * DI reads idle inputs, DO and EEPROM writes succeed, EEPROM reads zeros. No MP401 board is present. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

static double *times, *values;
static int count;
static struct timespec opened;

static void load_signal(void)
{
    const char *path = getenv("CHROM_DAQ_SIGNAL_FILE");
    FILE *f = path && *path ? fopen(path, "r") : NULL;
    double t, v;
    int size = 0;
    count = 0;
    if (!f)
        return;
    while (fscanf(f, "%lf %lf", &t, &v) == 2) {
        if (count == size) {
            size = size ? size * 2 : 1024;
            times = realloc(times, size * sizeof(double));
            values = realloc(values, size * sizeof(double));
        }
        times[count] = t;
        values[count++] = v;
    }
    fclose(f);
}

static double signal_now(void)
{
    struct timespec now;
    double t;
    int lo = 0, hi;
    if (count == 0)
        return 0.0;
    clock_gettime(CLOCK_MONOTONIC, &now);
    t = (now.tv_sec - opened.tv_sec) + (now.tv_nsec - opened.tv_nsec) / 1e9;
    if (t <= times[0])
        return values[0];
    if (t >= times[count - 1])
        return values[count - 1];
    hi = count - 1;
    while (hi - lo > 1) {
        int mid = (lo + hi) / 2;
        if (times[mid] <= t) lo = mid; else hi = mid;
    }
    return values[lo] + (values[hi] - values[lo]) * (t - times[lo]) / (times[hi] - times[lo]);
}

int MP9401_OpenDevice(int dev_num)
{
    if (dev_num != 0)
        return -1;
    clock_gettime(CLOCK_MONOTONIC, &opened);
    load_signal();
    return 1;
}

int MP9401_CloseDevice(int h) { return 0; }
int MP9401_Info(int h, const char *model) { return 0; }
int MP9401_SPEED(int h, int speed) { return 0; }
int MP9401_CAL(int h) { return 0; }
int MP9401_POLL(int h) { return 0; }
int MP9401_ADRUN(int h) { return 0; }

int MP9401_ADREAD(int h, int *d0, int *d1)
{
    int counts = (int)(8388608.0 + signal_now() / 1250.0 * 8388608.0);
    *d0 = counts;
    *d1 = counts;
    return 0;
}

int MP9401_DI(int h) { return 0; }
int MP9401_DO(int h, int data) { return 0; }
int MP9401_WriteEEPROM(int h, int address, int length, const unsigned char *bytes) { return 0; }

int MP9401_ReadEEPROM(int h, int address, int length, unsigned char *bytes)
{
    memset(bytes, 0, length);
    return 0;
}

int MP401_OpenDevice(int dev_num) { return -1; }
