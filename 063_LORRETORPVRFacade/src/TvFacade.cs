using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;

using LORRETOR.Logging;

namespace LORRETOR.PVR.Facade
{
  /// <summary>
  /// Class <c>TvFacade</c> implements a facade for watching TV channels.
  /// </summary>
  public class TvFacade : ChannelPlayerFacade, IDisposable
  {
    /// <summary>
    /// The channels that correspond to video inputs.
    /// </summary>
    private ArrayList videoInputs;

    /// <summary>
    /// Constructor. 
    /// </summary>
    /// <param name="videoControl">
    /// A <see cref="VideoControl"/> control environment that is used for 
    /// hosting the player.
    /// </param>
    public TvFacade(VideoControl videoControl) : base(videoControl)
    {
      // Connect to changes of the availability of the GetSnapshotAction.
      IActionModel snapshotAction = GetSnapshotAction();
      if (snapshotAction != null)
      {
        snapshotAction.EnabledChanged += 
          new EventHandler(OnActionsChanged);
      }
      // Channels that become video inputs after construction are not picked up.
      InitializeVideoInputs();
    }

    /// <summary>
    /// <c>Dispose</c> pattern implementation.
    /// <seealso cref="PMC.PVR.Facade.ChannelPlayerFacade.Dispose" />
    /// </summary>
    public override void Dispose()
    {
      
      // De-connect from any events, unsubscribe, delete objects.
      IActionModel snapshotAction = GetSnapshotAction();
      if (snapshotAction != null)
      {
        // A new delegate for the same target and method compares equal, so this removes the
        // handler added in the constructor.
        snapshotAction.EnabledChanged -=
          new EventHandler(OnActionsChanged);
      }
      base.Dispose();
    }

    /// <summary>
    /// Tells the player to take a snapshot of the current TV channel.
    /// </summary>
    /// <returns>
    /// True if the action could be taken, false otherwise.
    /// </returns>
    public bool TakeSnapshot()
    {
      // Get a reference to the item.
      IActionModel snapshotAction = GetSnapshotAction();
      // Is the standard action available?
      if (snapshotAction != null)
      {
        // Yes: execute it.
        snapshotAction.Execute();
        // True only means the action exists and was executed; its Enabled state is not checked
        // here.
        return true;
      }
      return false;
    }

    /// <summary>
    /// Switches the current TV channel to the next video input.
    /// </summary>
    public void SwitchToVideoInput()
    {
      // GetNextVideoInput returns null when no video input was found.
      SwitchToChannel(GetNextVideoInput(this.PlaybackFacade.CurrentChannel));
    }

