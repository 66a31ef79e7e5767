/*
 * Bridges a PlayerPalette control and a TaskbarController in both directions. Messages from the
 * media program arrive as controller events and become button enable states, checked states, the
 * volume value, tooltips and Show/Hide events. Clicks on the palette go back out as controller
 * commands, but only for controls the program has subscribed. Subclasses must assign playerPalette
 * and taskbarController in their constructors and wire the controller's events to the protected
 * handlers, since the base constructor only creates the taskbar monitor. Initialize attaches
 * tooltips, and Uninitialize detaches the controller and the button handlers.
 */
using System;
using System.Windows.Forms;
using LORRETOR.UI.Palettes;

namespace LORRETOR.Taskbar.Palette
{
	public abstract class TaskbarPalette
	{
		/// <summary>
		/// Backing delegates for this class's events, raised by OnTaskbarShow, OnTaskbarHide and
		/// OnTaskbarPositionChanged.
		/// </summary>
		private VisibleChangedHandler	onShow;
		private VisibleChangedHandler	onHide;
		private EventHandler			onRefresh;

		/// <summary>
		/// Incremented by each constructor; being static, every instance logs its current value, so
		/// after a second palette is created both print (2).
		/// </summary>
		protected static int					instanceCount = 0;
		protected PlayerPalette					playerPalette;
		/// <summary>
		/// Raises PositionChanged when the taskbar turns between horizontal and vertical; created
		/// in the base constructor, before the subclass constructor reads its Position.
		/// </summary>
		protected MonitorTaskbarPosition		monitorTaskbar;
		/// <summary>
		/// Assigned by the subclass constructor; every handler here assumes both it and
		/// playerPalette are set.
		/// </summary>
		protected TaskbarController				taskbarController;

		#region TaskbarPalette public events

		public event VisibleChangedHandler Show
		{
			add
			{
				onShow += value;
			}
			remove
			{
				onShow -= value;
			}
		}

		public event VisibleChangedHandler Hide
		{
			add
			{
				onHide += value;
			}
			remove
			{
				onHide -= value;
			}
		}

		public event EventHandler Refresh
		{
			add
			{
				onRefresh += value;
			}
			remove
			{
				onRefresh -= value;
			}
		}

		#endregion // TaskbarPalette public events
		
		/// <summary>
		/// Runs before the subclass constructor body, so playerPalette and taskbarController are
		/// still null here.
		/// </summary>
		public TaskbarPalette()
		{
			++instanceCount;

			Log.Write(instanceCount, "TaskbarPalette: created");

			monitorTaskbar = new MonitorTaskbarPosition();
			monitorTaskbar.PositionChanged += new PositionChangedEventHandler(OnTaskbarPositionChanged);
		}

		public int ClientId
		{
			set
			{
				// Forwards to the controller, so it relies on the subclass constructor having set
				// taskbarController.
				Log.Write(instanceCount, "TaskbarPalette: set clientId = " + value);
				taskbarController.ClientId = value;
			}
		}

		public Control Panel
		{
			get
			{
				Log.Write(instanceCount, "TaskbarPalette: Panel requested");
				return playerPalette.GetPanel();
			}
		}

		#region TaskbarPalette public methods

		public virtual void Initialize()
		{
			Log.Write(instanceCount, "TaskbarPalette: initialize");

			taskbarController.Initialize();	
			// Tooltips are wired here rather than by subclasses, so every palette gets them once
			// Initialize runs; the controller's own Initialize does nothing.
			taskbarController.SetToolTip += new SetToolTipHandler(OnSetToolTip);
		}

