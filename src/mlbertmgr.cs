/*
 * Wraps a native bit-error-rate board library through P/Invoke. One opaque handle, made by the
 * constructor and kept in a single field, is the only state. Each public method passes that handle
 * first, then its own arguments, to a private extern of the same name and returns the native
 * status unchanged. Methods that read arrays pass the array itself plus its Length, so the library
 * learns how many elements it may write and fills them in place. mlbertmgr_destroyInstance zeroes
 * the field, so any call after it passes IntPtr.Zero to the library.
 */
using System;
using System.Runtime.InteropServices;

namespace SELRIRA
{
    /// <summary>
    /// The link to the board's native library (libmlbertmgr.so, mlbertmgr.dll on Windows). The
    /// constructor creates a native instance; every member calls the export of its own name with
    /// that instance first and returns the library's status, 0 for success.
    /// </summary>
    public class mlbertmgr
    {
        /// <summary>
        /// Given without prefix or extension, so the runtime's library probing adds the platform's
        /// own file naming when it loads it.
        /// </summary>
        private const string Library = "mlbertmgr";

        /// <summary>
        /// Assigned only in the constructor and in mlbertmgr_destroyInstance; every extern call
        /// receives it as its first argument.
        /// </summary>
        private IntPtr instance;

        public mlbertmgr()
        {
            // Each wrapper object owns one native instance, from here until
            // mlbertmgr_destroyInstance; the handle is stored as returned.
            instance = mlbertmgr_createInstance();
        }

        /// <summary>
        /// The extern below marshals address as a null-terminated single-byte string; the tests
        /// pass an IPv4 address such as 127.0.0.1.
        /// </summary>
        public int mlbertmgr_openConnection(string address) => mlbertmgr_openConnection(instance, address);

        public int mlbertmgr_initializeInstance(InstanceParams param) => mlbertmgr_initializeInstance(instance, param);

        public int mlbertmgr_enableMonitor(int mask) => mlbertmgr_enableMonitor(instance, mask);

        /// <summary>
        /// Passing the struct by ref sends the caller's values in and copies what the library
        /// writes back into the caller's Board_Info.
        /// </summary>
        public int mlbertmgr_getInfo(ref Board_Info info) => mlbertmgr_getInfo(instance, ref info);

        public int mlbertmgr_setMonitorDivider(BERTMGR_MONITORDIVIDER divider, bool flag) => mlbertmgr_setMonitorDivider(instance, divider, flag);

        public int mlbertmgr_setLinerate(double linerate, bool flag) => mlbertmgr_setLinerate(instance, linerate, flag);

        public int mlbertmgr_setEyeMode(BERTMGR_SIGMODULATION mode, bool flag) => mlbertmgr_setEyeMode(instance, mode, flag);

        public int mlbertmgr_setTapsMode(BERTMGR_TAPSMODE mode, bool flag) => mlbertmgr_setTapsMode(instance, mode, flag);

        public int mlbertmgr_setFECMode(BERTMGR_FECMODE mode, BERTMGR_FECPATTERN pattern, bool flag) => mlbertmgr_setFECMode(instance, mode, pattern, flag);

        public int mlbertmgr_setTxPattern(int channel, PatternConfig pattern, bool flag) => mlbertmgr_setTxPattern(instance, channel, pattern, flag);

        public int mlbertmgr_setRxPattern(int channel, PatternConfig pattern, bool flag) => mlbertmgr_setRxPattern(instance, channel, pattern, flag);

        /// <summary>
        /// approxAmplitude is sent in and copied back, so after the call it holds whatever the
        /// library wrote; the tests expect 360 for their tap settings.
        /// </summary>
        public int mlbertmgr_setAdvancedAmplitude(int channel, AdvancedAmplitude amplitude, ref int approxAmplitude, bool flag) => mlbertmgr_setAdvancedAmplitude(instance, channel, amplitude, ref approxAmplitude, flag);

