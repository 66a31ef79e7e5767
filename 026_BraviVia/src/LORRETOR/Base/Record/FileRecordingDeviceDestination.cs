/*
 * Abstract file destination for recordings that delegates filename, result, disk checks and
 * metadata to a RecorderHelper. InitializeRecording builds the helper from the task and prepares
 * the file. StartRecording creates the result, each RecordingTick checks disk space and later
 * updates the result, and FinalizeRecording adjusts it, writes metadata and sends a notification.
 * Filename and Result need a helper, which only the filename constructor or InitializeRecording
 * creates.
 */
namespace BraviVia.LORRETOR.Base.Record
{
	using System;
	using System.ComponentModel;
	using BraviVia.PMC.Base.Schedule;
	using BraviVia.PMC.Base.Record;
	using BraviVia.PMC.Base;

	public abstract class FileRecordingDeviceDestination : Component, IRecordingDeviceDestination
	{
		private RecorderHelper _recorderHelper;

		private SchedulerRecordTask _task;

		/// <summary>
		/// Counts RecordingTick calls since StartRecording reset it to zero.
		/// </summary>
		private int _tryUpdate;

		public FileRecordingDeviceDestination()
		{
		}

		public FileRecordingDeviceDestination( string filename )
		{
			_recorderHelper = new RecorderHelper( filename, DateTime.Now );
		}

		public string Filename
		{
			get
			{
				return _recorderHelper.RecordingFileName;
			}
		}

		public virtual string Name
		{
			get
			{
				return "FileWriter";
			}
		}

		public object Result
		{
			get
			{
				// Result is the file name only while the helper holds no result of its own; once
				// the helper has one, that result is returned.
				if ( _recorderHelper.Result != null )
					return _recorderHelper.Result;

				return _recorderHelper.RecordingFileName;
			}
		}

		public virtual IRecordingFormat[] GetSupportedFormats( object recorder, object objToRecord )
		{
			return null;
		}

		public virtual void InitializeRecording(	SchedulerRecordTask task,
													DateTime startTime,
													IRecordingFormat format,
													RecordingQuality quality )
		{
			_task = task;
			// DateTime.MinValue is passed through unchanged; any other start time is converted to
			// local time first.
			_recorderHelper = new RecorderHelper( task, startTime != DateTime.MinValue ? startTime.ToLocalTime() : DateTime.MinValue );
			// format must be non-null; its extension is handed to the helper before the file is
			// prepared.
			_recorderHelper.FileExtension = format.FileExtension;
			_recorderHelper.PrepareRecordingFile( );
		}

		public virtual void CheckBeforeRecording( )
		{
			// The check before recording passes true, while the per-tick check passes false.
			_recorderHelper.CheckDiskspace( true );
		}

		public virtual void BeginRecording( )
		{
		}


		public virtual void StartRecording( )
		{
			_recorderHelper.CreateResult( );
			_tryUpdate = 0;
		}


		public virtual void RecordingTick( )
		{
			_recorderHelper.CheckDiskspace( false );

			// Post-increment compares the old value, so ticks one to four (values 0 to 3) skip the
			// update and every tick from the fifth on calls UpdateResultOnce.
			if ( _tryUpdate++ > 3 )
				_recorderHelper.UpdateResultOnce( );
		}

		public virtual void StopRecording( )
		{
		}

		public virtual void EndRecording( )
		{
		}

		public virtual void FinalizeRecording()
		{
			_recorderHelper.AdjustResult();
			_recorderHelper.WriteMetaDataFile();
			EventManager.Instance.SendMessage("Command.Notification", "Information:@fileRecordingFinished");
		}
	}
}
