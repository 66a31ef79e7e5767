/*
 * How often a scheduled recording repeats, or whether it starts immediately.
 */
namespace LORRETOR.Typedefs
{
    public enum LORRETORScheduledRecordingType
    {
        RunOnce,
        Daily,
        WeekDays,
        Weekly,
        Monthly,
        Hourly,
        RunImmediately
    }
}