		public virtual void Uninitialize(bool parentDisposing)
		{
			Log.Write(instanceCount, "TaskbarPalette: uninitialize");

			// The tooltip handler and the message receiver are detached first, so no incoming
			// message reaches the palette during the rest of the teardown.
			taskbarController.SetToolTip -= new SetToolTipHandler(OnSetToolTip);
			taskbarController.Uninitialize();

			// Only when the parent is being disposed is a TASKBAR_MODE request sent, the same
			// request a mode toggle makes.
			if (parentDisposing)
			{
				taskbarController.TaskbarMode();
			}

			// Removes every base click handler whatever its subscribe state, plus the TaskbarMode
			// handler the subclass attached; handlers only a subclass adds are removed by that
			// subclass.
			playerPalette.Play -= new EventHandler(OnStartPlaying);
			playerPalette.Stop -= new EventHandler(OnStopPlaying);
			playerPalette.Record -= new EventHandler(OnRecord);
			playerPalette.VolumeChanged -= new ValueChangedSliderHandler(OnVolumeChanged);
			playerPalette.Mute -= new EventHandler(OnVolumeMute);
			playerPalette.FastForward -= new EventHandler(OnFastForward);
			playerPalette.FastReverse -= new EventHandler(OnFastReverse);
			playerPalette.Begin -= new EventHandler(OnJumpBegin);
			playerPalette.End -= new EventHandler(OnJumpEnd);
			playerPalette.TaskbarMode -= new CheckedChangedHandler(OnTaskbarMode);
		}

		public void Ping(int clientId)
		{
			Log.Write(instanceCount, "TaskbarPalette: ping received from clientId = " + clientId);
			// The pinging client's handle becomes the controller's target for all later messages.
			taskbarController.Ping(clientId);
		}

		#endregion // TaskbarPalette public methods

		/// <summary>
		/// Maps a WM_ENABLE_BUTTON id onto the matching palette flag; ids not listed, such as
		/// NEXT_ITEM, are left to overrides. Example: STOP with lparam 0 sets EnabledStopButton to
		/// false.
		/// </summary>
		protected virtual void OnTaskbarButtonEnabled(int buttonId, bool isEnabled)
		{
			Log.Write(instanceCount, "TaskbarPalette: WM_ENABLE_BUTTON received buttonId = " + buttonId +
						" isEnabled = " + isEnabled);

			if (buttonId == (int)ControlIdsEnum.PLAY)
			{
				Log.Write(instanceCount, "TaskbarPalette: Enable PLAY button");
				playerPalette.EnabledPlayButton = isEnabled;
			}
			if (buttonId == (int)ControlIdsEnum.STOP)
			{
				Log.Write(instanceCount, "TaskbarPalette: Enable STOP button");
				playerPalette.EnabledStopButton = isEnabled;
			}
			if (buttonId == (int)ControlIdsEnum.RECORD)
			{
				Log.Write(instanceCount, "TaskbarPalette: Enable RECORD button");
				playerPalette.EnabledRecordButton = isEnabled;
			}
			if (buttonId == (int)ControlIdsEnum.VOLUME)
			{
				Log.Write(instanceCount, "TaskbarPalette: Enable VOLUME button");
				playerPalette.EnabledVolumeSlider = isEnabled;
			}
			if (buttonId == (int)ControlIdsEnum.MUTE)
			{
				Log.Write(instanceCount, "TaskbarPalette: Enable MUTE button");
				playerPalette.EnabledMuteButton = isEnabled;
			}
			if (buttonId == (int)ControlIdsEnum.FAST_FORWARD)
			{
				Log.Write(instanceCount, "TaskbarPalette: Enable FAST_FORWARD button");
				playerPalette.EnabledFastForwardButton = isEnabled;
			}
			if (buttonId == (int)ControlIdsEnum.FAST_REVERSE)
			{
				Log.Write(instanceCount, "TaskbarPalette: Enable FAST_REVERSE button");
				playerPalette.EnabledFastReverseButton = isEnabled;
			}
			if (buttonId == (int)ControlIdsEnum.JUMP_BEGIN)
			{
				Log.Write(instanceCount, "TaskbarPalette: Enable JUMP_BEGIN button");
				playerPalette.EnabledBeginButton = isEnabled;
			}
			if (buttonId == (int)ControlIdsEnum.JUMP_END)
			{
				Log.Write(instanceCount, "TaskbarPalette: Enable JUMP_END button");
				playerPalette.EnabledEndButton = isEnabled;
			}
		}

