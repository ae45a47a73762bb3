/*
 * STAND-IN for the bit error rate test board and its native library libmlbertmgr.
 *
 * The board is a device that can't be had here. This plain stand-in exports the functions that
 * src/mlbertmgr.cs calls, with the struct layouts that src/BertAcq.cs marshals, so that the
 * program's own code runs for real. It keeps its state per instance and computes every reading
 * that a setting governs from what the calls set; the board's identity and its plain readings
 * (temperatures, supplies) are its own. A board answers only at a loopback IPv4 address.
 *
 * Build: gcc -shared -fPIC -o stubs/libmlbertmgr.so stubs/mlbertmgr.c -lm
 */
#include <arpa/inet.h>
#include <math.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define CHANNELS 8
#define OK 0
#define ERR_NOT_CONNECTED (-1)
#define ERR_ARGUMENT (-2)
#define ERR_MONITOR_OFF (-3)

#define PAM4 0
#define TAPS_7 1
#define MONITOR_ADAPTER 0x800
#define MONITOR_TRANSCEIVER 0x1000
#define CODEWORD_BITS 5440 /* 544 ten-bit symbols */

#pragma pack(push, 4)
typedef struct { int boost; int isFixedRN; uint16_t snr; uint16_t booster; } NoiseSettings;
typedef struct { uint16_t amplitude; uint32_t width; } PatternSegments;
typedef struct {
    uint16_t timeStatus; uint32_t tRise; uint32_t tFall; uint16_t NumofSegments; int w_align;
    PatternSegments segment[20];
} UserDefinedPatternDefinition;
typedef struct { int min; int max; int calMode; } AmpRange;
typedef struct {
    int mainTap, postEmphasis, preEmphasis, innerLevel, outerLevel, scalingLevel;
    int advancedTaps[7];
} AdvancedAmplitude;
typedef struct {
    double linerate; int eyemode; bool grayMaping, preCoding, chipMode;
    int clockSource, clockType, divider; bool FEC; int FECMode, FECPattern, TapsMode;
    bool IEEEMode; bool allTaps[7]; int txPattern[16], rxPattern[16];
    bool txInvert[16], rxInvert[16], txEnable[16], rxEnable[16]; int amplitude[16];
    AdvancedAmplitude advancedAmplitude[16]; AmpRange amplitudeRange[16]; int errorModes[16];
    uint8_t duration[16], gap[16]; bool errorState[16]; int DSPmode[16]; bool calIsValid;
    NoiseSettings NoiseSettings; bool ShallowLoopback; uint16_t FECLinks;
    UserDefinedPatternDefinition UserDefinedPattern[16]; int AFE_Trim; bool FECAvailability;
    int vegaDivider, CDRDivider, CDRSource; int CTLE[16]; bool PMEnabled, PMRJEnabled;
    uint16_t PMAmplitude; uint64_t PMFrequency;
    uint16_t PMRJAmplitude, PMShifter, PRBSAmplitude, PMSwing, PMPattern;
    bool FMEnabled, FMRJEnabled; uint16_t FMAmplitude; uint64_t FMFrequency;
    uint16_t FMRJAmplitude, FMShifter; bool FixedEQ, JTOLavailibility, isExternal100, PCIEavailibility;
} ConfigurationSettings;
typedef struct {
    uint16_t boardID, HWRev, FWRev, SilabRev; uint32_t ipAddress, Mask, Gateway; uint64_t MAC;
    uint8_t SN[10]; bool Bootloader_Flag, isAdapterMode; int adapterType;
} Board_Info;
typedef struct {
    const char *saveConfig, *saveBathtub, *saveEye; int saveEyeEnable, saveBathtubEnable;
} InstanceParams;
typedef struct { int pattern; bool invert; } PatternConfig;
typedef struct {
    bool enabled, enabledChannels[8], lockedChannels[8]; double Time[8];
    uint64_t BitCount[8], ErrorCount_MSB[8], ErrorCount_LSB[8], ErrorCount[8], AccumulatedErrorCount_MSB[8];
    double BER_MSB_Interval[8], BER_MSB_Realtime[8]; uint64_t AccumulatedErrorCount_LSB[8];
    double BER_LSB_Interval[8], BER_LSB_Realtime[8]; uint64_t AccumulatedErrorCount[8];
    double BER_Interval[8], BER_Realtime[8];
} BERData;
typedef struct { uint64_t nSymbols; double InstantSER[16], AccumulatedSER[16]; } SERData;
typedef struct {
    bool enabled, enabledLinks[8], lockedLinks[8]; double Time[8];
    uint64_t BitCount[8], FEC_CorrectedBitCount_Interval[8], FEC_CW_UnCorrectedCount_Interval[8];
    uint64_t FEC_CW_CorrectedCount_Interval[8], FEC_CW_ProcessedCount_Interval[8];
    double FEC_CW_UncorrectedErrorRate_Interval[8]; uint64_t AccumulatedFEC_CW_UnCorrectedCount[8];
    uint64_t AccumulatedFEC_CW_CorrectedCount[8], AccumulatedFEC_CW_ProcessedCount[8];
    double AccumulatedFEC_CW_UncorrectedErrorRate[8]; SERData SER[8]; uint64_t TotalBitCount[8];
} FECData;
typedef struct { BERData berData; FECData realFECData_4044; } MeasurementsData;
typedef struct { uint32_t bins[64]; } HistogramData;
#pragma pack(pop)

