/*
 * Builds the player palette's controls in code, splits its height into a fixed button row and an
 * animated drawer, and lays both out for the current PlayerPaletteMode. The mode lives in a static
 * state shared by all player palettes, so a new palette starts in the mode the last SetGlobalMode
 * chose. Clicks and check changes become the palette's keyed events. With a bridge, state setters
 * also update the taskbar palette, its buttons raise this palette's events with this palette's
 * buttons as senders, and mode changes show or hide it.
 */
using System;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Palettes
{
	/// <summary>
	/// Palette of a player: a row of buttons at the bottom (the fixed part) and above it a drawer
	/// with the current item and the timeshift bar (the animated part), open only in the Open mode.
	/// A palette made with a bridge passes its state on to the taskbar palette, raises its own
	/// events for the taskbar palette's buttons as well, and shows the taskbar palette while it is
	/// in a taskbar mode.
	/// </summary>
	public class PlayerPalette : BasePalette
	{
		/// <summary>
		/// Static keys naming each event; an event accessor and the matching control handler must
		/// use the same key.
		/// </summary>
		private static readonly object PlayEvent = new object();
		private static readonly object StopEvent = new object();
		private static readonly object RecordEvent = new object();
		private static readonly object MuteEvent = new object();
		private static readonly object VolumeChangedEvent = new object();
		private static readonly object BeginEvent = new object();
		private static readonly object EndEvent = new object();
		private static readonly object FastForwardEvent = new object();
		private static readonly object FastReverseEvent = new object();
		private static readonly object JumpBackEvent = new object();
		private static readonly object JumpForwardEvent = new object();
		private static readonly object NextItemEvent = new object();
		private static readonly object PreviousItemEvent = new object();
		private static readonly object CurrentItemEvent = new object();
		private static readonly object LanguageModeEvent = new object();
		private static readonly object InfoEvent = new object();
		private static readonly object SnapshotEvent = new object();
		private static readonly object TimeshiftPositionChangedEvent = new object();
		private static readonly object TaskbarModeEvent = new object();
		private static readonly object ClosedModeEvent = new object();

		/// <summary>
		/// Static, so CurrentMode and RestoredMode outlive any one palette and are read by every
		/// new one.
		/// </summary>
		protected static PlayerPaletteState globalPlayerState = new PlayerPaletteState();

		/// <summary>
		/// The mode this palette is laid out for; it may differ from the shared mode until
		/// SetGlobalMode or SetCurrentMode runs on this palette.
		/// </summary>
		private PlayerPaletteMode currentMode;
		private int fixedHeight;
		private int animatedHeight;
		/// <summary>
		/// Null for a stand-alone palette; every forwarding setter checks it.
		/// </summary>
		private BridgePlayerPalette bridgePlayerPalette;

		private PaletteCheckBox playButton;
		private PaletteCheckBox recordButton;
		private PaletteCheckBox muteButton;
		private PaletteCheckBox closedModeButton;
		private PaletteCheckBox taskbarModeButton;
		private GalrozaButton stopButton;
		private GalrozaButton beginButton;
		private GalrozaButton endButton;
		private GalrozaButton fastForwardButton;
		private GalrozaButton fastReverseButton;
		private GalrozaButton jumpBackButton;
		private GalrozaButton jumpForwardButton;
		private GalrozaButton nextItemButton;
		private GalrozaButton previousItemButton;
		protected GalrozaButton currentItemButton;
		private GalrozaButton languageModeButton;
		private GalrozaButton infoButton;
		private GalrozaButton snapshotButton;
		private GalrozaSlider volumeSlider;
		protected GalrozaTimeShift timeshiftControl;

		public PlayerPalette() : this(null)
		{
		}

		/// <summary>
		/// With a null bridge the palette stands alone, as it does inside the taskbar palette.
		/// </summary>
		public PlayerPalette(BridgePlayerPalette aBridgePlayerPalette)
		{
			InitializeComponent();
			// Taken before SetCurrentMode resizes mainPanel, while leftPanel.Top and
			// mainPanel.Height are still as the layout built them.
			MeasureHeights();

			// Passes true and runs before the bridge is stored, so constructing never shows or
			// hides a taskbar palette.
			SetCurrentMode(globalPlayerState.CurrentMode, true);
			bridgePlayerPalette = aBridgePlayerPalette;

			if (bridgePlayerPalette != null)
			{
				AttachBridge();
			}
			else
			{
				// No PaletteManager skins a stand-alone palette (the taskbar's), so it skins itself.
				Initialize();
			}
		}

		#region Events

		/// <summary>
		/// Each accessor hands AddEventHandler the key and the control that raises it; the
		/// control's own handler, wired in InitializeComponent, invokes that key.
		/// </summary>
		public event EventHandler Play
		{
			add { AddEventHandler(PlayEvent, playButton, value); }
			remove { RemoveEventHandler(PlayEvent, playButton, value); }
		}

		public event EventHandler Stop
		{
			add { AddEventHandler(StopEvent, stopButton, value); }
			remove { RemoveEventHandler(StopEvent, stopButton, value); }
		}

		public event EventHandler Record
		{
			add { AddEventHandler(RecordEvent, recordButton, value); }
			remove { RemoveEventHandler(RecordEvent, recordButton, value); }
		}

		public event EventHandler Mute
		{
			add { AddEventHandler(MuteEvent, muteButton, value); }
			remove { RemoveEventHandler(MuteEvent, muteButton, value); }
		}

		/// <summary>
		/// Handlers receive the slider's old and new values instead of EventArgs.
		/// </summary>
		public event ValueChangedSliderHandler VolumeChanged
		{
			add { AddEventHandler(VolumeChangedEvent, volumeSlider, value); }
			remove { RemoveEventHandler(VolumeChangedEvent, volumeSlider, value); }
		}

		public event EventHandler Begin
		{
			add { AddEventHandler(BeginEvent, beginButton, value); }
			remove { RemoveEventHandler(BeginEvent, beginButton, value); }
		}

		public event EventHandler End
		{
			add { AddEventHandler(EndEvent, endButton, value); }
			remove { RemoveEventHandler(EndEvent, endButton, value); }
		}

		public event EventHandler FastForward
		{
			add { AddEventHandler(FastForwardEvent, fastForwardButton, value); }
			remove { RemoveEventHandler(FastForwardEvent, fastForwardButton, value); }
		}

		public event EventHandler FastReverse
		{
			add { AddEventHandler(FastReverseEvent, fastReverseButton, value); }
			remove { RemoveEventHandler(FastReverseEvent, fastReverseButton, value); }
		}

		public event EventHandler JumpBack
		{
			add { AddEventHandler(JumpBackEvent, jumpBackButton, value); }
			remove { RemoveEventHandler(JumpBackEvent, jumpBackButton, value); }
		}

		public event EventHandler JumpForward
		{
			add { AddEventHandler(JumpForwardEvent, jumpForwardButton, value); }
			remove { RemoveEventHandler(JumpForwardEvent, jumpForwardButton, value); }
		}

		public event EventHandler NextItem
		{
			add { AddEventHandler(NextItemEvent, nextItemButton, value); }
			remove { RemoveEventHandler(NextItemEvent, nextItemButton, value); }
		}

		public event EventHandler PreviousItem
		{
			add { AddEventHandler(PreviousItemEvent, previousItemButton, value); }
			remove { RemoveEventHandler(PreviousItemEvent, previousItemButton, value); }
		}

		public event EventHandler CurrentItem
		{
			add { AddEventHandler(CurrentItemEvent, currentItemButton, value); }
			remove { RemoveEventHandler(CurrentItemEvent, currentItemButton, value); }
		}

		public event EventHandler LanguageMode
		{
			add { AddEventHandler(LanguageModeEvent, languageModeButton, value); }
			remove { RemoveEventHandler(LanguageModeEvent, languageModeButton, value); }
		}

		public event EventHandler Info
		{
			add { AddEventHandler(InfoEvent, infoButton, value); }
			remove { RemoveEventHandler(InfoEvent, infoButton, value); }
		}

		public event EventHandler Snapshot
		{
			add { AddEventHandler(SnapshotEvent, snapshotButton, value); }
			remove { RemoveEventHandler(SnapshotEvent, snapshotButton, value); }
		}

		/// <summary>
		/// Handlers receive the bar's start time, maximum duration and current position.
		/// </summary>
		public event TimeShiftPositionChangedEventHandler TimeshiftPositionChanged
		{
			add { AddEventHandler(TimeshiftPositionChangedEvent, timeshiftControl, value); }
			remove { RemoveEventHandler(TimeshiftPositionChangedEvent, timeshiftControl, value); }
		}

		/// <summary>
		/// CheckedChangedHandler gets only the new checked state, with no sender.
		/// </summary>
		public event CheckedChangedHandler TaskbarMode
		{
			add { AddEventHandler(TaskbarModeEvent, taskbarModeButton, value); }
			remove { RemoveEventHandler(TaskbarModeEvent, taskbarModeButton, value); }
		}

		public event CheckedChangedHandler ClosedMode
		{
			add { AddEventHandler(ClosedModeEvent, closedModeButton, value); }
			remove { RemoveEventHandler(ClosedModeEvent, closedModeButton, value); }
		}

		#endregion Events

		#region Properties

		/// <summary>
		/// Shared by all player palettes, like BasePalette.GlobalState.
		/// </summary>
		public static PlayerPaletteState GlobalPlayerState
		{
			get { return globalPlayerState; }
			// Replacing the shared state changes the mode later palettes start in; open palettes
			// keep their layout.
			set { globalPlayerState = value; }
		}

		public static bool IsTaskbarMode
		{
			// True in either taskbar orientation, read from the shared state rather than from any
			// one palette.
			get { return IsTaskbar(globalPlayerState.CurrentMode); }
		}

		/// <summary>
		/// Height of the button row, which every mode shows.
		/// </summary>
		public int FixedHeight
		{
			get { return fixedHeight; }
		}

		/// <summary>
		/// Height of the drawer above the button row, shown in the Open mode only.
		/// </summary>
		public int AnimatedHeight
		{
			get { return animatedHeight; }
		}

		/// <summary>
		/// Whether a taskbar palette answers the bridge; searched again on every call.
		/// </summary>
		public bool InstantiatedTaskbar
		{
			get { return bridgePlayerPalette != null && bridgePlayerPalette.TaskbarExists; }
		}

		public bool PlayButtonChecked
		{
			get { return playButton.Checked; }
			set
			{
				playButton.Checked = value;
				// This palette's button is set first, then the taskbar palette's, so both show the
				// same state; without a bridge only this palette changes.
				if (bridgePlayerPalette != null) bridgePlayerPalette.PlayButtonChecked = value;
			}
		}

		public bool RecordButtonChecked
		{
			get { return recordButton.Checked; }
			set
			{
				recordButton.Checked = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.RecordButtonChecked = value;
			}
		}

		public bool MuteButtonChecked
		{
			get { return muteButton.Checked; }
			set
			{
				muteButton.Checked = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.MuteButtonChecked = value;
			}
		}

		public bool TaskbarModeButtonChecked
		{
			get { return taskbarModeButton.Checked; }
			// Not forwarded to the bridge, unlike play, record and mute.
			set { taskbarModeButton.Checked = value; }
		}

		/// <summary>
		/// Moves the slider, which raises VolumeChanged when the value changes.
		/// </summary>
		public int VolumeValue
		{
			set
			{
				volumeSlider.Value = value;
				// The same value goes to the bridge so both sliders agree.
				if (bridgePlayerPalette != null) bridgePlayerPalette.VolumeValue = value;
			}
		}

		public string CurrentItemText
		{
			// Only this palette's button text changes; nothing is forwarded.
			set { currentItemButton.Text = value; }
		}

		/// <summary>
		/// Format of the current position on the timeshift bar.
		/// </summary>
		public string TimeshiftLongTimeFormat
		{
			set { timeshiftControl.CurrentPositionTimeFormat = value; }
		}

		/// <summary>
		/// Format of the start and end times of the timeshift bar.
		/// </summary>
		public string TimeshiftShortTimeFormat
		{
			set { timeshiftControl.TimeFormat = value; }
		}

		public bool EnabledPlayButton
		{
			set
			{
				// Forwarded like the other row buttons, so the taskbar copy is enabled and
				// disabled together with this one.
				playButton.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledPlayButton = value;
			}
		}

		public bool EnabledStopButton
		{
			set
			{
				stopButton.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledStopButton = value;
			}
		}

		public bool EnabledRecordButton
		{
			set
			{
				recordButton.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledRecordButton = value;
			}
		}

		public bool EnabledMuteButton
		{
			set
			{
				muteButton.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledMuteButton = value;
			}
		}

		public bool EnabledVolumeSlider
		{
			set
			{
				volumeSlider.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledVolumeSlider = value;
			}
		}

		public bool EnabledBeginButton
		{
			set
			{
				beginButton.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledBeginButton = value;
			}
		}

		public bool EnabledEndButton
		{
			set
			{
				endButton.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledEndButton = value;
			}
		}

		public bool EnabledFastForwardButton
		{
			set
			{
				fastForwardButton.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledFastForwardButton = value;
			}
		}

		public bool EnabledFastReverseButton
		{
			set
			{
				fastReverseButton.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledFastReverseButton = value;
			}
		}

		public bool EnabledJumpBackButton
		{
			set
			{
				jumpBackButton.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledJumpBackButton = value;
			}
		}

		public bool EnabledJumpForwardButton
		{
			set
			{
				jumpForwardButton.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledJumpForwardButton = value;
			}
		}

		public bool EnabledNextItemButton
		{
			set
			{
				nextItemButton.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledNextItemButton = value;
			}
		}

		public bool EnabledPreviousItemButton
		{
			set
			{
				previousItemButton.Enabled = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EnabledPreviousItemButton = value;
			}
		}

		public bool EnabledLanguageModeButton
		{
			// Not forwarded; like the info and snapshot buttons, this drawer button is shown only
			// in the Open mode.
			set { languageModeButton.Enabled = value; }
		}

		public bool EnabledPaletteInfoButton
		{
			set { infoButton.Enabled = value; }
		}

		public bool EnabledSnapshotButton
		{
			set { snapshotButton.Enabled = value; }
		}

		public string PlayToolTip
		{
			set
			{
				playButton.ToolTip = value;
				// Tooltips are passed on as they change and again in full each time the bridge is
				// shown.
				if (bridgePlayerPalette != null) bridgePlayerPalette.PlayToolTip = value;
			}
		}

		public string RecordToolTip
		{
			set
			{
				recordButton.ToolTip = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.RecordToolTip = value;
			}
		}

		public string MuteToolTip
		{
			set
			{
				muteButton.ToolTip = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.MuteToolTip = value;
			}
		}

		public string StopToolTip
		{
			set
			{
				stopButton.ToolTip = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.StopToolTip = value;
			}
		}

		public string FastForwardToolTip
		{
			set
			{
				fastForwardButton.ToolTip = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.FastForwardToolTip = value;
			}
		}

		public string FastReverseToolTip
		{
			set
			{
				fastReverseButton.ToolTip = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.FastReverseToolTip = value;
			}
		}

		public string NextItemToolTip
		{
			set
			{
				nextItemButton.ToolTip = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.NextItemToolTip = value;
			}
		}

		public string PrevItemToolTip
		{
			set
			{
				previousItemButton.ToolTip = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.PrevItemToolTip = value;
			}
		}

		public string BeginToolTip
		{
			set
			{
				beginButton.ToolTip = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.BeginToolTip = value;
			}
		}

		public string EndToolTip
		{
			set
			{
				endButton.ToolTip = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.EndToolTip = value;
			}
		}

		public string JumpForwardToolTip
		{
			set
			{
				jumpForwardButton.ToolTip = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.JumpForwardToolTip = value;
			}
		}

		public string JumpBackToolTip
		{
			set
			{
				jumpBackButton.ToolTip = value;
				if (bridgePlayerPalette != null) bridgePlayerPalette.JumpBackToolTip = value;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// The skin may change the layout, so the heights are measured again and the current
		/// mode is laid out anew.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			MeasureHeights();
			// Passes true, so laying out again after skinning never shows or hides the taskbar
			// palette.
			SetCurrentMode(currentMode, true);
		}

		public PlayerPaletteMode GetCurrentMode()
		{
			return currentMode;
		}

		/// <summary>
		/// Sets the mode of this palette and of all palettes made later. Entering a taskbar mode
		/// keeps the mode left as RestoredMode.
		/// </summary>
		public void SetGlobalMode(PlayerPaletteMode aMode)
		{
			// e.g. from Open into TaskbarHorizontal RestoredMode becomes Open; a later switch to
			// TaskbarVertical keeps Open there, since the mode left is already a taskbar one.
			if (IsTaskbar(aMode) && !IsTaskbar(globalPlayerState.CurrentMode))
			{
				globalPlayerState.RestoredMode = globalPlayerState.CurrentMode;
			}

			globalPlayerState.CurrentMode = aMode;
			// Passing false lets this call show or hide the taskbar palette; other open palettes
			// keep their layout, while palettes made later start in this mode.
			SetCurrentMode(aMode, false);
		}

		/// <summary>
		/// Lays the palette out for the mode: the drawer is open in the Open mode only. Unless
		/// doNotChangeMonitoring is true, a palette with a bridge shows the taskbar palette on
		/// entering a taskbar mode and hides it on leaving one.
		/// </summary>
		public void SetCurrentMode(PlayerPaletteMode aMode, bool doNotChangeMonitoring)
		{
			// Read before currentMode is overwritten; it decides whether leaving a taskbar mode
			// must hide the taskbar palette.
			bool wasTaskbarMode = IsTaskbar(currentMode);
			// Only Open counts as open; every other mode, taskbar modes included, shows the button
			// row alone.
			bool isOpen = (aMode == PlayerPaletteMode.Open);

			currentMode = aMode;

			// Shrinking mainPanel leaves only the button row, and the drawer controls are hidden
			// too so none shows above it.
			mainPanel.Height = fixedHeight + (isOpen ? animatedHeight : 0);
			currentItemButton.Visible = isOpen;
			timeshiftControl.Visible = isOpen;
			languageModeButton.Visible = isOpen;
			infoButton.Visible = isOpen;
			snapshotButton.Visible = isOpen;
			// Every mode but Open checks the closed mode button.
			closedModeButton.Checked = !isOpen;
			// The row is shown in every mode, which undoes any earlier ShowButtons(false).
			ShowButtons(true);

			if (doNotChangeMonitoring || bridgePlayerPalette == null)
			{
				return;
			}

			// Entering a taskbar mode, or switching between the two taskbar orientations, shows
			// the taskbar palette again; leaving both hides it; moves between other modes leave it
			// alone.
			if (IsTaskbar(aMode))
			{
				ShowBridgePlayerPalette();
			}
			else if (wasTaskbarMode)
			{
				bridgePlayerPalette.Hide();
			}
		}

		/// <summary>
		/// Raises TaskbarMode as a click on the taskbar mode button would.
		/// </summary>
		public void FireTaskbarModeChanged(bool newValue)
		{
			taskbarModeButton.SetCheckedState(newValue, true);
		}

		/// <summary>
		/// In a taskbar mode the taskbar palette is shown again with the palette's whole state.
		/// </summary>
		public void RefreshBridgePlayerPalette()
		{
			if (bridgePlayerPalette != null && IsTaskbar(currentMode))
			{
				ShowBridgePlayerPalette();
			}
		}

		/// <summary>
		/// Shows or hides the button row.
		/// </summary>
		public void ShowButtons(bool show)
		{
			// The three panels make up the row; the drawer controls keep their own visibility.
			leftPanel.Visible = show;
			centeredPanel.Visible = show;
			rightPanel.Visible = show;
		}

		public void UpdateTimeshiftControl(DateTime startTime, TimeSpan maxDuration, TimeSpan currentPosition,
			TimeSpan seekIntervalLength, bool timeshiftEnabled, string textState)
		{
			// MaxDuration first: the current position and the seek interval are clamped to it.
			timeshiftControl.StartTime = startTime;
			timeshiftControl.MaxDuration = maxDuration;
			timeshiftControl.CurrentDuration = currentPosition;
			timeshiftControl.SeekIntervalLength = seekIntervalLength;
			timeshiftControl.Interactive = timeshiftEnabled;
			timeshiftControl.StateText = textState;
		}

		private static bool IsTaskbar(PlayerPaletteMode aMode)
		{
			// Any mode other than the two taskbar ones counts as non-taskbar, Open included.
			return aMode == PlayerPaletteMode.TaskbarHorizontal || aMode == PlayerPaletteMode.TaskbarVertical;
		}

		/// <summary>
		/// The drawer is the part of the panel above the button row.
		/// </summary>
		private void MeasureHeights()
		{
			// Everything above leftPanel is drawer: e.g. a 128 high panel with leftPanel at 80
			// gives animatedHeight 80 and fixedHeight 48, so Open shows 128 and every other mode
			// 48.
			animatedHeight = leftPanel.Top;
			fixedHeight = mainPanel.Height - leftPanel.Top;
		}

		/// <summary>
		/// The bridge needs every tooltip before Show, so the buttons' tooltips are passed first.
		/// </summary>
		private void ShowBridgePlayerPalette()
		{
			bridgePlayerPalette.PlayToolTip = playButton.ToolTip;
			bridgePlayerPalette.RecordToolTip = recordButton.ToolTip;
			bridgePlayerPalette.MuteToolTip = muteButton.ToolTip;
			bridgePlayerPalette.StopToolTip = stopButton.ToolTip;
			bridgePlayerPalette.FastForwardToolTip = fastForwardButton.ToolTip;
			bridgePlayerPalette.FastReverseToolTip = fastReverseButton.ToolTip;
			bridgePlayerPalette.NextItemToolTip = nextItemButton.ToolTip;
			bridgePlayerPalette.PrevItemToolTip = previousItemButton.ToolTip;
			bridgePlayerPalette.BeginToolTip = beginButton.ToolTip;
			bridgePlayerPalette.EndToolTip = endButton.ToolTip;
			bridgePlayerPalette.JumpForwardToolTip = jumpForwardButton.ToolTip;
			bridgePlayerPalette.JumpBackToolTip = jumpBackButton.ToolTip;

			bridgePlayerPalette.Show();
		}

		/// <summary>
		/// A button used on the taskbar palette raises the same event as this palette's button.
		/// </summary>
		private void AttachBridge()
		{
			// Play, record and mute from the taskbar set this palette's box, then raise the event
			// with it as sender, so handlers see the same sender whichever palette was used.
			bridgePlayerPalette.Play += delegate(bool newValue) { OnBridgeChecked(playButton, PlayEvent, newValue); };
			bridgePlayerPalette.Record += delegate(bool newValue) { OnBridgeChecked(recordButton, RecordEvent, newValue); };
			bridgePlayerPalette.Mute += delegate(bool newValue) { OnBridgeChecked(muteButton, MuteEvent, newValue); };
			// The taskbar palette's mode button goes through this palette's own button, which
			// raises TaskbarMode as a local click would.
			bridgePlayerPalette.TaskbarMode += delegate(bool newValue) { taskbarModeButton.SetCheckedState(newValue, true); };
			bridgePlayerPalette.VolumeChanged += delegate(int oldValue, int newValue) { volumeSlider.Value = newValue; };
			// Plain buttons raise the matching event directly, keeping the taskbar's EventArgs but
			// naming this palette's button as sender.
			bridgePlayerPalette.Stop += delegate(object sender, EventArgs e) { eventsTable.Invoke(StopEvent, stopButton, e); };
			bridgePlayerPalette.Begin += delegate(object sender, EventArgs e) { eventsTable.Invoke(BeginEvent, beginButton, e); };
			bridgePlayerPalette.End += delegate(object sender, EventArgs e) { eventsTable.Invoke(EndEvent, endButton, e); };
			bridgePlayerPalette.FastForward += delegate(object sender, EventArgs e) { eventsTable.Invoke(FastForwardEvent, fastForwardButton, e); };
			bridgePlayerPalette.FastReverse += delegate(object sender, EventArgs e) { eventsTable.Invoke(FastReverseEvent, fastReverseButton, e); };
			bridgePlayerPalette.JumpBack += delegate(object sender, EventArgs e) { eventsTable.Invoke(JumpBackEvent, jumpBackButton, e); };
			bridgePlayerPalette.JumpForward += delegate(object sender, EventArgs e) { eventsTable.Invoke(JumpForwardEvent, jumpForwardButton, e); };
			bridgePlayerPalette.NextItem += delegate(object sender, EventArgs e) { eventsTable.Invoke(NextItemEvent, nextItemButton, e); };
			bridgePlayerPalette.PreviousItem += delegate(object sender, EventArgs e) { eventsTable.Invoke(PreviousItemEvent, previousItemButton, e); };
		}

		private void OnBridgeChecked(PaletteCheckBox aButton, object anEvent, bool newValue)
		{
			// The box is updated before the event is raised, so handlers reading PlayButtonChecked
			// and the like see the new state.
			aButton.Checked = newValue;
			eventsTable.Invoke(anEvent, aButton, EventArgs.Empty);
		}

		#endregion Methods

		#region Component

		/// <summary>
		/// Creates every control, places the drawer controls and those of the three row panels at
		/// fixed coordinates, and wires each control to its event key: the check boxes raise on
		/// CheckedChanged, the buttons on Click, the slider with old and new values and the
		/// timeshift bar with start, maximum and position. Layout stays suspended for the whole
		/// build and is resumed without an immediate layout pass.
		/// </summary>
		private void InitializeComponent()
		{
			playButton = new PaletteCheckBox();
			recordButton = new PaletteCheckBox();
			muteButton = new PaletteCheckBox();
			closedModeButton = new PaletteCheckBox();
			taskbarModeButton = new PaletteCheckBox();
			stopButton = new GalrozaButton();
			beginButton = new GalrozaButton();
			endButton = new GalrozaButton();
			fastForwardButton = new GalrozaButton();
			fastReverseButton = new GalrozaButton();
			jumpBackButton = new GalrozaButton();
			jumpForwardButton = new GalrozaButton();
			nextItemButton = new GalrozaButton();
			previousItemButton = new GalrozaButton();
			currentItemButton = new GalrozaButton();
			languageModeButton = new GalrozaButton();
			infoButton = new GalrozaButton();
			snapshotButton = new GalrozaButton();
			volumeSlider = new GalrozaSlider();
			timeshiftControl = new GalrozaTimeShift();

			mainPanel.SuspendLayout();

			// The drawer, above the button row; the skin names the controls by Name.
			AddControl(mainPanel, currentItemButton, "currentItemButton", 32, 8, 480, 24);
			AddControl(mainPanel, languageModeButton, "languageModeButton", 848, 8, 32, 32);
			AddControl(mainPanel, infoButton, "infoButton", 888, 8, 32, 32);
			AddControl(mainPanel, snapshotButton, "snapshotButton", 928, 8, 32, 32);
			AddControl(mainPanel, timeshiftControl, "timeshiftControl", 32, 40, 800, 32);

			// The button row.
			AddControl(leftPanel, previousItemButton, "previousItemButton", 0, 0, 40, 40);
			AddControl(leftPanel, beginButton, "beginButton", 44, 0, 40, 40);
			AddControl(leftPanel, fastReverseButton, "fastReverseButton", 88, 0, 40, 40);
			AddControl(leftPanel, jumpBackButton, "jumpBackButton", 132, 0, 40, 40);
			AddControl(centeredPanel, playButton, "playButton", 0, 0, 40, 40);
			AddControl(centeredPanel, stopButton, "stopButton", 42, 0, 40, 40);
			AddControl(centeredPanel, recordButton, "recordButton", 84, 0, 40, 40);
			AddControl(centeredPanel, jumpForwardButton, "jumpForwardButton", 126, 0, 40, 40);
			AddControl(centeredPanel, fastForwardButton, "fastForwardButton", 168, 0, 40, 40);
			AddControl(centeredPanel, endButton, "endButton", 210, 0, 40, 40);
			AddControl(rightPanel, nextItemButton, "nextItemButton", 0, 0, 40, 40);
			AddControl(rightPanel, muteButton, "muteButton", 42, 0, 40, 40);
			AddControl(rightPanel, volumeSlider, "volumeSlider", 84, 8, 48, 24);
			AddControl(rightPanel, closedModeButton, "closedModeButton", 134, 6, 28, 28);
			AddControl(rightPanel, taskbarModeButton, "taskbarModeButton", 164, 6, 28, 28);

			playButton.CheckedChanged += delegate(bool newValue) { eventsTable.Invoke(PlayEvent, playButton, EventArgs.Empty); };
			recordButton.CheckedChanged += delegate(bool newValue) { eventsTable.Invoke(RecordEvent, recordButton, EventArgs.Empty); };
			muteButton.CheckedChanged += delegate(bool newValue) { eventsTable.Invoke(MuteEvent, muteButton, EventArgs.Empty); };
			closedModeButton.CheckedChanged += delegate(bool newValue) { eventsTable.Invoke(ClosedModeEvent, newValue); };
			taskbarModeButton.CheckedChanged += delegate(bool newValue) { eventsTable.Invoke(TaskbarModeEvent, newValue); };
			stopButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(StopEvent, sender, e); };
			beginButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(BeginEvent, sender, e); };
			endButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(EndEvent, sender, e); };
			fastForwardButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(FastForwardEvent, sender, e); };
			fastReverseButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(FastReverseEvent, sender, e); };
			jumpBackButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(JumpBackEvent, sender, e); };
			jumpForwardButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(JumpForwardEvent, sender, e); };
			nextItemButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(NextItemEvent, sender, e); };
			previousItemButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(PreviousItemEvent, sender, e); };
			currentItemButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(CurrentItemEvent, sender, e); };
			languageModeButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(LanguageModeEvent, sender, e); };
			infoButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(InfoEvent, sender, e); };
			snapshotButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(SnapshotEvent, sender, e); };
			volumeSlider.ValueChanged += delegate(int oldValue, int newValue) { eventsTable.Invoke(VolumeChangedEvent, oldValue, newValue); };
			timeshiftControl.PositionChanged += delegate(DateTime start, TimeSpan max, TimeSpan current) { eventsTable.Invoke(TimeshiftPositionChangedEvent, start, max, current); };

			this.Name = "PlayerPalette";
			mainPanel.ResumeLayout(false);
		}

		/// <summary>
		/// A control stays disabled until a handler subscribes to its event.
		/// </summary>
		private static void AddControl(Control aParent, Control aControl, string aName, int x, int y, int width, int height)
		{
			aControl.Name = aName;
			aControl.Location = new System.Drawing.Point(x, y);
			aControl.Size = new System.Drawing.Size(width, height);
			// Disabled here; the Enabled properties switch each control on.
			aControl.Enabled = false;
			// TabStop off keeps keyboard focus from stepping through the palette's controls.
			aControl.TabStop = false;
			aParent.Controls.Add(aControl);
		}

		#endregion Component
	}
}
