/*
 * Stand-in for the PCI3702 and PCI3701 board drivers (PCI3702.dll, PCI3701.dll): not the real
 * driver. It simulates one board so that the project's code runs without the hardware; the
 * README says what it simulates. Built twice: -DBOARD=PCI3702 gives libPCI3702.so, and
 * -DBOARD=PCI3701 -DPCI3701_ONLY gives libPCI3701.so with the PCI3701-only entry points.
 * Every call returns 0 on success; a bad argument returns 1 and sets the text that
 * pc_..._GetLastError returns.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <pthread.h>
#include <time.h>
#include <unistd.h>

#define CAT_(a, b, c) a##b##_##c
#define CAT(a, b, c) CAT_(a, b, c)
#define I(name) CAT(i_, BOARD, name)
#define STR_(x) #x
#define STR(x) STR_(x)
#define IDENTIFIER STR(BOARD) "-SIM-0"

#define CHANNELS 8
#define MAX_HANDLES 256
#define FIFO_SIZE 65536
#define CAL_STEPS 3
#define ERROR_SIZE 80

typedef void (*routine_t)(void *handle, uint8_t overflow, uint32_t source, uint32_t mask, void *args, uint32_t argsSize);

typedef struct { int open; routine_t routine; char error[ERROR_SIZE]; } handle_t;
typedef struct { int used; double range, sensitivity, frequency, voltage, impedance; uint8_t calibrationState; } type_t;

static handle_t handles[MAX_HANDLES];
static int handleCount;
static char boardError[ERROR_SIZE] = "";
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
/* Held by the worker while it calls routines, so that Stop, Reset and Close can wait for a call
 * in progress; recursive, since the routine itself may call them. */
static pthread_mutex_t callLock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
/* The worker runs only while something needs it: 0 none, 1 running, 2 ended and not yet joined. */
static pthread_t worker;
static int workerState;

static type_t types[256] = {
    [0] = { 1, 2.0, 150.0, 5000.0, 3.0, 200.0, 1 },
    [1] = { 1, 10.0, 100.0, 5000.0, 3.0, 300.0, 1 },
    [2] = { 1, 25.0, 60.0, 2500.0, 3.0, 400.0, 0 },
};
static int boundType[CHANNELS] = { -1, -1, -1, -1, -1, -1, -1, -1 };

static struct { int state; handle_t *owner; uint16_t count, done; uint32_t perInterrupt; uint8_t size; uint8_t channels[256]; double last; } seq;
static uint16_t fifo[FIFO_SIZE], batch[FIFO_SIZE];
static uint32_t fifoHead, fifoLength;
static uint8_t fifoOverflow;
static struct { uint8_t count; uint8_t channels[CHANNELS]; uint16_t values[CHANNELS]; } autoRefresh;
static struct { int running, interrupt; uint8_t triggered, base; handle_t *owner; uint16_t reload, value; double start; uint64_t fired; } timer;
static struct { handle_t *owner; uint8_t overflow; uint32_t source, mask, size, args[16]; } pending;
static uint8_t outputs, outputMemory, shortCircuitInterrupts;

static double now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec + t.tv_nsec / 1e9;
}

static uint16_t raw(uint8_t channel) { return (uint16_t)((channel + 1) * 4096); }

static void startWorker(void);

static int done(int status) { startWorker(); pthread_mutex_unlock(&lock); return status; }

static int fail(handle_t *h, const char *text)
{
    snprintf(h ? h->error : boardError, ERROR_SIZE, "%s", text);
    return done(1);
}

/* Under the lock: whether an installed routine, a sequence, an auto-refresh, the timer or a
 * simulated interrupt needs the worker. */
static int needed(void)
{
    int n = seq.state || autoRefresh.count || timer.running || pending.owner;
    for (int i = 0; i < handleCount && !n; i++)
        n = handles[i].open && handles[i].routine;
    return n;
}

/* After the lock is released: waits for a routine call in progress and, once nothing needs the
 * worker, for it to end; not on the worker itself, from inside the routine. */
static int quiesce(void)
{
    pthread_mutex_lock(&callLock);
    pthread_mutex_unlock(&callLock);
    pthread_mutex_lock(&lock);
    if (workerState && pthread_equal(pthread_self(), worker))
        return done(0);
    while (workerState == 1 && !needed()) {
        pthread_mutex_unlock(&lock);
        usleep(1000);
        pthread_mutex_lock(&lock);
    }
    return done(0);
}

