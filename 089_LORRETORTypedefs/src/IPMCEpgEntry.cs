/*
 * Program guide entry: a show's title, descriptions and start and end times on one channel. It
 * links to recording, letting a caller create a recording task, find the matching one, or delete
 * the schedule.
 */
using System;

namespace LORRETOR.Typedefs
{
	public interface IPMCEpgEntry
	{
		bool ScheduledForRecording { get; }

		bool IsScheduledForRecording { get;}



		LORRETORRecordingQuality Quality { get; set; }
		LORRETORRecordingTaskStatus RecordingStatus { get; }
		IChannelItem ChannelItem { get; }

		DateTime StartTime { get; }
		DateTime EndTime { get; }

		string ExtendedDescription { get; }
		string ShortDescription { get; }
		string Title { get; }

		int GetShowProgress();

		IPMCRecordingTaskItem CreateRecordingTaskItem();
		IPMCRecordingTaskItem GetCorrespondentRecordingTask();

		/// <summary>
		/// The bool return reports whether deleting the schedule succeeded.
		/// </summary>
		bool DeleteRecordingSchedule();

		bool IsEqual(IPMCEpgEntry anEntry);
	}
}
