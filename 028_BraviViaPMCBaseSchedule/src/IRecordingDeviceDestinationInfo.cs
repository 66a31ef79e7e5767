using System;

namespace BraviVia.PMC.Base.Schedule
{
	/// <summary>
	/// Implemented by IRecordDestination types that need special information
	/// </summary>
	public interface IRecordingDeviceDestinationInfo
	{
		/// <summary>
		/// Lets the scheduler check media presence and how long a recording can fit before
		/// starting.
		/// </summary>
		bool RemovableMedia { get; }
		bool MediaReady { get; }

		TimeSpan GetMaximumDuration(IRecordingFormat format, RecordingQuality quality);
		/// <summary>
		/// The media maximum duration
		/// </summary>
		TimeSpan GetMediaMaximumDuration(IRecordingFormat format, RecordingQuality quality);
	}
}