static handle_t *known(void *device)
{
    handle_t *h = device;
    return (h >= handles && h < handles + handleCount) ? h : NULL;
}

#define BEGIN(device) \
    handle_t *h; \
    pthread_mutex_lock(&lock); \
    if (!(h = known(device)) || !h->open) return fail(NULL, "Invalid device handle")
#define CHECK(condition, text) if (!(condition)) return fail(h, text)

static void call(handle_t *h, uint8_t overflow, uint32_t source, uint32_t mask, void *args, uint32_t size)
{
    pthread_mutex_lock(&lock);
    routine_t routine = (h && h->open) ? h->routine : NULL;
    pthread_mutex_unlock(&lock);
    if (routine)
        routine(h, overflow, source, mask, args, size);
}

static const double units[3] = { 1e-6, 1e-3, 1.0 };

static uint64_t timerElapsed(void) { return (uint64_t)((now() - timer.start) / units[timer.base]); }

static uint16_t timerValue(void)
{
    return timer.running ? (uint16_t)(timer.reload - timerElapsed() % timer.reload) : timer.value;
}

static void *work(void *unused)
{
    for (;;) {
        usleep(1000);
        pthread_mutex_lock(&callLock);
        pthread_mutex_lock(&lock);
        if (!needed()) {
            workerState = 2;
            pthread_mutex_unlock(&lock);
            pthread_mutex_unlock(&callLock);
            return unused;
        }
        handle_t *dmaTo = NULL, *endTo = NULL, *timerTo = NULL, *testTo = pending.owner;
        uint32_t n = 0, endArgs[1];
        uint8_t overflow = fifoOverflow;
        for (int i = 0; i < autoRefresh.count; i++)
            autoRefresh.values[i] = raw(autoRefresh.channels[i]);
        if (seq.state == 2 && now() - seq.last >= 0.01) {
            uint32_t k = seq.perInterrupt;
            seq.last = now();
            if (seq.count && (uint32_t)(seq.count - seq.done) < k)
                k = seq.count - seq.done;
            for (uint32_t s = 0; s < k; s++)
                for (int i = 0; i < seq.size; i++) {
                    batch[n++] = raw(seq.channels[i]);
                    if (fifoLength == FIFO_SIZE)
                        fifoOverflow = overflow = 1;
                    else
                        fifo[(fifoHead + fifoLength++) % FIFO_SIZE] = batch[n - 1];
                }
            seq.done += k;
            dmaTo = seq.owner;
            if (seq.count && seq.done >= seq.count) {
                seq.state = 0;
                endTo = seq.owner;
                endArgs[0] = seq.done;
            }
        }
        if (timer.running) {
            uint64_t periods = timerElapsed() / timer.reload;
            if (periods > timer.fired) {
                timer.fired = periods;
                if (timer.interrupt)
                    timerTo = timer.owner;
            }
        }
        pthread_mutex_unlock(&lock);
        if (dmaTo)
            call(dmaTo, overflow, 0x4, 0x4, batch, n / 2);
        if (endTo)
            call(endTo, overflow, 0x2, 0x2, endArgs, 1);
        if (timerTo)
            call(timerTo, 0, 0x20, 0x20, NULL, 0);
        if (testTo) {
            call(testTo, pending.overflow, pending.source, pending.mask, pending.args, pending.size);
            pthread_mutex_lock(&lock);
            pending.owner = NULL;
            pthread_mutex_unlock(&lock);
        }
        pthread_mutex_unlock(&callLock);
    }
    return unused;
}

/* Under the lock, from done: joins an ended worker, and starts one if something needs it. */
static void startWorker(void)
{
    if (workerState == 2) {
        pthread_join(worker, NULL);
        workerState = 0;
    }
    if (!workerState && needed() && pthread_create(&worker, NULL, work, NULL) == 0)
        workerState = 1;
}

static int openHandle(void **deviceHandle)
{
    if (handleCount == MAX_HANDLES)
        return fail(NULL, "Too many open handles");
    handles[handleCount].open = 1;
    *deviceHandle = &handles[handleCount++];
    return done(0);
}

/* Board management */

int16_t I(GetNumberOfBoards)(uint8_t *count)
{
    pthread_mutex_lock(&lock);
    *count = 1;
    return done(0);
}

