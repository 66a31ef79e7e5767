/*
 * Acts as a file-writing recording destination that passes its lifecycle calls to one
 * RecorderHelper, which prepares the file, checks disk space and creates, updates and adjusts the
 * result. The parameterless constructor also offers a quality choice through the inherited
 * property list. The helper is shared state, so with that constructor InitializeRecording must run
 * before the other calls.
 */
using System;
using System.ComponentModel;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.Record
{
	public class FileRecordingDeviceDestination : PropertyList, IRecordingDeviceDestination
	{
		/// <summary>
		/// Set by the filename constructor or by InitializeRecording; until then it is null and
		/// every member that reads it throws.
		/// </summary>
		RecorderHelper				_recorderHelper = null;
		SchedulerRecordTask			_task = null;
		/// <summary>
		/// Counts ticks since BeginRecording; RecordingTick uses it to hold back result updates.
		/// </summary>
		int							_tryUpdate = 0;
		private RecordingQualityProperty	_recordingQuality;

		public FileRecordingDeviceDestination()
		{
			// Five quality levels are offered, and the property is added to this PropertyList.
			_recordingQuality= new RecordingQualityProperty();

			_recordingQuality.Add(RecordingQuality.Low);
			_recordingQuality.Add(RecordingQuality.Medium);
			_recordingQuality.Add(RecordingQuality.High);
			_recordingQuality.Add(RecordingQuality.Quiet);
			_recordingQuality.Add(RecordingQuality.Disable);

			this.Add(_recordingQuality);
		}

		public FileRecordingDeviceDestination(string filename)
		{
			// Here the helper is built from a file name and the current time instead of a task,
			// and _task stays null.
			_recorderHelper		= new RecorderHelper(filename, DateTime.Now);
		}

		#region IRecordingDeviceDestination Members

		public virtual string Name
		{
			get
			{
				return "FileWriter";
			}
		}

		public virtual void InitializeRecording(SchedulerRecordTask task, DateTime startTime)
		{
			_task = task;
			// ToLocalTime converts a UTC or Unspecified start time to local and leaves a Local one
			// unchanged, so the helper always gets local time.
			_recorderHelper = new RecorderHelper(task, startTime.ToLocalTime());
			_recorderHelper.PrepareRecordingFile();
		}

		public virtual void CheckBeforeRecording()
		{
			// CheckDiskspace gets true only here, before recording; RecordingTick passes false.
			_recorderHelper.CheckDiskspace(true);
		}

		public virtual void BeginRecording()
		{
			_recorderHelper.CreateResult();
			_tryUpdate = 0;
		}

		public virtual void EndRecording()
		{
		}

		public virtual void FinalizeRecording()
		{
			_recorderHelper.AdjustResult();

			EventManager.Instance.SendMessage("Command.Notification", "Information:@fileRecordingFinished");
		}

		public virtual void RecordingTick()
		{
			_recorderHelper.CheckDiskspace(false);

			// Post-increment compares the old value: after BeginRecording, ticks seeing 0 to 3
			// skip the update, and from the fifth tick (old value 4) UpdateResultOnce runs on
			// every tick.
			if (_tryUpdate++ > 3)
				_recorderHelper.UpdateResultOnce();
		}

		public virtual void StopRecording()
		{
		}
		
		public object Result
		{
			get
			{
				// Returns the file name only while the helper's Result is still null; once a
				// result exists this yields that result.
				if (_recorderHelper.Result != null)
					return _recorderHelper.Result;
				
				return _recorderHelper.RecordingFileName;
			}
		}

		public string Filename
		{
			get
			{
				return _recorderHelper.RecordingFileName;
			}
		}

		public RecordingQuality Quality
		{
			get
			{
				return _recordingQuality.Quality;
			}
			set
			{
				_recordingQuality.Quality = value;
			}
		}

		#endregion // IRecordingDeviceDestination Members

		#region IComponent Members

		public event EventHandler Disposed;

		/// <summary>
		/// No site is kept: the getter returns null and the setter discards the value.
		/// </summary>
		public ISite Site
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		#endregion // IComponent Members

		#region IDisposable Members

		/// <summary>
		/// Nothing is released and the Disposed event is not raised.
		/// </summary>
		public void Dispose()
		{
		}

		#endregion // IDisposable Members
	}

	/// <summary>
	/// Carries one result object, set at construction and read-only afterwards.
	/// </summary>
	public class RecordingResultEventArgs : EventArgs
	{
		object _result;

		public RecordingResultEventArgs(object obj)
		{
			_result = obj;
		}

		public object Result
		{
			get
			{
				return _result;
			}
		}
	}
}