    /// <summary>
    /// Checks if we have any TV channels defined.
    /// </summary>
    /// <returns>
    /// True if we have any active TV channels defined, false if not.
    /// </returns>
    public static bool HaveChannels()
    {
      // Wait until channel finder process has been completed.
      while (ChannelFinderProcess.Instance.IsRunning())
      {
        // Polls every 100 ms and does not return until the finder stops, so a call from the UI
        // thread blocks it for the whole scan.
        Thread.Sleep(100);
      }

      // Get all TV channels.
      IQuery query = new ChannelQuery_AllVideo();
      IQueryResult result = query.Execute();
      if (result == null)
      {
        return false;
      }
      
      // Are there any active video channels?
      foreach (Channel channel in result)
      {
        // Inactive channels do not count; a result holding only inactive channels gives false.
        if (channel.Active)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Checks whether the specified channel is a TV channel.
    /// </summary>
    /// <param name="aChannel">Object to check.</param>
    /// <returns>True if it is, false otherwise.</returns>
    public static bool IsTvChannel(Channel aChannel)
    {
      if (aChannel == null)
      {
        return false;
      }
      else if (aChannel.MediaType != MediaItemType.Video)
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    /// <summary>
    /// Checks whether the specified channel is a video input ("SVideo" or 
    /// "Composite").
    /// </summary>
    /// <param name="aChannel">Object to check.</param>
    /// <returns>True if it is, false otherwise.</returns>
    public static bool IsVideoInput(Channel aChannel)
    {
      if (aChannel == null)
      {
        return false;
      }

      // Does the channel have any inputs corresponding to a video input?
      foreach (IChannelDescriptor descr in aChannel.ChannelDescriptors)
      {
        string name = descr.Name.ToLower();
        // Case-insensitive substring match on any descriptor name, so one matching descriptor is
        // enough.
        if ((name.IndexOf("svideo") >= 0) || (name.IndexOf("composite") >= 0))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Checks if there is a currently running recording task.
    /// </summary>
    /// <param name="instant">
    /// If true the method will only return true if there is an instant 
    /// recording running.
    /// If false, it return true if there is any kind of recording running.
    /// </param>
    /// <param name="aPlayer">
    /// The player caller would like to use.
    /// </param>
    /// <returns>
    /// True if the condition specified is true, false otherwise.
    /// </returns>
    public static bool IsRecording(bool instant, Control aPlayer)
    {
      // A control that is not an IPlayer is passed on as null.
      PMCRecordingTaskItem rectask = 
        ChannelPlayerFacade.CurrentlyRecordingTask(aPlayer as IPlayer);
      if (rectask == null)
      {
        return false;
      }
      else if (!instant)
      {
        return true;
      }
      else
      {
        // With instant set, a running scheduled recording still gives false.
        return rectask.IsInstantRecording;
      }
    }

    /// <summary>
    /// Checks if there is any currently running recording task
    /// going to any TV channel.
    /// </summary>
    /// <param name="instant">
    /// If true the method will only return true if there is an instant 
    /// recording running.
    /// If false, it return true if there is any kind of recording running.
    /// </param>
    /// <returns>
    /// True if the condition specified is true, false otherwise.
    /// </returns>
    public static bool IsRecording(bool instant)
    {
      PMCRecordingTaskItem[] tasks = 
        ChannelPlayerFacade.GetRunningRecordings(instant);
      // A null or empty array both mean no recording is running.
      if ((tasks == null) || (tasks.Length == 0))
      {
        return false;
      }

      foreach (PMCRecordingTaskItem task in tasks)
      {
        // Null entries are skipped rather than ending the scan.
        if (task != null)
        {
          // Only recordings on TV channels count, not those on other media types.
          if (IsTvChannel(task.Channel))
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Tells the current player to shutdown and release any objects it is 
    /// using.
    /// </summary>
    public override void ShutdownCurrentPlayer()
    {
      try
      {
        // Only TV channels will be shut down.
        if (IsTvChannel(this.PlaybackFacade.CurrentChannel))
        {
          // Close the player.
          VideoControl.ClosePlayer(PlayerProcess.Instance.Player);
        }
      }
      catch (Exception exc)
      {
        // The exception is logged and not rethrown, so shutdown never throws to the caller.
        Logger.GetLogger().Error(
          "Exception while trying to close the current player.", exc);
      }
    }

    /// <summary>
    /// Is the player able to currently produce a snapshot or not?
    /// </summary>
    public bool HasSnapshot
    {
      get
      {
        IActionModel snapshotAction = GetSnapshotAction();
        if (snapshotAction != null)
        {
          // Follows the action's Enabled state, which the constructor forwards as ActionsChanged.
          return snapshotAction.Enabled;
        }
        else
        {
          return false;
        }
      }
    }

    #region ChannelPlayerFacade implementation
    // <see cref="PMC.PVR.Facade.ChannelPlayerFacade.CreateChannelList" />
    protected override PmcChannelList CreateChannelList()
    {
      return new TvChannelList();
    }

    /// <summary>
    /// The settings key prefix string under which the configured selection of 
    /// channels is stored.
    /// </summary>
    protected override string StoredChannelSettingsID
    {
      get
      {
        // Keeps TV selections apart from those of other channel player facades.
        return "TVChannel.LastUsed";
      }
    }

    /// <summary>
    /// Finds the first TV channel in the channel list.
    /// </summary>
    /// <returns>
    /// A channel or null if no TV channel is available.
    /// </returns>
    protected override Channel GetFirstPlayableChannel()
    {
      Channel channel = ChannelList.GetFirstChannel();
      // Skips non-TV channels and stops when the list yields null, so an empty list or one without
      // TV channels gives null.
      while ((channel != null) && (!TvFacade.IsTvChannel(channel)))
      {
        channel = ChannelList.GetNextChannel(channel);
      }
      return channel;
    }
    #endregion

    #region Private methods and properties
    /// <summary>
    /// Gets a reference to the player's snapshot action.
    /// </summary>
    /// <returns>An IActionModel interface.</returns>
    private IActionModel GetSnapshotAction()
    {
      IActionModel snapshotAction = 
        PlayerProcess.Instance.GetAction("Snapshot");
      if (snapshotAction == null)
      {
        return null;
      }
      else
      {
        return snapshotAction;
      }
    }

    /// <summary>
    /// Fires the <c>ActionsChanged</c> event.
    /// </summary>
    /// <param name="sender">
    /// The sender of the original event (in this case the snapshot action).
    /// </param>
    /// <param name="e">Event handler arguments.</param>
    private void OnActionsChanged(object sender, EventArgs e)
    {
      if (ActionsChanged != null)
      {
        ActionsChanged(sender, e);
      }
    }

    /// <summary>
    /// Finds any channels that correspond to video inputs.
    /// </summary>
    private void InitializeVideoInputs()
    {
      // The list is created before the query, so it is empty rather than null when the query
      // returns nothing.
      this.videoInputs = new ArrayList(2);

      // Get all video channels.
      IQuery query = new ChannelQuery_AllVideo();
      IQueryResult result = query.Execute();
      if (result == null)
      {
        return;
      }

      // Check them.
      foreach (Channel channel in result)
      {
        if (IsVideoInput(channel))
        {
          this.videoInputs.Add(channel);
        }
      }
    }

    /// <summary>
    /// Gets the video input channel following the one specified in the 
    /// argument.
    /// </summary>
    /// <param name="aChannel">The channel to use for comparison.</param>
    /// <returns>Another channel.</returns>
    private Channel GetNextVideoInput(Channel aChannel)
    {
      // The list is filled once, at construction. A current channel that is null or not in the
      // list gives the first input; otherwise the next one, wrapping at the end. With three inputs
      // and the current at index 2, (2 + 1) % 3 = 0 selects the first input again.
      if (this.videoInputs.Count < 1)
      {
        return null;
      }

      // Iterate over the array list containing supported video inputs.
      for (int i = 0; i < this.videoInputs.Count; i++)
      {
        // Is the candiate equal to the current input?
        if ((aChannel != null) && (aChannel.Equals(this.videoInputs[i])))
        {
          // Get the next more in line.
          // Will wrap to first input (ie 0) if out of range.
          return this.videoInputs[(i + 1) % this.videoInputs.Count] 
            as Channel;
        }
      }

      // Not found: return the first input.
      return this.videoInputs[0] as Channel;
    }
    #endregion
  }
}
