/*
 * Drives a bit-error-rate test board from start to finish through one mlbertmgr instance. It
 * connects to an address taken from the first argument or a built-in default, initializes the
 * instance and prints board info. It then applies line rate, modulation, taps, FEC, patterns and
 * amplitude to eight channels and enables them. Next it reads temperature and piped monitors, BER
 * results, histogram data, FEC results, and adapter and transceiver telemetry, and finally
 * configures the noise channels. Each call's status is printed, not checked, so later steps run
 * whatever earlier ones return. An exception ends the run early, and the finally block always
 * closes the connection and then destroys the instance.
 */
using System;
using System.Threading;
using SELRIRA;

namespace SELRIRA {

    /// <summary>
    /// Holds only the entry point; it has no fields, and every value lives in locals of Main.
    /// </summary>
    class programmer_guide {

        /// <summary>
        /// Main runs every step inside one try block so that the finally can release the connection
        /// and instance after both normal and failed runs.
        /// </summary>
        [System.Security.SecurityCritical]
        static void Main(string[] args) {
    
            // Created before the try so that the finally block can still reach it; if this
            // constructor throws, neither the catch nor the finally below runs.
            mlbertmgr bertmgr = new mlbertmgr();
            // Passed as the last argument to most setters below. It stays false for the monitor
            // divider, line rate and eye mode calls, is set true before the taps mode call, and is
            // set false again before the noise calls.
            bool flag = false;
            try {
                //Open connection on specific IP address
                UInt32 chMask = 8;
                // A first command-line argument replaces the built-in address; any further
                // arguments are ignored.
                string ipAddress = args.Length > 0 ? args[0] : "172.16.229.220";
                // The returned status is only printed, so initialization runs whatever value comes
                // back.
                Console.WriteLine("mlbertmgr_openConnection status: " + bertmgr.mlbertmgr_openConnection(ipAddress).ToString());

                //Initialize the instance and select whether to load the existing values or to use only the default values
                InstanceParams param = new InstanceParams();
                param.saveConfig = "";
                param.saveBathtub = "";
                param.saveEye = "";
                param.saveEyeEnable = 0;
                param.saveBathtubEnable = 0;
                // initializeInstance receives the parameter block built above, with all three save
                // names empty and both save enables zero.
                Console.WriteLine("InitializeInstance: " + bertmgr.mlbertmgr_initializeInstance(param).ToString());

                //Turn off the thread that monitors the hardware status
                bertmgr.mlbertmgr_enableMonitor(0);

                //Read Board Info 
                Board_Info _board_Info = new Board_Info();
                // getInfo fills _board_Info through ref, and every field printed below is read
                // from that object after the call returns.
                Console.WriteLine("mlbertmgr_getInfo status: " + bertmgr.mlbertmgr_getInfo(ref _board_Info).ToString());
                Console.WriteLine("Board Info is:");
                Console.WriteLine("\tboardID: " + _board_Info.boardID.ToString());
                // Integer division by 256 gives the part before the dot and the remainder gives
                // the part after it, so a revision of 515 prints as 2.3.
                Console.WriteLine("\tHWRev: " + (_board_Info.HWRev / 256).ToString() + "." + (_board_Info.HWRev % 256).ToString());
                // Uses the same split as the hardware revision, so 258 prints as 1.2.
                Console.WriteLine("\tFWRev: " + (_board_Info.FWRev / 256).ToString() + "." + (_board_Info.FWRev % 256).ToString());
                Console.WriteLine("\tSilabRev: " + _board_Info.SilabRev.ToString());
                // The value is packed into one integer with its first printed byte in the top
                // eight bits. Each shift-and-mask pulls out one byte, so 0x01020304 yields 1, 2, 3
                // and 4 in that order.
                Console.WriteLine("\tipAddress: " + ((_board_Info.ipAddress >> 24) & 0xFF).ToString() + "." + ((_board_Info.ipAddress >> 16) & 0xFF).ToString()
                                  + "." + ((_board_Info.ipAddress >> 8) & 0xFF).ToString() + "." + (_board_Info.ipAddress & 0xFF).ToString());
                // The mask and the gateway are unpacked the same way, most significant byte first.
                Console.WriteLine("\tMask: " + ((_board_Info.Mask >> 24) & 0xFF).ToString() + "." + ((_board_Info.Mask >> 16) & 0xFF).ToString()
                                  + "." + ((_board_Info.Mask >> 8) & 0xFF).ToString() + "." + (_board_Info.Mask & 0xFF).ToString());
                Console.WriteLine("\tGateway: " + ((_board_Info.Gateway >> 24) & 0xFF).ToString() + "." + ((_board_Info.Gateway >> 16) & 0xFF).ToString()
                                  + "." + ((_board_Info.Gateway >> 8) & 0xFF).ToString() + "." + (_board_Info.Gateway & 0xFF).ToString());
                // The six printed bytes come from the low 48 bits, taken by shifts from 40 down to
                // 0, highest first. {0:X} does not pad, so a byte of 0x0A prints as A rather than
                // 0A.
                Console.WriteLine("\tMAC: {0:X}-{1:X}-{2:X}-{3:X}-{4:X}-{5:X}",
                        ((_board_Info.MAC >> 40) & 0xFF), ((_board_Info.MAC >> 32) & 0xFF), ((_board_Info.MAC >> 24) & 0xFF), ((_board_Info.MAC >> 16) & 0xFF), ((_board_Info.MAC >> 8) & 0xFF), (_board_Info.MAC & 0xFF));
                Console.Write("\tSN: ");
                // Prints the first ten serial-number entries in hex, each followed by a space; SN
                // needs at least ten elements or the index throws.
                for (int i = 0; i < 10; i++) {
                    Console.Write("{0:X} ", _board_Info.SN[i]);
                }
                Console.WriteLine("");
                Console.WriteLine("\tBootloader_Flag: " + (_board_Info.Bootloader_Flag).ToString());

                Console.WriteLine("\tisAdapterMode: " + (_board_Info.isAdapterMode).ToString());
                // adapterType is printed only when the board reports adapter mode.
                if (_board_Info.isAdapterMode) {
                    Console.WriteLine("\tadapterType: " + (_board_Info.adapterType).ToString());
                }

                //Default parameters
                BERTMGR_CLOCKSOURCE csrc = BERTMGR_CLOCKSOURCE.BERTMGR_INTERNALCLKSRC;
                BERTMGR_CLOCKMODE cmuxmode = BERTMGR_CLOCKMODE.BERTMGR_MONITORCLOCK_CH0toCH3;
                BERTMGR_MONITORDIVIDER mdiv = BERTMGR_MONITORDIVIDER.BERTMGR_MONITOR_DIV8;
                BERTMGR_CDRDIVIDER cdiv = BERTMGR_CDRDIVIDER.BERTMGR_CDR_DIV64;
                // Applies the monitor divider with flag still false.
                Console.WriteLine("Monitor devider status " + bertmgr.mlbertmgr_setMonitorDivider(mdiv, flag).ToString());

                // NRZ modulation is applied through setEyeMode and three taps through setTapsMode
                // below.
                BERTMGR_SIGMODULATION eyeMode = BERTMGR_SIGMODULATION.BERTMGR_NRZ;
                BERTMGR_TAPSMODE tapsmode = BERTMGR_TAPSMODE.BERTMGR_3TAPS;
                // The line rate passed to setLinerate; getActiveConfig later prints the rate the
                // board reports, which can be compared with this value.
                double lr = 26.5625;
                PatternConfig txPat = new PatternConfig();
                PatternConfig rxPat = new PatternConfig();
                // Transmit and receive use the same PRBS7 pattern without inversion, and the same
                // two objects are passed for all eight channels.
                txPat.pattern = BERTMGR_PATTERNTYPE.BERTMGR_PRBS7;
                txPat.invert = false;
                rxPat.pattern = BERTMGR_PATTERNTYPE.BERTMGR_PRBS7;
                rxPat.invert = false;
                int min_outerlevel = 200;
                bool JitterInsert = false;
                BERTMGR_FECMODE FECMode = BERTMGR_FECMODE.BERTMGR_FECDISABLED;
                BERTMGR_FECPATTERN FECPattern = BERTMGR_FECPATTERN.BERTMGR_FECPATTERN_DISABLED;

                //Set linerate
                Console.WriteLine("mlbertmgr_setLinerate status: " + bertmgr.mlbertmgr_setLinerate(lr, flag).ToString());
                //Set signal modulation
                Console.WriteLine("mlbertmgr_setEyeMode status: " + bertmgr.mlbertmgr_setEyeMode(eyeMode, flag).ToString());
                // From here on the setters get true as their last argument, unlike the line rate
                // and eye mode calls above.
                flag = true;
                //Set TX/RX Equalization taps
                Console.WriteLine("mlbertmgr_setTapsMode status: " + bertmgr.mlbertmgr_setTapsMode(tapsmode, flag).ToString());
                //Set FEC mode
                Console.WriteLine("mlbertmgr_setFECMode status: " + bertmgr.mlbertmgr_setFECMode(FECMode, FECPattern, flag).ToString());
                //Set TX/RX pattern
                for (int i = 0; i < 8; i++) {
                    // Each channel from 0 to 7 gets the shared transmit pattern and then the
                    // shared receive pattern.
                    Console.WriteLine("mlbertmgr_setTxPattern status: " + bertmgr.mlbertmgr_setTxPattern(i, txPat, flag).ToString());
                    Console.WriteLine("mlbertmgr_setRxPattern status: " + bertmgr.mlbertmgr_setRxPattern(i, rxPat, flag).ToString());
                }
                //Set advanced amplitude settings
                AdvancedAmplitude amp = new AdvancedAmplitude();
                // One amplitude object is shared by all eight calls below, including its
                // seven-entry advancedTaps array, which new int[7] fills with zeros.
                amp.mainTap = 350;
                amp.preEmphasis = -50;
                amp.postEmphasis = -50;
                amp.innerLevel = 1000;
                amp.outerLevel = 2000;
                amp.scalingLevel = 80;
                amp.advancedTaps = new int[7];
                // Passed by ref to each setAdvancedAmplitude call and printed right after it, so
                // each line shows what that channel's call left in it.
                int approx_amp = 0;
                bool isEnabled = false;
                BERTMGR_DSPMODE dspmode = BERTMGR_DSPMODE.BERTMGR_DSP_MODE_SLC1;
                for (int i = 0; i < 8; i++) {
                    Console.WriteLine("mlbertmgr_setAdvancedAmplitude status: " + bertmgr.mlbertmgr_setAdvancedAmplitude(i, amp, ref approx_amp, flag).ToString());
                    Console.WriteLine("APROXAMPLITUDE: " + approx_amp.ToString());
                }
                //Enable RX/TX and check if it is actually enabled
                for (int i = 0; i < 8; i++) {
                    // Each channel's receiver is enabled and read back before its transmitter is
                    // handled.
                    Console.WriteLine("mlbertmgr_RxEnable status: " + bertmgr.mlbertmgr_RxEnable(i, true).ToString());
                    // Cleared before each status query so that a value from the previous query
                    // cannot be printed for this one if the call leaves it unwritten.
                    isEnabled = false;
                    Console.WriteLine("isenabledertmgr_getRxStatus status: " + bertmgr.mlbertmgr_getRxStatus(i, ref isEnabled).ToString());
                    Console.WriteLine("Rx Status: " + isEnabled.ToString());
                    Console.WriteLine("mlbertmgr_TxEnable status: " + bertmgr.mlbertmgr_TxEnable(i, true).ToString());
                    // Cleared again for the same reason before the transmit status query.
                    isEnabled = false;
                    Console.WriteLine("isenabledertmgr_getTxStatus status: " + bertmgr.mlbertmgr_getTxStatus(i, ref isEnabled).ToString());
                    Console.WriteLine("Tx Status: " + i.ToString() + " " + isEnabled.ToString());
                }

                ConfigurationSettings _ConfigurationSettings = new ConfigurationSettings();
                // Reads back the configuration the board holds after the setters above; only its
                // line rate is printed.
                Console.WriteLine("mlbertmgr_getActiveConfig status: " + bertmgr.mlbertmgr_getActiveConfig(ref _ConfigurationSettings).ToString());
                Console.WriteLine("linerate: " + _ConfigurationSettings.linerate.ToString());

                //Read board monitor
                BERTMGR_MONITOR_FLAGS monFlags = BERTMGR_MONITOR_FLAGS.BERTMGR_MONITOR_TEMPERATURE;
                // An eight-entry buffer handed by ref to the single temperature read.
                ushort[] monitorOutcome = new ushort[8];

                //Take a single instant top board temperature measurement
                bool monitorFlag = true;
                // The single-read pattern used for every monitor here: enable the flag, wait 350
                // ms, read once by ref into a buffer sized for that monitor, then disable the flag
                // so it is not left on for later steps.
                Console.WriteLine("mlbertmgr_enableMonitorFlag status:" + bertmgr.mlbertmgr_enableMonitorFlag(monFlags, monitorFlag).ToString());
                Thread.Sleep(350);
                Console.WriteLine("mlbertmgr_singleReadMonitor status:" + bertmgr.mlbertmgr_singleReadMonitor(monFlags, ref monitorOutcome).ToString());
                monitorFlag = false;
                Console.WriteLine("mlbertmgr_enableMonitorFlag status:" + bertmgr.mlbertmgr_enableMonitorFlag(monFlags, monitorFlag).ToString());
                // Take piped monitor, especially useful for BER measurement and CDR fine delay locking
                int monMask = 0x3FF;
                // A 400-entry buffer passed by ref, so multiReadMonitor can fill it or replace it
                // with another array.
                ushort[] buffer = new ushort[400];

                Console.WriteLine("mlbertmgr_enableMonitor status : " + bertmgr.mlbertmgr_enableMonitor(monMask).ToString());
                // The piped read follows the enable immediately, and the 350 ms pause comes after
                // the read, before the mask is cleared.
                Console.WriteLine("mlbertmgr_multiReadMonitor status: " + bertmgr.mlbertmgr_multiReadMonitor(monMask, ref buffer).ToString());
                Thread.Sleep(350);
                monMask = 0;
                Console.WriteLine("mlbertmgr_enableMonitor status: " + bertmgr.mlbertmgr_enableMonitor(monMask).ToString());

                //Data logging configuration                                                         
                MeasurementsData[] measuredData = new MeasurementsData[128];
                int dataCount = 0;
                // Set true and kept; both startBER calls below pass it.
                isEnabled = true;
                UInt16 berEnabledCh = 0;

                for(int i = 0; i< 8; i++) {
                    // Sets bits 0 through 7 one at a time. 1+2+4+…+128 = 255, so the mask passed
                    // to startBER has its eight low bits set.
                    berEnabledCh += (UInt16)(1 << i);
                }
                Console.WriteLine("BERENABLEDCH " + berEnabledCh.ToString());
                // Zero-initialised, so every channel starts as not locked and enters the retry
                // loop below.
                ushort[] rxLockStatus = new ushort[8];
                // A five-second pause between enabling the channels and enabling the receive-lock
                // monitor.
                Thread.Sleep(5000);
                monFlags = BERTMGR_MONITOR_FLAGS.BERTMGR_MONITOR_RXLOCK;
                Console.WriteLine("mlbertmgr_enableMonitorFlag status: " + bertmgr.mlbertmgr_enableMonitorFlag(monFlags, (true)).ToString());
                Thread.Sleep(350);
                for (int i = 0; i < 8; i++) {
                    int maxRetryCounter = 7;
                    // Each channel gets up to seven reads 350 ms apart, about 2.45 s at most. One
                    // read fills all eight entries, so a channel already nonzero from an earlier
                    // channel's read skips its loop entirely.
                    while (rxLockStatus[i] == 0 && maxRetryCounter > 0){
                        bertmgr.mlbertmgr_singleReadMonitor(monFlags, ref rxLockStatus);
                        Thread.Sleep( 350);
                        maxRetryCounter--;
                    }
                    // Only a value of exactly 1 prints as locked. Any other nonzero value ends the
                    // retry loop but still prints as not locked, as does 0 after seven tries.
                    Console.WriteLine("Rx " + i.ToString() + (rxLockStatus[i] == 1 ? " is  locked!" : " is not locked!"));
                }
                // Lock monitoring is switched off, and 350 ms pass before BER starts.
                Console.WriteLine("mlbertmgr_enableMonitorFlag status: " + bertmgr.mlbertmgr_enableMonitorFlag(monFlags, false).ToString());
                Thread.Sleep(350);
                // Starts BER with mask 255 and isEnabled true; the return value is not captured.
                bertmgr.mlbertmgr_startBER(berEnabledCh, isEnabled);
                Console.WriteLine("start BER ");
                // Waits four seconds, as the FEC step does, so that the board has BER data to
                // give; the newest record sits at index dataCount - 1.
                Thread.Sleep(4000);
                // The returned count replaces dataCount, and every read below uses the last
                // delivered record.
                dataCount = bertmgr.mlbertmgr_getAvailableBERData(ref measuredData);
                Console.WriteLine("mlbertmgr_getAvailableBERData Data Count: " + dataCount.ToString());
                Console.WriteLine("Measured BER Data : ");
                // A returned count of zero would make the index below -1, which throws; the catch
                // then prints the exception and the finally disconnects.
                Console.WriteLine("\tIs BER Enabled : " + measuredData[dataCount - 1].berData.enabled.ToString());
                // The per-channel arrays in berData are indexed 0 to 7, so each must hold at least
                // eight entries.
                for(int i = 0; i < 8; i++) {
                    Console.WriteLine("channel: " + i.ToString());
                    Console.WriteLine("\tEnabled Channels :" + measuredData[dataCount - 1].berData.enabledChannels[i].ToString());
                    Console.WriteLine("\tLocked Channels : " + measuredData[dataCount - 1].berData.lockedChannels[i].ToString());
                    Console.WriteLine("\tBER Capture Time : " + measuredData[dataCount - 1].berData.Time[i].ToString());
                    Console.WriteLine("\tBit Count : " + measuredData[dataCount - 1].berData.BitCount[i].ToString());
                    Console.WriteLine("\tErrorCount_MSB  :" + measuredData[dataCount - 1].berData.ErrorCount_MSB[i].ToString());
                    Console.WriteLine("\tErrorCount_LSB  :" + measuredData[dataCount - 1].berData.ErrorCount_LSB[i].ToString());
                    Console.WriteLine("\tErrorCount  :" + measuredData[dataCount - 1].berData.ErrorCount[i].ToString());
                    Console.WriteLine("\tAccumulatedErrorCount_MSB  :" + measuredData[dataCount - 1].berData.AccumulatedErrorCount_MSB[i].ToString());
                    Console.WriteLine("\ttBER_MSB_Interval : " + measuredData[dataCount - 1].berData.BER_MSB_Interval[i].ToString());
                    Console.WriteLine("\tBER_MSB_Realtime  :" + measuredData[dataCount - 1].berData.BER_MSB_Realtime[i].ToString());
                    Console.WriteLine("\tAccumulatedErrorCount_LSB  :" + measuredData[dataCount - 1].berData.AccumulatedErrorCount_LSB[i].ToString());
                    Console.WriteLine("\tBER_LSB_Interval  :" + measuredData[dataCount - 1].berData.BER_LSB_Interval[i].ToString());
                    Console.WriteLine("\tBER_LSB_Realtime  :" + measuredData[dataCount - 1].berData.BER_LSB_Realtime[i].ToString());
                    Console.WriteLine("\tAccumulatedErrorCount  :" + measuredData[dataCount - 1].berData.AccumulatedErrorCount[i].ToString());
                    Console.WriteLine("\tBER Interval : " + measuredData[dataCount - 1].berData.BER_Interval[i].ToString());
                    Console.WriteLine("\tBER Realtime : " + measuredData[dataCount - 1].berData.BER_Realtime[i].ToString());
                }
                // Stops the BER run before the histogram and FEC steps; the FEC step starts BER
                // again with the same mask.
                bertmgr.mlbertmgr_stopBER();
                

                //Bathtub
                ushort width = 16;
                // Passed without ref, so the call can fill the array's entries but cannot replace
                // the array.
                HistogramData[] tubData = new HistogramData[8];
                ushort status = 0;

                Console.WriteLine("mlbertmgr_captureHistogramData status: " + bertmgr.mlbertmgr_getHistogramData(width, tubData).ToString());
                
                //FEC steps:
                // 1) Set FEC mode
                FECMode = BERTMGR_FECMODE.BERTMGR_400G_KP8_TO_KP4;
                FECPattern = BERTMGR_FECPATTERN.BERTMGR_FECPATTERN_IDLE;
                Console.WriteLine("mlbertmgr_setFECMode status: " + bertmgr.mlbertmgr_setFECMode(FECMode, FECPattern, flag).ToString());

                // 2) Start running FEC links
                int chan = 0xFF;
                flag = true;
                Console.WriteLine("mlbertmgr_configureFECLinks status: " + bertmgr.mlbertmgr_configureFECLinks((UInt16)chan, flag).ToString());
                // Waits four seconds after configureFECLinks before BER is started again with the
                // same mask and isEnabled still true.
                Thread.Sleep(4000);
                bertmgr.mlbertmgr_startBER(berEnabledCh, isEnabled);
                Console.WriteLine("start BER ");
                Thread.Sleep(4000);
                dataCount = bertmgr.mlbertmgr_getAvailableBERData(ref measuredData);
                Console.WriteLine("mlbertmgr_getAvailableBERData Datacount: " + dataCount.ToString());
                Console.WriteLine("Measured BER Data : ");
                // FEC results are read from realFECData_4044 of the newest record instead of from
                // berData; the same rule for a zero count applies.
                Console.WriteLine("\tIs BER Enabled : " + measuredData[dataCount - 1].realFECData_4044.enabled.ToString());
                for (int i = 0; i < 8; i++) {
                    Console.WriteLine("channel: " + i.ToString());
                    Console.WriteLine("\tenabled Links: " + measuredData[dataCount - 1].realFECData_4044.enabledLinks[i].ToString());
                    Console.WriteLine("\tlocked Links: " + measuredData[dataCount - 1].realFECData_4044.lockedLinks[i].ToString());
                    Console.WriteLine("\tBER Capture Time: " + measuredData[dataCount - 1].realFECData_4044.Time[i].ToString());
                    Console.WriteLine("\tBit Count: " + measuredData[dataCount - 1].realFECData_4044.BitCount[i].ToString());
                    Console.WriteLine("\tFEC Corrected Bit Count Interval: " + measuredData[dataCount - 1].realFECData_4044.FEC_CorrectedBitCount_Interval[i].ToString());
                    Console.WriteLine("\tFEC CW UnCorrected Count Interval: " + measuredData[dataCount - 1].realFECData_4044.FEC_CW_UnCorrectedCount_Interval[i].ToString());
                    Console.WriteLine("\tFEC CW Corrected Count Interval: " + measuredData[dataCount - 1].realFECData_4044.FEC_CW_CorrectedCount_Interval[i].ToString());
                    Console.WriteLine("\tFEC CW ProcessedCount Interval: " + measuredData[dataCount - 1].realFECData_4044.FEC_CW_ProcessedCount_Interval[i].ToString());
                    Console.WriteLine("\tFEC_CW_UncorrectedErrorRate_Interval: " + measuredData[dataCount - 1].realFECData_4044.FEC_CW_UncorrectedErrorRate_Interval[i].ToString());
                    Console.WriteLine("\tAccumulated FEC CW UnCorrected Count: " + measuredData[dataCount - 1].realFECData_4044.AccumulatedFEC_CW_UnCorrectedCount[i].ToString());
                    Console.WriteLine("\tAccumulated FEC CW Corrected Count: " + measuredData[dataCount - 1].realFECData_4044.AccumulatedFEC_CW_CorrectedCount[i].ToString());
                    Console.WriteLine("\tAccumulated FEC CW Processed Count: " + measuredData[dataCount - 1].realFECData_4044.AccumulatedFEC_CW_ProcessedCount[i].ToString());
                    Console.WriteLine("\tAccumulated FEC CW Uncorrected Error Rate: " + measuredData[dataCount - 1].realFECData_4044.AccumulatedFEC_CW_UncorrectedErrorRate[i].ToString());
                    // For SER only the symbol count and the first element of InstantSER and
                    // AccumulatedSER are printed for each channel.
                    Console.WriteLine("\tSER nSymbols: " + measuredData[dataCount - 1].realFECData_4044.SER[i].nSymbols.ToString());
                    Console.WriteLine("\tInstantSER: " + measuredData[dataCount - 1].realFECData_4044.SER[i].InstantSER[0].ToString());
                    Console.WriteLine("\tAccumulatedSER: " + measuredData[dataCount - 1].realFECData_4044.SER[i].AccumulatedSER[0].ToString());
                    
                    Console.WriteLine("\tTotal Bit Count: " + measuredData[dataCount - 1].realFECData_4044.TotalBitCount[i].ToString());
                }
                // Ends the FEC BER run before the adapter and transceiver readings.
                bertmgr.mlbertmgr_stopBER();
                
                //Adapter Monitor
                BERTMGR_MONITOR_FLAGS adapterFlags = BERTMGR_MONITOR_FLAGS.BERTMGR_MONITOR_ADAPTER;
                // 26 entries, all of them read below: 0 to 23 are printed as measurements, 24
                // holds signal bits and 25 the external-mode value.
                ushort[] adapterOutcome = new ushort[26];

                //Take a single instant adapter status measurement
                monitorFlag = true;
                Console.WriteLine("mlbertmgr_enableMonitorFlag status: " + bertmgr.mlbertmgr_enableMonitorFlag(adapterFlags, monitorFlag).ToString());
                Thread.Sleep(350);
                Console.WriteLine("mlbertmgr_singleReadMonitor status: " + bertmgr.mlbertmgr_singleReadMonitor(adapterFlags, ref adapterOutcome).ToString());
                monitorFlag = false;
                Console.WriteLine("mlbertmgr_enableMonitorFlag status: " + bertmgr.mlbertmgr_enableMonitorFlag(adapterFlags, monitorFlag).ToString());

                // Entries 0 to 3 are scaled by 1/256, so a raw 845 prints as about 3.30 V. Entries
                // 4 to 7, and the currents in 8 to 15, print raw.
                Console.WriteLine("VCC =  " + ((double)adapterOutcome[0] / 256).ToString() + "V");
                Console.WriteLine("VCC1 =  " + ((double)adapterOutcome[1] / 256).ToString() + "V");
                Console.WriteLine("VCC-TX =  " + ((double)adapterOutcome[2] / 256).ToString() + "V");
                Console.WriteLine("VCC-RX =  " + ((double)adapterOutcome[3] / 256).ToString() + "V");
                Console.WriteLine("VOLTAGE5 =  " + adapterOutcome[4].ToString() + "V");
                Console.WriteLine("VOLTAGE6 =  " + adapterOutcome[5].ToString() + "V");
                Console.WriteLine("VOLTAGE7 =  " + adapterOutcome[6].ToString() + "V");
                Console.WriteLine("VOLTAGE8 =  " + adapterOutcome[7].ToString() + "V");
                Console.WriteLine("I-VCC  =  " + adapterOutcome[8].ToString() + "mA");
                Console.WriteLine("I-VCC1  =  " + adapterOutcome[9].ToString() + "mA");
                Console.WriteLine("I-VCC-TX  =  " + adapterOutcome[10].ToString() + "mA");
                Console.WriteLine("I-VCC-RX  =  " + adapterOutcome[11].ToString() + "mA");
                Console.WriteLine("CURRENT5 =  " + adapterOutcome[12].ToString() + "mA");
                Console.WriteLine("CURRENT6 =  " + adapterOutcome[13].ToString() + "mA");
                Console.WriteLine("CURRENT7 =  " + adapterOutcome[14].ToString() + "mA");
                Console.WriteLine("CURRENT8 =  " + adapterOutcome[15].ToString() + "mA");
                // The temperatures in entries 16 to 23 print raw, with no scaling or unit.
                Console.WriteLine("Temp1 =  " + adapterOutcome[16].ToString());
                Console.WriteLine("Temp2 =  " + adapterOutcome[17].ToString());
                Console.WriteLine("Temp3 =  " + adapterOutcome[18].ToString());
                Console.WriteLine("Temp4 =  " + adapterOutcome[19].ToString());
                Console.WriteLine("Temp5 =  " + adapterOutcome[20].ToString());
                Console.WriteLine("Temp6 =  " + adapterOutcome[21].ToString());
                Console.WriteLine("Temp7 =  " + adapterOutcome[22].ToString());
                Console.WriteLine("Temp8 =  " + adapterOutcome[23].ToString());

                Console.WriteLine("Control Signals: ");
                // Entry 24 is a bit field in which bits 0 to 2 (masks 1, 2 and 4) mean enabled
                // when set. For example, 0x05 reports ModeSetL and LPMode enabled and ResetL
                // disabled.
                if ((adapterOutcome[24] & 0x01) == 0x01) Console.WriteLine("\tModeSetL is enabled");
                else Console.WriteLine("\tModeSetL is disabled");
                if ((adapterOutcome[24] & 0x02) == 0x02) Console.WriteLine("\tResetL is enabled");
                else Console.WriteLine("\tResetL is disabled");
                if ((adapterOutcome[24] & 0x04) == 0x04) Console.WriteLine("\tLPMode is enabled");
                else Console.WriteLine("\tLPMode is disabled");
                Console.WriteLine("RO Signals: ");
                // The read-only signals in bits 3 and 4 (masks 8 and 16) count as active when the
                // bit is clear. So 0x05 reports both ModePrsL and IntL active, while 0x18 reports
                // both deactive.
                if (!((adapterOutcome[24] & 0x08) == 0x08)) Console.WriteLine("\tModePrsL is active");
                else Console.WriteLine("\tModePrsL is deactive");
                if (!((adapterOutcome[24] & 0x10) == 0x10)) Console.WriteLine("\tIntL is active");
                else Console.WriteLine("\tIntL is deactive");

                Console.WriteLine("Adapter IsExternalMode:  " + adapterOutcome[25].ToString());

                //Transceiver Monitor 
                BERTMGR_MONITOR_FLAGS transFlags = BERTMGR_MONITOR_FLAGS.BERTMGR_MONITOR_TRANSCEIVER;
                // 80 entries, every one printed below: flags in 0 to 2, temperatures 3 to 6,
                // supplies 7 to 10, aux 11 to 13, status values 14 to 31, then sixteen transmit
                // power, sixteen bias and sixteen receive power readings.
                ushort[] transOutcome = new ushort[80];
                monitorFlag = true;
                Console.WriteLine("mlbertmgr_enableMonitorFlag status: " + bertmgr.mlbertmgr_enableMonitorFlag(transFlags, monitorFlag).ToString());
                Thread.Sleep(350);
                Console.WriteLine("mlbertmgr_singleReadMonitor status: " + bertmgr.mlbertmgr_singleReadMonitor(transFlags, ref transOutcome).ToString());
                monitorFlag = false;
                Console.WriteLine("mlbertmgr_enableMonitorFlag status: " + bertmgr.mlbertmgr_enableMonitorFlag(transFlags, monitorFlag).ToString());
                Console.WriteLine("tempSupplyFlags:  " + transOutcome[0].ToString());
                Console.WriteLine("aux1Aux2Flags:  " + transOutcome[1].ToString());
                Console.WriteLine("aux3VendorFlags:  " + transOutcome[2].ToString());
                // Temperatures are scaled by 1/256, so a raw 6400 prints as 25.
                Console.WriteLine("Temp1:  " + ((double)transOutcome[3] / 256).ToString());
                Console.WriteLine("Temp2:  " + ((double)transOutcome[4] / 256).ToString());
                Console.WriteLine("Temp3:  " + ((double)transOutcome[5] / 256).ToString());
                Console.WriteLine("Temp4:  " + ((double)transOutcome[6] / 256).ToString());
                // Supplies are scaled by 1/10000 to volts, so a raw 33000 prints as 3.3 V.
                Console.WriteLine("VCC:  " + ((double)transOutcome[7] / 10000).ToString() + "V");
                Console.WriteLine("VCC2:  " + ((double)transOutcome[8] / 10000).ToString() + "V");
                Console.WriteLine("VCC3:  " + ((double)transOutcome[9] / 10000).ToString() + "V");
                Console.WriteLine("VCC4:  " + ((double)transOutcome[10] / 10000).ToString() + "V");
                Console.WriteLine("aux1:  " + transOutcome[11].ToString());
                Console.WriteLine("aux2:  " + transOutcome[12].ToString());
                Console.WriteLine("aux3:  " + transOutcome[13].ToString());
                // Entries 14 to 31 print raw, with no scaling.
                Console.WriteLine("STATE_CHANGE:  " + transOutcome[14].ToString());
                Console.WriteLine("TX_FAULT:  " + transOutcome[15].ToString());
                Console.WriteLine("TX_LOS:  " + transOutcome[16].ToString());
                Console.WriteLine("TX_LOL:  " + transOutcome[17].ToString());
                Console.WriteLine("TXPOWER_HA:  " + transOutcome[18].ToString());
                Console.WriteLine("TXPOWER_LA:  " + transOutcome[19].ToString());
                Console.WriteLine("TXPOWER_HW:  " + transOutcome[20].ToString());
                Console.WriteLine("TXPOWER_LW:  " + transOutcome[21].ToString());
                Console.WriteLine("TXBIAS_HA:  " + transOutcome[22].ToString());
                Console.WriteLine("TXBIAS_LA:  " + transOutcome[23].ToString());
                Console.WriteLine("TXBIAS_HW:  " + transOutcome[24].ToString());
                Console.WriteLine("TXBIAS_LW:  " + transOutcome[25].ToString());
                Console.WriteLine("RX_LOS:  " + transOutcome[26].ToString());
                Console.WriteLine("RX_LOL:  " + transOutcome[27].ToString());
                Console.WriteLine("RXPOWER_HA:  " + transOutcome[28].ToString());
                Console.WriteLine("RXPOWER_LA:  " + transOutcome[29].ToString());
                Console.WriteLine("RXPOWER_HW:  " + transOutcome[30].ToString());
                Console.WriteLine("RXPOWER_LW:  " + transOutcome[31].ToString());
                // Transmit powers in entries 32 to 47 are scaled by 1/10000 to mW, so a raw 5000
                // prints as 0.5 mW.
                Console.WriteLine("TX0:  " + ((double)transOutcome[32] / 10000).ToString() + "mW");
                Console.WriteLine("TX1:  " + ((double)transOutcome[33] / 10000).ToString() + "mW");
                Console.WriteLine("TX2:  " + ((double)transOutcome[34] / 10000).ToString() + "mW");
                Console.WriteLine("TX3:  " + ((double)transOutcome[35] / 10000).ToString() + "mW");
                Console.WriteLine("TX4:  " + ((double)transOutcome[36] / 10000).ToString() + "mW");
                Console.WriteLine("TX5:  " + ((double)transOutcome[37] / 10000).ToString() + "mW");
                Console.WriteLine("TX6:  " + ((double)transOutcome[38] / 10000).ToString() + "mW");
                Console.WriteLine("TX7:  " + ((double)transOutcome[39] / 10000).ToString() + "mW");
                Console.WriteLine("TX8:  " + ((double)transOutcome[40] / 10000).ToString() + "mW");
                Console.WriteLine("TX9:  " + ((double)transOutcome[41] / 10000).ToString() + "mW");
                Console.WriteLine("TX10:  " + ((double)transOutcome[42] / 10000).ToString() + "mW");
                Console.WriteLine("TX11:  " + ((double)transOutcome[43] / 10000).ToString() + "mW");
                Console.WriteLine("TX12:  " + ((double)transOutcome[44] / 10000).ToString() + "mW");
                Console.WriteLine("TX13:  " + ((double)transOutcome[45] / 10000).ToString() + "mW");
                Console.WriteLine("TX14:  " + ((double)transOutcome[46] / 10000).ToString() + "mW");
                Console.WriteLine("TX15:  " + ((double)transOutcome[47] / 10000).ToString() + "mW");
                // Bias values in entries 48 to 63 are multiplied by 0.002 to give mA, so a raw
                // 3000 prints as 6 mA.
                Console.WriteLine("TX-Bias0:  " + (transOutcome[48] * 0.002).ToString() + "mA");
                Console.WriteLine("TX-Bias1:  " + (transOutcome[49] * 0.002).ToString() + "mA");
                Console.WriteLine("TX-Bias2:  " + (transOutcome[50] * 0.002).ToString() + "mA");
                Console.WriteLine("TX-Bias3:  " + (transOutcome[51] * 0.002).ToString() + "mA");
                Console.WriteLine("TX-Bias4:  " + (transOutcome[52] * 0.002).ToString() + "mA");
                Console.WriteLine("TX-Bias5:  " + (transOutcome[53] * 0.002).ToString() + "mA");
                Console.WriteLine("TX-Bias6:  " + (transOutcome[54] * 0.002).ToString() + "mA");
                Console.WriteLine("TX-Bias7:  " + (transOutcome[55] * 0.002).ToString() + "mA");
                Console.WriteLine("TX-Bias8:  " + (transOutcome[56] * 0.002).ToString() + "mA");
                Console.WriteLine("TX-Bias9:  " + (transOutcome[57] * 0.002).ToString() + "mA");
                Console.WriteLine("TX-Bias10:  " + (transOutcome[58] * 0.002).ToString() + "mA");
                Console.WriteLine("TX-Bias11:  " + (transOutcome[59] * 0.002).ToString() + "mA");
                Console.WriteLine("TX-Bias12:  " + (transOutcome[60] * 0.002).ToString() + " mA");
                Console.WriteLine("TX-Bias13:  " + (transOutcome[61] * 0.002).ToString() + " mA");
                Console.WriteLine("TX-Bias14:  " + (transOutcome[62] * 0.002).ToString() + " mA");
                Console.WriteLine("TX-Bias15:  " + (transOutcome[63] * 0.002).ToString() + " mA");
                // Receive powers in entries 64 to 79 use the same 1/10000 scaling as transmit
                // power.
                Console.WriteLine("RX0:  " + ((double)transOutcome[64] / 10000).ToString() + "mW");
                Console.WriteLine("RX1:  " + ((double)transOutcome[65] / 10000).ToString() + "mW");
                Console.WriteLine("RX2:  " + ((double)transOutcome[66] / 10000).ToString() + "mW");
                Console.WriteLine("RX3:  " + ((double)transOutcome[67] / 10000).ToString() + "mW");
                Console.WriteLine("RX4:  " + ((double)transOutcome[68] / 10000).ToString() + "mW");
                Console.WriteLine("RX5:  " + ((double)transOutcome[69] / 10000).ToString() + "mW");
                Console.WriteLine("RX6:  " + ((double)transOutcome[70] / 10000).ToString() + "mW");
                Console.WriteLine("RX7:  " + ((double)transOutcome[71] / 10000).ToString() + "mW");
                Console.WriteLine("RX8:  " + ((double)transOutcome[72] / 10000).ToString() + "mW");
                Console.WriteLine("RX9:  " + ((double)transOutcome[73] / 10000).ToString() + "mW");
                Console.WriteLine("RX10:  " + ((double)transOutcome[74] / 10000).ToString() + "mW");
                Console.WriteLine("RX11:  " + ((double)transOutcome[75] / 10000).ToString() + "mW");
                Console.WriteLine("RX12:  " + ((double)transOutcome[76] / 10000).ToString() + "mW");
                Console.WriteLine("RX13:  " + ((double)transOutcome[77] / 10000).ToString() + "mW");
                Console.WriteLine("RX14:  " + ((double)transOutcome[78] / 10000).ToString() + "mW");
                Console.WriteLine("RX15:  " + ((double)transOutcome[79] / 10000).ToString() + "mW");

                //Noise configuration                
                bool isStatusEnabled = true;
                // The noise calls below get false as their flag argument.
                flag = false;
                // Noise is switched on before its line rate and channels are configured.
                Console.WriteLine("mlbertmgr_setNoiseStatus status: " + bertmgr.mlbertmgr_setNoiseStatus(isStatusEnabled).ToString()); 
                //Set Linerate
                double linerate = 25.78125;
                // linerate goes by ref, so the call can write a value back into it.
                Console.WriteLine("mlbertmgr_setNoiseLinerate status: " + bertmgr.mlbertmgr_setNoiseLinerate(ref linerate, flag).ToString());

                // Configure each noise channel
                bool isNoiseEnabled = true;
                Int32 minOuterLevel = 10;
                double burstRate = 25.78125;
                // Written by ref by each setNoiseBurstRate call.
                double approxBurstRate = 0.0;
                PatternConfig _seqPattern = new PatternConfig();
                _seqPattern.pattern = BERTMGR_PATTERNTYPE.BERTMGR_PRBS7;
                _seqPattern.invert = false;
                int noiseLevel = 20;
                bool isAmplitude = false;
                // With isAmplitude false and a PRBS7 rather than user-defined pattern, each
                // channel enables noise, sets burst rate 25.78125, then sets the PRBS7 noise
                // pattern. Setting isAmplitude true would apply the fixed 16 mV amplitude instead,
                // and a user-defined pattern would apply noiseLevel 20.
                for (int i = 0; i < 8; i++) {
                    Console.WriteLine("mlbertmgr_enableNoise status: " + bertmgr.mlbertmgr_enableNoise(i, isNoiseEnabled).ToString());
                    if (isAmplitude) {
                        int level_mV = 16;
                        Console.WriteLine("mlbertmgr_setNoiseAmplitude_mV status " + bertmgr.mlbertmgr_setNoiseAmplitude_mV(i, level_mV, flag).ToString());

                    } else {
                        if (_seqPattern.pattern != BERTMGR_PATTERNTYPE.BERTMGR_USERDEFINED) {
                            Console.WriteLine("mlbertmgr_setNoiseBurstRate status: " + bertmgr.mlbertmgr_setNoiseBurstRate(i, burstRate, ref approxBurstRate).ToString());
                        } else {
                            Console.WriteLine("mlbertmgr_setNoiseLevel status: " + bertmgr.mlbertmgr_setNoiseLevel(i, noiseLevel, flag).ToString());
                        }
                    }
                    // Every channel gets the same pattern object, whichever branch above was
                    // taken.
                    Console.WriteLine("mlbertmgr_setNoiseTxPattern status: " + bertmgr.mlbertmgr_setNoiseTxPattern(i, _seqPattern).ToString());

                }
            } catch (Exception ex) {
                // Prints the full exception text, including its stack trace, and control then
                // passes to the finally.
                Console.WriteLine(ex.ToString());
            } finally {
                // Runs after success or after any caught exception, closing the connection before
                // the instance is destroyed.
                bertmgr.mlbertmgr_closeConnection();
                Console.WriteLine("diconnected");
                bertmgr.mlbertmgr_destroyInstance();
            }
        }
    }
}
