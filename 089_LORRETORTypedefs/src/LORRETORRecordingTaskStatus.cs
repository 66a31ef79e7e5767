/*
 * Recording task states; Missed is value 0, so an unset field reads Missed, not None.
 */
namespace LORRETOR.Typedefs
{
    public enum LORRETORRecordingTaskStatus
    {
        Missed,
        None,
        Paused,
        Pending,
        Preparing,
        Running,
        Waiting
    }
}