        public int mlbertmgr_RxEnable(int channel, bool enable) => mlbertmgr_RxEnable(instance, channel, enable);

        /// <summary>
        /// isEnabled travels both ways as one byte and is turned back into a bool for the caller.
        /// </summary>
        public int mlbertmgr_getRxStatus(int channel, ref bool isEnabled) => mlbertmgr_getRxStatus(instance, channel, ref isEnabled);

        public int mlbertmgr_TxEnable(int channel, bool enable) => mlbertmgr_TxEnable(instance, channel, enable);

        public int mlbertmgr_getTxStatus(int channel, ref bool isEnabled) => mlbertmgr_getTxStatus(instance, channel, ref isEnabled);

        public int mlbertmgr_getActiveConfig(ref ConfigurationSettings config) => mlbertmgr_getActiveConfig(instance, ref config);

        public int mlbertmgr_enableMonitorFlag(BERTMGR_MONITOR_FLAGS flag, bool enable) => mlbertmgr_enableMonitorFlag(instance, flag, enable);

        /// <summary>
        /// The array is filled in place, up to outcome.Length elements, and the same reference the
        /// caller gave is passed, so results are read from the caller's own array; a null array
        /// throws at .Length before any native call.
        /// </summary>
        public int mlbertmgr_singleReadMonitor(BERTMGR_MONITOR_FLAGS flag, ref ushort[] outcome) => mlbertmgr_singleReadMonitor(instance, flag, outcome, outcome.Length);

        /// <summary>
        /// The mask is passed through unchanged; buffer.Length caps how many ushorts the library
        /// may write.
        /// </summary>
        public int mlbertmgr_multiReadMonitor(int mask, ref ushort[] buffer) => mlbertmgr_multiReadMonitor(instance, mask, buffer, buffer.Length);

        /// <summary>
        /// channels is a 16-bit value; the tests pass 0xFF while using eight channels.
        /// </summary>
        public int mlbertmgr_startBER(UInt16 channels, bool enabled) => mlbertmgr_startBER(instance, channels, enabled);

        /// <summary>
        /// Fills data from index 0 with the readings the board has ready, never more than the
        /// array holds, and returns how many it filled; the newest is last.
        /// </summary>
        public int mlbertmgr_getAvailableBERData(ref MeasurementsData[] data) => mlbertmgr_getAvailableBERData(instance, data, data.Length);

        public int mlbertmgr_stopBER() => mlbertmgr_stopBER(instance);

        /// <summary>
        /// data is taken without ref but is still filled in place, because the extern marks it [In,
        /// Out]; data.Length is its capacity and width is passed through unchanged.
        /// </summary>
        public int mlbertmgr_getHistogramData(ushort width, HistogramData[] data) => mlbertmgr_getHistogramData(instance, width, data, data.Length);

        public int mlbertmgr_configureFECLinks(UInt16 links, bool enable) => mlbertmgr_configureFECLinks(instance, links, enable);

        public int mlbertmgr_setNoiseStatus(bool enable) => mlbertmgr_setNoiseStatus(instance, enable);

        /// <summary>
        /// linerate goes in and comes back by reference, so the caller's variable may hold a
        /// different value after the call.
        /// </summary>
        public int mlbertmgr_setNoiseLinerate(ref double linerate, bool flag) => mlbertmgr_setNoiseLinerate(instance, ref linerate, flag);

        public int mlbertmgr_enableNoise(int channel, bool enable) => mlbertmgr_enableNoise(instance, channel, enable);

        public int mlbertmgr_setNoiseAmplitude_mV(int channel, int level_mV, bool flag) => mlbertmgr_setNoiseAmplitude_mV(instance, channel, level_mV, flag);

        /// <summary>
        /// burstRate is sent by value; approxBurstRate receives what the library writes back.
        /// </summary>
        public int mlbertmgr_setNoiseBurstRate(int channel, double burstRate, ref double approxBurstRate) => mlbertmgr_setNoiseBurstRate(instance, channel, burstRate, ref approxBurstRate);