		/// <summary>
		/// Button click handlers are attached only when the media program asks for them, and a
		/// message with lparam 0 (nobody listening) detaches them again. The palette keeps one
		/// handler for a repeated subscribe message.
		/// </summary>
		protected virtual void OnTaskbarButtonSubscribe(int buttonId, bool isEnabled)
		{
			Log.Write(instanceCount, "TaskbarPalette: WM_BUTTON_SUBSCRIBE received buttonId = " + buttonId +
						" isEnabled = " + isEnabled);

			// Each id block is independent, so an id matches at most one block and an unknown id
			// falls through with nothing attached or removed.
			if (buttonId == (int)ControlIdsEnum.PLAY)
			{
				Log.Write(instanceCount, "TaskbarPalette: Subscribe PLAY button");
				if (isEnabled)
					playerPalette.Play += new EventHandler(OnStartPlaying);
				else
					playerPalette.Play -= new EventHandler(OnStartPlaying);
			}
			if (buttonId == (int)ControlIdsEnum.STOP)
			{
				Log.Write(instanceCount, "TaskbarPalette: Subscribe STOP button");
				if (isEnabled)
					playerPalette.Stop += new EventHandler(OnStopPlaying);
				else
					playerPalette.Stop -= new EventHandler(OnStopPlaying);
			}
			if (buttonId == (int)ControlIdsEnum.RECORD)
			{
				Log.Write(instanceCount, "TaskbarPalette: Subscribe RECORD button");
				if (isEnabled)
					playerPalette.Record += new EventHandler(OnRecord);
				else
					playerPalette.Record -= new EventHandler(OnRecord);
			}
			if (buttonId == (int)ControlIdsEnum.VOLUME)
			{
				Log.Write(instanceCount, "TaskbarPalette: Subscribe VOLUME button");
				if (isEnabled)
					playerPalette.VolumeChanged += new ValueChangedSliderHandler(OnVolumeChanged);
				else
					playerPalette.VolumeChanged -= new ValueChangedSliderHandler(OnVolumeChanged);
			}
			if (buttonId == (int)ControlIdsEnum.MUTE)
			{
				Log.Write(instanceCount, "TaskbarPalette: Subscribe MUTE button");
				if (isEnabled)
					playerPalette.Mute += new EventHandler(OnVolumeMute);
				else
					playerPalette.Mute -= new EventHandler(OnVolumeMute);
			}
			if (buttonId == (int)ControlIdsEnum.FAST_FORWARD)
			{
				Log.Write(instanceCount, "TaskbarPalette: Subscribe FAST_FORWARD button");
				if (isEnabled)
					playerPalette.FastForward += new EventHandler(OnFastForward);
				else
					playerPalette.FastForward -= new EventHandler(OnFastForward);
			}
			if (buttonId == (int)ControlIdsEnum.FAST_REVERSE)
			{
				Log.Write(instanceCount, "TaskbarPalette: Subscribe FAST_REVERSE button");
				if (isEnabled)
					playerPalette.FastReverse += new EventHandler(OnFastReverse);
				else
					playerPalette.FastReverse -= new EventHandler(OnFastReverse);
			}
			if (buttonId == (int)ControlIdsEnum.JUMP_BEGIN)
			{
				Log.Write(instanceCount, "TaskbarPalette: Subscribe JUMP_BEGIN button");
				if (isEnabled)
					playerPalette.Begin += new EventHandler(OnJumpBegin);
				else
					playerPalette.Begin -= new EventHandler(OnJumpBegin);
			}
			if (buttonId == (int)ControlIdsEnum.JUMP_END)
			{
				Log.Write(instanceCount, "TaskbarPalette: Subscribe JUMP_END button");
				if (isEnabled)
					playerPalette.End += new EventHandler(OnJumpEnd);
				else
					playerPalette.End -= new EventHandler(OnJumpEnd);
			}
		}

