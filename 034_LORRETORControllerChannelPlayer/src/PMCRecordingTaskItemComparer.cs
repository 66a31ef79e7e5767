/*
 * Orders recording tasks by channel display name, then by start time, for sorting folder contents.
 */
using System;
using System.Collections;
using LORRETOR.Logging;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.ChannelPlayer
{
    public class PMCRecordingTaskItemComparer : IComparer
    {
        public int Compare(Object x, Object y)
        {
            try
            {
                IPMCRecordingTaskItem recTask1 = x as IPMCRecordingTaskItem;
                IPMCRecordingTaskItem recTask2 = y as IPMCRecordingTaskItem;

                // Non-task arguments compare as equal, so they keep no defined position.
                if (recTask1 == null || recTask2 == null)
                {
                    return 0;
                }

                // String.CompareTo is culture-sensitive, so channel names sort by the current
                // culture.
                int res = recTask1.ChannelItem.DisplayName.CompareTo(recTask2.ChannelItem.DisplayName);
                if (res != 0)
                {
                    return res;
                }

                return recTask1.StartTime.CompareTo(recTask2.StartTime);
            }
            catch (Exception ex)
            {
                // Any exception, such as one from a task with no ChannelItem, is logged, and the
                // pair is treated as equal.
                Logger.GetLogger().Error("Comparer crashed with " + ex.Message);
            }

            return 0;
        }
    }
}