typedef struct {
    bool connected; uint32_t address; ConfigurationSettings cfg; int monitors; int monitorDivider;
    bool berRunning, berEnabled; uint16_t berChannels; double berStart, lastRead;
    uint64_t accBits[8], accErrors[8], accMsb[8], accLsb[8], accCodewords[8], accUncorrected[8];
    bool noiseStatus, noiseEnabled[8]; double noiseLinerate, noiseBurstRate[8];
    int noiseAmplitude_mV[8], noiseLevel[8]; PatternConfig noisePattern[8];
} Instance;

static double now(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec / 1e9;
}

static int check(Instance *in, int channel)
{
    if (!in || !in->connected) return ERR_NOT_CONNECTED;
    return channel < 0 || channel >= CHANNELS ? ERR_ARGUMENT : OK;
}

#define CHECK(in, ch) do { int s_ = check(in, ch); if (s_ != OK) return s_; } while (0)

static void defaults(Instance *in)
{
    memset(&in->cfg, 0, sizeof in->cfg);
    in->cfg.linerate = 53.125;
    in->cfg.eyemode = PAM4;
    in->cfg.FECPattern = -1;
    in->noiseLinerate = 25.78;
}

/* A channel loops back when TX and RX are on with the same pattern and inversion. */
static bool locked(const Instance *in, int ch)
{
    const ConfigurationSettings *c = &in->cfg;
    return c->txEnable[ch] && c->rxEnable[ch] && c->txPattern[ch] == c->rxPattern[ch]
        && c->txInvert[ch] == c->rxInvert[ch];
}

static double bits_per_second(const Instance *in)
{
    return in->cfg.linerate * 1e9 * (in->cfg.eyemode == PAM4 ? 2 : 1);
}

void *mlbertmgr_createInstance(void)
{
    Instance *in = calloc(1, sizeof(Instance));
    if (in) defaults(in);
    return in;
}

int mlbertmgr_destroyInstance(Instance *in)
{
    if (!in) return ERR_NOT_CONNECTED;
    free(in);
    return OK;
}

int mlbertmgr_openConnection(Instance *in, const char *address)
{
    struct in_addr a;
    if (!in) return ERR_NOT_CONNECTED;
    in->connected = false;
    if (!address || inet_pton(AF_INET, address, &a) != 1) return ERR_ARGUMENT;
    if ((ntohl(a.s_addr) >> 24) != 127) return ERR_NOT_CONNECTED;
    in->address = ntohl(a.s_addr);
    in->connected = true;
    return OK;
}

int mlbertmgr_closeConnection(Instance *in)
{
    CHECK(in, 0);
    in->connected = false;
    in->berRunning = false;
    return OK;
}