int16_t I(GetBoardInformation)(uint8_t boardIndex, uint32_t identifierSize, char *identifier, uint32_t *uiNumber,
    uint32_t *deviceNumber, uint32_t *busNumber, uint32_t *baseAddress0, uint32_t *baseAddress1,
    uint32_t *baseAddress2, uint32_t *baseAddress3, uint8_t *interrupt)
{
    pthread_mutex_lock(&lock);
    if (boardIndex != 0)
        return fail(NULL, "Invalid board index");
    if (!identifier)
        return fail(NULL, "Null identifier buffer");
    if (identifierSize)
        snprintf(identifier, identifierSize, "%s", IDENTIFIER);
    *uiNumber = 0;
    *deviceNumber = 4;
    *busNumber = 1;
    *baseAddress0 = 0xE000;
    *baseAddress1 = 0xE100;
    *baseAddress2 = 0xE200;
    *baseAddress3 = 0xE300;
    *interrupt = 11;
    return done(0);
}

int16_t I(OpenBoardViaIndex)(uint8_t boardIndex, void **deviceHandle)
{
    pthread_mutex_lock(&lock);
    if (boardIndex != 0)
        return fail(NULL, "Invalid board index");
    return openHandle(deviceHandle);
}

int16_t I(OpenBoardViaIdentifier)(const char *identifier, void **deviceHandle)
{
    pthread_mutex_lock(&lock);
    if (!identifier || strcmp(identifier, IDENTIFIER) != 0)
        return fail(NULL, "Unknown board identifier");
    return openHandle(deviceHandle);
}

int16_t I(CloseBoard)(void *device)
{
    BEGIN(device);
    h->open = 0;
    h->routine = NULL;
    if (seq.owner == h)
        seq.state = 0;
    if (timer.owner == h)
        timer.running = 0;
    done(0);
    return quiesce();
}

int16_t I(GetDLLVersion)(int32_t *version)
{
    *version = 0x0100;
    return 0;
}

int16_t I(GetDeviceDriverVersion)(void *device, int32_t *version)
{
    BEGIN(device);
    *version = 0x0100;
    return done(0);
}

const char *CAT(pc_, BOARD, GetLastError)(void *device)
{
    handle_t *h = known(device);
    return h ? h->error : boardError;
}

int16_t I(SetBoardIntRoutine)(void *device, routine_t routine)
{
    BEGIN(device);
    CHECK(routine, "Null interrupt routine");
    h->routine = routine;
    return done(0);
}

int16_t I(ResetBoardIntRoutine)(void *device)
{
    BEGIN(device);
    h->routine = NULL;
    done(0);
    return quiesce();
}

/* For tests alone: the worker raises the installed routine with these values; returns after it. */
int16_t I(SimulateInterrupt)(void *device, uint8_t overflow, uint32_t source, uint32_t mask, const uint32_t *args, uint32_t argsSize)
{
    BEGIN(device);
    CHECK(argsSize <= 16 && (args || !argsSize), "Invalid interrupt arguments");
    if (argsSize)
        memcpy(pending.args, args, argsSize * 4);
    pending.overflow = overflow;
    pending.source = source;
    pending.mask = mask;
    pending.size = argsSize;
    pending.owner = h;
    startWorker();
    while (pending.owner) {
        pthread_mutex_unlock(&lock);
        usleep(1000);
        pthread_mutex_lock(&lock);
    }
    return done(0);
}

/* Transducer channels and the board's transducer database */

int16_t I(GetNumberOfTransducerChannels)(void *device, uint8_t *count)
{
    BEGIN(device);
    *count = CHANNELS;
    return done(0);
}

int16_t I(GetAvailableTransducerTypes)(void *device, uint8_t *indexes, uint8_t arraySize, uint8_t *count)
{
    BEGIN(device);
    CHECK(indexes, "Null index array");
    int n = 0;
    for (int i = 0; i < 256; i++)
        if (types[i].used) {
            CHECK(n < arraySize, "Index array too small");
            indexes[n++] = (uint8_t)i;
        }
    *count = (uint8_t)n;
    return done(0);
}

int16_t I(Init1TransducerChannel)(void *device, uint8_t channel, uint8_t transducerIndex, double frequency)
{
    BEGIN(device);
    CHECK(channel < CHANNELS, "Invalid channel");
    CHECK(types[transducerIndex].used, "Unknown transducer index");
    boundType[channel] = transducerIndex;
    return done(0);
}

int16_t I(Read1TransducerChannel)(void *device, uint8_t channel, uint16_t *value)
{
    BEGIN(device);
    CHECK(channel < CHANNELS, "Invalid channel");
    *value = raw(channel);
    return done(0);
}

