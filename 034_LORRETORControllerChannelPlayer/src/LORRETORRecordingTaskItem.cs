/*
 * Presents a facade recording task as a browser item and as an editable object. Start time,
 * duration, title, destination, channel, type, quality and preferred device all read and write
 * straight through to the wrapped task. Four switch methods translate the local enums to and from
 * the facade's enums. The matching EPG entry is looked up on first use and then cached. Dispose
 * releases the task and clears the reference to it.
 */
using System;
using System.Collections;
using LORRETOR.Controller.Browser;
using LORRETOR.PVR.Facade;
using BraviVia.LORRETOR.Base.MediaItems;
using BraviVia.QUASL;

namespace LORRETOR.Controller.ChannelPlayer
{
	/// <summary>
	/// Controller-side mirror of the facade's task states. TvShow.GetTaskStatus maps into this enum
	/// and sends any unlisted state to None.
	/// </summary>
	public enum TaskStatus
	{
		Missed      = 6,
		None        = 0,
		Paused      = 5,
		Pending     = 1,
		Preparing   = 2,
		Running     = 4,
		Waiting     = 3,
		NotScheduled = 4,
	};
	
	/// <summary>
	/// Local recurrence kinds. The Type property converts them to and from the facade's
	/// ScheduledRecordingType.
	/// </summary>
	public enum RecordingType
	{
		RunOnce = 0,
		Daily= 1,
		WeekDays = 2,
		Weekly = 3,
		Monthly = 4,
		Hourly = 5,
		RunImmediately = 6
	}
	
	/// <summary>
	/// Local quality levels. The Quality property converts them to and from the facade's
	/// LORRETORRecordingQuality.
	/// </summary>
	public enum RecordingQuality
	{
		Auto   = 0,
		VCD    = 1,
		SVCD   = 2,
		DVDLong= 3,
		DVD    = 4,
	}
	
	public class LORRETORRecordingTaskItem : IItem
	{
		private IFolder          parent;
		private string           displayName;
		private LORRETORRecordingTask task;
		private TvShow           correspondingEPGEntry;

		public LORRETORRecordingTaskItem(IFolder aParent, string aName, LORRETORRecordingTask aTask)
		{
			this.parent      = aParent;
			this.displayName = aName;
			this.task        = aTask;
		}
		
		/// <summary>
		/// The task is duplicated into a fresh object with CopyFrom, so edits made through the copy
		/// do not reach the source item's task. The parent and the name are shared.
		/// </summary>
		public LORRETORRecordingTaskItem(LORRETORRecordingTaskItem aTask)
		{
			this.parent = aTask.parent;
			this.displayName = aTask.displayName;
			this.task = new LORRETORRecordingTask();
			this.task.CopyFrom(aTask.task);
		}

		public void Dispose()
		{
			if (task != null)
			{
				task.Dispose();
			}
			// Clearing the field after disposing means a second Dispose call does nothing.
			task = null;
		}

		public string DisplayName
		{
			get	
			{
				// Only a null name triggers the generated name. An empty string is returned as it
				// is.
				if (displayName != null)
				{
					return displayName;
				}
				return this.GetDisplayName();
			}
		}

		public string FullPath
		{
			get {return string.Empty;}
		}

		public IFolder Parent
		{
			get	{return this.parent;}
		}
		
		public virtual bool IsPlayable
		{
			get	{return true;}
		}
		
		public virtual int SerialNumber
		{
			get	{return 0;}
		}
		
		public string AltImage
		{
			get { return string.Empty;}
		}
		
		public LORRETORRecordingTask Task
		{
			get { return this.task; }
		}
		
		public DateTime StartTime
		{
			get { return this.task.StartTime; }
			set { this.task.StartTime = value; }
		}
		
		public TimeSpan Duration
		{
			get { return this.task.Duration; }
			set { this.task.Duration = value; }
		}

		public string Title
		{
			get { return this.task.Title; }
			set { this.task.Title = value; }
		}

		public string Destination
		{
			get { return this.task.Destination; }
			set { this.task.Destination = value; }
		}
		
		public ChannelItem ChannelItem
		{
			// Each read builds a new ChannelItem around the task's channel, which also runs the
			// logo-loading constructor. Compare results with IsEqual, not by reference.
			get { return new ChannelItem(this.task.Channel); }
			set
			{
				if (value != null)
				{
					this.task.Channel = value.ItemChannel;
				}
				else
				{
					this.task.Channel = null;
				}
			}
		}
		
		public RecordingType Type
		{
			get { return GetRecordingType(task.RecType); }
			set { task.RecType = GetLowlevelRecordingType(value); }
		}
		
		public RecordingQuality Quality
		{
			get { return GetRecordingQuality(task.RecQuality); }
			set { task.RecQuality = GetLowlevelRecordingQuality(value); }
		}
		
		public TvShow TvShow
		{
			get	
			{
				// Only an entry that was found is cached. When the EPG lookup returns null, the
				// facade is asked again on the next read.
				if (this.correspondingEPGEntry != null)
				{
					return this.correspondingEPGEntry;
				}
				
				if (this.task.EPGEntryID == null)
				{
					return null;
				}
				
				TvSchedule sched = EpgFacade.GetEntryByID(this.task.EPGEntryID);
				
				if (sched != null)
				{
					this.correspondingEPGEntry = new TvShow(sched);
					return this.correspondingEPGEntry;
				}
				return null;
			}
		}
		
