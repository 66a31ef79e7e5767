/*
 * Holds a working recording task being edited and an optional snapshot copy used to tell whether
 * it changed. InitTask either creates a fresh task or reloads the existing one. It then applies
 * defaults: the latest channel, run once, high quality, one hour, and a start rounded up to the
 * next five minutes. Changed can report true only after Snapshot has been called. Switching
 * between video and audio drops the working task, so a new one is built from the current channel
 * of the chosen player.
 */
using System;

using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Base;
using BraviVia.PMC;

namespace LORRETOR.Controller.Tv
{
  public class ScheduledRecordingController : BaseController
  {
    bool createdNewTask = false;
    PMCRecordingTaskItem snapshotTask;
    PMCRecordingTaskItem workingTask;
    ChannelMediaType currentMediaType = ChannelMediaType.videoChannel;

    public ScheduledRecordingController()
      : this(DateTime.Now)
    {
    }

    public ScheduledRecordingController(DateTime aNow) : base()
    {
      ResetTaskProperties(aNow);
    }

    #region IDisposable Members

    public override void Dispose()
    {
      if (workingTask != null)
      {
        // Not disposed: the working task may still be in use elsewhere
        // (live channel is re-used, existing recording tasks can be re-used).
        workingTask = null;
      }

      if (snapshotTask != null)
      {
        snapshotTask.Dispose();
        snapshotTask = null;
      }

      base.Dispose();
    }

    #endregion

    public void ResetTaskProperties(DateTime aStartTime)
    {
      InitTask(aStartTime, false);
    }

    public void CreateNewTask(DateTime aStartTime)
    {
      InitTask(aStartTime, true);
    }
    private void InitTask(DateTime aStartTime, bool forceCreateTask)
    {
      // Read before the working task is replaced, so a forced new task keeps the previous task's
      // channel.
      ChannelItem latestChannel = GetLatestChannel(); 

      // With no working task, a new one is made even when not forced, as happens in the
      // constructor.
      createdNewTask = (workingTask == null) ? true : forceCreateTask;

      if (createdNewTask)
      {
        workingTask = new PMCRecordingTaskItem();
      }
      else
      {
        workingTask.ReloadInternalTask();
      }
      InitializeWorkingTask(latestChannel, aStartTime);
    }

    private void InitializeWorkingTask(ChannelItem latestChannel, DateTime aStartTime)
    {
      workingTask.ChannelItem = latestChannel;
      workingTask.Type = LORRETORScheduledRecordingType.RunOnce;
      workingTask.Quality = LORRETORRecordingQuality.High;

      workingTask.StartTime = RoundUpTo5Minutes(aStartTime);
      workingTask.Duration = new TimeSpan(1, 0, 0);
      workingTask.IsInstantRecording = false;
      // The capture setting, which defaults to true, chooses between writing to a file and the DVD
      // recorder.
      if (BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().GetPropertyAsBool("Capture.HDDDestination",true))
        {
            workingTask.Destination = ChannelPlayerFacade.DEST_FILE_WRITER;
        }
      else
      {
        workingTask.Destination = ChannelPlayerFacade.DEST_DVD_RECORDER;
      }
     
    }

    private ChannelItem GetLatestChannel()
    {
      // The current TV or radio channel is used, depending on the media type, only when there is
      // no working task.
      if (workingTask == null)
      {
        if (currentMediaType == ChannelMediaType.videoChannel)
        {
          return new ChannelItem(PlayerManager.Instance.TvFacade.PlaybackFacade.CurrentChannel);
        }
        else if (currentMediaType == ChannelMediaType.audioChannel)
        {
          return new ChannelItem(PlayerManager.Instance.RadioFacade.PlaybackFacade.CurrentChannel);
        }
      }

      return workingTask.ChannelItem as ChannelItem;
    }

    /// <summary>
    /// Disposes any earlier snapshot, then copies the working task so that later edits can be
    /// compared against it.
    /// </summary>
    public void Snapshot()
    {
      if (snapshotTask != null)
      {
          snapshotTask.Dispose();
          snapshotTask = null;
      }

      snapshotTask = new PMCRecordingTaskItem(workingTask);
    }

    public IPMCRecordingTaskItem Task
    {
        get { return workingTask; }
        set
        {
            // The as cast turns a task of any other type into null; an adopted task is never
            // counted as newly created.
            workingTask = value as PMCRecordingTaskItem;
            createdNewTask = false;
        }
    }

    public bool Changed
    {
      get { return (snapshotTask != null) && (!snapshotTask.IsEqual(workingTask)); }
    }

    public bool CreatedNewTask
    {
      get { return createdNewTask; }
    }

    public ChannelMediaType CurrentMediaType
    {
      get
      {
        return currentMediaType;
      }
      set
      {
        if (currentMediaType == value)
          return;

        currentMediaType = value;
        // Clearing the task first makes GetLatestChannel read the new player's channel instead of
        // the old task's.
        workingTask = null;
        CreateNewTask(DateTime.Now);
      }
    }

    /// <summary>
    /// Always moves strictly forward and drops seconds: 10:03 gives 10:05, 10:05 gives 10:10, and
    /// 23:58 gives midnight of the next day.
    /// </summary>
    private DateTime RoundUpTo5Minutes(DateTime aDateTime)
    {
      int hour = aDateTime.Hour;
      int minute = aDateTime.Minute;

      minute = ((minute + 4) / 5) * 5;
      if (minute == aDateTime.Minute)
      minute += 5;

      if (minute >= 60)
      {
        hour++;
        minute = 0;
      }
      if (hour >= 24)
      {
        hour = 0;
        aDateTime = aDateTime.AddDays(1);
      }

      return new DateTime(aDateTime.Year, aDateTime.Month, aDateTime.Day, hour, minute, 0, 0);
    }
  }
}
