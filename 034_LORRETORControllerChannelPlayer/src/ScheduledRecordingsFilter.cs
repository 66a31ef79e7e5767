/*
 * Decides which recording tasks a folder shows: it first matches the media type, then applies an
 * optional custom validator, and otherwise keeps upcoming or running tasks.
 */
using System;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.ChannelPlayer
{
    public class ScheduledRecordingsFilter : IFilterItem
    {
        /// <summary>
        /// A public field; when set, its result replaces the time rule, and it runs only after the
        /// media type check.
        /// </summary>
        public ValidateRecordingItemHandler Validator;
        private ChannelMediaType mediaType;

        public ScheduledRecordingsFilter(ChannelMediaType aMediaType)
        {
            mediaType = aMediaType;
        }

        public bool Check(IItem anItem)
        {
            IPMCRecordingTaskItem recordingTaskItem = anItem as IPMCRecordingTaskItem;
            if (recordingTaskItem == null)
            {
                return false;
            }

            if (recordingTaskItem.MediaType != mediaType)
            {
                return false;
            }

            if (Validator != null)
            {
                return Validator(recordingTaskItem);
            }

            // A task starting in five minutes passes. One that started ten minutes ago and is not
            // running fails, and so does one whose StartTime equals now.
            return (recordingTaskItem.StartTime > DateTime.Now || recordingTaskItem.IsRunning);
        }
    }
}