		public DeviceId PreferredDevice
		{
			get
			{
				if (task.PreferredDeviceID != null)
				{
					// A new DeviceId wrapper is created on every read.
					DeviceId tempId = new DeviceId();
					tempId.SetFacadeDeviceID(task.PreferredDeviceID);
					return tempId;
				}
				return null;
			}
			set
			{
				if (value == null)
				{
					task.PreferredDeviceID = null;
				}
				else
				{
					task.PreferredDeviceID = value.GetFacadeDeviceId();
				}
			}
		}
		
		public void CancelRecording()
		{
			// Delegates to the task's Abort with false, the same call that
			// TvShow.DeleteRecordingSchedule makes.
			task.Abort(false);
		}
		
		public bool IsEqual(IItem anItem)
		{
			LORRETORRecordingTaskItem _task = anItem as LORRETORRecordingTaskItem;
			if (_task == null)
			{
				return false;
			}
			// Two items that both lack a task count as equal. Otherwise equality is decided by the
			// task's own IsEqual.
			if (task == null)
			{
				return _task.task == null;
			}
			return task.IsEqual(_task.task);
		}
		
		public ArrayList GetAvailableRecordingDestinations()
		{
			if (this.task == null)
			{
				// With no task, an empty list is returned instead of null.
				return new ArrayList();
			}
			return this.task.GetAvailableRecordingDestinations();
		}
		
		#region Private methods
		
		private RecordingType GetRecordingType(ScheduledRecordingType aType)
		{
			switch (aType)
			{
				case ScheduledRecordingType.Daily:
					return RecordingType.Daily;
				case ScheduledRecordingType.Hourly:
					return RecordingType.Hourly;
				case ScheduledRecordingType.Monthly:
					return RecordingType.Monthly;
				case ScheduledRecordingType.RunOnce:
					return RecordingType.RunOnce;
				case ScheduledRecordingType.RunImmediately:
					return RecordingType.RunImmediately;
				case ScheduledRecordingType.WeekDays:
					return RecordingType.WeekDays;
				// Any facade value not listed above, as well as Weekly itself, becomes Weekly.
				case ScheduledRecordingType.Weekly:
				default:
					return RecordingType.Weekly;
			}
		}
		
		private ScheduledRecordingType GetLowlevelRecordingType(RecordingType aType)
		{
			switch (aType)
			{
				case RecordingType.Daily:
					return ScheduledRecordingType.Daily;
				case RecordingType.Hourly:
					return ScheduledRecordingType.Hourly;
				case RecordingType.Monthly:
					return ScheduledRecordingType.Monthly;
				case RecordingType.RunOnce:
					return ScheduledRecordingType.RunOnce;
				case RecordingType.RunImmediately:
					return ScheduledRecordingType.RunImmediately;
				case RecordingType.WeekDays:
					return ScheduledRecordingType.WeekDays;
				// Any local value not listed above, as well as Weekly itself, becomes the facade's
				// Weekly.
				case RecordingType.Weekly:
				default:
					return ScheduledRecordingType.Weekly;
			}
		}

		private RecordingQuality GetRecordingQuality(LORRETORRecordingQuality aQuality)
		{
			switch (aQuality)
			{
				case LORRETORRecordingQuality.Auto:
					return RecordingQuality.Auto;
				case LORRETORRecordingQuality.VCD:
					return RecordingQuality.VCD;
				case LORRETORRecordingQuality.SVCD:
					return RecordingQuality.SVCD;
				case LORRETORRecordingQuality.DVD:
					return RecordingQuality.DVD;
				// Unlisted facade qualities fall back to DVDLong.
				case LORRETORRecordingQuality.DVDLong:
				default:
					return RecordingQuality.DVDLong;
			}
		}

		private LORRETORRecordingQuality GetLowlevelRecordingQuality(RecordingQuality aQuality)
		{
			switch (aQuality)
			{
				case RecordingQuality.Auto:
					return LORRETORRecordingQuality.Auto;
				case RecordingQuality.VCD:
					return LORRETORRecordingQuality.VCD;
				case RecordingQuality.SVCD:
					return LORRETORRecordingQuality.SVCD;
				case RecordingQuality.DVD:
					return LORRETORRecordingQuality.DVD;
				// Unlisted local qualities fall back to DVDLong.
				case RecordingQuality.DVDLong:
				default:
					return LORRETORRecordingQuality.DVDLong;
			}
		}		

		private string GetDisplayName()
		{
			// Example: a task that starts on Tuesday 3 March at 20:15 gives "Tue 3-03 20:15" (the
			// day name follows the current culture). The channel name follows, then the EPG title
			// when one is found.
			string displayName = this.task.StartTime.ToString("ddd M-dd HH:mm");
			displayName += " " + (this.task.Channel == null ? "[unknown channel]" : this.task.Channel.Name);
			// Reading TvShow here may query the EPG facade, and a found entry fills the cache.
			if (this.TvShow != null)
			{
				displayName += " " + this.TvShow.Title;
			}
			return displayName;
		}
		
		#endregion
		
		public void ReloadInternalTask()
		{
			try
			{
				this.task.ReloadInternalTask();
			}
			catch (Exception e)
			{
				PTrace.DERR("ReloadInternalTask threw an exception: " + e.Message);
				// Any failure is logged with its message and replaced by this exception, which
				// carries neither the message nor the original exception.
				throw new ReloadInternalTaskFailedException();
			}
		}
	}
}