int mlbertmgr_initializeInstance(Instance *in, InstanceParams params)
{
    (void)params;
    CHECK(in, 0);
    defaults(in);
    return OK;
}

int mlbertmgr_getInfo(Instance *in, Board_Info *info)
{
    static const uint8_t sn[10] = { 'S', 'T', 'A', 'N', 'D', '-', 'I', 'N', '0', '1' };
    CHECK(in, 0);
    info->boardID = 8;
    info->HWRev = 0x0102;
    info->FWRev = 0x0305;
    info->SilabRev = 2;
    info->ipAddress = in->address;
    info->Mask = 0xFF000000;
    info->Gateway = (in->address & info->Mask) | 1;
    info->MAC = 0x020000000001ULL;
    memcpy(info->SN, sn, sizeof sn);
    info->Bootloader_Flag = false;
    info->isAdapterMode = true;
    info->adapterType = 0; /* QSFP-DD */
    return OK;
}

int mlbertmgr_setMonitorDivider(Instance *in, int divider, bool flag)
{
    CHECK(in, 0);
    in->monitorDivider = divider;
    return OK;
}

int mlbertmgr_setLinerate(Instance *in, double linerate, bool flag)
{
    CHECK(in, 0);
    if (linerate <= 0) return ERR_ARGUMENT;
    in->cfg.linerate = linerate;
    return OK;
}

int mlbertmgr_setEyeMode(Instance *in, int mode, bool flag)
{
    CHECK(in, 0);
    in->cfg.eyemode = mode;
    return OK;
}

int mlbertmgr_setTapsMode(Instance *in, int mode, bool flag)
{
    CHECK(in, 0);
    in->cfg.TapsMode = mode;
    return OK;
}

int mlbertmgr_setFECMode(Instance *in, int mode, int pattern, bool flag)
{
    CHECK(in, 0);
    in->cfg.FEC = mode != 0;
    in->cfg.FECMode = mode;
    in->cfg.FECPattern = pattern;
    return OK;
}

int mlbertmgr_setTxPattern(Instance *in, int ch, PatternConfig p, bool flag)
{
    CHECK(in, ch);
    in->cfg.txPattern[ch] = p.pattern;
    in->cfg.txInvert[ch] = p.invert;
    return OK;
}

int mlbertmgr_setRxPattern(Instance *in, int ch, PatternConfig p, bool flag)
{
    CHECK(in, ch);
    in->cfg.rxPattern[ch] = p.pattern;
    in->cfg.rxInvert[ch] = p.invert;
    return OK;
}

/* The swing in mV: the taps' magnitudes scaled by scalingLevel percent. */
int mlbertmgr_setAdvancedAmplitude(Instance *in, int ch, AdvancedAmplitude amp, int *approx, bool flag)
{
    CHECK(in, ch);
    int sum = abs(amp.mainTap) + abs(amp.preEmphasis) + abs(amp.postEmphasis);
    for (int i = 0; in->cfg.TapsMode == TAPS_7 && i < 7; i++) sum += abs(amp.advancedTaps[i]);
    in->cfg.advancedAmplitude[ch] = amp;
    in->cfg.amplitude[ch] = *approx = sum * amp.scalingLevel / 100;
    return OK;
}

int mlbertmgr_RxEnable(Instance *in, int ch, bool enable)
{
    CHECK(in, ch);
    in->cfg.rxEnable[ch] = enable;
    return OK;
}

int mlbertmgr_getRxStatus(Instance *in, int ch, bool *enabled)
{
    CHECK(in, ch);
    *enabled = in->cfg.rxEnable[ch];
    return OK;
}

int mlbertmgr_TxEnable(Instance *in, int ch, bool enable)
{
    CHECK(in, ch);
    in->cfg.txEnable[ch] = enable;
    return OK;
}

int mlbertmgr_getTxStatus(Instance *in, int ch, bool *enabled)
{
    CHECK(in, ch);
    *enabled = in->cfg.txEnable[ch];
    return OK;
}

int mlbertmgr_getActiveConfig(Instance *in, ConfigurationSettings *cfg)
{
    CHECK(in, 0);
    *cfg = in->cfg;
    return OK;
}