static int convert(handle_t *h, uint8_t channel, uint16_t rawValue, double *realValue)
{
    CHECK(channel < CHANNELS, "Invalid channel");
    CHECK(boundType[channel] >= 0 && types[boundType[channel]].used, "Channel not initialised");
    *realValue = rawValue * types[boundType[channel]].range / 65535.0;
    return 0;
}

int16_t I(Convert1RawToMetricValue)(void *device, uint8_t channel, uint16_t rawValue, double *realValue)
{
    BEGIN(device);
    return convert(h, channel, rawValue, realValue) ? 1 : done(0);
}

int16_t I(ReadMoreTransducerChannels)(void *device, uint8_t channelCount, const uint8_t *channels, uint16_t *values)
{
    BEGIN(device);
    CHECK(channels && values, "Null array");
    for (int i = 0; i < channelCount; i++) {
        CHECK(channels[i] < CHANNELS, "Invalid channel");
        values[i] = raw(channels[i]);
    }
    return done(0);
}

int16_t I(ConvertMoreRawToMetricValues)(void *device, uint8_t channelCount, const uint8_t *channels, const uint16_t *rawValues, double *realValues)
{
    BEGIN(device);
    CHECK(channels && rawValues && realValues, "Null array");
    for (int i = 0; i < channelCount; i++)
        if (convert(h, channels[i], rawValues[i], &realValues[i]))
            return 1;
    return done(0);
}

int16_t I(TransducerDatabaseReadTransducerInfo)(void *device, uint8_t transducerIndex, double *range, double *sensitivity,
    double *frequency, double *voltage, uint8_t *calibrationState)
{
    BEGIN(device);
    type_t *t = &types[transducerIndex];
    CHECK(t->used, "Unknown transducer index");
    *range = t->range;
    *sensitivity = t->sensitivity;
    *frequency = t->frequency;
    *voltage = t->voltage;
    *calibrationState = t->calibrationState;
    return done(0);
}

int16_t I(TransducerDatabaseDelete)(void *device, uint8_t transducerIndex)
{
    BEGIN(device);
    CHECK(types[transducerIndex].used, "Unknown transducer index");
    types[transducerIndex].used = 0;
    return done(0);
}

int16_t I(TransducerDatabaseAdd)(void *device, uint8_t transducerIndex, double range, double sensitivity, double frequency,
    double voltage, double impedance)
{
    BEGIN(device);
    types[transducerIndex] = (type_t){ 1, range, sensitivity, frequency, voltage, impedance, 0 };
    return done(0);
}

/* Acquisitions */

static int bind(handle_t *h, uint8_t count, const uint8_t *channels, const uint8_t *transducerIndexes)
{
    CHECK(count > 0 && channels && transducerIndexes, "Invalid channel list");
    for (int i = 0; i < count; i++) {
        CHECK(channels[i] < CHANNELS, "Invalid channel");
        CHECK(types[transducerIndexes[i]].used, "Unknown transducer index");
    }
    for (int i = 0; i < count; i++)
        boundType[channels[i]] = transducerIndexes[i];
    return 0;
}

int16_t I(InitAndStartAutoRefreshAcquisition)(void *device, uint8_t channelCount, const uint8_t *channels,
    const uint8_t *transducerIndexes, void **autoRefreshPointer)
{
    BEGIN(device);
    CHECK(channelCount <= CHANNELS, "Invalid channel count");
    if (bind(h, channelCount, channels, transducerIndexes))
        return 1;
    for (int i = 0; i < channelCount; i++) {
        autoRefresh.channels[i] = channels[i];
        autoRefresh.values[i] = raw(channels[i]);
    }
    autoRefresh.count = channelCount;
    *autoRefreshPointer = autoRefresh.values;
    return done(0);
}

int16_t I(InitAndStartTransducerSequence)(void *device, uint16_t sequenceCount, uint32_t sequencesBeforeInterrupt,
    uint8_t sequenceSize, const uint8_t *channels, const uint8_t *transducerIndexes, uint32_t delayTime,
    uint8_t softTriggerMode, uint8_t extTriggerMode, uint32_t triggerCount)
{
    BEGIN(device);
    CHECK(sequencesBeforeInterrupt > 0 && (uint64_t)sequencesBeforeInterrupt * sequenceSize <= FIFO_SIZE,
        "Invalid sequences before interrupt");
    if (bind(h, sequenceSize, channels, transducerIndexes))
        return 1;
    memcpy(seq.channels, channels, sequenceSize);
    seq.size = sequenceSize;
    seq.count = sequenceCount;
    seq.perInterrupt = sequencesBeforeInterrupt;
    seq.done = 0;
    seq.owner = h;
    seq.last = now();
    seq.state = softTriggerMode ? 1 : 2;
    fifoHead = fifoLength = 0;
    fifoOverflow = 0;
    return done(0);
}