        public int mlbertmgr_setNoiseLevel(int channel, int level, bool flag) => mlbertmgr_setNoiseLevel(instance, channel, level, flag);

        public int mlbertmgr_setNoiseTxPattern(int channel, PatternConfig pattern) => mlbertmgr_setNoiseTxPattern(instance, channel, pattern);

        public int mlbertmgr_closeConnection() => mlbertmgr_closeConnection(instance);

        public int mlbertmgr_destroyInstance()
        {
            int status = mlbertmgr_destroyInstance(instance);
            // After this, a second destroy or any other wrapper call passes IntPtr.Zero rather
            // than the released handle.
            instance = IntPtr.Zero;
            // The native destroy status is returned, but the field is cleared whatever that status
            // is.
            return status;
        }

        [DllImport(Library)]
        private static extern IntPtr mlbertmgr_createInstance();

        [DllImport(Library)]
        private static extern int mlbertmgr_destroyInstance(IntPtr instance);

        /// <summary>
        /// CharSet.Ansi marshals address as a null-terminated single-byte character string.
        /// </summary>
        [DllImport(Library, CharSet = CharSet.Ansi)]
        private static extern int mlbertmgr_openConnection(IntPtr instance, string address);

        [DllImport(Library)]
        private static extern int mlbertmgr_closeConnection(IntPtr instance);

        [DllImport(Library)]
        private static extern int mlbertmgr_initializeInstance(IntPtr instance, InstanceParams param);

        [DllImport(Library)]
        private static extern int mlbertmgr_enableMonitor(IntPtr instance, int mask);

        [DllImport(Library)]
        private static extern int mlbertmgr_getInfo(IntPtr instance, ref Board_Info info);

        /// <summary>
        /// UnmanagedType.I1 sends the bool as a single byte, 1 or 0, instead of the default
        /// four-byte BOOL; every bool parameter below carries the same attribute.
        /// </summary>
        [DllImport(Library)]
        private static extern int mlbertmgr_setMonitorDivider(IntPtr instance, BERTMGR_MONITORDIVIDER divider, [MarshalAs(UnmanagedType.I1)] bool flag);

        [DllImport(Library)]
        private static extern int mlbertmgr_setLinerate(IntPtr instance, double linerate, [MarshalAs(UnmanagedType.I1)] bool flag);

        [DllImport(Library)]
        private static extern int mlbertmgr_setEyeMode(IntPtr instance, BERTMGR_SIGMODULATION mode, [MarshalAs(UnmanagedType.I1)] bool flag);

        [DllImport(Library)]
        private static extern int mlbertmgr_setTapsMode(IntPtr instance, BERTMGR_TAPSMODE mode, [MarshalAs(UnmanagedType.I1)] bool flag);

        [DllImport(Library)]
        private static extern int mlbertmgr_setFECMode(IntPtr instance, BERTMGR_FECMODE mode, BERTMGR_FECPATTERN pattern, [MarshalAs(UnmanagedType.I1)] bool flag);

        [DllImport(Library)]
        private static extern int mlbertmgr_setTxPattern(IntPtr instance, int channel, PatternConfig pattern, [MarshalAs(UnmanagedType.I1)] bool flag);

        [DllImport(Library)]
        private static extern int mlbertmgr_setRxPattern(IntPtr instance, int channel, PatternConfig pattern, [MarshalAs(UnmanagedType.I1)] bool flag);

        [DllImport(Library)]
        private static extern int mlbertmgr_setAdvancedAmplitude(IntPtr instance, int channel, AdvancedAmplitude amplitude, ref int approxAmplitude, [MarshalAs(UnmanagedType.I1)] bool flag);

        [DllImport(Library)]
        private static extern int mlbertmgr_RxEnable(IntPtr instance, int channel, [MarshalAs(UnmanagedType.I1)] bool enable);