int mlbertmgr_enableMonitor(Instance *in, int mask)
{
    CHECK(in, 0);
    in->monitors = mask;
    return OK;
}

int mlbertmgr_enableMonitorFlag(Instance *in, int flag, bool enable)
{
    CHECK(in, 0);
    in->monitors = enable ? in->monitors | flag : in->monitors & ~flag;
    return OK;
}

static int adapter_words(uint16_t *w)
{
    static const uint16_t words[26] = {
        845, 845, 845, 845, 0, 0, 0, 0,       /* supplies, 1/256 V */
        120, 80, 150, 150, 0, 0, 0, 0,        /* currents, mA */
        35, 36, 34, 35, 0, 0, 0, 0,           /* temperatures */
        0x12,                                 /* ResetL on, module present, no interrupt */
        0 };                                  /* external mode disabled */
    memcpy(w, words, sizeof words);
    return 26;
}

static int transceiver_words(const Instance *in, uint16_t *w)
{
    memset(w, 0, 80 * sizeof *w);
    w[3] = 40 * 256;  /* module temperature */
    w[7] = 33000;     /* VCC */
    for (int ch = 0; ch < 16; ch++) {
        bool tx = ch < CHANNELS && in->cfg.txEnable[ch];
        bool rx = tx && in->cfg.rxEnable[ch];
        if (!tx) w[16] |= 1 << ch;  /* TX_LOS */
        if (!rx) w[26] |= 1 << ch;  /* RX_LOS */
        w[32 + ch] = tx ? 10000 : 0;
        w[48 + ch] = tx ? 3000 : 0;
        w[64 + ch] = rx ? 9000 : 0;
    }
    return 80;
}

/* The words of one monitor flag, or -1 for a flag the board does not have. */
static int monitor_words(const Instance *in, int flag, uint16_t *w)
{
    if (flag == MONITOR_ADAPTER) return adapter_words(w);
    if (flag == MONITOR_TRANSCEIVER) return transceiver_words(in, w);
    for (int ch = 0; ch < CHANNELS; ch++) {
        const ConfigurationSettings *c = &in->cfg;
        bool signal = c->txEnable[ch] && c->rxEnable[ch];
        switch (flag) {
        case 0x001: w[ch] = !signal; break;                          /* LOS */
        case 0x002: w[ch] = c->DSPmode[ch]; break;                   /* DSP */
        case 0x004: w[ch] = signal; break;                           /* SIGNALDETECT */
        case 0x008: case 0x400: w[ch] = c->txEnable[ch]; break;      /* TXLOCK, XT_TXLOCK */
        case 0x010: w[ch] = locked(in, ch); break;                   /* RXLOCK */
        case 0x020: w[ch] = 45; break;                               /* TEMPERATURE */
        case 0x040: w[ch] = locked(in, ch) ? 200 : 0; break;         /* SNR */
        case 0x080: w[ch] = 900; break;                              /* VOLTAGE */
        case 0x100: w[ch] = 250; break;                              /* CURRENT */
        case 0x200: w[ch] = c->TapsMode == TAPS_7 ? 7 : 3; break;    /* FFETAPS */
        default: return -1;
        }
    }
    return CHANNELS;
}

int mlbertmgr_singleReadMonitor(Instance *in, int flag, uint16_t *out, int length)
{
    uint16_t w[80];
    CHECK(in, 0);
    if (!(in->monitors & flag)) return ERR_MONITOR_OFF;
    int n = monitor_words(in, flag, w);
    if (n < 0) return ERR_ARGUMENT;
    memcpy(out, w, (n < length ? n : length) * sizeof *w);
    return OK;
}

/* The words of every flag in the mask, lowest flag first, one group after another. */
int mlbertmgr_multiReadMonitor(Instance *in, int mask, uint16_t *out, int length)
{
    uint16_t w[80];
    int used = 0;
    CHECK(in, 0);
    if ((in->monitors & mask) != mask) return ERR_MONITOR_OFF;
    for (int flag = 1; flag <= MONITOR_TRANSCEIVER; flag <<= 1) {
        if (!(mask & flag)) continue;
        int n = monitor_words(in, flag, w);
        if (n < 0 || used + n > length) return ERR_ARGUMENT;
        memcpy(out + used, w, n * sizeof *w);
        used += n;
    }
    return OK;
}