int32_t CAT(l_, BOARD, ReadSequenceData)(void *device, uint32_t size, uint16_t *data)
{
    BEGIN(device);
    CHECK(data, "Null data array");
    for (uint32_t i = 0; i < size && fifoLength; i++, fifoLength--) {
        data[i] = fifo[fifoHead];
        fifoHead = (fifoHead + 1) % FIFO_SIZE;
    }
    return done(0);
}

int16_t I(TriggerTransducerAcquisition)(void *device)
{
    BEGIN(device);
    CHECK(seq.state == 1, "No acquisition waits for a trigger");
    seq.state = 2;
    seq.last = now();
    return done(0);
}

int16_t I(StopTransducerAcquisition)(void *device)
{
    BEGIN(device);
    seq.state = 0;
    autoRefresh.count = 0;
    done(0);
    return quiesce();
}

/* Short circuit detection */

int16_t I(TestPrimaryLine)(void *device, uint8_t *status)
{
    BEGIN(device);
    *status = 0;
    return done(0);
}

int16_t I(RearmPrimaryLine)(void *device) { BEGIN(device); return done(0); }

int16_t I(CalibratePrimaryLineTest)(void *device) { BEGIN(device); return done(0); }

int16_t I(EnableDisableShortCircuitInterrupts)(void *device, uint8_t enabled)
{
    BEGIN(device);
    shortCircuitInterrupts = enabled;
    return done(0);
}

/* Digital I/O: the inputs are wired back to the outputs. */

int16_t I(Read1DigitalInput)(void *device, uint8_t channel, uint8_t *value)
{
    BEGIN(device);
    CHECK(channel < 8, "Invalid digital channel");
    *value = (outputs >> channel) & 1;
    return done(0);
}

int16_t I(Read8DigitalInputs)(void *device, uint8_t *value)
{
    BEGIN(device);
    *value = outputs;
    return done(0);
}

int16_t I(Set1DigitalOutputOn)(void *device, uint8_t channel)
{
    BEGIN(device);
    CHECK(channel < 8, "Invalid digital channel");
    outputs |= (uint8_t)(1 << channel);
    return done(0);
}

int16_t I(Set1DigitalOutputOff)(void *device, uint8_t channel)
{
    BEGIN(device);
    CHECK(channel < 8, "Invalid digital channel");
    outputs &= (uint8_t)~(1 << channel);
    return done(0);
}

int16_t I(Set8DigitalOutputsOn)(void *device, uint8_t mask) { BEGIN(device); outputs |= mask; return done(0); }

int16_t I(Set8DigitalOutputsOff)(void *device, uint8_t mask) { BEGIN(device); outputs &= (uint8_t)~mask; return done(0); }

int16_t I(SetDigitalOutputMemoryOn)(void *device) { BEGIN(device); outputMemory = 1; return done(0); }

int16_t I(SetDigitalOutputMemoryOff)(void *device) { BEGIN(device); outputMemory = 0; return done(0); }

int16_t I(Get1DigitalOutputStatus)(void *device, uint8_t channel, uint8_t *outputStatus)
{
    return I(Read1DigitalInput)(device, channel, outputStatus);
}

int16_t I(Get8DigitalOutputsStatus)(void *device, uint8_t *outputStatus)
{
    return I(Read8DigitalInputs)(device, outputStatus);
}

/* Timer: time base 0 us, 1 ms, 2 s; counts down from reloadValue. */

int16_t I(InitAndStartTimer)(void *device, uint8_t timeBase, uint16_t reloadValue, uint8_t interruptEnabled)
{
    BEGIN(device);
    CHECK(timeBase <= 2, "Invalid time base");
    CHECK(reloadValue > 0, "Invalid reload value");
    timer.base = timeBase;
    timer.reload = reloadValue;
    timer.interrupt = interruptEnabled;
    timer.owner = h;
    timer.triggered = 0;
    timer.fired = 0;
    timer.start = now();
    timer.running = 1;
    return done(0);
}

int16_t I(StopTimer)(void *device)
{
    BEGIN(device);
    timer.value = timerValue();
    timer.running = 0;
    done(0);
    return quiesce();
}