        /// <summary>
        /// On a ref bool the same one-byte marshaling applies in both directions.
        /// </summary>
        [DllImport(Library)]
        private static extern int mlbertmgr_getRxStatus(IntPtr instance, int channel, [MarshalAs(UnmanagedType.I1)] ref bool isEnabled);

        [DllImport(Library)]
        private static extern int mlbertmgr_TxEnable(IntPtr instance, int channel, [MarshalAs(UnmanagedType.I1)] bool enable);

        [DllImport(Library)]
        private static extern int mlbertmgr_getTxStatus(IntPtr instance, int channel, [MarshalAs(UnmanagedType.I1)] ref bool isEnabled);

        [DllImport(Library)]
        private static extern int mlbertmgr_getActiveConfig(IntPtr instance, ref ConfigurationSettings config);

        [DllImport(Library)]
        private static extern int mlbertmgr_enableMonitorFlag(IntPtr instance, BERTMGR_MONITOR_FLAGS flag, [MarshalAs(UnmanagedType.I1)] bool enable);

        /// <summary>
        /// A ushort array is blittable, so the marshaler pins it and the library writes straight
        /// into the managed elements; length bounds that write.
        /// </summary>
        [DllImport(Library)]
        private static extern int mlbertmgr_singleReadMonitor(IntPtr instance, BERTMGR_MONITOR_FLAGS flag, [Out] ushort[] outcome, int length);

        [DllImport(Library)]
        private static extern int mlbertmgr_multiReadMonitor(IntPtr instance, int mask, [Out] ushort[] buffer, int length);

        [DllImport(Library)]
        private static extern int mlbertmgr_startBER(IntPtr instance, UInt16 channels, [MarshalAs(UnmanagedType.I1)] bool enabled);

        /// <summary>
        /// [In, Out] makes the marshaler copy the elements to native memory and back after the
        /// call, so values the library writes reach the managed array whatever the struct layout;
        /// length is the capacity.
        /// </summary>
        [DllImport(Library)]
        private static extern int mlbertmgr_getAvailableBERData(IntPtr instance, [In, Out] MeasurementsData[] data, int length);

        [DllImport(Library)]
        private static extern int mlbertmgr_stopBER(IntPtr instance);

        [DllImport(Library)]
        private static extern int mlbertmgr_getHistogramData(IntPtr instance, ushort width, [In, Out] HistogramData[] data, int length);

        [DllImport(Library)]
        private static extern int mlbertmgr_configureFECLinks(IntPtr instance, UInt16 links, [MarshalAs(UnmanagedType.I1)] bool enable);

        [DllImport(Library)]
        private static extern int mlbertmgr_setNoiseStatus(IntPtr instance, [MarshalAs(UnmanagedType.I1)] bool enable);

        [DllImport(Library)]
        private static extern int mlbertmgr_setNoiseLinerate(IntPtr instance, ref double linerate, [MarshalAs(UnmanagedType.I1)] bool flag);

        [DllImport(Library)]
        private static extern int mlbertmgr_enableNoise(IntPtr instance, int channel, [MarshalAs(UnmanagedType.I1)] bool enable);

        [DllImport(Library)]
        private static extern int mlbertmgr_setNoiseAmplitude_mV(IntPtr instance, int channel, int level_mV, [MarshalAs(UnmanagedType.I1)] bool flag);

        /// <summary>
        /// Unlike most setters this takes no bool flag; approxBurstRate uses ref, so the double is
        /// copied both ways.
        /// </summary>
        [DllImport(Library)]
        private static extern int mlbertmgr_setNoiseBurstRate(IntPtr instance, int channel, double burstRate, ref double approxBurstRate);

        [DllImport(Library)]
        private static extern int mlbertmgr_setNoiseLevel(IntPtr instance, int channel, int level, [MarshalAs(UnmanagedType.I1)] bool flag);

        [DllImport(Library)]
        private static extern int mlbertmgr_setNoiseTxPattern(IntPtr instance, int channel, PatternConfig pattern);
    }
}