int mlbertmgr_startBER(Instance *in, uint16_t channels, bool enabled)
{
    CHECK(in, 0);
    in->berRunning = true;
    in->berEnabled = enabled;
    in->berChannels = channels;
    in->berStart = in->lastRead = now();
    memset(in->accBits, 0, sizeof in->accBits);
    memset(in->accErrors, 0, sizeof in->accErrors);
    memset(in->accMsb, 0, sizeof in->accMsb);
    memset(in->accLsb, 0, sizeof in->accLsb);
    memset(in->accCodewords, 0, sizeof in->accCodewords);
    memset(in->accUncorrected, 0, sizeof in->accUncorrected);
    return OK;
}

int mlbertmgr_stopBER(Instance *in)
{
    CHECK(in, 0);
    in->berRunning = false;
    return OK;
}

static double ratio(uint64_t part, uint64_t whole)
{
    return whole ? (double)part / whole : 0;
}

/* Counts the interval since the last reading into one record: a channel that does not loop
 * back receives random bits, so half of them are errors; FEC links count KP4 codewords. */
static void measure(Instance *in, MeasurementsData *m)
{
    double t = now();
    uint64_t bits = (uint64_t)(bits_per_second(in) * (t - in->lastRead));
    bool fec = in->cfg.FEC && in->cfg.FECLinks;
    BERData *b = &m->berData;
    FECData *f = &m->realFECData_4044;
    memset(m, 0, sizeof *m);
    in->lastRead = t;
    b->enabled = in->berEnabled;
    f->enabled = fec;
    for (int ch = 0; ch < CHANNELS; ch++) {
        if (!(in->berChannels & (1 << ch))) continue;
        bool lock = locked(in, ch);
        uint64_t errors = lock ? 0 : bits / 2, msb = errors / 2, lsb = errors - msb;
        in->accBits[ch] += bits;
        in->accErrors[ch] += errors;
        in->accMsb[ch] += msb;
        in->accLsb[ch] += lsb;
        b->enabledChannels[ch] = true;
        b->lockedChannels[ch] = lock;
        b->Time[ch] = t - in->berStart;
        b->BitCount[ch] = bits;
        b->ErrorCount[ch] = errors;
        b->ErrorCount_MSB[ch] = msb;
        b->ErrorCount_LSB[ch] = lsb;
        b->AccumulatedErrorCount[ch] = in->accErrors[ch];
        b->AccumulatedErrorCount_MSB[ch] = in->accMsb[ch];
        b->AccumulatedErrorCount_LSB[ch] = in->accLsb[ch];
        b->BER_Interval[ch] = ratio(errors, bits);
        b->BER_MSB_Interval[ch] = ratio(2 * msb, bits);
        b->BER_LSB_Interval[ch] = ratio(2 * lsb, bits);
        b->BER_Realtime[ch] = ratio(in->accErrors[ch], in->accBits[ch]);
        b->BER_MSB_Realtime[ch] = ratio(2 * in->accMsb[ch], in->accBits[ch]);
        b->BER_LSB_Realtime[ch] = ratio(2 * in->accLsb[ch], in->accBits[ch]);
        if (!fec || !(in->cfg.FECLinks & (1 << ch))) continue;
        uint64_t codewords = bits / CODEWORD_BITS, uncorrected = lock ? 0 : codewords;
        in->accCodewords[ch] += codewords;
        in->accUncorrected[ch] += uncorrected;
        f->enabledLinks[ch] = true;
        f->lockedLinks[ch] = lock;
        f->Time[ch] = b->Time[ch];
        f->BitCount[ch] = bits;
        f->TotalBitCount[ch] = in->accBits[ch];
        f->FEC_CW_ProcessedCount_Interval[ch] = codewords;
        f->FEC_CW_UnCorrectedCount_Interval[ch] = uncorrected;
        f->FEC_CW_UncorrectedErrorRate_Interval[ch] = ratio(uncorrected, codewords);
        f->AccumulatedFEC_CW_ProcessedCount[ch] = in->accCodewords[ch];
        f->AccumulatedFEC_CW_UnCorrectedCount[ch] = in->accUncorrected[ch];
        f->AccumulatedFEC_CW_UncorrectedErrorRate[ch] = ratio(in->accUncorrected[ch], in->accCodewords[ch]);
        /* Codewords with no symbol error; an uncorrectable one has more than the 15 bins hold. */
        f->SER[ch].nSymbols = bits / 10;
        f->SER[ch].InstantSER[0] = ratio(codewords - uncorrected, codewords);
        f->SER[ch].AccumulatedSER[0] = ratio(in->accCodewords[ch] - in->accUncorrected[ch], in->accCodewords[ch]);
    }
}

