/*
 * Recording quality presets; Auto is value 0 and so the default.
 */
namespace LORRETOR.Typedefs
{
    public enum LORRETORRecordingQuality
    {
        Auto,

        Raw,
        VCD,
        SVCD,
        DVDLong,
        DVD,

        BestQuality,
        Handheld,
        HomeTheatre,
        LongPlay,
        Normal,
        Portable,
        Stream,

        Low,
        High

    }
}
