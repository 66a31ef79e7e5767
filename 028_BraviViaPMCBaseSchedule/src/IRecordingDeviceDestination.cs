/*
 * Declares a recording destination: a name, a result object, a lookup of supported formats, and
 * parameterless recording stage methods that follow a parameterized initialization.
 */
using System;
using BraviVia.PMC.Base.EPG;

namespace BraviVia.PMC.Base.Schedule
{
	public interface IRecordingDeviceDestination
	{
		string Name { get; }
		object Result { get; }

		IRecordingFormat[] GetSupportedFormats(object objToUse, object objToRecord);
		/// <summary>
		/// The only stage method that receives the task, start time, format and quality.
		/// </summary>
		void InitializeRecording(SchedulerRecordTask task, DateTime startTime, IRecordingFormat format, RecordingQuality quality);
		void CheckBeforeRecording();
		void BeginRecording();
		void StartRecording();
		void RecordingTick();
		void StopRecording();
		void EndRecording();
		void FinalizeRecording();
	}
}
