using System;
using System.Windows.Forms;

using LORRETOR.Logging;
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Plugins.PVR;

namespace LORRETOR.PVR.Facade
{
	/// <summary>
	/// Implementation for IPlaybackFacade
	/// </summary>
	public class PlaybackFacade
	{
        #region events
        private DoubleHandler aspectRatioChanged = null;

        /// <summary>
        /// Occurs when the player's presentation aspect ratio has changed.
        /// </summary>
        public event DoubleHandler AspectRatioChanged
        {
            add 
            { 
                lock(this)
                    this.aspectRatioChanged += value;
            }
            remove
            {
                lock(this)
                    this.aspectRatioChanged -= value;
            }
        }
        #endregion 

        #region private attributes
        /// <summary>
        /// A reference to the video control this facade is controlling
        /// </summary>
        private VideoControl videoControl;

        /// <summary>
        /// a reference to the channel list
        /// </summary>
        private PmcChannelList channelList;

        #endregion

        /// <summary>
        /// A static logger object
        /// </summary>
        private static ILogger logger = Logger.GetLogger(typeof(PlaybackFacade).ToString());

        #region constructor
        /// <summary>
		/// Constructor
		/// </summary>
		public PlaybackFacade(VideoControl aVideoControl, PmcChannelList aChannelList) 
		{
			this.videoControl = aVideoControl;
			this.channelList = aChannelList;
		}
        #endregion

		public bool IsPaused()
		{
			IPlayer player = PlayerProcess.Instance.Player;
			return player != null && player.PlayerState == PlayerState.Paused;
		}

		/// <summary>
		/// Starts playback.
		/// </summary>
		/// <returns><c>True</c> if playback started.</returns>
		public bool Play()
		{
			try
			{
                // +++ temp fix: ensure the MediaPlayer has a parent (Control) for proper resizing...
				if (PlayerProcess.Instance.Player is BraviVia.PMC.Plugins.MediaPlayer.MediaPlayerComponent)
				{
					Control mediaPlayerControl = PlayerProcess.Instance.Player as Control;
					if (mediaPlayerControl != null)
					{
						if (mediaPlayerControl.Parent == null)
							mediaPlayerControl.Parent = new Control(this.videoControl, "the parent");
					}
				}
				// --- temp fix

				PlayerProcess.Instance.StartPlayback();
				if (this.aspectRatioChanged != null)
					this.aspectRatioChanged(PmcSettingsManager.GetInstance().GetPropertyAsDouble("Video.Display.AspectRatio", 1.33), !this.videoControl.PlayerSwitchingInProgress);
			}
			catch (Exception e)
			{
				logger.Error("Exception " + e.GetType().ToString() + " trying to play.", e);
				return false;
			}
			return true;

		}

