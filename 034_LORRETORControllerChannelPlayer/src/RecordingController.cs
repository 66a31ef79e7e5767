using System;
using System.Runtime.CompilerServices;
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Base;
using LORRETOR.Logging;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.Controller.ChannelPlayer
{
	/// <summary>
	/// RecordingController - this is the main controller for the recording process
	/// </summary>
	public class RecordingController : BaseController
	{
		#region events

		public event EventHandler RecordStarted;
		public event RecordingStoppedEventHandler RecordStopped;
		public event RecordingStoppingEventHandler RecordingStopping;
		public event AdjustDurationEventHandler AdjustDuration;
		public event ConflictResolutionEventHandler ConflictResolution;
		public event FailedDeletionEventHandler FailedDeletion;
		public event FailedSchedulingEventHandler FailedScheduling;
		
		#endregion

		private ChannelPlayerFacade facade = null;

		public static readonly string DEST_DVD_RECORDER = ChannelPlayerFacade.DEST_DVD_RECORDER;
		public static readonly string DEST_FILE_WRITER  = ChannelPlayerFacade.DEST_FILE_WRITER;

		/// <summary>
		/// Falls back to the TV facade when Initialize was never called, so the radio facade is
		/// used only after Initialize with a non-TV media type.
		/// </summary>
		private ChannelPlayerFacade Facade
		{
			get 
			{
				if ( facade == null )
				{
					facade = PlayerManager.Instance.TvFacade;
				}
				return facade;
			}
		}

		/// <summary>
		/// Static, so every controller instance shares one current recording; Dispose on any
		/// instance clears it for all of them.
		/// </summary>
		static private PMCRecordingTaskItem currentRecordingTaskItem = null;


		public override void Dispose()
		{
			currentRecordingTaskItem = null;
			base.Dispose ();
		}

			

		#region public methods

		
		/// <summary>
		/// Initializes the recording controller - must be called before other methods
		/// </summary>
		public void Initialize(ChannelMediaType aMediaType)
		{
			if ( aMediaType == ChannelMediaType.videoChannel )
			{
				facade = PlayerManager.Instance.TvFacade;
			}
			else
			{
				facade = PlayerManager.Instance.RadioFacade;
			}
		}
		
		
		/// <summary>
		/// Stars immediate recording. Fires the RecordStarted event if it manage to start the recording
		///
		/// </summary>
		/// <param name="destination">Destionation - DVD or file</param>
		/// <param name="duration">Duration</param>
		/// <returns>True if the recording was successfully started; otherwise, False</returns>
		public bool StartRecording(string destination, TimeSpan duration )
		{
			// The service path is taken only when the service process exists and the
			// "General.UsePmcs" setting is true; otherwise recording runs in-process through the
			// facade.
			if (IsPMCSRunning() &&
	            PmcSettingsManager.Instance.GetPropertyAsBool("General.UsePmcs", false))
			{
				currentRecordingTaskItem = StartRecordingWithPMCS(destination, duration);
			}
			else
			{
				currentRecordingTaskItem = StartInstantRecording(destination, duration);
			}
			// Also overwrites the shared current task with null when starting fails, so the
			// getters then report no recording.
			return (currentRecordingTaskItem != null);
		}


		/// <summary>
		/// Is recording currently active
		/// </summary>
		/// <returns>True is a recording is under way</returns>
		public bool IsRecordingActive()
		{
			if (!RecordingInProgress())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Stops recording:
		/// 1) RecordingStopping event is fired - if a listener cancels the event no further processing
		/// is executed
		/// 2) the recorder process is stopped or the current recording task is aborted
		/// 3) RecordStopped event is fired
		/// </summary>
		/// <returns>True if the recording was successfully stopped</returns>
		public bool StopRecording()
		{
			if (!RecordingInProgress())
			{
				return false;
			}

			RecordingStoppingEventArgs e;
			if (RecordingStopping != null)
			{
				// Listeners may set Cancel to veto the stop; nothing has been stopped yet at that
				// point.
				e = new RecordingStoppingEventArgs("", false);
				RecordingStopping(this, e);
				if (e.Cancel)
				{
					return false;
				}
			}			
						
			bool res = false;

			// Must mirror the branch choice in StartRecording, so a recording is stopped the same
			// way it was started.
			if (!IsPMCSRunning() ||
				!PmcSettingsManager.Instance.GetPropertyAsBool("General.UsePmcs", false))
			{
				res = Facade.StopRecorderProcess(false);
			}
			else
			{
				PMCRecordingTaskItem task = ChannelPlayerFacade.CurrentlyRecordingTask();
				if (task != null)
				{
					task.Abort(true);
					res = true;
				}
			}
			
			// Listeners should be notified when everything has stopped.
			if (res && RecordStopped != null) RecordStopped(this, false);

			// Returns true only when the recorder or a task was stopped.
			return res;
		}

		/// <summary>
		/// Verifies if PMCS is running
		/// </summary>
		public static bool IsPMCSRunning()
		{
			try
			{
				// Detects the service purely by process name; any failure to enumerate processes
				// counts as not running.
				Process[] pmcsInstances = Process.GetProcessesByName("PMC.Service.Main");
				if (pmcsInstances.Length == 0)
				{
					return false;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Force stops all the recordings of the channel type the given boolean flag is set to
		/// </summary>
		/// <param name="isTv">Flag that indicates which channel type recordigns should be stopped</param>
		public static void ForceStopRecordings(bool isTv)
		{
			PMCRecordingTaskItem[] tasks = RecordingFacade.RecordingTaskItems;
			foreach(PMCRecordingTaskItem task in tasks)
			{
				if(!(task == null))
				{
					if(task.Status == LORRETORRecordingTaskStatus.Running 
						|| task.Status == LORRETORRecordingTaskStatus.Preparing)
					{
						// A task without a channel matches either media type, so it is aborted by
						// both the TV and the radio call.
						bool isCurrentRecord = ( isTv && (task.Channel == null || TvFacade.IsTvChannel(task.Channel)) ) ||
							( !isTv && (task.Channel == null || RadioFacade.IsRadioChannel(task.Channel)) );
						if(isCurrentRecord)
						{
							Logger.GetLogger().Info("Stopping radio recording task.");
							// The recorder and the task are told to stop over IPC before the local
							// task object is aborted.
							EventManager.Instance.SendMessage("Command.Recorder.Stop", task.ObjectID.IDToString());
							EventManager.Instance.SendMessage("Command.Task.Stop", task.ObjectID.IDToString());
							task.Abort(true);
						}						
					}
				}
			}
		}

		/// <summary>
		/// Check to see if PMCs is currently recording something; 
		/// if so return true; otherwise return false
		/// </summary>
		public bool RecordingInProgress()
		{
			return RecordingFacade.RecordingInProgress();
		}

		/// <summary>
		/// Checks to see if the current recording task is for/not for DVD
		/// </summary>
		/// <returns>True if it is for DVD; otherwise, False</returns>
		public bool IsDVDRecording()
		{
			return RecordingFacade.IsDVDRecording();
		}

		/// <summary>
		/// Used to delete recorded shows
		/// </summary>
		/// <param name="aRecordedShow">RecordedShowItem - needs to be type RecordedShowItem</param>
		public void DeleteRecordedShow(RecordedShowItem aRecordedShow)
		{
			if (aRecordedShow != null) 
			{
				aRecordedShow.Delete();
			}
		}

		/// <summary>
		/// Returns the list of tv/radio shows  that are recorded
		/// </summary>
		/// <param name="aChannelMediaType">Channel type: Radio/TV</param>
		public IItemList GetRecordedShows(ChannelMediaType aChannelMediaType)
		{
			FolderList aRecordedShowFolder = new RecordedShowsFolder(aChannelMediaType);
			return aRecordedShowFolder.Subitems;
		}
		
		/// <summary>
		/// Returns the underlying task of type RecordingTask
		/// </summary>
		public IPMCRecordingTaskItem Task
		{
			get
			{
				// Wraps the shared task in a new object on every read, even when no recording is
				// current.
				return new PMCRecordingTaskItem(null, "", currentRecordingTaskItem);
			}
		}

		/// <summary>
		/// Get the duration of the current recording. If recording is not in progress
		/// it returns 0. 
		/// Set the duration of the current recording. If there is no current recording
		/// a warning is logged.
		/// </summary>
		public TimeSpan CurrentRecordingDuration
		{
			get
			{
				if (!RecordingInProgress() || currentRecordingTaskItem == null)
				{
					return new TimeSpan(0);
				}
				// RecordingInProgress asks the facade, not the local field, so the field is
				// checked as well.
				return currentRecordingTaskItem.Duration;
			}
			set
			{
				if (currentRecordingTaskItem != null)
				{
					// Reloads before assigning so the new duration is applied to the latest stored
					// state of the task.
					currentRecordingTaskItem.ReloadInternalTask();
					currentRecordingTaskItem.Duration = value;
				}
				else
				{
					Logger.GetLogger().Warn("setting CurrentRecordingDuration when no recording in progress.");
				}
			}
		}

		/// <summary>
		/// Get the end time of the current recording. If recording is not in progress
		/// it returns DateTime.MinValue. 
		/// Set the end time of the current recording. If there is no current recording
		/// nothing is changed.
		/// </summary>
		public DateTime CurrentRecordingEndTime
		{
			get
			{
				if (!RecordingInProgress() || currentRecordingTaskItem == null)
				{
					return DateTime.MinValue;
				}
				return currentRecordingTaskItem.StartTime + currentRecordingTaskItem.Duration;
			}
			set
			{
				if(currentRecordingTaskItem != null)
				{
					// Stores the end time as a duration from the start, e.g. start 20:00, end
					// 21:30 gives 1:30.
					currentRecordingTaskItem.Duration = value - currentRecordingTaskItem.StartTime;
				}
			}
		}

		/// <summary>
		/// Returns the name of the channel that is currently recording. If no channel is recording
		/// "no channel" is returned
		/// </summary>
		public string CurrentRecordingChannelName
		{
			get
			{
				if (currentRecordingTaskItem != null && currentRecordingTaskItem.Channel != null)
				{
					return currentRecordingTaskItem.Channel.DisplayName;
				}
				return "no channel";
			}
		}

		/// <summary>
		/// Returns the name of the format that is currently recording. If no channel is recording
		/// String.Empty is returned
		/// </summary>
		public string CurrentRecordingFormatName
		{
			get
			{
				if (currentRecordingTaskItem == null)
				{
					return string.Empty;
				}

				return currentRecordingTaskItem.Quality.ToString();
			}
		}

		public bool ScheduleForRecording(IPMCRecordingTaskItem aTaskItem)
		{
			return SaveRecordingTask(aTaskItem as PMCRecordingTaskItem);			
		}

		public void SetCurrentRecording(IPMCRecordingTaskItem item)
		{
			currentRecordingTaskItem = item as PMCRecordingTaskItem;
		}

		public bool UpdateCurrentRecording()
		{
			return SaveRecordingTask(currentRecordingTaskItem);			
		}

		#endregion

		#region private methods

		/// <summary>
		/// Creates the recording task that is executed by PMCS
		/// </summary>
		/// <param name="aDestination">destination</param>
		/// <param name="aDuration">duration</param>
		/// <returns>the created recording task, or null if none was created.</returns>
		private PMCRecordingTaskItem StartRecordingWithPMCS(string aDestination, TimeSpan aDuration)
		{
			PMCRecordingTaskItem task = null;
			try
			{	
				task = Facade.CreateRecordingTask(aDestination == DEST_FILE_WRITER, aDuration, true);			
			}
			catch (LORRETOR.PVR.Facade.PersistenceManagerNotFoundException e)
			{
				throw new StartInstantRecordingFailedException(e);
			}

			if(task != null && RecordStarted != null ) RecordStarted(this, EventArgs.Empty);
			return task;
		}

		
		/// <summary>
		/// Starts the instant recording using the built-in recording processes.
		/// </summary>
		/// <param name="aDestination">Where the recording should be saved! MPEG, DVD</param>
		/// <param name="aDuration">The duration</param>
		/// <returns>the started recording task, or null if it failed.</returns>
		private PMCRecordingTaskItem StartInstantRecording(string aDestination, TimeSpan aDuration)
		{
			PMCRecordingTaskItem task = Facade.StartInstantRecordingDirectly(aDestination == DEST_FILE_WRITER, aDuration);
			
			if(task != null && RecordStarted != null) RecordStarted(this, EventArgs.Empty);
			
			return task;
		}

		private bool SolveConflicts(PMCRecordingTaskItem aTaskItem)
		{
			// Check for conflicting tasks
			PMCRecordingTaskItem conflictTask = aTaskItem.GetClosestConflictingTask();
			bool hasConflictTask = (conflictTask != null);
			if (!hasConflictTask)
			{
				return true;				
			}
			
			// instant recording: shorten it if the conflicting task starts at least 1 minute from now
			TimeSpan additionalTime = conflictTask.StartTime - DateTime.Now;
			if (aTaskItem.IsInstantRecording && additionalTime >= TimeSpan.FromMinutes(1) )
			{			
				// From 3 hours on the user decides whether the duration is adjusted.
                if (additionalTime.TotalHours < 3 || ( AdjustDuration != null && AdjustDuration(additionalTime) ) )
				{
					// Ends the recording before the conflict's preload plus a 3 second margin,
					// e.g. conflict in 60 min with 2 min preload gives 57 min 57 s.
					aTaskItem.Duration = (conflictTask.StartTime - 
						DateTime.Now).Subtract(conflictTask.PreloadTime + TimeSpan.FromSeconds(3));					
				}
			}
			else if(conflictTask.IsInstantRecording)
			{
				// An instant recording already in the way is cut to end before the new task's
				// preload minus 3 seconds, and saved at once.
				conflictTask.Duration = (aTaskItem.StartTime - 
					conflictTask.StartTime).Subtract(aTaskItem.PreloadTime + TimeSpan.FromSeconds(3));
				conflictTask.Save();
			}
			else
			{
				bool deleteConflictingTask = false;
				if( ConflictResolution != null )
				{
					// Without a ConflictResolution listener the conflict is never resolved and
					// scheduling is refused.
					deleteConflictingTask = ConflictResolution();
				}
			
				if (!deleteConflictingTask)
				{
					return false;
				}

				DeleteConflictingTasks(aTaskItem);
			}
			return true;
		}

		private bool SaveRecordingTask(PMCRecordingTaskItem aTaskItem)
		{
			try
			{
				if( !SolveConflicts(aTaskItem) )
				{
					return false;
				}

				// Save can still fail if other conflicts remain after resolution; that is logged
				// but FailedScheduling is raised only for exceptions.
				if (aTaskItem.Save())
				{
					return true;
				}

				Logger.GetLogger().Error("Could not create recording task. Probably conflicting " +
					"tasks appeared after clearing them.");

				return false;
			}
			catch (Exception e)
			{
				Logger.GetLogger().Error("Could not create recording task. " + e.Message);
				if (FailedScheduling != null) FailedScheduling();
			}
			return false;
		}

		private void DeleteConflictingTasks(PMCRecordingTaskItem aTaskItem)
		{
			try
			{
				ArrayList conflictingTasks = aTaskItem.GetConflictingTasks();
				if (conflictingTasks == null)
				{
					return;
				}

				// Update the recurrent flag only if the new task is a one-time task and the
				// task we try to delete is a recurrent one - the new recurrent task should not generate new one-times
				bool updateRecurrentFlag = !aTaskItem.IsRecurrent();
				foreach (PMCRecordingTaskItem track in conflictingTasks)
				{
					bool abortSeries = updateRecurrentFlag && track.IsRecurrent();
					track.Abort(abortSeries);
				}
				//list is not necessary anymore, dispose objects
				foreach (PMCRecordingTaskItem task in conflictingTasks)
				{
					task.Dispose();
				}

			}
			catch (Exception e)
			{
				Logger.GetLogger().Error("Could not delete the recording task: " + e.Message);
				if (FailedDeletion != null) FailedDeletion();	
			}
		}
		#endregion
	}
}
