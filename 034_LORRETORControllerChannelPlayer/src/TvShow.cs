/*
 * Holds a snapshot of one EPG schedule entry and links it to the scheduled recordings. Each
 * recording-related member calls GetCorrespondentRecordingTask, which fetches the whole list from
 * the facade and matches on the EPG entry ID. Results therefore reflect the current schedule, but
 * every read costs a facade query. GetRecordingTaskItem returns the existing task, or prepares a
 * new one from this snapshot.
 */
using System;
using LORRETOR.Controller.Browser;
using LORRETOR.PVR.Facade;
using BraviVia.LORRETOR.Base.MediaItems;
using BraviVia.OOF;

namespace LORRETOR.Controller.ChannelPlayer
{
	public class TvShow
	{
		private Channel channel;
		private TimeSpan duration;
		private DateTime startTime;
		private DateTime endTime;
		private string extendedDescription;
		private string shortDescription;
		private string title;
		private IObjectID objectID;
		private LORRETORRecordingQuality quality;
		
		public TvShow(TvSchedule aSchedule)
		{
			// A null schedule leaves every field at its default: null strings, a null channel and
			// ID, and zero times.
			if (aSchedule == null)
			{
				return;
			}
			
			this.channel = aSchedule.Channel;
			this.duration = aSchedule.Duration;
			this.startTime = aSchedule.StartTime;
			this.endTime = aSchedule.EndTime;
			this.extendedDescription = aSchedule.ExtendedDescription;
			this.shortDescription = aSchedule.ShortDescription;
			this.title = aSchedule.Title;
			this.objectID = aSchedule.ObjectID; 
		}

		public bool ScheduledForRecording
		{
			get { return null != this.GetCorrespondentRecordingTask(); }
		}
		
		/// <summary>
		/// Quality is not taken from the schedule. Set it before calling GetRecordingTaskItem,
		/// which copies it into a new task.
		/// </summary>
		public LORRETORRecordingQuality Quality
		{
			get { return this.quality; }
			set { this.quality = value; }
		}
		
		public TaskStatus RecordingStatus
		{
			get	{return this.GetTaskStatus(this.GetRecordingStatus());}
		}
		
		public bool IsScheduledForRecording
		{
			get	{return this.GetCorrespondentRecordingTask() != null;}
		}
		
		public ChannelItem ChannelItem
		{
			get { return new ChannelItem(this.channel); }
		}
		
		public IObjectID ObjectID
		{
			get { return objectID;}
		}
		
		public DateTime StartTime
		{
			get { return startTime; }
		}
		
		public DateTime EndTime
		{
			get { return endTime; }
		}
		
		public string ExtendedDescription
		{
			get { return this.extendedDescription; }
		}
		
		public string ShortDescription
		{
			get { return this.shortDescription; }
		}
		
		public string Title
		{
			get { return this.title; }
		}
		
		public int GetShowProgress()
		{
			TimeSpan durationTimeSpan = endTime.Subtract(startTime);
			TimeSpan currentTimeSpan = DateTime.Now.Subtract(startTime);
			
			if (currentTimeSpan.Ticks < 0)
			{
				return 0;
			}
			// A zero-length show returns 0 instead of dividing by zero.
			if (durationTimeSpan.Ticks == 0)
			{
				return 0;
			}
			
			// Example: a show from 20:00 to 21:00, read at 20:15, gives 15/60 of the ticks, so 25.
			// Before the start the result is 0. After the end it keeps growing past 100, for
			// example 200 at 22:00.
			return (int)(((double)currentTimeSpan.Ticks / (double)durationTimeSpan.Ticks)*100);
		}

		public LORRETORRecordingTaskItem GetRecordingTaskItem()
		{
			LORRETORRecordingTask task = this.GetCorrespondentRecordingTask();
			
			if (null == task)
			{
				// The new task runs once, follows the EPG in both content and time, and points
				// back at this entry. Nothing in this method passes it to the facade.
				task = new LORRETORRecordingTask();
				task.Channel = this.channel;
				task.StartTime = this.startTime;
				// Duration comes from the schedule's own Duration, not from EndTime minus
				// StartTime.
				task.Duration = this.duration;
				task.RecQuality = this.quality;
				task.RecType = ScheduledRecordingType.RunOnce;
				task.SyncFromEPG = true;
				task.SyncTimeFromEPG = true;
				task.EPGEntryID = this.objectID;
			}
			
			LORRETORRecordingTaskItem taskItem = new LORRETORRecordingTaskItem(null, string.Empty, task);
			
			return taskItem;

		}

		public bool DeleteRecordingSchedule()
		{
			LORRETORRecordingTask task = this.GetCorrespondentRecordingTask();
			if (null != task)
			{
				// Only the first matching task is aborted.
				task.Abort(false);
				return true;
			}
			return false;
		}
		
		public bool IsEqual(TvShow aShow)
		{
			if (aShow == null || this.ObjectID == null)
			{
				return false;
			}
			return this.ObjectID.IsEqual(aShow.ObjectID);
		}
		
		#region Private methods

		internal LORRETORRecordingTask GetCorrespondentRecordingTask()
		{
			LORRETORRecordingTask[] lorretorRecordedTasks = ChannelPlayerFacade.GetScheduledRecordings();
			
			if (lorretorRecordedTasks == null)
				return null;
			
			foreach (LORRETORRecordingTask task in lorretorRecordedTasks)
			{
				// Tasks without an EPG entry ID are skipped, and the first match in the facade's
				// list wins.
				if (task.EPGEntryID != null && task.EPGEntryID.IsEqual(objectID))
				{
					return task;
				}
			}
			return null;
		}
		
		private LORRETORRecordingTaskStatus GetRecordingStatus()
		{
			LORRETORRecordingTask recordingTask = GetCorrespondentRecordingTask();
			if (recordingTask == null)
			{
				return LORRETORRecordingTaskStatus.None;
			}
			return recordingTask.Status;
		}
		
		private TaskStatus GetTaskStatus(LORRETORRecordingTaskStatus aStatus)
		{
			switch (aStatus)
			{
				case LORRETORRecordingTaskStatus.Missed:
					return TaskStatus.Missed;
				case LORRETORRecordingTaskStatus.None:
					return TaskStatus.None;
				case LORRETORRecordingTaskStatus.Paused:
					return TaskStatus.Paused;
				case LORRETORRecordingTaskStatus.Pending:
					return TaskStatus.Pending;
				case LORRETORRecordingTaskStatus.Preparing:
					return TaskStatus.Preparing;
				case LORRETORRecordingTaskStatus.Running:
					return TaskStatus.Running;
				case LORRETORRecordingTaskStatus.Waiting:
					return TaskStatus.Waiting;
			}
			// Any state without a case above maps to None.
			return TaskStatus.None;
		}
		#endregion
	}
}
