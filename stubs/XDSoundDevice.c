/*
 * Stand-in for XDSoundDevice.dll, the native library that drives the sound devices for
 * RENRELOR.WaveDevicePlayer and RENRELOR.WaveDeviceTx. No sound is made or captured: each object
 * only keeps the state that its wrapper sets and reads back.
 *
 * The wrapper hands each _new function a block of 16 bytes; the object built there holds a
 * pointer to its state, which _destroy frees. The block itself is the wrapper's to free.
 */
#include <stdbool.h>
#include <stdlib.h>

typedef struct {
    unsigned deviceIndex;
    unsigned channel;
    void *sink;
    bool open;
    bool paused;
    bool recording;
    float gain;
} Player;

typedef struct {
    unsigned deviceIndex;
    unsigned channel;
    int transmitCycle;
    unsigned samplesPerSecond;
    bool throttleSource;
    bool aborted;
    float gain;
} Tx;

typedef struct { Player *p; } PlayerImpl;
typedef struct { Tx *t; } TxImpl;

void *devplay_impl_new(void *block)
{
    PlayerImpl *impl = block;
    impl->p = calloc(1, sizeof(Player));
    impl->p->gain = 1.0f;
    return impl;
}

void devplay_impl_destroy(void *impl)
{
    free(((PlayerImpl *)impl)->p);
}

bool devplay_impl_open(void *impl, unsigned deviceIndex, unsigned channel, void *sink)
{
    Player *p = ((PlayerImpl *)impl)->p;
    p->deviceIndex = deviceIndex;
    p->channel = channel;
    p->sink = sink;
    p->open = true;
    p->paused = false;
    p->recording = true;
    return true;
}

void devplay_impl_close(void *impl)
{
    Player *p = ((PlayerImpl *)impl)->p;
    p->open = false;
    p->recording = false;
    p->sink = NULL;
}

bool devplay_impl_pause(void *impl)
{
    Player *p = ((PlayerImpl *)impl)->p;
    if (!p->open)
        return false;
    p->paused = true;
    return true;
}

bool devplay_impl_resume(void *impl)
{
    Player *p = ((PlayerImpl *)impl)->p;
    if (!p->open)
        return false;
    p->paused = false;
    return true;
}

void devplay_impl_stop_rec(void *impl)
{
    ((PlayerImpl *)impl)->p->recording = false;
}

float devplay_impl_getGain(void *impl)
{
    return ((PlayerImpl *)impl)->p->gain;
}

void devplay_impl_setGain(void *impl, float gain)
{
    ((PlayerImpl *)impl)->p->gain = gain;
}

void *devtx_impl_new(void *block)
{
    TxImpl *impl = block;
    impl->t = calloc(1, sizeof(Tx));
    impl->t->gain = 1.0f;
    return impl;
}

bool devtx_impl_open(void *impl, unsigned deviceIndex, unsigned channel)
{
    Tx *t = ((TxImpl *)impl)->t;
    t->deviceIndex = deviceIndex;
    t->channel = channel;
    t->aborted = false;
    return true;
}

void devtx_impl_destroy(void *impl)
{
    free(((TxImpl *)impl)->t);
}

void devtx_impl_abort(void *impl)
{
    ((TxImpl *)impl)->t->aborted = true;
}

bool devtx_impl_getThrottleSource(void *impl)
{
    return ((TxImpl *)impl)->t->throttleSource;
}

void devtx_impl_setThrottleSource(void *impl, bool throttle)
{
    ((TxImpl *)impl)->t->throttleSource = throttle;
}

int devtx_impl_getTransmitCycle(void *impl)
{
    return ((TxImpl *)impl)->t->transmitCycle;
}

void devtx_impl_setTransmitCycle(void *impl, int transmitCycle)
{
    ((TxImpl *)impl)->t->transmitCycle = transmitCycle;
}

float devtx_impl_getGain(void *impl)
{
    return ((TxImpl *)impl)->t->gain;
}

void devtx_impl_setGain(void *impl, float value)
{
    ((TxImpl *)impl)->t->gain = value;
}

unsigned devtx_impl_getSamplesPerSecond(void *impl)
{
    return ((TxImpl *)impl)->t->samplesPerSecond;
}

void devtx_impl_setSamplesPerSecond(void *impl, unsigned value)
{
    ((TxImpl *)impl)->t->samplesPerSecond = value;
}