int16_t I(TriggerTimer)(void *device)
{
    BEGIN(device);
    CHECK(timer.running, "Timer not started");
    timer.start = now();
    timer.fired = 0;
    timer.triggered = 1;
    return done(0);
}

int16_t I(ReadTimerStatus)(void *device, uint8_t *timerStatus, uint8_t *softwareTriggerStatus, uint16_t *value)
{
    BEGIN(device);
    *timerStatus = (uint8_t)timer.running;
    *softwareTriggerStatus = timer.triggered;
    *value = timerValue();
    return done(0);
}

int16_t I(ReadTimerValue)(void *device, uint16_t *value)
{
    BEGIN(device);
    *value = timerValue();
    return done(0);
}

#ifdef PCI3701_ONLY

static struct { int running; uint32_t step; uint8_t type, channels[2]; uint16_t values[2]; } cal;
static uint8_t divisionFactor = 1;
static uint32_t loadLogicData, loadLogicCommand;

int16_t I(SetConvertTimeDivisionFactor)(void *device, uint8_t factor)
{
    BEGIN(device);
    divisionFactor = factor;
    return done(0);
}

/* Calibration: a series of CAL_STEPS steps over two channels. */

static int startCalibration(handle_t *h, uint8_t transducerIndex, uint8_t first, uint8_t second)
{
    CHECK(first < CHANNELS && second < CHANNELS, "Invalid channel");
    CHECK(types[transducerIndex].used, "Unknown transducer index");
    cal.type = transducerIndex;
    cal.channels[0] = first;
    cal.channels[1] = second;
    cal.values[0] = raw(first);
    cal.values[1] = raw(second);
    cal.step = 0;
    cal.running = 1;
    return done(0);
}

static int nextCalibrationStep(handle_t *h)
{
    CHECK(cal.running, "No calibration running");
    if (++cal.step >= CAL_STEPS) {
        cal.running = 0;
        types[cal.type].calibrationState = 1;
    }
    return done(0);
}

static int breakCalibration(handle_t *h)
{
    CHECK(cal.running, "No calibration running");
    cal.running = 0;
    return done(0);
}

int16_t I(StartCalibration)(void *device, uint8_t transducerIndex, uint8_t firstChannel, uint8_t secondChannel,
    double position, void **autoRefreshPointer)
{
    BEGIN(device);
    *autoRefreshPointer = cal.values;
    return startCalibration(h, transducerIndex, firstChannel, secondChannel);
}

int16_t I(NextCalibrationStep)(void *device) { BEGIN(device); return nextCalibrationStep(h); }

int16_t I(BreakCalibration)(void *device) { BEGIN(device); return breakCalibration(h); }

int16_t I(CalibrationStart)(void *device, uint8_t transducerIndex, uint8_t group0Channel, uint8_t group1Channel,
    uint32_t impedance, double position, uint8_t transducerModel)
{
    BEGIN(device);
    return startCalibration(h, transducerIndex, group0Channel, group1Channel);
}

int16_t I(CalibrationGetCurrentStatus)(void *device, uint32_t *status, uint32_t *values)
{
    BEGIN(device);
    CHECK(values, "Null values array");
    *status = cal.step;
    values[0] = cal.values[0];
    values[1] = cal.values[1];
    return done(0);
}

int16_t I(CalibrationNextStep)(void *device) { BEGIN(device); return nextCalibrationStep(h); }

int16_t I(CalibrationBreak)(void *device) { BEGIN(device); return breakCalibration(h); }

/* Board tests */

int16_t I(GetBoardHardwareRevision)(void *device, int8_t *revision) { BEGIN(device); *revision = 2; return done(0); }

int16_t I(GetBoardSerialNumber)(void *device, uint32_t *serialNumber) { BEGIN(device); *serialNumber = 37010001; return done(0); }

int16_t I(GetFirmwareVersion)(void *device, uint32_t *version) { BEGIN(device); *version = 0x0102; return done(0); }

int16_t I(LoadLogicCommand)(void *device, uint32_t command) { BEGIN(device); loadLogicCommand = command; return done(0); }

int16_t I(LoadLogicWrite)(void *device, uint32_t data) { BEGIN(device); loadLogicData = data; return done(0); }

int16_t I(LoadLogicRead)(void *device, uint32_t *data) { BEGIN(device); *data = loadLogicData; return done(0); }

int16_t I(GetLoadLogicStatus)(void *device, uint8_t *status) { BEGIN(device); *status = 1; return done(0); }

#endif