		/// <summary>
		/// Reflects state changes made in the media program; any nonzero value checks a button, and
		/// for VOLUME the value is the slider position.
		/// </summary>
		protected virtual void OnControlPropertyChanged(int controlId, int newValue)
		{
			Log.Write(instanceCount, "TaskbarPalette: WM_CONTROL_PROPERTY_CHANGED received controlId = " + controlId +
						" newValue = " + newValue);

			if (controlId == (int)ControlIdsEnum.PLAY)
			{
				Log.Write(instanceCount, "TaskbarPalette: PLAY button changed, new value = " + newValue);
				playerPalette.PlayButtonChecked = (newValue == 0) ? false : true;
			}
			if (controlId == (int)ControlIdsEnum.MUTE)
			{
				Log.Write(instanceCount, "TaskbarPalette: MUTE button changed, new value = " + newValue);
				playerPalette.MuteButtonChecked = (newValue == 0) ? false : true;
			}
			if (controlId == (int)ControlIdsEnum.VOLUME)
			{
				Log.Write(instanceCount, "TaskbarPalette: VOLUME changed, new value = " + newValue);
				// The volume handler is detached around the assignment, so if setting VolumeValue
				// raises VolumeChanged the value is not posted back as a new WM_ACTION.
				playerPalette.VolumeChanged -= new ValueChangedSliderHandler(OnVolumeChanged);
				playerPalette.VolumeValue = newValue;
				playerPalette.VolumeChanged += new ValueChangedSliderHandler(OnVolumeChanged);
			}
			if (controlId == (int)ControlIdsEnum.RECORD)
			{
				Log.Write(instanceCount, "TaskbarPalette: RECORD button changed, new value = " + newValue);
				playerPalette.RecordButtonChecked = (newValue == 0) ? false : true;
			}
		}

