/*
 * Numbers the recording quality presets from Auto at 0 to Low at 13; RAW reuses 5, so it compares
 * equal to Stream.
 */
namespace BraviVia.PMC.Base.Schedule {
    public enum RecordingQuality
    {
        Auto = 0,
        DVD = 1,
        DVD_LONG = 2,
        SVCD = 3,
        VCD = 4,
        Stream = 5,
        HomeTheater = 6,
        Portable = 7,
        Handheld = 8,
        BestQuality = 9,
        Normal = 10,
        LongPlay = 11,
        High = 12,
        Low = 13,
        RAW = 5
    }
}
