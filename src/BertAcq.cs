using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace SELRIRA
{
    /// <summary>
    /// Layout is fixed by sequential order with four-byte packing; the two ints and two ushorts
    /// make twelve bytes with no padding. Any change here moves every field after NoiseSettings in
    /// ConfigurationSettings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct NoiseSettings /* Careful:  Matching A word_align */
    {
        /// int
        public int boost;

        /// int
        public int isFixedRN;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort snr;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort booster;
    }

    /// <summary>
    /// Sequential layout with four-byte packing: tRise starts on a four-byte boundary, so two
    /// padding bytes follow timeStatus. Reordering or retyping fields moves every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct UserDefinedPatternDefinition /* Careful:  Matching A word_align */
    {

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort timeStatus;

        /// unsigned int
        [MarshalAs(UnmanagedType.U4)]
        public uint tRise;

        ///// unsigned int
        [MarshalAs(UnmanagedType.U4)]
        public uint tFall;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort NumofSegments;

#pragma warning disable 0169, 169      // Removing Padding elimination warnings

        /// <summary>
        /// Four bytes the native side expects between the segment count and the segment array;
        /// removing it shifts the segment array and every field marshalled after it.
        /// </summary>
        private int w_align;      // Word alignment for the last long segment after nested struct segment[20].

        /// segment[20]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public PatternSegments[] segment;
#pragma warning restore
    }

    /// <summary>
    /// One segment of a user pattern: a two-byte amplitude, two padding bytes under four-byte
    /// packing, then a four-byte width, eight bytes per element.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct PatternSegments    /* Added to Align A word_align*/
    {
        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort amplitude;

        /// unsigned long
        [MarshalAs(UnmanagedType.U4)]
        public uint width;
    }

    /*  The order of the following structure must match the order on the C DLL.  
     */
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct ConfigurationSettings /* Careful:  Matching A word_align */
    {

        /// double
        [MarshalAs(UnmanagedType.R8)]
        public double linerate;       // Line Rate
                
        /// SELRIRA::SIGMODULATION->int
        [MarshalAs(UnmanagedType.I4)]
        public SIGMODULATION eyemode;  // NRZ or PAM4 Mode of Operation     
       
        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool grayMaping; // Control to Enable or disable Gray Mapping     
      
        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool preCoding; // Control to Enable or disable Coding      
      
        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool chipMode; // Modwave or EOM : Maximum signal swing can be obtained with EOM     
       
        /// SELRIRA::CLOCKSOURCE->int
        [MarshalAs(UnmanagedType.I4)]
        public CLOCKSOURCE clockSource; // Internal or External Clock source     
        
        /// SELRIRA::CLOCKMODE->int
        [MarshalAs(UnmanagedType.I4)]
        public CLOCKMODE clockType; // REFCLK or Other outputs based on the Clock settings     
       
        /// int
        [MarshalAs(UnmanagedType.I4)]
        public int divider; // Clock High / Low Ratio     
      
        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool FEC; //  Enable to Activate the FEC Mode     

        /// SELRIRA::FECMODE->int
        [MarshalAs(UnmanagedType.I4)]
        public FECMODE FECMode; // To Control the FEC mode merge     

        /// SELRIRA::FECPATTERN->int
        [MarshalAs(UnmanagedType.I4)]
        public FECPATTERN FECPattern; // This parameter is new addition and need to overlay the pattern 
                                                // Already configured in the parameters as shown above.

        /// SELRIRA::TAPSMODE->int
        [MarshalAs(UnmanagedType.I4)]
        public TAPSMODE TapsMode;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool IEEEMode; // To enable IEEE 100G modes for the channel.     
        
        /// bool[7]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7, ArraySubType = UnmanagedType.I1)]
        public bool[] allTaps;
        
        /// SELRIRA::PATTERN[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I4)]
        public PATTERN[] txPattern;
        
        /// SELRIRA::PATTERN[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I4)]
        public PATTERN[] rxPattern;
       
        /// bool[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I1)]
        public bool[] txInvert;
        
        /// bool[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I1)]
        public bool[] rxInvert;
        
        /// bool[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I1)]
        public bool[] txEnable;
        
        /// bool[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I1)]
        public bool[] rxEnable;
        
        /// int[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I4)]
        public int[] amplitude;  // Default Amplitude        
        
        /// SELRIRA::AdvancedAmplitude[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public AdvancedAmplitude[] advancedAmplitude; // Programmable Amplitudes         
        
        /// SELRIRA::AmpRange[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public AmpRange[] amplitudeRange;
       
        /// SELRIRA::ERRORPATTERN[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I4)]
        public ERRORPATTERN[] errorModes;
       
        /// unsigned char[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I1)]
        public byte[] duration;
       
        /// unsigned char[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I1)]
        public byte[] gap; // Length of the Error Pattern and Gap between Error Patterns. These parameters are used for Periodic 
                            // and other Error Patterns.
       
        /// bool[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I1)] 
        public bool[] errorState;

        /// SELRIRA::DSPMODE[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I4)]
        public DSPMODE[] DSPmode;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool calIsValid; // Calibration Validity flag      

        /// <summary>
        /// Embedded inline, not by pointer, so its twelve bytes at four-byte packing sit directly
        /// between calIsValid and ShallowLoopback in the native layout.
        /// </summary>
        public NoiseSettings NoiseSettings; // Structure of NoiseSettings

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool ShallowLoopback; // Control to enable the sallow loop back on the host side    
       
        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort FECLinks; // Numbers of FEC Links to be merged 
        
        /// SELRIRA::UserDefinedPatternDefinition[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public UserDefinedPatternDefinition[] UserDefinedPattern;
        
        /// SELRIRA::AFETRIM_OPT->int
        [MarshalAs(UnmanagedType.I4)]
        public AFETRIM_OPT AFE_Trim;
        
        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool FECAvailability;
        
        /// int
        [MarshalAs(UnmanagedType.I4)]
        public int vegaDivider;
        
        /// int
        [MarshalAs(UnmanagedType.I4)]
        public int CDRDivider;

        /// unsigned long
        [MarshalAs(UnmanagedType.I4)]
        public int CDRSource;

        /// int[16]
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.I4, SizeConst = 16)]
        public int[] CTLE;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool PMEnabled;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool PMRJEnabled;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort PMAmplitude;

        /// unsigned longlong
        [MarshalAs(UnmanagedType.U8)]
        public ulong PMFrequency;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort PMRJAmplitude;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort PMShifter;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort PRBSAmplitude;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort PMSwing;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort PMPattern;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool FMEnabled;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool FMRJEnabled;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort FMAmplitude;

        /// unsigned longlong
        [MarshalAs(UnmanagedType.U8)]
        public ulong FMFrequency;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort FMRJAmplitude;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort FMShifter;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool FixedEQ;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool JTOLavailibility;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool isExternal100;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool PCIEavailibility;
    }

  
    /// <summary>
    /// Calibration range per channel, used as a sixteen-element inline array in
    /// ConfigurationSettings; three four-byte fields, so each element is twelve bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct AmpRange /* Careful:  Matching A word_align */
    {
        /// int
        [MarshalAs(UnmanagedType.I4)]
        public int min;

        /// int
        [MarshalAs(UnmanagedType.I4)]  /* required to prevent Marshalling_int32 being passed a byte*/
        public int max;

        /// SELRIRA::BERTMGR_CALIBRATIONMODE->int
        [MarshalAs(UnmanagedType.I4)]
        public BERTMGR_CALIBRATIONMODE calMode;
    }

    /// <summary>
    /// Per-channel amplitude and tap values, embedded sixteen times in ConfigurationSettings.
    /// advancedTaps must hold exactly seven ints, matching SizeConst, or marshalling fails.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct AdvancedAmplitude /* Careful:  Matching A word_align */
    {

        /// int
        [MarshalAs(UnmanagedType.I4)]
        public int mainTap;

        /// int
        [MarshalAs(UnmanagedType.I4)]
        public int postEmphasis;

        /// int
        [MarshalAs(UnmanagedType.I4)]
        public int preEmphasis;

        /// int
        [MarshalAs(UnmanagedType.I4)]
        public int innerLevel;

        /// int
        [MarshalAs(UnmanagedType.I4)]
        public int outerLevel;

        /// int
        [MarshalAs(UnmanagedType.I4)]
        public int scalingLevel;

        /// int[7]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7, ArraySubType = UnmanagedType.I4)]
        public int[] advancedTaps;
    }

    /// <summary>
    /// Board identity read from the native library. Field order and widths must match its layout;
    /// the four ushorts fill eight bytes, so ipAddress lands on a four-byte boundary with no
    /// padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct Board_Info /* Careful:  Matching A word_align */
    {

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort boardID;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort HWRev;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort FWRev;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort SilabRev;

        /// unsigned int
        [MarshalAs(UnmanagedType.U4)]
        public uint ipAddress;

        /// unsigned int
        [MarshalAs(UnmanagedType.U4)]
        public uint Mask;

        /// unsigned int
        [MarshalAs(UnmanagedType.U4)]
        public uint Gateway;

        /// unsigned char[8]
        [MarshalAs(UnmanagedType.U8)]
        public ulong MAC;

        /// unsigned char[10]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] SN;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool Bootloader_Flag;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool isAdapterMode;

        /// SELRIRA::ADAPTER_TYPE->int
        [MarshalAs(UnmanagedType.I4)]
        public ADAPTER_TYPE adapterType;
    }
    /// <summary>
    /// Values are passed as ints to the native side, so each number must equal its native
    /// counterpart; order in this list does not matter but the assigned numbers do.
    /// </summary>
    public enum CLOCKMODE : int
    {
        /// <summary>
        /// Monitor clocks for channels 0 to 3 and 4 to 7 take the values 0 and 3, not adjacent
        /// numbers; keep the numbers as assigned.
        /// </summary>
        MONITORCLK_CH0toCH3 = 0,
        EXTERNAL = 1,
        REFCLK = 2,
        MONITORCLK_CH4toCH7 = 3,
        CDR = 4,
        CDR_CH4toCH7 = 5,
        CleanCLK = 6,
    }

    /// <summary>
    /// Value 0 is EXTERNAL, so a default-initialized ConfigurationSettings selects the external
    /// clock source.
    /// </summary>
    public enum CLOCKSOURCE : int
    {
        EXTERNAL = 0,
        INTERNAL = 1,
    }
    public enum ADAPTER_EXTERNALMODE : int
    {
        ADAPTER_EXTERNALMODE_DISABLED = 0,
        ADAPTER_EXTERNALMODE_HW_ENABLED = 1,
        ADAPTER_EXTERNALMODE_SW_ENABLED = 2,
    }

    public enum ADAPTER_HWSIGNAL_CNTRL : int
    {
        ADAPTER_HWSIGNAL_CNTRL_QDD_MODSEL_L = 0,
        ADAPTER_HWSIGNAL_CNTRL_QDD_RESET_L = 1,
        ADAPTER_HWSIGNAL_CNTRL_QDD_INITMODE = 2,
        ADAPTER_HWSIGNAL_CNTRL_QSFP_MODSEL_L = 3,
        ADAPTER_HWSIGNAL_CNTRL_QSFP_RESET_L = 4,
        ADAPTER_HWSIGNAL_CNTRL_QSFP_LPMODE = 5,
        ADAPTER_HWSIGNAL_CNTRL_OSFP_LPWn = 6,
        ADAPTER_HWSIGNAL_CNTRL_OSFP_RSTn = 7,
    }

    /// <summary>
    /// The adapter kinds whose signals ADAPTER_HWSIGNAL_CNTRL names, in the same order.
    /// </summary>
    public enum ADAPTER_TYPE : int
    {
        ADAPTER_TYPE_QDD = 0,
        ADAPTER_TYPE_QSFP = 1,
        ADAPTER_TYPE_OSFP = 2,
    }
    /// <summary>
    /// Mirrors BERTMGR_AFETRIM_OPT with the same numbers; both must keep identical values if one
    /// changes.
    /// </summary>
    public enum AFETRIM_OPT : int
    {
        AFETRIM_NEG4DB = 0,
        AFETRIM_NEG10DB = 1,
    }

    public enum BERTMGR_AFETRIM_OPT: int
    {
        BERTMGR_AFETRIM_NEG4DB = 0,
        BERTMGR_AFETRIM_NEG10DB = 1,
    }
   
    /// <summary>
    /// ADV uses -1, so a zeroed AmpRange reads as LRLV rather than the advanced mode.
    /// </summary>
    public enum BERTMGR_CALIBRATIONMODE : int
    {		
		BERTMGR_CALMODE_ADV = -1,
        BERTMGR_CALMODE_LRLV = 0, /// LR_LOWV
        BERTMGR_CALMODE_LRHV = 1,/// LR_HIGHV
        BERTMGR_CALMODE_HRLV = 2, /// HR_LOWV
        BERTMGR_CALMODE_HRHV = 3,/// HR_HIGHV
    }

   
    /// <summary>
    /// Each value is the divide ratio itself, not an index, so it can be cast straight to the
    /// ratio.
    /// </summary>
    public enum BERTMGR_CDRDIVIDER : int
    {
        BERTMGR_CDR_DIV32 = 32,
        BERTMGR_CDR_DIV64 = 64,
        BERTMGR_CDR_DIV128 = 128,
        BERTMGR_CDR_DIV256 = 256,
        BERTMGR_CDR_DIV512 = 512,
        BERTMGR_CDR_DIV1024 = 1024,
        BERTMGR_CDR_DIV2048 = 2048,
        BERTMGR_CDR_DIV4096 = 4096,
    }

    
    /// <summary>
    /// Same numeric layout as CLOCKMODE, with value 6 named differently; keep the two in step.
    /// </summary>
    public enum BERTMGR_CLOCKMODE : int
    {
             BERTMGR_MONITORCLOCK_CH0toCH3 = 0,
        BERTMGR_EXTERNAL = 1,
        BERTMGR_REFCLK = 2,
        BERTMGR_MONITORCLOCK_CH4toCH7 = 3,
        BERTMGR_CDR_CH0toCH3 = 4,
        BERTMGR_CDR_CH4toCH7 = 5,
        BERTMGR_REFCLK2 = 6,
    }

    
    public enum BERTMGR_CLOCKSOURCE : int
    {
        BERTMGR_EXTERNALCLKSRC = 0,
        BERTMGR_INTERNALCLKSRC = 1,
    }

   
    /// <summary>
    /// Same values as ERRORPATTERN; the two enums must stay numerically aligned.
    /// </summary>
    public enum BERTMGR_ERRORINSERTIONMODES : int
    {
        BERTMGR_ERRINJ_PAT_BIT0 = 0,
        BERTMGR_ERRINJ_PAT_BIT1 = 1,
        BERTMGR_ERRINJ_PAT_BIT01 = 2,
        BERTMGR_ERRINJ_PAT_MSBS = 3,
        BERTMGR_ERRINJ_PAT_LSBS = 4,
        BERTMGR_ERRINJ_PAT_ALL = 5,
    }

    
    /// <summary>
    /// DISABLED is -1, so a zeroed field selects IDLE, not disabled.
    /// </summary>
    public enum BERTMGR_FECPATTERN: int
    {
        BERTMGR_FECPATTERN_DISABLED = -1,
        BERTMGR_FECPATTERN_IDLE = 0,
        BERTMGR_FECPATTERN_LOCALFAULT = 1,
        BERTMGR_FECPATTERN_REMOTEFAULT = 2,
    }

    
    /// <summary>
    /// Values are indices, not frequencies: the names do not increase with the numbers, for example
    /// 5 is the 1500 entry and 9 is the 400 entry.
    /// </summary>
    public enum BERTMGR_MODULATION_FREQ : int
    {
        BERTMGR_MOD_FREQ_40 = 0,
        BERTMGR_MOD_FREQ_100 = 1,
        BERTMGR_MOD_FREQ_1000 = 2,
        BERTMGR_MOD_FREQ_2500 = 3,
        BERTMGR_MOD_FREQ_4000 = 4,
        BERTMGR_MOD_FREQ_1500 = 5,
        BERTMGR_MOD_FREQ_10000 = 6,
        BERTMGR_MOD_FREQ_15000 = 7,
        BERTMGR_MOD_FREQ_20000 = 8,
        BERTMGR_MOD_FREQ_400 = 9,
    }
    
    /// <summary>
    /// Each value is the divide ratio itself; there is no divide-by-2 entry.
    /// </summary>
    public enum BERTMGR_MONITORDIVIDER : int
    {       
        BERTMGR_MONITOR_DIV1 = 1,        
        BERTMGR_MONITOR_DIV4 = 4,        
        BERTMGR_MONITOR_DIV8 = 8,        
        BERTMGR_MONITOR_DIV16 = 16,        
        BERTMGR_MONITOR_DIV32 = 32,        
        BERTMGR_MONITOR_DIV64 = 64,        
        BERTMGR_MONITOR_DIV128 = 128,
    }

    /// <summary>
    /// Single-bit flags meant to be combined with bitwise OR; for example LOS plus TXLOCK gives
    /// 0x9. New flags need an unused bit.
    /// </summary>
    public enum BERTMGR_MONITOR_FLAGS : int
    { 
        BERTMGR_MONITOR_LOS = 0x00000001,
        BERTMGR_MONITOR_DSP = 0x00000002,
        BERTMGR_MONITOR_SIGNALDETECT = 0x00000004,
        BERTMGR_MONITOR_TXLOCK = 0x00000008,
        BERTMGR_MONITOR_RXLOCK = 0x00000010,
        BERTMGR_MONITOR_TEMPERATURE = 0x00000020,
        BERTMGR_MONITOR_SNR = 0x00000040,
        BERTMGR_MONITOR_VOLTAGE = 0x00000080,
        BERTMGR_MONITOR_CURRENT = 0x00000100,
        BERTMGR_MONITOR_FFETAPS = 0x00000200,
        BERTMGR_MONITOR_XT_TXLOCK = 0x00000400,
        BERTMGR_MONITOR_ADAPTER = 0x00000800,
        BERTMGR_MONITOR_TRANSCEIVER = 0x00001000,
    }
    
    /// <summary>
    /// PAM4 is 0, so a default-initialized eyemode selects PAM4.
    /// </summary>
    public enum BERTMGR_SIGMODULATION : int
    {
        BERTMGR_PAM4 = 0,
        BERTMGR_NRZ = 1,
    }

    /// <summary>
    /// Mirrors BERTMGR_SIGMODULATION with the same numbers; PAM4 is 0.
    /// </summary>
    public enum SIGMODULATION : int
    {
        PAM4 = 0,
        NRZ = 1,
    }
    
    /// <summary>
    /// TAPSMODE in ConfigurationSettings uses this numbering; 3 taps is 0 and 7 taps is 1.
    /// </summary>
    public enum BERTMGR_TAPSMODE : int
    {
        BERTMGR_3TAPS = 0,
        BERTMGR_7TAPS = 1,
    }

    /// <summary>
    /// Mirrors BERTMGR_TAPSMODE with the same numbers; 3 taps is 0 and 7 taps is 1.
    /// </summary>
    public enum TAPSMODE : int
    {
        TAPS_3 = 0,
        TAPS_7 = 1,
    }
    /// <summary>
    /// Stored as four-byte ints in the errorModes array, one per channel.
    /// </summary>
    public enum ERRORPATTERN : int
    {
        ERRINJ_PAT_BIT0 = 0,
        ERRINJ_PAT_BIT1 = 1,
        ERRINJ_PAT_BIT01 = 2,
        ERRINJ_PAT_MSBS = 3,
        ERRINJ_PAT_LSBS = 4,
        ERRINJ_PAT_ALL = 5,
    }

    /// <summary>
    /// Marshalled as a four-byte int in ConfigurationSettings.FECMode; FEC_NA is 0, the default
    /// value.
    /// </summary>
    public enum FECMODE : int
    {
        FEC_NA = 0,
        FEC_C = 1,
        FEC_IL = 2,
        FEC_IL4 = 3,
    }
    /// <summary>
    /// Mirrors BERTMGR_FECPATTERN; DISABLED is -1, so a zeroed FECPattern field means IDLE.
    /// </summary>
    public enum FECPATTERN : int
    {
        FECPATTERN_DISABLED = -1,
        FECPATTERN_IDLE = 0,
        FECPATTERN_LOCALFAULT = 1,
        FECPATTERN_REMOTEFAULT = 2,
    }
    /// <summary>
    /// Stored per channel in txPattern and rxPattern as four-byte ints; values run 0 to 15 without
    /// gaps.
    /// </summary>
    public enum PATTERN : int
    {
        PATTERN_PRBS7 = 0, /// Refer to IEEE 802.3bj Clause 92 for details
        PATTERN_PRBS9 = 1, /// Refer to IEEE 802.3bj Clause 92 for details
        PATTERN_PRBS11 = 2, /// Refer to IEEE 802.3bj Clause 92 for details
        PATTERN_PRBS13 = 3, /// Refer to IEEE 802.3bj Clause 92 for details
        PATTERN_PRBS15 = 4, /// Refer to IEEE 802.3bj Clause 92 for details
        PATTERN_PRBS23 = 5, /// Refer to IEEE 802.3bj Clause 92 for details
        PATTERN_PRBS31 = 6, /// Refer to IEEE 802.3bj Clause 92 for details
        PATTERN_CJTPAT = 7, /// Refer to IEEE 802.3bj Clause 92 for details
        PATTERN_SSPRQ = 8,
        PATTERN_USER_bit0 = 9, /// User Pattern in Bit 0 Position 
        PATTERN_USER_bit1 = 10, /// User Pattern in Bit 1 Position 
        PATTERN_USER_bit01 = 11, /// User Pattern in Bit 0 and 1 Position.
        PATTERN_USER_MSB = 12,
        PATTERN_USER_LSB = 13,
        PATTERN_USER_ALL = 14, /// User Pattern in All Bit Position 
        PATTERN_DC_Balanced = 15,
    }
    /// <summary>
    /// Stored per channel in the DSPmode array as four-byte ints; a zeroed entry selects DSP_D0.
    /// </summary>
    public enum DSPMODE : int
    {
        DSP_D0 = 0, /// Disables Sp2, 3, 4, 5 and enable Sp0
        DSP_D1 = 1, /// All Sp disabled
        DSP_D2 = 2, /// All Sp disables. Increases g(k) update rate
        DSP_D3 = 3, /// Highest Dynamic Range
        DSP_D4 = 4, /// Highest capture range.
    }

    /// <summary>
    /// Five ushorts, ten bytes of data; with four-byte packing the native size is padded to twelve,
    /// so arrays of this struct must use that stride.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct Tcons_Info /* Careful:  Matching A word_align */
    {

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort status;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort pat_bit;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort pat_symbol;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort poly;

        /// unsigned short
        [MarshalAs(UnmanagedType.U2)]
        public ushort seed;
    }

    /// <summary>
    /// Nine four-byte tap values, listed from tap6 down to tap_2; the native side reads them by
    /// position, so this order must not change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct tapspace /* Careful:  Matching A word_align */
    {

        /// long
        [MarshalAs(UnmanagedType.I4)]
        public int tap6;

        /// long
        [MarshalAs(UnmanagedType.I4)]
        public int tap5;

        /// long
        [MarshalAs(UnmanagedType.I4)]
        public int tap4;

        /// long
        [MarshalAs(UnmanagedType.I4)]
        public int tap3;

        /// long
        [MarshalAs(UnmanagedType.I4)]
        public int tap2;

        /// long
        [MarshalAs(UnmanagedType.I4)]
        public int tap1;

        /// long
        [MarshalAs(UnmanagedType.I4)]
        public int cursor;

        /// long
        [MarshalAs(UnmanagedType.I4)]
        public int tap_1;

        /// long
        [MarshalAs(UnmanagedType.I4)]
        public int tap_2;
    }

    /// <summary>
    /// Start-up parameters of an instance: the files to save the configuration, bathtub and eye
    /// to, and whether eye and bathtub are saved (0 off).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct InstanceParams /* Careful:  Matching A word_align */
    {
        /// char*
        [MarshalAs(UnmanagedType.LPStr)]
        public string saveConfig;

        /// char*
        [MarshalAs(UnmanagedType.LPStr)]
        public string saveBathtub;

        /// char*
        [MarshalAs(UnmanagedType.LPStr)]
        public string saveEye;

        /// int
        [MarshalAs(UnmanagedType.I4)]
        public int saveEyeEnable;

        /// int
        [MarshalAs(UnmanagedType.I4)]
        public int saveBathtubEnable;
    }

    /// <summary>
    /// A TX or RX pattern of one channel; four-byte pattern, one-byte invert, eight bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct PatternConfig /* Careful:  Matching A word_align */
    {
        /// SELRIRA::BERTMGR_PATTERNTYPE->int
        [MarshalAs(UnmanagedType.I4)]
        public BERTMGR_PATTERNTYPE pattern;

        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool invert;
    }

    /// <summary>
    /// Numbered as PATTERN: PRBS7 is 0 and the user pattern takes PATTERN_USER_bit0's 9.
    /// </summary>
    public enum BERTMGR_PATTERNTYPE : int
    {
        BERTMGR_PRBS7 = 0,
        BERTMGR_USERDEFINED = 9,
    }

    /// <summary>
    /// 0 turns FEC off; any other mode sets ConfigurationSettings.FEC.
    /// </summary>
    public enum BERTMGR_FECMODE : int
    {
        BERTMGR_FECDISABLED = 0,
        BERTMGR_400G_KP8_TO_KP4 = 1,
    }

    public enum BERTMGR_DSPMODE : int
    {
        BERTMGR_DSP_MODE_SLC1 = 0,
    }

    /// <summary>
    /// Bit error counts of one reading, one entry per channel 0 to 7. Interval values cover the
    /// time since the previous reading, accumulated and realtime values the time since startBER.
    /// MSB and LSB count the errors of the two bits of a PAM4 symbol.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct BERData /* Careful:  Matching A word_align */
    {
        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool enabled;

        /// bool[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I1)]
        public bool[] enabledChannels;

        /// bool[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I1)]
        public bool[] lockedChannels;

        /// double[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.R8)]
        public double[] Time;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] BitCount;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] ErrorCount_MSB;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] ErrorCount_LSB;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] ErrorCount;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] AccumulatedErrorCount_MSB;

        /// double[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.R8)]
        public double[] BER_MSB_Interval;

        /// double[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.R8)]
        public double[] BER_MSB_Realtime;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] AccumulatedErrorCount_LSB;

        /// double[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.R8)]
        public double[] BER_LSB_Interval;

        /// double[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.R8)]
        public double[] BER_LSB_Realtime;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] AccumulatedErrorCount;

        /// double[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.R8)]
        public double[] BER_Interval;

        /// double[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.R8)]
        public double[] BER_Realtime;
    }

    /// <summary>
    /// Symbol errors of one FEC link: how many symbols the interval held, and the share of
    /// codewords with k symbol errors, k = 0 to 15, over the interval and since startBER.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct SERData /* Careful:  Matching A word_align */
    {
        /// unsigned long long
        [MarshalAs(UnmanagedType.U8)]
        public ulong nSymbols;

        /// double[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.R8)]
        public double[] InstantSER;

        /// double[16]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.R8)]
        public double[] AccumulatedSER;
    }

    /// <summary>
    /// FEC counts of one reading, one entry per link 0 to 7; interval and accumulated as in
    /// BERData.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct FECData /* Careful:  Matching A word_align */
    {
        /// bool->unsigned char
        [MarshalAs(UnmanagedType.I1)]
        public bool enabled;

        /// bool[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I1)]
        public bool[] enabledLinks;

        /// bool[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I1)]
        public bool[] lockedLinks;

        /// double[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.R8)]
        public double[] Time;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] BitCount;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] FEC_CorrectedBitCount_Interval;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] FEC_CW_UnCorrectedCount_Interval;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] FEC_CW_CorrectedCount_Interval;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] FEC_CW_ProcessedCount_Interval;

        /// double[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.R8)]
        public double[] FEC_CW_UncorrectedErrorRate_Interval;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] AccumulatedFEC_CW_UnCorrectedCount;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] AccumulatedFEC_CW_CorrectedCount;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] AccumulatedFEC_CW_ProcessedCount;

        /// double[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.R8)]
        public double[] AccumulatedFEC_CW_UncorrectedErrorRate;

        /// SELRIRA::SERData[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public SERData[] SER;

        /// unsigned long long[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] TotalBitCount;
    }

    /// <summary>
    /// One BER reading: the channels' bit errors, then the FEC links' counts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MeasurementsData /* Careful:  Matching A word_align */
    {
        /// SELRIRA::BERData
        public BERData berData;

        /// SELRIRA::FECData
        public FECData realFECData_4044;
    }

    /// <summary>
    /// Histogram of one channel's received amplitudes; getHistogramData fills as many bins as the
    /// width it is given, at most 64.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct HistogramData /* Careful:  Matching A word_align */
    {
        /// unsigned int[64]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64, ArraySubType = UnmanagedType.U4)]
        public uint[] bins;
    }
}
