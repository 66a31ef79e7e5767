/*
 * Keeps an ordered list of playback items, each pairing a media object with the player that
 * prepared it, and treats the first item as the current player and object for playback commands,
 * actions and events. AddPlaybackObject asks the player allocator for candidate players and
 * prepares them in turn until one succeeds. It then subscribes to that player's events and brings
 * its item to the front; objects for which the allocator gives no players go to an overlay player
 * instead. ChangeCurrentPlaybackItem moves an item to the front, deactivating the previous front
 * player and activating the new one, and each such change refreshes the Enabled state of the
 * actions built in GetActions. Player events come back through the handlers at the end, which
 * replay, stop or remove items and then activate whichever player is at the front. Volume, mute
 * and audio availability are passed straight to AudioControlProcess.Instance.
 */
using System;
using System.Collections;

using BraviVia.OOF;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using TimeCode = BraviVia.PMC.Base.TimeCode;
using PTraceConfig = BraviVia.PMC.Base.Player.PTraceConfig;

using S = BraviVia.QUASL.PTrace;

namespace BraviVia.LORRETOR.Base.Player
{
	public class PlayerProcess : PMCProcess, IPlayerProcess, IBusinessProcess, IAudioControl, IChannelProvider
	{
		#region Singleton stuff

		private static PlayerProcess _instance = null;
		/// <summary>
		/// Creates the process on first read; because the constructor also registers the first
		/// instance built, an instance made with new before this is read is the one returned, and
		/// later instances never replace it.
		/// </summary>
		public static PlayerProcess Instance
		{
			get 
			{ 
				if (_instance==null)
				{
					_instance = new PlayerProcess();
				}
				return _instance; 
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The five player handlers are created once and kept in fields so RemovePlaybackObject
		/// unsubscribes the very delegates AddPlaybackObject subscribed. SetActionStates at the end
		/// builds the actions and, with no items yet, leaves every playback action disabled.
		/// </summary>
		public PlayerProcess() : base("Player")
		{
			if (_instance==null)
			{
				_instance = this;
			}

			_playbackObjects = new ArrayList();
			_handlerPlaybackSkipped = new PlayerEventHandler(player_PlaybackSkipped);
			_handlerPlayerEnding = new PlayerEventHandler(player_PlayerEnding);
			_handlerPlayerInterrupted = new EventHandler(player_PlayerInterrupted);
			_handlerPlayerPrepared = new EventHandler(player_PlayerPrepared);
			_handlerPlayerClosed = new EventHandler(player_PlayerClosed);

			SetActionStates();
		}

		#endregion
		#region Data members

		private PlayerEventHandler _handlerPlaybackSkipped;
		private PlayerEventHandler _handlerPlayerEnding;
		private EventHandler _handlerPlayerInterrupted;
		private EventHandler _handlerPlayerPrepared;
		private EventHandler _handlerPlayerClosed;

		/// <summary>
		/// When true, a player reporting its end plays the same object again instead of stopping
		/// (see player_PlayerEnding).
		/// </summary>
		private	bool					_autoRepeat	= true;
		private bool					_overlayEnable = true;
		/// <summary>
		/// Last position and duration read from the front player; returned as they are while no
		/// player is present.
		/// </summary>
		private TimeCode				_position	= new TimeCode();
		private TimeCode				_duration	= new TimeCode();

		/// <summary>
		/// Items in order of recent use: index 0 is the current item, from which Player and
		/// CurrentObject are read. One player may appear in several items.
		/// </summary>
		private ArrayList				_playbackObjects = null;
		/// <summary>
		/// Set only when an object is sent to an overlay player; later OverlayEnable changes are
		/// forwarded to it.
		/// </summary>
		private IOverlayPlayer			_currentOverlayPlayer = null;
		private IPlayerAllocator		_playerAllocator = null;
		private IOverlayAllocator		_overlayAllocator = null;
		private IPlayer					_lastPlayerActivated = null;

		#endregion
		#region framework methods - Activation

		/// <summary>
		/// Subscribes to the player's state changes, activates it, then raises PlayerActivated with
		/// the player as sender; exceptions from listeners are swallowed so they cannot stop the
		/// activation.
		/// </summary>
		protected void ActivatePlayer(IPlayer player)
		{
			S.D2(PTraceConfig.DefaultTraceModule, "ActivatePlayer: " + (player==null ? "<none>" : player.ToString()));

			// Repeated activation of the same player is ignored, so it is not subscribed twice to
			// PlayerStateChanged. Passing null, or deactivating the remembered player, clears it,
			// so the next non-null player is always activated.
			if (_lastPlayerActivated == player)
			{
				S.D2(PTraceConfig.DefaultTraceModule, "skipped cause already activated");
				return;
			}
	
			_lastPlayerActivated = player;
			if (player == null)
				return;

			// Subscribed before ActivatePlayer runs, so a state change the player raises while
			// activating already refreshes the action states.
			player.PlayerStateChanged += new EventHandler(player_PlayerStateChanged);
			player.ActivatePlayer();

			if (null != _playerActivated)
			{
				try
				{
					_playerActivated.Invoke(player, EventArgs.Empty);
				}
				catch {}
			}
		}

		/// <summary>
		/// Unsubscribing with a new delegate works because delegates to the same method on the same
		/// target compare equal. Clearing the remembered player lets a later ActivatePlayer of this
		/// same player go through again.
		/// </summary>
		protected void DeactivatePlayer(IPlayer player)
		{
			if (player == null)
				return;

			player.DeactivatePlayer();
			if (_lastPlayerActivated == player)
				_lastPlayerActivated = null;
			player.PlayerStateChanged -= new EventHandler(player_PlayerStateChanged);

			if (null != _playerDeactivated)
			{
				try
				{
					_playerDeactivated.Invoke(player, EventArgs.Empty);
				}
				catch {}
			}
		}

		#endregion
		#region framework methods - Playback managemment

		/// <summary>
		/// Plays the current object on the front player; with no items both checks fail and nothing
		/// happens.
		/// </summary>
		public void StartPlayback()
		{
			if (CurrentObject == null) return;
			if (Player == null) return;
			Player.Play(CurrentObject);
		}

		/// <summary>
		/// Start must come first, since Pause acts on whatever Play has just started.
		/// </summary>
		protected void StartPlaybackPaused()
		{
			StartPlayback();
			Player.Pause();
		}

		public void StopPlayback()
		{
			if (CurrentObject == null) return;
			if (Player == null) return;
			Player.Stop();
		}

		public void PausePlayback()
		{
			if (CurrentObject == null) return;
			Player.Pause();
		}

		public void ForwardPlayback()
		{
			// not used
		}

		public void BackwardPlayback()
		{
			// not used
		}

		public void SkipNextPlayback()
		{
			if (CurrentObject == null) return;
			if (Player == null) return;
			Player.SkipForward();
		}

		public void SkipPrevPlayback()
		{
			if (CurrentObject == null) return;
			if (Player == null) return;
			Player.SkipBackward();
		}

		public bool IsPlaying()
		{
			return true;
		}

		public bool IsPaused()
		{
			return true;
		}

		/// <summary>
		/// Reads the capabilities for the object the front player itself reports, not for this
		/// process's CurrentObject.
		/// </summary>
		public bool IsSeekable()
		{
			return (Player != null) && 
				   ((Player.GetCapabilities(Player.CurrentObject) & PlayerCapabilities.Seekable) != 0);
		}

		/// <summary>
		/// Refreshes the cache from the front player when there is one; otherwise the last value
		/// read, or an empty TimeCode if none was ever read, is returned.
		/// </summary>
		public TimeCode Position
		{
			get
			{
				if (Player != null)
				{
					_position = Player.Position;
				}
				return _position; 
			}
			set
			{
				// Throws before touching the cache, also when no player is present, since
				// IsSeekable is then false.
				if(!IsSeekable())
				{
					throw new Exception("player is not seekable");
				}

				_position = value;
				
				if (Player != null)
				{
					Player.Position = _position;
				}
			}
		}

		public TimeCode Duration
		{
			get
			{
				// With no current object an empty TimeCode is returned even if an older duration
				// is cached.
				if (CurrentObject == null) return new TimeCode();
				if (Player != null)
				{
					_duration = Player.Duration;
				}
				return _duration; 
			}
		}

		public TimeCode DurationMaximum
		{
			get
			{
				if (Player != null)
				{
					return Player.DurationMaximum;
				}
				return new TimeCode(); 
			}
		}

		public bool AutoRepeat
		{
			get
			{
				return _autoRepeat;
			}
			set
			{
				_autoRepeat = value;
			}
		}

		/// <summary>
		/// Changes are forwarded only when the value really changes; overlay players chosen later
		/// receive the value in AddPlaybackObject.
		/// </summary>
		public bool OverlayEnable
		{
			get
			{
				return _overlayEnable;
			}
			set
			{
				if (value != _overlayEnable)
				{
					_overlayEnable = value;

					if (_currentOverlayPlayer != null)
					{
						_currentOverlayPlayer.OverlayEnable = value;
					}
				}
			}
		}

		public IPlayerAllocator PlayerAllocator
		{
			get
			{
				return _playerAllocator;
			}
			set
			{
				_playerAllocator = value;
			}
		}

		public IOverlayAllocator OverlayAllocator
		{
			get
			{
				return _overlayAllocator;
			}
			set
			{
				_overlayAllocator = value;
			}
		}

		public IPlayer Player
		{
			get
			{
				if (_playbackObjects.Count > 0)
				{
					return (_playbackObjects[0] as PlaybackItem).Player;
				}
				return null;
			}

			// Only selects a player already held in an item: an unknown or null player is ignored,
			// and a player that is already at the front changes nothing.
			set
			{
				PlaybackItem foundItem = GetPlaybackItemFromPlayer(value);
				if (foundItem != null)
				{
					S.D2(PTraceConfig.DefaultTraceModule, "Player item found for player " + value.Name);
					if (foundItem != _playbackObjects[0])
					{
						S.D2(PTraceConfig.DefaultTraceModule, "Change current playback item");
						ChangeCurrentPlaybackItem(foundItem);
					}
				}
			}
		}

		/// <summary>
		/// One entry per item in list order, so the current player comes first and a player holding
		/// two items appears twice; with no items an empty array is returned.
		/// </summary>
		public IPlayer[] Players
		{
			get
			{
				ArrayList l = new ArrayList();
				if ((_playbackObjects != null) && (_playbackObjects.Count > 0))
				{
					foreach (PlaybackItem p in _playbackObjects)
					{
						l.Add(p.Player);
					}
				}
				return (IPlayer[]) l.ToArray(typeof(IPlayer));
			}
		}

		/// <summary>
		/// Returns null when no allocator is set, which AddPlaybackObject takes as the cue to try
		/// an overlay player; an empty array makes it try no player and throw.
		/// </summary>
		public IPlayer[] GetPlayer(object o)
		{
			if (this.PlayerAllocator != null)
			{
				return this.PlayerAllocator.AllocatePlayer(o);
			}
			return null;
		}

		/// <summary>
		/// Reuses the front player when it is an overlay player that accepts the object, and only
		/// otherwise asks the overlay allocator; null when neither yields one.
		/// </summary>
		public IOverlayPlayer GetOverlayPlayer(object o)
		{
			if (this.Player != null)
			{
				IOverlayPlayer p;
				p = this.Player as IOverlayPlayer;
				if (p != null)
				{
					if (p.CanOverlay(o))
					{
						return p;
					}
				}
			}
			if (this.OverlayAllocator != null)
			{
				return this.OverlayAllocator.AllocateOverlay(o);
			}
			return null;
		}

		#endregion

		#region framework methods - Misc

		public void Activate(IPlayer player)
		{
			S.D2(PTraceConfig.DefaultTraceModule, " -> player " + player);
			// The item of the player given, not the last one: activating the current player (a
			// picture-in-picture clicked) again would activate the other one, whose activation
			// activates this one again, without end.
			foreach (PlaybackItem item in _playbackObjects)
			{
				if (item.Player == player)
				{
					ChangeCurrentPlaybackItem(item);
					return;
				}
			}
		}

		/// <summary>
		/// Brings the last item to the front, rotating the list right: A,B,C becomes C,A,B.
		/// </summary>
		public void ActivateNextPlayer()
		{
			if (_playbackObjects.Count > 1)
			{
				ChangeCurrentPlaybackItem(_playbackObjects[_playbackObjects.Count - 1] as PlaybackItem);
			}
		}

		/// <summary>
		/// Brings the second item to the front and then moves the item now second to the end,
		/// rotating the list left: A,B,C becomes B,A,C and then B,C,A.
		/// </summary>
		public void ActivatePrevPlayer()
		{
			S.D2(PTraceConfig.DefaultTraceModule, " -> prev player");
			if (_playbackObjects.Count > 1)
			{
				ChangeCurrentPlaybackItem(_playbackObjects[1] as PlaybackItem);
				object o = _playbackObjects[1];
				_playbackObjects.Remove(o);
				_playbackObjects.Add(o);
			}
		}

		/// <summary>
		/// Only shuts the player down; its items leave the list in player_PlayerClosed when the
		/// player raises PlayerClosed. With no items nothing happens.
		/// </summary>
		public void CloseActivePlayer()
		{
			PlaybackItem p = GetPlaybackItemFromPlayer(Player);
			if (p != null)
			{
				p.Player.ShutdownPlayer();
			}
		}

		public void ClosePlayer(IPlayer player)
		{
			PlaybackItem p = GetPlaybackItemFromPlayer(player);
			if (p != null)
			{
				p.Player.ShutdownPlayer();
			}
		}

		/// <summary>
		/// Shuts down the player of the first item whose object is the same reference as obj; an
		/// object no item holds does nothing.
		/// </summary>
		public void CloseMediaItem(object obj)
		{
			PlaybackItem p = GetPlaybackItemFromObject(obj);
			if (p != null)
			{
				p.Player.ShutdownPlayer();
			}	
		}

		#endregion

		#region Events
	
		private EventHandler _currentObjectChanged;			// CurrentObjectChanged
		/// <summary>
		/// The add and remove accessors are synchronized, so they lock on this instance while the
		/// delegate is combined or removed; the other events below follow the same pattern.
		/// </summary>
		public event EventHandler CurrentObjectChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add
			{
				_currentObjectChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove
			{
				_currentObjectChanged -= value;
			}
		}

		/// <summary>
		/// Action states are refreshed before listeners run, so they already see the Enabled values
		/// for the new front item; listener exceptions are swallowed.
		/// </summary>
		private void RaiseCurrentObjectChangedEvent() // CurrentObjectChanged
		{
			SetActionStates();
			if (_currentObjectChanged != null)
			{
				try
				{
					this._currentObjectChanged(this, EventArgs.Empty);
				}
				catch(Exception) 
				{					
					// catch all exceptions, because these exceptions may be generated by external eventhandler code
				}
			}
		}

		private PlayerProcessObjectChangeRequestEventHandler _objectChangeRequest;
		public event PlayerProcessObjectChangeRequestEventHandler ObjectChangeRequest
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add
			{
				this._objectChangeRequest = (PlayerProcessObjectChangeRequestEventHandler) Delegate.Combine(this._objectChangeRequest, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove
			{
				this._objectChangeRequest = (PlayerProcessObjectChangeRequestEventHandler) Delegate.Remove(this._objectChangeRequest, value);
			}
		}

		/// <summary>
		/// Lets listeners veto a change: a PlayerProcessNoPlayerFoundException thrown by a listener
		/// reaches the caller of AddPlaybackObject before the list changes, while any other
		/// exception is ignored.
		/// </summary>
		private void RaiseObjectChangeRequestEvent(object obj)
		{
			if (this._objectChangeRequest != null)
			{
				try
				{
					PlayerProcessObjectChangeRequestEventArgs args = new PlayerProcessObjectChangeRequestEventArgs(obj);
					this._objectChangeRequest(this, args);
				}
				catch (PlayerProcessNoPlayerFoundException ex)
				{
					throw ex;
				}
				catch (Exception) {}
			}
		}

		private EventHandler _playerStateChanged;
		public event EventHandler PlayerStateChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add
			{
				this._playerStateChanged = (EventHandler) Delegate.Combine(this._playerStateChanged, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove
			{
				this._playerStateChanged = (EventHandler) Delegate.Remove(this._playerStateChanged, value);
			}
		}

		private EventHandler _playerClosed;
		public event EventHandler PlayerClosed
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add
			{
				this._playerClosed = (EventHandler) Delegate.Combine(this._playerClosed, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove
			{
				this._playerClosed = (EventHandler) Delegate.Remove(this._playerClosed, value);
			}
		}

		private EventHandler _playerPrepared;
		public event EventHandler PlayerPrepared
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add
			{
				this._playerPrepared = (EventHandler) Delegate.Combine(this._playerPrepared, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove
			{
				this._playerPrepared = (EventHandler) Delegate.Remove(this._playerPrepared, value);
			}
		}

		private EventHandler _playerActivated;
		public event EventHandler PlayerActivated
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add
			{
				this._playerActivated = (EventHandler) Delegate.Combine(this._playerActivated, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove
			{
				this._playerActivated = (EventHandler) Delegate.Remove(this._playerActivated, value);
			}
		}

		private EventHandler _playerDeactivated;
		public event EventHandler PlayerDeactivated
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add
			{
				this._playerDeactivated = (EventHandler) Delegate.Combine(this._playerDeactivated, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove
			{
				this._playerDeactivated = (EventHandler) Delegate.Remove(this._playerDeactivated, value);
			}
		}

		#endregion

		#region actions

		private IActionModel actionStart;
		private IActionModel actionStartPaused;
		private IActionModel actionStop;
		private IActionModel actionPause;
		private IActionModel actionForward;
		private IActionModel actionBackward;
		private IActionModel actionSkipNext;
		private IActionModel actionSkipPrev;
		private IActionModel actionActivateNextPlayer;
		private IActionModel actionActivatePrevPlayer;
		private IActionModel actionCloseActivePlayer;
		private IActionModel actionAddToFavourites;
		private SnapshotAction actionSnapshot;

		private ArrayList _actions;
		/// <summary>
		/// Built once, on the first call, in a fixed order; the fields keep each action so
		/// SetActionStates can set its Enabled flag, which is why SetActionStates calls this first.
		/// </summary>
		protected override ICollection GetActions()
		{
			if (_actions == null)
			{
				_actions = new ArrayList();

				actionStart = new DefaultActionModel("Start", this, new ActionModelExecuteMethod(StartPlayback));
				_actions.Add(actionStart);
				actionStartPaused = new DefaultActionModel("StartPaused", this, new ActionModelExecuteMethod(StartPlaybackPaused));
				_actions.Add(actionStartPaused);
				actionStop = new DefaultActionModel("Stop", this, new ActionModelExecuteMethod(StopPlayback));
				_actions.Add(actionStop);
				actionPause = new DefaultActionModel("Pause", this, new ActionModelExecuteMethod(PausePlayback));
				_actions.Add(actionPause);
				actionForward = new DefaultActionModel("Forward", this, new ActionModelExecuteMethod(ForwardPlayback));
				_actions.Add(actionForward);
				actionBackward = new DefaultActionModel("Backward", this, new ActionModelExecuteMethod(BackwardPlayback));
				_actions.Add(actionBackward);
				actionSkipNext = new DefaultActionModel("SkipNext", this, new ActionModelExecuteMethod(SkipNextPlayback));
				_actions.Add(actionSkipNext);
				actionSkipPrev = new DefaultActionModel("SkipPrev", this, new ActionModelExecuteMethod(SkipPrevPlayback));
				_actions.Add(actionSkipPrev);
				actionActivateNextPlayer = new DefaultActionModel("ActivateNextPlayer", this, new ActionModelExecuteMethod(ActivateNextPlayer));
				_actions.Add(actionActivateNextPlayer);
				actionActivatePrevPlayer = new DefaultActionModel("ActivatePrevPlaye", this, new ActionModelExecuteMethod(ActivatePrevPlayer));
				_actions.Add(actionActivatePrevPlayer);
				actionCloseActivePlayer = new DefaultActionModel("CloseCurrentPlayer", this, new ActionModelExecuteMethod(CloseActivePlayer));
				_actions.Add(actionCloseActivePlayer);

				actionSnapshot = new SnapshotAction("Snapshot", this);
				_actions.Add(actionSnapshot);
				actionAddToFavourites = new AddToFavouritesAction(this);
				_actions.Add(actionAddToFavourites);
			}
			return _actions;
		}

		/// <summary>
		/// Enables each action from the front player's capability flags for CurrentObject. For
		/// example, flags Start and Pause enable Start, StartPaused and Pause but leave Stop and
		/// the skip actions disabled; with no player all of these are off.
		/// </summary>
		private void SetActionStates()
		{
			try
			{
				GetActions();
				bool playerAvailable = false;
				IPlayer player = Player;
				PlayerCapabilities playerCaps = PlayerCapabilities.Empty;
				if (player != null)
				{
					playerCaps = player.GetCapabilities(CurrentObject);

					playerAvailable = true;
				}
				actionStart.Enabled = playerAvailable && (0 != (playerCaps & PlayerCapabilities.Start));
				actionStartPaused.Enabled = playerAvailable && (0 != (playerCaps & PlayerCapabilities.Start)) && (0 != (playerCaps & PlayerCapabilities.Pause));
				actionStop.Enabled = playerAvailable && (0 != (playerCaps & PlayerCapabilities.Stop));
				actionPause.Enabled = playerAvailable && (0 != (playerCaps & PlayerCapabilities.Pause));
				// Both branches yield false, so Forward and Backward stay disabled whatever the
				// player.
				actionForward.Enabled = (playerAvailable ? false : false);
				actionBackward.Enabled = (playerAvailable ? false : false);
				actionSkipNext.Enabled = playerAvailable && (0 != (playerCaps & PlayerCapabilities.SkipForward));
				actionSkipPrev.Enabled = playerAvailable && (0 != (playerCaps & PlayerCapabilities.SkipBackward));
				// Switching players needs at least two items; with one or none both actions are
				// disabled.
				actionActivateNextPlayer.Enabled = _playbackObjects.Count > 1;
				actionActivatePrevPlayer.Enabled = _playbackObjects.Count > 1;
				actionCloseActivePlayer.Enabled = playerAvailable;

				// Enabled only when the current object resolves to a Channel, which may run a
				// descriptor lookup.
				actionAddToFavourites.Enabled = (Channel != null);
			}
			catch(Exception e)
			{
				// Any exception is logged with its stack trace, and actions set before the failing
				// step keep their new values.
				S.DERR(PTraceConfig.DefaultTraceModule, e);
				S.D2(PTraceConfig.DefaultTraceModule, e.StackTrace);
			}
		}

		#endregion

		#region player properties

		public bool IsAudioAvailable
		{
			get
			{
				// Audio state is not held here; each read and write goes to the audio control
				// process.
				return AudioControlProcess.Instance.IsAudioAvailable;
			}
		}

		public int Volume
		{
			get
			{
				return AudioControlProcess.Instance.Volume;
			}
			set
			{
				AudioControlProcess.Instance.Volume = value;
			}
		}

		public bool Mute
		{
			get
			{
				return AudioControlProcess.Instance.Mute;
			}
			set
			{
				AudioControlProcess.Instance.Mute = value;
			}
		}
		
		#endregion

		#region player handling

		/// <summary>
		/// Pairs a player with the media object it plays; objects are compared by reference in the
		/// lookups below.
		/// </summary>
		protected class PlaybackItem
		{
			private IPlayer player;
			public IPlayer Player
			{
				set
				{
					player = value;
				}
				get
				{
					return player;
				}
			}

			private object playbackItem;
			public object Item
			{
				set
				{
					playbackItem = value;
				}
				get
				{
					return playbackItem;
				}
			}
		}

		public void AddPlaybackObject(object o)
		{
			this.AddPlaybackObject(o, false);
		}

		/// <summary>
		/// A null object is ignored. Without autoPlay the new item only becomes current and
		/// activated; with it playback also starts, and a failed start counts as a failure of that
		/// player.
		/// </summary>
		public void AddPlaybackObject(object o, bool autoPlay)
		{
			if (o == null)
				return;

			S.D2(PTraceConfig.DefaultTraceModule, "AddPlaybackObject(" + o.ToString() + ")");
			
			PlaybackItem playbackItem = null;

			// In this mode an object already held is not handed to the allocator again; its
			// existing item is reused.
			if (this.OldPlayerSelectionMode)
			{
				playbackItem = GetPlaybackItemFromObject(o);
				if (playbackItem != null)
				{
					// The change request is raised first, so a listener's veto leaves the list
					// untouched; only an item not already at the front is moved.
					if (playbackItem != _playbackObjects[0])
					{
						RaiseObjectChangeRequestEvent(o);
						_playbackObjects.Remove(playbackItem);
						ChangeCurrentPlaybackItem(playbackItem);
						S.D2(PTraceConfig.DefaultTraceModule, " -> move on top");
					}
					else
					{
						S.D2(PTraceConfig.DefaultTraceModule, " -> skipped because it's already played");
					}
					return;
				}
			}

			S.D2(PTraceConfig.DefaultTraceModule, " -> check for player");
			// Null means no allocator or no player for this object, so the overlay route is taken.
			IPlayer[] players = GetPlayer(o);
			if (players == null)
			{
				S.D2(PTraceConfig.DefaultTraceModule, " -> check for overlay player");
				IOverlayPlayer overlayPlayer = GetOverlayPlayer(o);
				if (overlayPlayer == null)
				{
					throw new PlayerProcessNoPlayerFoundException();
				}
				// The overlaid object never enters the item list, so CurrentObject and Player stay
				// as they were.
				_currentOverlayPlayer = overlayPlayer;
                overlayPlayer.OverlayEnable = this.OverlayEnable;
				overlayPlayer.Overlay(o);
			}
			else
			{
				// Raised once for all candidates, before any player is prepared.
				RaiseObjectChangeRequestEvent(o);
				foreach (IPlayer player in players)
				{
					try
					{
						// Prepared before the item exists, so a player that throws here gets
						// neither an item nor subscribed handlers.
						player.PreparePlayer(o);
						playbackItem = new PlaybackItem();
						playbackItem.Player = player;
						playbackItem.Item = o;

						// Handlers are subscribed before the item becomes current, so events the
						// player raises during activation are already handled.
						player.PlaybackSkipped += _handlerPlaybackSkipped;
						player.PlayerEnding += _handlerPlayerEnding;
						player.PlayerInterrupted += _handlerPlayerInterrupted;
						player.PlayerPrepared += _handlerPlayerPrepared;
						player.PlayerClosed += _handlerPlayerClosed;
						player.CurrentObjectChanged += new EventHandler(player_CurrentObjectChanged);
	
						ChangeCurrentPlaybackItem(playbackItem);
						S.D2(PTraceConfig.DefaultTraceModule, " -> new playback item added");

						if (autoPlay)
						{
							try
							{
								this.StartPlayback();
							}
							catch (Exception)
							{
								// A failed start removes the item again and fails this player's
								// attempt, so the next player is tried.
								RemovePlaybackObject(playbackItem);
								throw;
							}
						}
					}
					catch
					{
						// wenn player.PreparePlayer exception wirft, versuche nächsten Player
						// An item already added, whose activation threw, is taken out again with its handlers,
						// and the player now in front, deactivated for it, is activated again.
						if (_playbackObjects.Contains(playbackItem))
							RemovePlaybackObject(playbackItem);
						ActivatePlayer(this.Player);
						continue;
					}
					// Only the first player that prepares and activates without throwing is used;
					// the remaining candidates are left untouched.
					return;
				}
				// Reached when every candidate failed or the allocator returned an empty array.
				throw new PlayerProcessNoPlayerFoundException();
			}
		}

		/// <summary>
		/// Handles three cases. The item already at the front changes nothing and raises no event.
		/// An item of the same player as the front item is only moved forward, because that player
		/// stays active. Any other item deactivates the front player before it is moved.
		/// </summary>
		private void ChangeCurrentPlaybackItem(PlaybackItem item)
		{
			if (item == null) 
				return;
			
			S.D2(PTraceConfig.DefaultTraceModule, "ChangeCurrentPlaybackItem(" + item.Player.ToString() + ")");
			if (_playbackObjects.Count > 0)
			{
				if (item == _playbackObjects[0])
				{
					S.D2(PTraceConfig.DefaultTraceModule, "IgnorePlayer(" + (_playbackObjects[0] as PlaybackItem).Player.ToString() + ")");
					return;
				}
				else if (item.Player == (_playbackObjects[0] as PlaybackItem).Player) 
				{
					S.D2(PTraceConfig.DefaultTraceModule, "BringToFront(" + (_playbackObjects[0] as PlaybackItem).Player.ToString() + ")");
					_playbackObjects.Remove(item);
					_playbackObjects.Insert(0, item);
					RaiseCurrentObjectChangedEvent();
					return;
				}
				else
				{
					S.D2(PTraceConfig.DefaultTraceModule, "DeactivatePlayer(" + (_playbackObjects[0] as PlaybackItem).Player.ToString() + ")");
					DeactivatePlayer((_playbackObjects[0] as PlaybackItem).Player);
				}
			}
			
			// Reordering and the CurrentObjectChanged event happen before activation, so listeners
			// see the new current object before PlayerActivated is raised.
			_playbackObjects.Remove(item);
			_playbackObjects.Insert(0, item);
			RaiseCurrentObjectChangedEvent();
			
			S.D2(PTraceConfig.DefaultTraceModule, "ActivatePlayer(" + (_playbackObjects[0] as PlaybackItem).Player.ToString() + ")");
			ActivatePlayer(item.Player);
		}

		public object CurrentObject
		{
			get
			{
				if (_playbackObjects.Count > 0)
				{
					return (_playbackObjects[0] as PlaybackItem).Item;
				}
				return null;
			} 
			set
			{
				// Setting goes through AddPlaybackObject without autoPlay, so it can throw
				// PlayerProcessNoPlayerFoundException.
				AddPlaybackObject(value);
			}
		}
    
		/// <summary>
		/// True whenever the allocator returns an array, even an empty one; overlay players are not
		/// considered.
		/// </summary>
		public bool IsPlayable(Object o)
		{
			return GetPlayer(o) != null;
		}

		/// <summary>
		/// Removes every matching item, looking first for items holding o as their object and, when
		/// none remain, for items whose player is o. For example, if player P holds items for X and
		/// Y, passing P removes both, one per pass.
		/// </summary>
		public void RemovePlaybackObject(object o)
		{
			S.D2(PTraceConfig.DefaultTraceModule, "RemovePlaybackObject(" + o.ToString() + ")");
			for (PlaybackItem item = GetPlaybackItem(o); item != null; item = GetPlaybackItem(o))
			{
				RemovePlaybackObject(item);
			}
		}

		/// <summary>
		/// The item is expected to be in the list, which therefore must not be empty. The item
		/// moving up to the front is neither activated nor announced here; callers do that with
		/// ActivatePlayer(this.Player).
		/// </summary>
		private void RemovePlaybackObject(PlaybackItem item)
		{
			S.D2(PTraceConfig.DefaultTraceModule, 
				" -> Player: " + item.Player.ToString());

			// Decided before removal, because afterwards index 0 already holds the next item.
			bool dezActivate = item == _playbackObjects[0];

			S.D2(PTraceConfig.DefaultTraceModule, " -> remove item" + (dezActivate ? " and raise event" : ""));

			// Removing a new delegate works because it compares equal to the one subscribed in
			// AddPlaybackObject.
			item.Player.CurrentObjectChanged -= new EventHandler(player_CurrentObjectChanged);
			item.Player.PlaybackSkipped -= _handlerPlaybackSkipped;
			item.Player.PlayerEnding -= _handlerPlayerEnding;
			item.Player.PlayerInterrupted -= _handlerPlayerInterrupted;
			item.Player.PlayerPrepared -= _handlerPlayerPrepared;
			item.Player.PlayerClosed -= _handlerPlayerClosed;
			_playbackObjects.Remove(item);

			if (dezActivate)
			{
				S.D2(PTraceConfig.DefaultTraceModule, "DeactivatePlayer(" + item.Player.ToString() + ")");
				DeactivatePlayer(item.Player);
			}
		}

		/// <summary>
		/// Lookup order: an item passed as is, then an item holding o as its object, then an item
		/// whose player is o.
		/// </summary>
		private PlaybackItem GetPlaybackItem(object o)
		{
			if (o == null) return null;

			if (o is PlaybackItem)
				return o as PlaybackItem;

			PlaybackItem p = GetPlaybackItemFromObject(o);
			if (p == null)
			{
				p = GetPlaybackItemFromPlayer(o as IPlayer);
			}
			return p;
		}

		/// <summary>
		/// Matches only the exact player and object pair, by reference.
		/// </summary>
		private PlaybackItem GetPlaybackItem(IPlayer player, object o)
		{
			foreach (PlaybackItem item in _playbackObjects)
			{
				if (item.Player == player && item.Item == o)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first match, which is the one nearest the front.
		/// </summary>
		private PlaybackItem GetPlaybackItemFromObject(object o)
		{
			foreach (PlaybackItem item in _playbackObjects)
			{
				if (item.Item == o)
				{
					return item;
				}
			}
			return null;
		}

		private PlaybackItem GetPlaybackItemFromPlayer(IPlayer player)
		{
			foreach (PlaybackItem item in _playbackObjects)
			{
				if (item.Player == player)
				{
					return item;
				}
			}
			return null;
		}

		#endregion


		/// <summary>
		/// True by default. When false, an object already held is sent to the allocator again and
		/// gets a further item of its own.
		/// </summary>
		private bool _oldPlayerSelectionMode = true;
		public bool OldPlayerSelectionMode
		{
			get
			{
				return _oldPlayerSelectionMode;
			}
			set
			{
				_oldPlayerSelectionMode = value;
			}
		}

		#region player event handling

		/// <summary>
		/// Acts on the first item of the ending player. With repeat on, that item's object is
		/// played again. Otherwise the front player is stopped through StopPlayback, and a player
		/// in the background is stopped directly.
		/// </summary>
		private void player_PlayerEnding(object sender, PlayerEventArgs args)
		{
			S.D2(PTraceConfig.DefaultTraceModule, "Player ending received");
			PlaybackItem item = GetPlaybackItemFromPlayer(sender as IPlayer);
			if (item != null)
			{
				if (_autoRepeat)
				{
					item.Player.Play(item.Item);
				}
				else
				{
					if (item.Player == this.Player)
					{
						this.StopPlayback();
					}
					else
					{
						item.Player.Stop();
					}
				}
			}
		}

		private void player_PlayerInterrupted(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Forwards the player's preparation to listeners, keeping the player as sender.
		/// </summary>
		private void player_PlayerPrepared(object sender, EventArgs e)
		{
			if (null != _playerPrepared)
			{
				try
				{
					_playerPrepared(sender, EventArgs.Empty);
				}
				catch {}
			}
		}

		/// <summary>
		/// Listeners are told first, while the player's items are still in the list. Then every
		/// item of that player is removed, and whatever player is now at the front is activated;
		/// with no items left, the remembered active player is cleared.
		/// </summary>
		private void player_PlayerClosed(object sender, EventArgs e)
		{
			S.D2(PTraceConfig.DefaultTraceModule, "PlayerClosed " + sender.ToString());
			
			if (null != _playerClosed)
			{
				try
				{
					_playerClosed(sender, EventArgs.Empty);
				}
				catch {}
			}

			RemovePlaybackObject(sender);
			ActivatePlayer(this.Player);
		}

		private void player_PlaybackSkipped(object sender, PlayerEventArgs args)
		{
			S.D2(PTraceConfig.DefaultTraceModule, "PlaybackSkipped " + sender.ToString());
			// Removes only the item for this exact player and object pair, so other items held by
			// the same player stay. An object that no item holds removes nothing.
			PlaybackItem item = GetPlaybackItem(sender as IPlayer, args.Data);
			if (item != null)
				RemovePlaybackObject(item);
			ActivatePlayer(this.Player);
		}

		private void player_CurrentObjectChanged(object sender, EventArgs args)
		{
			// Only the front player's changes count, and they update the object of its front item;
			// changes in background players are ignored.
			if (sender == this.Player)
			{
				PlaybackItem item = GetPlaybackItemFromPlayer(sender as IPlayer);
				if (item != null)
				{
					if (item.Item != item.Player.CurrentObject)
					{
						item.Item = item.Player.CurrentObject;
						if (item == _playbackObjects[0])
						{
							RaiseCurrentObjectChangedEvent();
						}
					}
				}
			}
		}

		private void player_PlayerStateChanged(object sender, EventArgs args)
		{
			// Refreshes the actions before listeners are told, so they read Enabled values
			// matching the new player state.
			SetActionStates();
			if (null != _playerStateChanged)
			{
				try
				{
					_playerStateChanged.Invoke(sender, EventArgs.Empty);
				}
				catch {}
			}
		}

		#endregion

		public Channel Channel
		{
			// Resolves the current object as a Channel directly, or as the first Channel found for
			// a channel descriptor; any other object, or a lookup with no result, gives null.
			get
			{
				object o = this.CurrentObject;
				if (o as Channel != null)
				{
					return o as Channel;
				}
				else if (o as IChannelDescriptor != null)
				{
					ArrayList cs = Channel.GetChannelFromChannelDescriptor(o);
					if ((cs != null) && (cs.Count > 0))
					{
						return cs[0] as Channel;
					}
				}
				return null;
			}
		}
	}
}
