/*
 * Defines the enums for recording, display, guide source, process priority, input, signal and TV
 * standard settings, with fixed numbers where values are stored or cast.
 */
namespace BraviVia.PMC.PMCSettingsManager {
    using BraviVia.PMC.Base.Schedule;

    public enum AudioProfiles
    {
        MPA = 0,
        Dolby2Channel = 1,
        Dolby51Channel = 2
    }

    public enum DisplayTypeEnum 
    {
        Monitor = 0,
        TVSet = 1
    }

    public enum EPGSource 
    {
        TV = 0,
        TitanTV = 1,
        Gist = 2
    }

    public enum ProcessPriorities
	{
		/// <summary>
		/// Each member takes the number of the matching ProcessPriorityClass, so casting back gives
		/// a valid class; Low maps to Idle.
		/// </summary>
		Realtime = (int) System.Diagnostics.ProcessPriorityClass.RealTime,
		High = (int) System.Diagnostics.ProcessPriorityClass.High,
		AboveNormal = (int) System.Diagnostics.ProcessPriorityClass.AboveNormal,
		Normal = (int) System.Diagnostics.ProcessPriorityClass.Normal,
		BelowNormal = (int) System.Diagnostics.ProcessPriorityClass.BelowNormal,
		Low = (int) System.Diagnostics.ProcessPriorityClass.Idle
	}

    /// <summary>
    /// No explicit values, so digital is 0 up to vob at 4.
    /// </summary>
    public enum RecordingInput
    {
        digital,
        analog,
        svideo,
        composite,
        vob
    }

    public enum RecordingTVStandard
    {
        PAL = 0,
        NTSC = 1
    }

    public enum TVSignalType
    {
        antenna_analog = 0,          // 0
        cable_analog = 1,            // 1
        antenna_digital = 2,         // 2
    }

    /// <summary>
    /// Repeats the first two values of TVSignalType, so casting between the two enums keeps the
    /// analog meanings.
    /// </summary>
    public enum TVAnalogSignalType
    {
        antenna_analog = 0,          // 0
        cable_analog = 1,            // 1

    }

    /// <summary>
    /// FIRST_TV_STANDARD and PAL_B share 0, the rest count up from there to NTSC_M_J at 16, and
    /// LAST_TV_STANDARD equals it; a loop from FIRST to LAST visits all 17 standards once.
    /// </summary>
    public enum TVStandards {
        FIRST_TV_STANDARD = 0x0,
        PAL_B = 0x0,
        PAL_D,
        PAL_G, 
        PAL_H, 
        PAL_I,
        PAL_M,
        PAL_N,
        SECAM_B,
        SECAM_D,
        SECAM_G,
        SECAM_H,
        SECAM_K,
        SECAM_K1,
        SECAM_L,
        SECAM_L1,
        NTSC_M,
        NTSC_M_J,
        LAST_TV_STANDARD = NTSC_M_J
    };

    public enum DVDQuality
    {
        good = 0,
        better = 1,
        best = 2
    }
}