/* A reading is ready once BER has run a second since the previous one: the counts since then. */
int mlbertmgr_getAvailableBERData(Instance *in, MeasurementsData *data, int length)
{
    if (check(in, 0) != OK || !in->berRunning || length < 1 || now() - in->lastRead < 1) return 0;
    measure(in, &data[0]);
    return 1;
}

/* Each received level shows as a peak, spread evenly over the width: 2 for NRZ, 4 for PAM4. */
int mlbertmgr_getHistogramData(Instance *in, uint16_t width, HistogramData *data, int length)
{
    CHECK(in, 0);
    if (width < 2 || width > 64) return ERR_ARGUMENT;
    int levels = in->cfg.eyemode == PAM4 ? 4 : 2;
    for (int ch = 0; ch < CHANNELS && ch < length; ch++) {
        memset(&data[ch], 0, sizeof data[ch]);
        if (!in->cfg.txEnable[ch] || !in->cfg.rxEnable[ch]) continue;
        for (int k = 0; k < levels; k++) data[ch].bins[k * (width - 1) / (levels - 1)] += 1000;
    }
    return OK;
}

int mlbertmgr_configureFECLinks(Instance *in, uint16_t links, bool enable)
{
    CHECK(in, 0);
    in->cfg.FECLinks = enable ? in->cfg.FECLinks | links : in->cfg.FECLinks & ~links;
    return OK;
}

int mlbertmgr_setNoiseStatus(Instance *in, bool enable)
{
    CHECK(in, 0);
    in->noiseStatus = enable;
    return OK;
}

/* The noise source's synthesizer steps in 10 MHz. */
int mlbertmgr_setNoiseLinerate(Instance *in, double *linerate, bool flag)
{
    CHECK(in, 0);
    if (*linerate < 0.01) return ERR_ARGUMENT;
    *linerate = in->noiseLinerate = round(*linerate * 100) / 100;
    return OK;
}

int mlbertmgr_enableNoise(Instance *in, int ch, bool enable)
{
    CHECK(in, ch);
    in->noiseEnabled[ch] = enable;
    return OK;
}

int mlbertmgr_setNoiseAmplitude_mV(Instance *in, int ch, int level_mV, bool flag)
{
    CHECK(in, ch);
    in->noiseAmplitude_mV[ch] = level_mV;
    return OK;
}

/* Bursts come at the noise line rate divided by a whole number. */
int mlbertmgr_setNoiseBurstRate(Instance *in, int ch, double rate, double *approx)
{
    CHECK(in, ch);
    if (rate <= 0) return ERR_ARGUMENT;
    double divider = fmax(1, round(in->noiseLinerate / rate));
    *approx = in->noiseBurstRate[ch] = in->noiseLinerate / divider;
    return OK;
}

int mlbertmgr_setNoiseLevel(Instance *in, int ch, int level, bool flag)
{
    CHECK(in, ch);
    in->noiseLevel[ch] = level;
    return OK;
}

int mlbertmgr_setNoiseTxPattern(Instance *in, int ch, PatternConfig p)
{
    CHECK(in, ch);
    in->noisePattern[ch] = p;
    return OK;
}
