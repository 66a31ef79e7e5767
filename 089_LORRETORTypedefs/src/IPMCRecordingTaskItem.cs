/*
 * Scheduled or running recording of a channel. It has settable timing, title, destination, format,
 * quality, repeat type, padding and preferred device, and read-only show text, status and media
 * type.
 */
using System;
using System.Collections;

namespace LORRETOR.Typedefs
{
    public interface IPMCRecordingTaskItem : IItem
    {




        /// <summary>
        /// Start, end and duration are each settable separately, so the interface itself does not
        /// tie them together.
        /// </summary>
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
        TimeSpan Duration { get; set; }


        string Title { get; set; }
		string Destination { get; set; }
		string Format { get; set; }

		IChannelItem ChannelItem { get; set; }


		LORRETORScheduledRecordingType Type { get; set; }
        LORRETORRecordingQuality Quality { get; set; }

        string ShowTitle { get; }
        string ShowDescription { get; }
        string ShowExtendedDescription { get; }

        IDeviceId PreferredDevice { get; set; }

        bool IsRunning { get; }
        bool ShutdownWhenCompleted { get; set; }

        /// <summary>
        /// The start and end padding are TimeSpans, held apart from the StartTime and EndTime
        /// values.
        /// </summary>
        TimeSpan StartPadding { get; set; }
        TimeSpan EndPadding { get; set; }

        LORRETORRecordingTaskStatus Status { get; }

        ChannelMediaType MediaType { get; }

        void CancelRecording();

        /// <summary>
        /// These ArrayLists are untyped, so callers cast each element themselves.
        /// </summary>
        ArrayList GetAvailableRecordingDestinations();
        ArrayList GetAvailableRecordingFormats();
        /// <summary>
        /// The quality list is asked for per format name, so it can change with the chosen Format.
        /// </summary>
        ArrayList GetAvailableQualities(string aFormatName);
        void ReloadInternalTask();

    }
}