		/// <summary>
		/// Sets the tooltip for any of twelve control ids, including the ones only subclasses show;
		/// other ids such as VOLUME are ignored.
		/// </summary>
		private void OnSetToolTip(int controlId, string toolTip)
		{
			Log.Write(instanceCount, "TaskbarPalette: WM_SET_TOOLTIP received controlId = " + controlId +
						" toolTip = " + toolTip);

			switch (controlId)
			{
				case (int)ControlIdsEnum.PLAY:
					playerPalette.PlayToolTip = toolTip;
					break;
				case (int)ControlIdsEnum.RECORD:
					playerPalette.RecordToolTip = toolTip;
					break;
				case (int)ControlIdsEnum.MUTE:
					playerPalette.MuteToolTip = toolTip;
					break;
				case (int)ControlIdsEnum.STOP:
					playerPalette.StopToolTip = toolTip;
					break;
				case (int)ControlIdsEnum.FAST_FORWARD:
					playerPalette.FastForwardToolTip = toolTip;
					break;
				case (int)ControlIdsEnum.FAST_REVERSE:
					playerPalette.FastReverseToolTip = toolTip;
					break;
				case (int)ControlIdsEnum.NEXT_ITEM:
					playerPalette.NextItemToolTip = toolTip;
					break;
				case (int)ControlIdsEnum.PREV_ITEM:
					playerPalette.PrevItemToolTip = toolTip;
					break;
				case (int)ControlIdsEnum.JUMP_BEGIN:
					playerPalette.BeginToolTip = toolTip;
					break;
				case (int)ControlIdsEnum.JUMP_END:
					playerPalette.EndToolTip = toolTip;
					break;
				case (int)ControlIdsEnum.JUMP_FORWARD:
					playerPalette.JumpForwardToolTip = toolTip;
					break;
				case (int)ControlIdsEnum.JUMP_BACK:
					playerPalette.JumpBackToolTip = toolTip;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Relays the palette type from WM_SHOW to this palette's own Show subscribers; with none
		/// attached the message is only logged.
		/// </summary>
		protected void OnTaskbarShow(int paletteType)
		{
			Log.Write(instanceCount, "TaskbarPalette: WM_SHOW message received paletteType = " + paletteType);

			if (onShow != null)
			{
				onShow(paletteType);
			}
			else
			{
				Log.Write(instanceCount, "TaskbarPalette: WM_SHOW - sorry, event handler is NULL");
			}
		}

		protected void OnTaskbarHide(int paletteType)
		{
			Log.Write(instanceCount, "TaskbarPalette: WM_HIDE message received paletteType = " + paletteType);

			if (onHide != null)
			{
				onHide(paletteType);
			}
			else
			{
				Log.Write(instanceCount, "TaskbarPalette: WM_HIDE - sorry, event handler is NULL");
			}
		}

		/// <summary>
		/// The checked value is ignored; every toggle sends the same TASKBAR_MODE request.
		/// </summary>
		protected void OnTaskbarMode(bool newValue)
		{
			Log.Write(instanceCount, "TaskbarPalette: action MODE newValue = " + newValue);

			taskbarController.TaskbarMode();
		}

		/// <summary>
		/// Reached only while PLAY is subscribed; Play and Record pass the button's checked state
		/// read when the handler runs, while the other actions send only the control id.
		/// </summary>
		private void OnStartPlaying(object sender, EventArgs e)
		{
			Log.Write(instanceCount, "TaskbarPalette: action PLAY ");

			taskbarController.Play(playerPalette.PlayButtonChecked);
		}

		private void OnStopPlaying(object sender, EventArgs e)
		{
			Log.Write(instanceCount, "TaskbarPalette: action STOP");

			taskbarController.Stop();
		}

		private void OnRecord(object sender, EventArgs e)
		{
			Log.Write(instanceCount, "TaskbarPalette: action RECORD");

			taskbarController.Record(playerPalette.RecordButtonChecked);
		}

		private void OnVolumeChanged(int oldValue, int newValue)
		{
			Log.Write(instanceCount, "TaskbarPalette: action VOLUME CHANGE newValue = " + newValue);

			// The slider's new value goes through unchanged; oldValue is not used.
			taskbarController.Volume = newValue;
		}

		private void OnVolumeMute(object sender, EventArgs e)
		{
			Log.Write(instanceCount, "TaskbarPalette: action MUTE");

			// Sends the Mute button's checked state as 1 or 0.
			taskbarController.Mute = playerPalette.MuteButtonChecked;
		}

		private void OnFastForward(object sender, EventArgs e)
		{
			Log.Write(instanceCount, "TaskbarPalette: action FAST FORWARD");

			taskbarController.FastForward();
		}

		private void OnFastReverse(object sender, EventArgs e)
		{
			Log.Write(instanceCount, "TaskbarPalette: action FASt REVERSE");

			taskbarController.FastReverse();
		}

		private void OnJumpBegin(object sender, EventArgs e)
		{
			Log.Write(instanceCount, "TaskbarPalette: action JUMP BEGIN");

			taskbarController.JumpBegin();
		}

		private void OnJumpEnd(object sender, EventArgs e)
		{
			Log.Write(instanceCount, "TaskbarPalette: action JUMP END");

			taskbarController.JumpEnd();
		}

		/// <summary>
		/// Switches the palette to the mode for the new orientation, then raises Refresh with this
		/// palette as sender; nothing is sent to the media program.
		/// </summary>
		private void OnTaskbarPositionChanged(TaskbarPositionEnum position)
		{
			Log.Write(instanceCount, "TaskbarPalette: taskbar position changed to " +
									(position == TaskbarPositionEnum.Horizontal ? "HORIZONTAL" : "VERTICAL"));

			playerPalette.SetCurrentMode(position == TaskbarPositionEnum.Horizontal ?
											PlayerPaletteMode.TaskbarHorizontal : PlayerPaletteMode.TaskbarVertical,
											true);

			if (onRefresh != null)
			{
				onRefresh(this, new EventArgs());
			}
		}
	}
}