		/// <summary>
		/// Pause/pop playback.
		/// </summary>
		/// <returns><c>True</c> if the command was successful.</returns>
		public bool Pause()
		{
			try
			{
				PlayerProcess.Instance.PausePlayback();
			}
			catch (Exception e)
			{
				logger.Error("Exception " + e.GetType().ToString() + " trying to pause the player.", e);
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Stops playback.
		/// </summary>
		/// <returns><c>True</c> if playback stopped.</returns>
		public bool Stop()
		{
			// Only a playing or paused player is stopped; otherwise false is returned and no stop
			// call is made.
			if(IsPlaying(null) || IsPaused())
			{
				logger.Debug("TVReceiver:Stop");
				PlayerProcess.Instance.StopPlayback();
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Checks whether the player is playing a certain player.
		/// </summary>
		/// <param name="aPlayer">The player to check</param>
		/// <returns><c>True</c> if playing.</returns>
		public bool IsPlaying(Control aPlayer)
		{	
			// A null argument means the current player; a control that is not an IPlayer counts as
			// not playing.
			IPlayer player = aPlayer == null ? PlayerProcess.Instance.Player : aPlayer as IPlayer;
			if (player == null)
				return false;

			return player.PlayerState == PlayerState.Playing;
		}
		
		/// <summary>
		/// Accessor for the channel currently being played.
		/// </summary>
		public string CurrentChannelDisplayName
		{
			get 
			{
				Channel channel = this.CurrentChannel;
				return channel == null ? String.Empty : channel.DisplayName;
			}
		}
		
		/// <summary>
		/// Accessor for the name of the connector being used to play back.
		/// </summary>
		public string CurrentChannelName
		{
			get 
			{
				Channel channel = this.CurrentChannel;
				return channel == null ? String.Empty : channel.Name;
			}
		}

		/// <summary>
		/// Gets the <c>Channel</c> that is currently playing.
		/// </summary>
		public Channel CurrentChannel
		{
			get
			{
				return PlayerProcess.Instance.Player == null ? null : 
					PlayerProcess.Instance.Player.CurrentObject as Channel;
			}
		}
		
		/// <summary>
		/// Returns the index of the currently playing channel as it appears in the channel list.
		/// </summary>
		public int CurrentChannelNumber
		{
			// Returns whatever GetIndexOf gives for a null or unlisted channel; elsewhere -1 is
			// treated as not in the list.
			get	{ return this.channelList.GetIndexOf(this.CurrentChannel); }
		}

		/// <summary>
		/// Gets the channel descriptor of the channel the player is currently playing from.
		/// Applies for pvrn channels only.
		/// </summary>
		/// <param name="aPlayer">The player to work with.</param>
		/// <returns>The channel descriptor that the player is currently playing, null in none found.</returns>
		public PvrChannelDescriptor GetPlayerCurrentChannelDescriptor(IPlayer aPlayer)
		{
			IPlayer player = aPlayer;
			if (player == null)
				player = PlayerProcess.Instance.Player;
			
			if (player == null)
				return null;

			IComponentInformationProvider infoProvider = player as IComponentInformationProvider;
			// The descriptor published by the player is preferred; a proxy is unwrapped to its
			// PvrChannelDescriptor.
			if (infoProvider != null &&
				infoProvider.ComponentInformation != null &&
				infoProvider.ComponentInformation.ContainsKey("ChannelDescriptor"))
			{
				object channelDescriptor = infoProvider.ComponentInformation["ChannelDescriptor"];
				if (channelDescriptor is PvrChannelDescriptor)
					return channelDescriptor as PvrChannelDescriptor;
				else if (channelDescriptor is PvrChannelDescriptorProxy)
					return (channelDescriptor as PvrChannelDescriptorProxy).PvrChannelDescriptor;
			}

			Logger.GetLogger().Warn("IComponentInformationProvider doesn't supply a channel info for player " + player.Name);

			// Fallback: searches the current channel's descriptors for the one whose DeviceName
			// equals the player's Name.
			Channel currentChannel = player.CurrentObject as Channel;
			if (currentChannel == null)
				return null;

			foreach(IChannelDescriptor descriptor in currentChannel.ChannelDescriptors)
			{
				if (descriptor is PvrChannelDescriptor &&
					(descriptor as PvrChannelDescriptor).DeviceName == player.Name)
					return descriptor as PvrChannelDescriptor;
				
				if (descriptor is PvrChannelDescriptorProxy &&
					(descriptor as PvrChannelDescriptorProxy).DeviceName == player.Name)
					return (descriptor as PvrChannelDescriptorProxy).PvrChannelDescriptor;
			}

			return null;
		}

		/// <summary>
		/// Start the channels initialization.
		/// </summary>
		public static void StartChannelsInitialization()
		{
			ChannelFinderProcess.InitializeChannels(false);
		}

		/// <summary>
		/// Is the channels initialization done.
		/// </summary>
		/// <returns>Whether the channels initialization is done.</returns>
		public static bool ChannelsInitializationDone()
		{
			// Done means the finder process is not running, so this is also true before
			// initialization has started.
			return !ChannelFinderProcess.Instance.IsRunning();
        }

		#region Statics

		/// <summary>
		/// Returns a <c>ChannelItem</c> wrapping the channel the given player is playing.
		/// </summary>
		/// <param name="aPlayer">The player to query.</param>
		/// <returns>The wrapped channel, or <c>null</c> if none is playing.</returns>
		public static IChannelItem GetChannelFromPlayer(Control aPlayer)
		{
            IPlayer player = aPlayer as IPlayer;
            if (player == null) { return null; }

            Channel chanItem = player.CurrentObject as Channel;

            if (chanItem == null) { return null; }
	
			return new ChannelItem(chanItem);
		}

		#endregion
    }
}
