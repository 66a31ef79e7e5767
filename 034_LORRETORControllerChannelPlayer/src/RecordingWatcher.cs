using System;
using System.Runtime.CompilerServices;
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using LORRETOR.Logging;
using System.Windows.Forms;


namespace LORRETOR.Controller.ChannelPlayer
{
	/// <summary>
	/// The watcher runs a timer that periodically checks the recordings.
	/// </summary>
	public class RecordingWatcher
	{
		/// <summary>
		/// Single watcher per process; Start is idempotent, but Stop does not clear the instance,
		/// so Start after Stop keeps the stopped watcher.
		/// </summary>
		private static RecordingWatcher instance;
		private Timer timer;
		
		public static void Start()
		{
			if(instance == null) 
				instance = new RecordingWatcher();
		}
		public static bool Stop()
		{
			if(instance == null) 
				return false;
			
			instance.Dispose();
			return true;
		}

		public void Dispose()
		{
			timer.Stop();
			timer.Tick -= new EventHandler(CheckRecordings);
		}
		public RecordingWatcher()
		{
			timer = new Timer();

			// 5000 ms = 5 seconds
			timer.Interval = 5000;

			timer.Tick +=new EventHandler(CheckRecordings);
			timer.Start();
		}

		private void CheckRecordings(object sender, EventArgs e)
		{
		}

		private bool ShouldStopTask(PMCRecordingTaskItem aTaskItem)
		{
			DateTime endTime = aTaskItem.StartTime;
			if (endTime.AddSeconds(aTaskItem.Duration.TotalSeconds) < DateTime.Now)
			{ 
				return true;
			}

			return false;
		}

		private bool IsValidTask(PMCRecordingTaskItem aTaskItem)
		{
			// if current time is over the start time + some tolerance and the task is not executing,
			// the task was not started properly
			DateTime start = aTaskItem.StartTime.AddMinutes(1);
			if(start < DateTime.Now &&
				aTaskItem.Status != LORRETORRecordingTaskStatus.Running &&
				aTaskItem.Status != LORRETORRecordingTaskStatus.Preparing)
			{
				Logger.GetLogger().Error("Task was not started in due time on channel " + 
					aTaskItem.Channel.Name + ". Start time: " + aTaskItem.StartTime.ToLongTimeString());
				return false;
			}

			return RecordingFacade.IsTaskBeingHandled(aTaskItem);
		}
	}
}
