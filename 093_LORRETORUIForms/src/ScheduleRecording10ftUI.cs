/*
 * Drives the TV-style schedule-recording form. It fills the navigators for day, start and stop
 * hour and minute, duration, frequency, format, destination and device from the controller's task
 * and from localized strings, and each Navigate handler writes the user's choice back to the
 * adapter or the task. Two flags stop the stop-time and duration handlers from reacting while the
 * form writes adapter values into those navigators. A change of destination or quality recomputes
 * the longest duration that fits in free space, refills the duration list and clamps the adapter's
 * duration. Digits typed while a time or duration navigator is navigable replace its text, within
 * a per-navigator maximum.
 */
using LORRETOR.PVR.Facade;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using BraviVia.QUASL;
using BraviVia.Translation;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;

namespace LORRETOR.UI.Forms {
	/// <summary>
	/// The adapter, scheduledRecordingController, Channel, Quality, Frequency and the change hooks
	/// come from the ScheduleRecordingUI base class; this subclass only binds them to the navigator
	/// controls.
	/// </summary>
	public class ScheduleRecording10ftUI : ScheduleRecordingUI {
		/// <summary>
		/// Upper limit for a typed number, set on entering navigable state: 999 for duration, 23
		/// for hours, 59 for minutes.
		/// </summary>
		private int maximumValue;
		private DurationParser durationParser;
		private bool ignoreCanClose;
		/// <summary>
		/// True while OnStopHourChanged or OnStopMinuteChanged write adapter values into the stop
		/// navigators, so their Navigate handlers return early and do not write the value back.
		/// </summary>
		private bool sentinel;
		/// <summary>
		/// Same guard as sentinel, but for durationNavigator_Navigate during OnDurationChanged.
		/// </summary>
		private bool durationSentinel;
		/// <summary>
		/// Set by LimitMaxDuration from free space; the stop-time handlers clamp adapter.Duration
		/// to it.
		/// </summary>
		private TimeSpan maxDuration;
		private NumericInput numericInput;
		/// <summary>
		/// Navigator that typed digits are written to; OnNumericInputChanged ignores it unless it
		/// is a navigator.
		/// </summary>
		private Control currentControl;
		private ChannelBrowserController channelFolderController;
		private System.ComponentModel.Container components;
		private GalrozaTextControl recordShowFormat;
		private GalrozaTextControl recordShowFrequency;
		private GalrozaTextControl recordShowDuration;
		private GalrozaTextControl recordShowDay;
		private GalrozaTextControl recordShowChannel;
		private GalrozaRadioButton channelButton;
		private GalrozaRadioButton doneButton;
		private GalrozaTextControl recordStartTime;
		private GalrozaTextControl recordStopTime;
		private GalrozaTextControl pcleTextControl1;
		private GalrozaTextControl pcleTextControl2;
		private Elreno.Elrivia.Controls.GalrozaNavigator dayNavigator;
		private Elreno.Elrivia.Controls.GalrozaNavigator startHourNavigator;
		private Elreno.Elrivia.Controls.GalrozaNavigator startMinuteNavigator;
		private Elreno.Elrivia.Controls.GalrozaNavigator stopHourNavigator;
		private Elreno.Elrivia.Controls.GalrozaNavigator stopMinuteNavigator;
		private Elreno.Elrivia.Controls.GalrozaNavigator durationNavigator;
		private Elreno.Elrivia.Controls.GalrozaNavigator frequencyNavigator;
		private Elreno.Elrivia.Controls.GalrozaNavigator destinationNavigator;
		private GalrozaTextControl recordShowDestination;
		private Elreno.Elrivia.Controls.GalrozaNavigator formatNavigator;
		private Elreno.Elrivia.Controls.GalrozaNavigator preferredDeviceNavigator;
		private GalrozaTextControl deviceLabel;
		private GalrozaRadioButton cancelButton;

		/// <summary>
		/// Creates the channel browser controller that Uninitialize releases by type, so the two
		/// calls must pair.
		/// </summary>
		public override void Initialize() {
			base.Initialize();
			channelFolderController = ControllerManager.GetInstance().CreateChannelBrowserController();
		}

		public override void Uninitialize() {
			// Dereferences the controller from Initialize, so Initialize must have run first.
			ControllerManager.GetInstance().ReleaseController(channelFolderController.GetType());
			base.Uninitialize();
		}

		/// <summary>
		/// The panel's controls are registered as the work area before any selection, so both
		/// SelectControl and SelectFirstWorkAreaControl can find them.
		/// </summary>
		public override void SelectDefaultControl(string aDefaultAction) {
			Navigator.AddWorkAreaControlCollection(panel);
			Control control = ControlToSelect();
			if (control != null) {
				Navigator.SelectControl(control);
				return;
			}
			Navigator.SelectFirstWorkAreaControl();
		}

		/// <summary>
		/// Skips the prompt when ignoreCanClose is set or nothing changed. Yes stores the edits and
		/// closes only if CreateTask succeeds; No discards; Cancel keeps the form open; any other
		/// result closes.
		/// </summary>
		public override bool CanClose() {
			if (ignoreCanClose) {
				return true;
			}
			if (!scheduledRecordingController.Changed) {
				return true;
			}
			string message = LanguageManager.GetInstance().GetString("MSG_SAVE_SETTINGS");
			MessageBoxResult result = SkinedMessageBox.ShowYesNoCancelDialog(GetPanel(), message);
			if (result == MessageBoxResult.FirstButton) {
				UpdateController(true);
				return CreateTask();
			}
			if (result == MessageBoxResult.SecondButton) {
				return true;
			}
			if (result == MessageBoxResult.ThirdButton) {
				return false;
			}
			return true;
		}

		protected override FormMode GetMode() { return FormMode.TenFt; }
		protected override BaseFormTopology CreateTopology() { return new InfoPip10ftTopology((BaseForm)this); }

		/// <summary>
		/// Lists are filled first. Enter and exit handlers are then attached only to the five
		/// numeric navigators, so typed digits apply to those alone.
		/// </summary>
		protected override void InitializeUIControls() {
			InitializeListBoxControllers();
			startHourNavigator.EnterNavigableState += new EventHandler(navigator_EnterNavigableState);
			startMinuteNavigator.EnterNavigableState += new EventHandler(navigator_EnterNavigableState);
			stopHourNavigator.EnterNavigableState += new EventHandler(navigator_EnterNavigableState);
			stopMinuteNavigator.EnterNavigableState += new EventHandler(navigator_EnterNavigableState);
			durationNavigator.EnterNavigableState += new EventHandler(navigator_EnterNavigableState);
			startHourNavigator.ExitNavigableState += new EventHandler(navigator_ExitNavigableState);
			startMinuteNavigator.ExitNavigableState += new EventHandler(navigator_ExitNavigableState);
			stopHourNavigator.ExitNavigableState += new EventHandler(navigator_ExitNavigableState);
			stopMinuteNavigator.ExitNavigableState += new EventHandler(navigator_ExitNavigableState);
			durationNavigator.ExitNavigableState += new EventHandler(navigator_ExitNavigableState);
		}

		/// <summary>
		/// Keys reach numericInput only while its timer runs, which starts on entering navigable
		/// state; the base handler sees every key.
		/// </summary>
		protected override void HandleKeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (numericInput != null && numericInput.TimerEnable) {
				numericInput.HandleKeys(e);
			}
			base.HandleKeyDown(sender, e);
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnChannelChanged() {
			base.OnChannelChanged();
			if (Channel == null) {
				channelButton.Text = LanguageManager.GetInstance().GetString("BROWSE_NO_CHANNEL");
				return;
			}
			channelButton.Text = Channel.DisplayName;
		}

		/// <summary>
		/// Without the sentinel, this write would run stopHourNavigator_Navigate and push the value
		/// back into the adapter along with the duration clamp.
		/// </summary>
		protected override void OnStopHourChanged() {
			sentinel = true;
			stopHourNavigator.SelectedIndex = adapter.StopHour;
			sentinel = false;
		}

		protected override void OnStopMinuteChanged() {
			sentinel = true;
			stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");
			sentinel = false;
		}

		protected override void OnDurationChanged() {
			durationSentinel = true;
			// Shows the adapter's minutes through DurationAsString; the flag keeps
			// durationNavigator_Navigate from reparsing the text.
			durationNavigator.Text = DurationAsString(adapter.DurationInMinutes);
			durationSentinel = false;
		}

		/// <summary>
		/// Rebuilds the list, then selects the translated current destination; IndexOf yields -1
		/// when it is absent.
		/// </summary>
		protected override void SetDestinations(System.Collections.ArrayList destinations) {
			base.SetDestinations(destinations);
			((IList)destinationNavigator.Model).Clear();
			foreach (string destination in destinations) {
				((IList)destinationNavigator.Model).Add(destination);
			}
			destinationNavigator.SelectedIndex = ((IList)destinationNavigator.Model).IndexOf(DestinationTranslated);
		}

		/// <summary>
		/// Reads Channel.Devices without a null check and stores short device names, which
		/// preferredDeviceNavigator_Navigate maps back to full names.
		/// </summary>
		protected override void FillDeviceList() {
			((IList)preferredDeviceNavigator.Model).Clear();
			foreach (DeviceId device in Channel.Devices) {
				string deviceName = ChannelPlayerController.TranslateFull2Small(device.DeviceName);
				((IList)preferredDeviceNavigator.Model).Add(deviceName);
			}
		}

		protected InfoPip10ftTopology InfoTopology => (InfoPip10ftTopology)Topology;

		/// <summary>
		/// Replaces the parser together with the list, so indices from durationParser keep matching
		/// list entries.
		/// </summary>
		public void RefillList(string newList) {
			((IList)durationNavigator.Model).Clear();
			durationParser = new DurationParser(newList);
			foreach (string duration in durationParser.Format) {
				((IList)durationNavigator.Model).Add(duration);
			}
		}

		private void FillDurationNavigator(string aValueList) {
			((IList)durationNavigator.Model).Clear();
			durationParser = new DurationParser(aValueList);
			foreach (string duration in durationParser.Format) {
				((IList)durationNavigator.Model).Add(duration);
			}
		}

		/// <summary>
		/// The index is the DayOfWeek value, Sunday 0 to Saturday 6, so the day list must run in
		/// that order.
		/// </summary>
		private void SetDayNavigatorSelectedIndex(System.DateTime day) {
			dayNavigator.SelectedIndex = (int)day.DayOfWeek;
		}

		private System.Windows.Forms.Control ControlToSelect() {
			if (FieldToSelect == ScheduleRecordingUI.Field.Channel) {
				return channelButton;
			}
			if (FieldToSelect == ScheduleRecordingUI.Field.Day) {
				return dayNavigator;
			}
			return null;
		}

		/// <summary>
		/// Reads the task from scheduledRecordingController, so it must be available before this
		/// runs.
		/// </summary>
		private void InitializeListBoxControllers() {
			try {
				string daysOfWeek = LanguageManager.GetInstance().GetString("DAYS_OF_WEEK");
				foreach (string day in daysOfWeek.Split(',')) {
					((IList)dayNavigator.Model).Add(day.Trim());
				}
			} catch (Exception ex) {
				// The list may be partly filled at this point; the padding loop below completes
				// it.
				PTrace.DERR("Exception cought while loading days of week: " + ex.Message + ". Falling back to system defaults");
			}
			// Pads by position with DayOfWeek names: if the localized list held 5 days, entries 5
			// and 6 become Friday and Saturday. A list with more than 7 entries is not trimmed.
			while (((ICollection)dayNavigator.Model).Count < 7) {
				((IList)dayNavigator.Model).Add(((DayOfWeek)((ICollection)dayNavigator.Model).Count).ToString());
			}
			SetDayNavigatorSelectedIndex(scheduledRecordingController.Task.StartTime);

			for (int hour = 0; hour < 24; hour++) {
				((IList)startHourNavigator.Model).Add(hour.ToString("00"));
				((IList)stopHourNavigator.Model).Add(hour.ToString("00"));
			}
			DateTime startTime = scheduledRecordingController.Task.StartTime;
			// The stop time is derived from start plus duration: a 22:30 start with 120 minutes
			// gives 00:30, so the stop hour index is 0.
			DateTime stopTime = scheduledRecordingController.Task.StartTime + scheduledRecordingController.Task.Duration;
			startHourNavigator.SelectedIndex = startTime.Hour;
			stopHourNavigator.SelectedIndex = stopTime.Hour;

			// The minute lists hold 12 entries, 00 to 55 in steps of 5. Setting Text directly lets
			// a value like 07 appear even though it is not in the list.
			for (int minute = 0; minute < 60; minute += 5) {
				((IList)startMinuteNavigator.Model).Add(minute.ToString("00"));
				((IList)stopMinuteNavigator.Model).Add(minute.ToString("00"));
			}
			startMinuteNavigator.Text = startTime.Minute.ToString("00");
			stopMinuteNavigator.Text = stopTime.Minute.ToString("00");

			FillDurationNavigator(LanguageManager.GetInstance().GetString("RECORD_NOW_DURATION.Format"));
			durationNavigator.SelectedIndex = durationParser.GetNearestIndex((int)scheduledRecordingController.Task.Duration.TotalMinutes);

			string frequencies = LanguageManager.GetInstance().GetString("RecordShowsUI.Frequency.Format");
			foreach (string frequency in frequencies.Split(',')) {
				((IList)frequencyNavigator.Model).Add(frequency);
			}
			// The frequency index is the RecordingType value, so the localized order must match
			// the enum; frequencyNavigator_Navigate casts it back.
			frequencyNavigator.SelectedIndex = (int)scheduledRecordingController.Task.Type;

			bool toDvdRecorder = scheduledRecordingController.Task.Destination == "DVDRecorder";
			string formatsKey = toDvdRecorder ? "RecordShowsUI.Quality.FormatDVD" : "RecordShowsUI.Quality.Format";
			string formats = LanguageManager.GetInstance().GetString(formatsKey);
			foreach (string format in formats.Split(',')) {
				((IList)formatNavigator.Model).Add(format);
			}
			// For the DVD recorder a nonzero quality moves down one: quality 2 selects index 1,
			// while qualities 0 and 1 both select index 0.
			int qualityIndex = (int)scheduledRecordingController.Task.Quality;
			if (toDvdRecorder && qualityIndex > 0) {
				qualityIndex--;
			}
			formatNavigator.SelectedIndex = qualityIndex;

			// Created with 3 digits; navigator_EnterNavigableState resets Count and the maximum
			// for each navigator.
			numericInput = new NumericInput();
			numericInput.Count = 3;
			numericInput.NumberChanged += new EventHandler(OnNumericInputChanged);
		}

		private void OnNumericInputChanged(object sender, System.EventArgs e) {
			// Intermediate digits are skipped; only the finished number is applied. Typing 75 into
			// a minute navigator (max 59) leaves its text unchanged, and the input restarts for
			// the next entry.
			if (numericInput.IsTempNumber) {
				return;
			}
			System.Diagnostics.Trace.WriteLine("numeric input produced " + numericInput.Number.ToString(), "NumericInput");
			Elreno.Elrivia.Controls.GalrozaNavigator navigator = currentControl as Elreno.Elrivia.Controls.GalrozaNavigator;
			if (navigator != null && numericInput.Number <= maximumValue) {
				navigator.Text = numericInput.Number.ToString("00");
			}
			numericInput.Start();
		}

		private void ControlSelectedHandler(System.Windows.Forms.Control aControl) {
			currentControl = aControl;
		}

		private void ChannelButtonClick(object sender, System.EventArgs e) {
			// Opens the TV channel folder. The current channel is preselected through the active
			// channel list of a temporary TV controller, which is released right after.
			channelFolderController.CurrentFolder = new LORRETOR.Controller.Tv.TvChannelFolder(LanguageManager.GetInstance().GetString("TV_CHANNELS"), true);
			if (Channel != null) {
				ChannelPlayerController tvController = ControllerManager.GetInstance().CreateTvController();
				channelFolderController.PreSelectItem(Channel, ChannelPlayerController.TranslateDeviceName(tvController.ActiveChannelList));
				ControllerManager.GetInstance().ReleaseController(tvController.GetType());
			}
			// Saves the current edits without creating the task, and sets ignoreCanClose so
			// leaving for channel selection does not prompt.
			UpdateController(false);
			ignoreCanClose = true;
			OnAction(MappedAction.ACTION_SELECT_CHANNEL_FOR_RECORDING);
		}

		private void DoneClick(object sender, System.EventArgs e) {
			// The form stays open when CreateTask fails.
			if (!CreateTask()) {
				return;
			}
			OnAction(MappedAction.ACTION_BACK);
		}

		private void cancelButton_Click(object sender, System.EventArgs e) {
			// Set before reloading so the close does not prompt. The reload discards edits; if it
			// fails, the failure is logged and the form still closes.
			ignoreCanClose = true;
			try {
				scheduledRecordingController.Task.ReloadInternalTask();
			} catch (ReloadInternalTaskFailedException) {
				PTrace.DERR("failed to reread task");
			}
			OnAction(MappedAction.ACTION_BACK);
		}

		private void dayNavigator_Navigate(object sender, object currentObject) {
			if (adapter == null) {
				return;
			}
			// Maps the chosen weekday to its next date. With today Wednesday (3): Friday (5) adds
			// 2 days; Monday (1) adds 7-(3-1)=5; Wednesday itself gives today, never next week.
			int selectedDay = dayNavigator.SelectedIndex;
			int today = (int)DateTime.Today.DayOfWeek;
			if (selectedDay == today) {
				adapter.Day = DateTime.Today;
				return;
			}
			if (selectedDay > today) {
				adapter.Day = DateTime.Today.AddDays(selectedDay - today);
				return;
			}
			adapter.Day = DateTime.Today.AddDays(7 - (today - selectedDay));
		}

		private void startHourNavigator_Navigate(object sender, object currentObject) {
			if (adapter == null) {
				return;
			}
			int hour = Convert.ToInt32(startHourNavigator.Text);
			// Wraps out-of-range text, so 25 becomes 01. This pass returns without changing
			// adapter.StartHour.
			if (hour >= 24) {
				hour %= 24;
				startHourNavigator.Text = hour.ToString("00");
				return;
			}
			adapter.StartHour = hour;
		}

		private void startMinuteNavigator_Navigate(object sender, object currentObject) {
			if (adapter == null) {
				return;
			}
			int minute = Convert.ToInt32(startMinuteNavigator.Text);
			if (minute >= 60) {
				minute %= 60;
				startMinuteNavigator.Text = minute.ToString("00");
				return;
			}
			adapter.StartMinute = minute;
		}

		private void stopHourNavigator_Navigate(object sender, object currentObject) {
			if (adapter == null) {
				return;
			}
			if (sentinel) {
				return;
			}
			int hour = Convert.ToInt32(stopHourNavigator.Text);
			// Unlike the start handlers, the clamp below still runs after a wrap.
			if (hour >= 24) {
				hour %= 24;
				stopHourNavigator.Text = hour.ToString("00");
			} else {
				adapter.StopHour = hour;
			}
			// When the new stop time makes the recording longer than maxDuration, the duration is
			// clamped and both stop navigators are reset from the adapter's recomputed stop time.
			if (maxDuration < adapter.Duration) {
				adapter.Duration = maxDuration;
				stopHourNavigator.SelectedIndex = adapter.StopHour;
				stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");
			}
		}

		private void stopMinuteNavigator_Navigate(object sender, object currentObject) {
			if (adapter == null) {
				return;
			}
			if (sentinel) {
				return;
			}
			int minute = Convert.ToInt32(stopMinuteNavigator.Text);
			if (minute >= 60) {
				minute %= 60;
				stopMinuteNavigator.Text = minute.ToString("00");
			} else {
				adapter.StopMinute = minute;
			}
			if (maxDuration < adapter.Duration) {
				adapter.Duration = maxDuration;
				stopHourNavigator.SelectedIndex = adapter.StopHour;
				stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");
			}
		}

		private void durationNavigator_Navigate(object sender, object currentObject) {
			if (adapter == null) {
				return;
			}
			if (durationSentinel) {
				return;
			}
			// The text 999 is reset to 0, and the adapter is left unchanged.
			if (durationNavigator.Text == "999") {
				durationNavigator.Text = "0";
				return;
			}
			// Builds a TimeSpan of the parsed minutes only; the days, hours and seconds arguments
			// are zero.
			TimeSpan duration = new TimeSpan(0, 0, DurationParser.GetTimeFromFormat(durationNavigator.Text), 0, 0);
			adapter.Duration = duration;
		}

		private void frequencyNavigator_Navigate(object sender, object currentObject) {
			Frequency = (RecordingType)frequencyNavigator.SelectedIndex;
		}

		private void formatNavigator_Navigate(object sender, object currentObject) {
			// A new quality changes the free space in minutes, so the duration list and its limit
			// are recomputed.
			Quality = IndexToRecordingQuality(formatNavigator.SelectedIndex);
			LimitMaxDuration(Quality);
		}

		private void destinationNavigator_Navigate(object sender, object currentObject) {
			// Only the localized DVD recorder label maps to DVDRecorder; every other entry becomes
			// FileWriter.
			string destination = destinationNavigator.Text.Equals(LanguageManager.GetInstance().GetString("DVDRecorder")) ? "DVDRecorder" : "FileWriter";
			bool destinationChanged = scheduledRecordingController.Task.Destination != destination;
			scheduledRecordingController.Task.Destination = destination;
			LimitMaxDuration(scheduledRecordingController.Task.Quality);
			// The limit is recomputed on every navigation, but the format list is rebuilt only
			// when the destination actually changed.
			if (destinationChanged) {
				UpdateFormatNavigator();
			}
		}

		private void UpdateFormatNavigator() {
			if (scheduledRecordingController.Task.Destination == null) {
				return;
			}
			string formats = LanguageManager.GetInstance().GetString(GetFormatValuesResourceId());
			((IList)formatNavigator.Model).Clear();
			int formatCount = 0;
			foreach (string format in formats.Split(',')) {
				formatCount++;
				((IList)formatNavigator.Model).Add(format);
			}
			// The index is mapped as at startup: for the DVD recorder a nonzero quality is shifted
			// down by one. When that index lies just past the end of the new list, that quality has
			// no entry, so it falls back to the default value before the selection is set.
			int qualityIndex = (int)scheduledRecordingController.Task.Quality;
			if (scheduledRecordingController.Task.Destination == "DVDRecorder" && qualityIndex > 0) {
				qualityIndex--;
			}
			// Example: 3 formats and a mapped index of 3 is past the end, so the default quality
			// is used instead.
			if (formatCount == qualityIndex) {
				scheduledRecordingController.Task.Quality = default(RecordingQuality);
				qualityIndex = (int)scheduledRecordingController.Task.Quality;
			}
			formatNavigator.SelectedIndex = qualityIndex;
			LimitMaxDuration(Quality);
		}

		/// <summary>
		/// Takes the free DVD or disk space for the quality, converts it to a duration list through
		/// CaptureDuration, replaces the duration navigator and parser, clamps adapter's duration,
		/// and shows the maximum in the info title. It does nothing when there is no destination.
		/// </summary>
		private void LimitMaxDuration(LORRETOR.Controller.ChannelPlayer.RecordingQuality quality) {
			if (scheduledRecordingController.Task.Destination == null) {
				return;
			}
			RecordingDiscSpace discSpace = new RecordingDiscSpace();
			maxDuration = scheduledRecordingController.Task.Destination.Equals("DVDRecorder") ? discSpace.GetFreeDVDSpace(quality) : discSpace.GetFreeHDSpace(quality);
			CaptureDuration captureDuration = new CaptureDuration();
			string durations = captureDuration.SetupCapSize((int)maxDuration.TotalMinutes, false);
			FillDurationNavigator(durations);
			if (maxDuration.TotalMinutes < adapter.DurationInMinutes) {
				adapter.Duration = maxDuration;
			}
			string titleFormat = LanguageManager.GetInstance().GetString("maxDurationOnTarget");
			InfoTopology.SetInfoTitle(string.Format(titleFormat, maxDuration.ToString()));
		}

		private void preferredDeviceNavigator_Navigate(object sender, object currentObject) {
			// Turns the short display name back into the full device name and looks it up on the
			// task's channel.
			string deviceName = TranslateSmall2Full(preferredDeviceNavigator.Text);
			scheduledRecordingController.Task.PreferredDevice = scheduledRecordingController.Task.ChannelItem.GetDeviceByName(deviceName);
		}

		private void durationNavigator_ClickNext(object sender, System.EventArgs e) {
			// When the adapter's duration is not exactly a list value, the nearest index is
			// reduced by one before selecting.
			int index = durationParser.GetNearestIndex(adapter.DurationInMinutes);
			if (durationParser.GetNearestDurationValue(adapter.DurationInMinutes) != adapter.DurationInMinutes) {
				index--;
			}
			durationNavigator.SelectedIndex = index;
		}

		private void durationNavigator_ClickPrevious(object sender, System.EventArgs e) {
			// Selects the nearest index unchanged, with no adjustment.
			int index = durationParser.GetNearestIndex(adapter.DurationInMinutes);
			durationNavigator.SelectedIndex = index;
		}

		private void minute_ClickNext(object sender, System.EventArgs e) {
			Elreno.Elrivia.Controls.GalrozaNavigator navigator = sender as Elreno.Elrivia.Controls.GalrozaNavigator;
			if (navigator == null) {
				return;
			}
			// Rounds down to a list entry: 07 gives index 1 (05).
			int index = Convert.ToInt32(navigator.Text) / 5;
			navigator.SelectedIndex = index;
		}

		private void minute_ClickPrev(object sender, System.EventArgs e) {
			Elreno.Elrivia.Controls.GalrozaNavigator navigator = sender as Elreno.Elrivia.Controls.GalrozaNavigator;
			if (navigator == null) {
				return;
			}
			// Rounds up when the text is not a multiple of 5: 07 gives index 2 (10), while 57
			// gives 12, which is past the 12-entry list and wraps to 0.
			int index = Convert.ToInt32(navigator.Text) / 5;
			if ((index * 5).ToString("00") != navigator.Text) {
				index++;
				if (index >= ((ICollection)navigator.Model).Count) {
					index = 0;
				}
			}
			navigator.SelectedIndex = index;
		}

		/// <summary>
		/// Leaving navigable state moves focus along start hour, start minute, stop hour, stop
		/// minute, then duration. navigator_ExitNavigableState stops the numeric input on the same
		/// events.
		/// </summary>
		private void startHourNavigator_ExitNavigableState(object sender, System.EventArgs e) {
			Navigator.SelectControl(startMinuteNavigator);
		}

		private void startMinuteNavigator_ExitNavigableState(object sender, System.EventArgs e) {
			Navigator.SelectControl(stopHourNavigator);
		}

		private void stopHourNavigator_ExitNavigableState(object sender, System.EventArgs e) {
			Navigator.SelectControl(stopMinuteNavigator);
		}

		private void stopMinuteNavigator_ExitNavigableState(object sender, System.EventArgs e) {
			Navigator.SelectControl(durationNavigator);
		}

		/// <summary>
		/// Clears Navigable on leaving, so a navigator is not left editable without focus.
		/// </summary>
		private void navigator_Leave(object sender, System.EventArgs e) {
			Elreno.Elrivia.Controls.GalrozaNavigator navigator = sender as Elreno.Elrivia.Controls.GalrozaNavigator;
			if (navigator == null) {
				return;
			}
			if (navigator.Navigable) {
				navigator.Navigable = false;
			}
		}

		/// <summary>
		/// Sets the digit count and maximum for the navigator, then starts input: three digits up
		/// to 999 for duration, two digits up to 23 for hours, two up to 59 for minutes.
		/// </summary>
		private void navigator_EnterNavigableState(object sender, System.EventArgs e) {
			Elreno.Elrivia.Controls.GalrozaNavigator navigator = sender as Elreno.Elrivia.Controls.GalrozaNavigator;
			if (navigator == null) {
				return;
			}
			if (navigator == durationNavigator) {
				numericInput.Count = 3;
				maximumValue = 999;
			} else {
				numericInput.Count = 2;
				if (navigator == startHourNavigator || navigator == stopHourNavigator) {
					maximumValue = 23;
				} else {
					maximumValue = 59;
				}
			}
			numericInput.Start();
		}

		private void navigator_ExitNavigableState(object sender, System.EventArgs e) {
			numericInput.Stop();
		}

		protected override void OnPreferredDeviceChanged() {
			// Selects the short form of the preferred device; IndexOf gives -1 when it is not in
			// the list.
			string deviceName = ChannelPlayerController.TranslateFull2Small(PreferredDevice);
			preferredDeviceNavigator.SelectedIndex = ((IList)preferredDeviceNavigator.Model).IndexOf(deviceName);
		}

		/// <summary>
		/// Creates the controls, places them on the panel and wires Click, Leave and Navigate
		/// handlers. The numeric-input enter and exit handlers are attached in InitializeUIControls
		/// instead.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScheduleRecording10ftUI));
			channelButton = new GalrozaRadioButton();
			recordShowFormat = new GalrozaTextControl();
			recordShowFrequency = new GalrozaTextControl();
			recordShowDuration = new GalrozaTextControl();
			recordStartTime = new GalrozaTextControl();
			recordShowDay = new GalrozaTextControl();
			recordShowChannel = new GalrozaTextControl();
			doneButton = new GalrozaRadioButton();
			recordStopTime = new GalrozaTextControl();
			pcleTextControl1 = new GalrozaTextControl();
			pcleTextControl2 = new GalrozaTextControl();
			dayNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
			startHourNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
			startMinuteNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
			stopHourNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
			stopMinuteNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
			durationNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
			frequencyNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
			formatNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
			recordShowDestination = new GalrozaTextControl();
			destinationNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
			cancelButton = new GalrozaRadioButton();
			preferredDeviceNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
			deviceLabel = new GalrozaTextControl();
			panel.SuspendLayout();
			SuspendLayout();
			// 
			// panel
			// 
			panel.BackColor = Color.Brown;
			panel.Controls.Add(deviceLabel);
			panel.Controls.Add(preferredDeviceNavigator);
			panel.Controls.Add(cancelButton);
			panel.Controls.Add(destinationNavigator);
			panel.Controls.Add(recordShowDestination);
			panel.Controls.Add(formatNavigator);
			panel.Controls.Add(frequencyNavigator);
			panel.Controls.Add(durationNavigator);
			panel.Controls.Add(stopMinuteNavigator);
			panel.Controls.Add(stopHourNavigator);
			panel.Controls.Add(startMinuteNavigator);
			panel.Controls.Add(startHourNavigator);
			panel.Controls.Add(dayNavigator);
			panel.Controls.Add(pcleTextControl2);
			panel.Controls.Add(pcleTextControl1);
			panel.Controls.Add(recordStopTime);
			panel.Controls.Add(doneButton);
			panel.Controls.Add(channelButton);
			panel.Controls.Add(recordShowFormat);
			panel.Controls.Add(recordShowFrequency);
			panel.Controls.Add(recordShowDuration);
			panel.Controls.Add(recordStartTime);
			panel.Controls.Add(recordShowDay);
			panel.Controls.Add(recordShowChannel);
			panel.Location = new Point(16, 14);
			panel.Name = "panel";
			panel.Size = new Size(608, 522);
			// 
			// channelButton
			// 
			channelButton.BackColor = Color.Transparent;
			channelButton.CaptionAntiAlias = GalrozaTextAntiAlias.Video;
			channelButton.CaptionHorizontalAlign = StringAlignment.Center;
			channelButton.CaptionStretchMode = GalrozaTextStretchModes.Normal;
			channelButton.Checked = false;
			channelButton.ClickSound = "";
			channelButton.ControlID = "13";
			channelButton.DoubleBuffer = false;
			channelButton.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			channelButton.ForeColor = Color.White;
			channelButton.ForeColorChecked = Color.White;
			channelButton.ForeColorDisabled = Color.White;
			channelButton.ForeColorDisabledChecked = Color.White;
			channelButton.ForeColorDown = Color.White;
			channelButton.ForeColorDownChecked = Color.White;
			channelButton.ForeColorMouseOver = Color.White;
			channelButton.ForeColorMouseOverChecked = Color.White;
			channelButton.GotFocusSound = "";
			channelButton.HotkeyUnderline = false;
			channelButton.IgnoreArrowKeys = true;
			channelButton.ImageChecked = null;
			channelButton.ImageCheckedDisabled = null;
			channelButton.ImageCheckedDown = null;
			channelButton.ImageCheckedMouseOver = null;
			channelButton.ImageDisabled = null;
			channelButton.ImageDown = null;
			channelButton.ImageMouseOver = null;
			channelButton.ImageNormal = null;
			channelButton.ImageStretch = true;
			channelButton.Location = new Point(224, 72);
			channelButton.LostFocusSound = "";
			channelButton.Name = "channelButton";
			channelButton.Size = new Size(100, 30);
			channelButton.TabIndex = 12;
			channelButton.Click += new EventHandler(ChannelButtonClick);
			// 
			// recordShowFormat
			// 
			recordShowFormat.AntiAlias = GalrozaTextAntiAlias.Video;
			recordShowFormat.BackColor = Color.Transparent;
			recordShowFormat.CaptionScale = new Size(1000, 1000);
			recordShowFormat.ControlID = "9";
			recordShowFormat.DoubleBuffer = true;
			recordShowFormat.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			recordShowFormat.ForeColor = Color.White;
			recordShowFormat.HorizontalAlign = StringAlignment.Far;
			recordShowFormat.Location = new Point(48, 344);
			recordShowFormat.MaxVisibleLines = 1;
			recordShowFormat.Name = "recordShowFormat";
			recordShowFormat.Offset = new Point(0, 0);
			recordShowFormat.Size = new Size(130, 26);
			recordShowFormat.StretchMode = GalrozaTextStretchModes.Normal;
			recordShowFormat.TabIndex = 0;
			recordShowFormat.TabStop = false;
			recordShowFormat.Text = "Format:";
			recordShowFormat.TextTransparency = 0.5;
			recordShowFormat.VerticalAlign = StringAlignment.Center;
			// 
			// recordShowFrequency
			// 
			recordShowFrequency.AntiAlias = GalrozaTextAntiAlias.Video;
			recordShowFrequency.BackColor = Color.Transparent;
			recordShowFrequency.CaptionScale = new Size(1000, 1000);
			recordShowFrequency.ControlID = "8";
			recordShowFrequency.DoubleBuffer = true;
			recordShowFrequency.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			recordShowFrequency.ForeColor = Color.White;
			recordShowFrequency.HorizontalAlign = StringAlignment.Far;
			recordShowFrequency.Location = new Point(48, 304);
			recordShowFrequency.MaxVisibleLines = 1;
			recordShowFrequency.Name = "recordShowFrequency";
			recordShowFrequency.Offset = new Point(0, 0);
			recordShowFrequency.Size = new Size(130, 26);
			recordShowFrequency.StretchMode = GalrozaTextStretchModes.Normal;
			recordShowFrequency.TabIndex = 0;
			recordShowFrequency.TabStop = false;
			recordShowFrequency.Text = "Frequency:";
			recordShowFrequency.TextTransparency = 0.5;
			recordShowFrequency.VerticalAlign = StringAlignment.Center;
			// 
			// recordShowDuration
			// 
			recordShowDuration.AntiAlias = GalrozaTextAntiAlias.Video;
			recordShowDuration.BackColor = Color.Transparent;
			recordShowDuration.CaptionScale = new Size(1000, 1000);
			recordShowDuration.ControlID = "7";
			recordShowDuration.DoubleBuffer = true;
			recordShowDuration.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			recordShowDuration.ForeColor = Color.White;
			recordShowDuration.HorizontalAlign = StringAlignment.Far;
			recordShowDuration.Location = new Point(48, 248);
			recordShowDuration.MaxVisibleLines = 1;
			recordShowDuration.Name = "recordShowDuration";
			recordShowDuration.Offset = new Point(0, 0);
			recordShowDuration.Size = new Size(130, 26);
			recordShowDuration.StretchMode = GalrozaTextStretchModes.Normal;
			recordShowDuration.TabIndex = 0;
			recordShowDuration.TabStop = false;
			recordShowDuration.Text = "Duration:";
			recordShowDuration.TextTransparency = 0.5;
			recordShowDuration.VerticalAlign = StringAlignment.Center;
			// 
			// recordStartTime
			// 
			recordStartTime.AntiAlias = GalrozaTextAntiAlias.Video;
			recordStartTime.BackColor = Color.Transparent;
			recordStartTime.CaptionScale = new Size(1000, 1000);
			recordStartTime.ControlID = "5";
			recordStartTime.DoubleBuffer = true;
			recordStartTime.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			recordStartTime.ForeColor = Color.White;
			recordStartTime.HorizontalAlign = StringAlignment.Far;
			recordStartTime.Location = new Point(48, 152);
			recordStartTime.MaxVisibleLines = 1;
			recordStartTime.Name = "recordStartTime";
			recordStartTime.Offset = new Point(0, 0);
			recordStartTime.Size = new Size(130, 26);
			recordStartTime.StretchMode = GalrozaTextStretchModes.Normal;
			recordStartTime.TabIndex = 0;
			recordStartTime.TabStop = false;
			recordStartTime.Text = "Start time:";
			recordStartTime.TextTransparency = 0.5;
			recordStartTime.VerticalAlign = StringAlignment.Center;
			// 
			// recordShowDay
			// 
			recordShowDay.AntiAlias = GalrozaTextAntiAlias.Video;
			recordShowDay.BackColor = Color.Transparent;
			recordShowDay.CaptionScale = new Size(1000, 1000);
			recordShowDay.ControlID = "4";
			recordShowDay.DoubleBuffer = true;
			recordShowDay.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			recordShowDay.ForeColor = Color.White;
			recordShowDay.HorizontalAlign = StringAlignment.Far;
			recordShowDay.Location = new Point(48, 112);
			recordShowDay.MaxVisibleLines = 1;
			recordShowDay.Name = "recordShowDay";
			recordShowDay.Offset = new Point(0, 0);
			recordShowDay.Size = new Size(130, 26);
			recordShowDay.StretchMode = GalrozaTextStretchModes.Normal;
			recordShowDay.TabIndex = 0;
			recordShowDay.TabStop = false;
			recordShowDay.Text = "Day:";
			recordShowDay.TextTransparency = 0.5;
			recordShowDay.VerticalAlign = StringAlignment.Center;
			// 
			// recordShowChannel
			// 
			recordShowChannel.AntiAlias = GalrozaTextAntiAlias.Video;
			recordShowChannel.BackColor = Color.Transparent;
			recordShowChannel.CaptionScale = new Size(1000, 1000);
			recordShowChannel.ControlID = "3";
			recordShowChannel.DoubleBuffer = true;
			recordShowChannel.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			recordShowChannel.ForeColor = Color.White;
			recordShowChannel.HorizontalAlign = StringAlignment.Far;
			recordShowChannel.Location = new Point(48, 72);
			recordShowChannel.MaxVisibleLines = 1;
			recordShowChannel.Name = "recordShowChannel";
			recordShowChannel.Offset = new Point(0, 0);
			recordShowChannel.Size = new Size(130, 26);
			recordShowChannel.StretchMode = GalrozaTextStretchModes.Normal;
			recordShowChannel.TabIndex = 0;
			recordShowChannel.Text = "Channel:";
			recordShowChannel.TextTransparency = 0.5;
			recordShowChannel.VerticalAlign = StringAlignment.Center;
			// 
			// doneButton
			// 
			doneButton.BackColor = Color.Transparent;
			doneButton.CaptionAntiAlias = GalrozaTextAntiAlias.Video;
			doneButton.CaptionStretchMode = GalrozaTextStretchModes.Normal;
			doneButton.Checked = false;
			doneButton.ClickSound = "";
			doneButton.ControlID = "22";
			doneButton.DoubleBuffer = false;
			doneButton.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			doneButton.ForeColor = Color.White;
			doneButton.ForeColorChecked = Color.White;
			doneButton.ForeColorDisabled = Color.White;
			doneButton.ForeColorDisabledChecked = Color.White;
			doneButton.ForeColorDown = Color.White;
			doneButton.ForeColorDownChecked = Color.White;
			doneButton.ForeColorMouseOver = Color.White;
			doneButton.ForeColorMouseOverChecked = Color.White;
			doneButton.GotFocusSound = "";
			doneButton.HotkeyUnderline = false;
			doneButton.IgnoreArrowKeys = true;
			doneButton.ImageChecked = null;
			doneButton.ImageCheckedDisabled = null;
			doneButton.ImageCheckedDown = null;
			doneButton.ImageCheckedMouseOver = null;
			doneButton.ImageDisabled = null;
			doneButton.ImageDown = null;
			doneButton.ImageMouseOver = null;
			doneButton.ImageNormal = null;
			doneButton.ImageStretch = true;
			doneButton.Location = new Point(224, 488);
			doneButton.LostFocusSound = "";
			doneButton.Name = "doneButton";
			doneButton.Size = new Size(100, 30);
			doneButton.TabIndex = 23;
			doneButton.Text = "OK";
			doneButton.Click += new EventHandler(DoneClick);
			// 
			// recordStopTime
			// 
			recordStopTime.AntiAlias = GalrozaTextAntiAlias.Video;
			recordStopTime.BackColor = Color.Transparent;
			recordStopTime.CaptionScale = new Size(1000, 1000);
			recordStopTime.ControlID = "6";
			recordStopTime.DoubleBuffer = true;
			recordStopTime.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			recordStopTime.ForeColor = Color.White;
			recordStopTime.HorizontalAlign = StringAlignment.Far;
			recordStopTime.Location = new Point(48, 192);
			recordStopTime.MaxVisibleLines = 1;
			recordStopTime.Name = "recordStopTime";
			recordStopTime.Offset = new Point(0, 0);
			recordStopTime.Size = new Size(130, 26);
			recordStopTime.StretchMode = GalrozaTextStretchModes.Normal;
			recordStopTime.TabIndex = 0;
			recordStopTime.TabStop = false;
			recordStopTime.Text = "Stop time:";
			recordStopTime.TextTransparency = 0.5;
			recordStopTime.VerticalAlign = StringAlignment.Center;
			// 
			// pcleTextControl1
			// 
			pcleTextControl1.AntiAlias = GalrozaTextAntiAlias.Video;
			pcleTextControl1.BackColor = Color.Transparent;
			pcleTextControl1.CaptionScale = new Size(1000, 1000);
			pcleTextControl1.ControlID = "10";
			pcleTextControl1.DoubleBuffer = true;
			pcleTextControl1.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			pcleTextControl1.ForeColor = Color.White;
			pcleTextControl1.HorizontalAlign = StringAlignment.Center;
			pcleTextControl1.Location = new Point(325, 174);
			pcleTextControl1.MaxVisibleLines = 1;
			pcleTextControl1.Name = "pcleTextControl1";
			pcleTextControl1.Offset = new Point(0, 0);
			pcleTextControl1.Size = new Size(20, 26);
			pcleTextControl1.StretchMode = GalrozaTextStretchModes.Normal;
			pcleTextControl1.TabIndex = 9;
			pcleTextControl1.Text = ":";
			pcleTextControl1.TextTransparency = 1D;
			pcleTextControl1.VerticalAlign = StringAlignment.Center;
			// 
			// pcleTextControl2
			// 
			pcleTextControl2.AntiAlias = GalrozaTextAntiAlias.Video;
			pcleTextControl2.BackColor = Color.Transparent;
			pcleTextControl2.CaptionScale = new Size(1000, 1000);
			pcleTextControl2.ControlID = "11";
			pcleTextControl2.DoubleBuffer = true;
			pcleTextControl2.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			pcleTextControl2.ForeColor = Color.White;
			pcleTextControl2.HorizontalAlign = StringAlignment.Center;
			pcleTextControl2.Location = new Point(326, 216);
			pcleTextControl2.MaxVisibleLines = 1;
			pcleTextControl2.Name = "pcleTextControl2";
			pcleTextControl2.Offset = new Point(0, 0);
			pcleTextControl2.Size = new Size(20, 26);
			pcleTextControl2.StretchMode = GalrozaTextStretchModes.Normal;
			pcleTextControl2.TabIndex = 10;
			pcleTextControl2.Text = ":";
			pcleTextControl2.TextTransparency = 1D;
			pcleTextControl2.VerticalAlign = StringAlignment.Center;
			// 
			// dayNavigator
			// 
			dayNavigator.BackColor = Color.Transparent;
			dayNavigator.BackgroundImage = ((Image)(resources.GetObject("dayNavigator.BackgroundImage")));
			dayNavigator.BgImageDisabled = ((Image)(resources.GetObject("dayNavigator.BgImageDisabled")));
			dayNavigator.BgImageFocused = ((Image)(resources.GetObject("dayNavigator.BgImageFocused")));
			dayNavigator.BgImageMouseOver = ((Image)(resources.GetObject("dayNavigator.BgImageMouseOver")));
			dayNavigator.BgImageNormal = ((Image)(resources.GetObject("dayNavigator.BgImageNormal")));
			dayNavigator.ButtonNextImage = ((Image)(resources.GetObject("dayNavigator.ButtonNextImage")));
			dayNavigator.ButtonNextImageDisabled = ((Image)(resources.GetObject("dayNavigator.ButtonNextImageDisabled")));
			dayNavigator.ButtonNextImageDown = ((Image)(resources.GetObject("dayNavigator.ButtonNextImageDown")));
			dayNavigator.ButtonNextImageOver = ((Image)(resources.GetObject("dayNavigator.ButtonNextImageOver")));
			dayNavigator.ButtonPrevImage = ((Image)(resources.GetObject("dayNavigator.ButtonPrevImage")));
			dayNavigator.ButtonPrevImageDisabled = ((Image)(resources.GetObject("dayNavigator.ButtonPrevImageDisabled")));
			dayNavigator.ButtonPrevImageDown = ((Image)(resources.GetObject("dayNavigator.ButtonPrevImageDown")));
			dayNavigator.ButtonPrevImageOver = ((Image)(resources.GetObject("dayNavigator.ButtonPrevImageOver")));
			dayNavigator.CircularNavigation = true;
			dayNavigator.ControlID = "14";
			dayNavigator.DoubleBuffer = true;
			dayNavigator.Font = new Font("Verdana", 18F, FontStyle.Bold);
			dayNavigator.ForeColor = Color.White;
			dayNavigator.IgnoreArrowKeys = true;
			dayNavigator.ItemArea = ((RectangleF)(resources.GetObject("dayNavigator.ItemArea")));
			dayNavigator.Location = new Point(216, 104);
			dayNavigator.Name = "dayNavigator";
			dayNavigator.Navigable = false;
			dayNavigator.NextArea = ((RectangleF)(resources.GetObject("dayNavigator.NextArea")));
			dayNavigator.NextKeys = new Keys[] { Keys.Down, Keys.Right };
			dayNavigator.PrevArea = ((RectangleF)(resources.GetObject("dayNavigator.PrevArea")));
			dayNavigator.PrevKeys = new Keys[] { Keys.Up, Keys.Left };
			dayNavigator.SelectedIndex = -1;
			dayNavigator.TabIndex = 13;
			dayNavigator.Text = "dayNavigator";
			dayNavigator.Leave += new EventHandler(navigator_Leave);
			dayNavigator.Navigate += new NavigateHandler(dayNavigator_Navigate);
			// 
			// startHourNavigator
			// 
			startHourNavigator.BackColor = Color.Transparent;
			startHourNavigator.BackgroundImage = ((Image)(resources.GetObject("startHourNavigator.BackgroundImage")));
			startHourNavigator.BgImageDisabled = ((Image)(resources.GetObject("startHourNavigator.BgImageDisabled")));
			startHourNavigator.BgImageFocused = ((Image)(resources.GetObject("startHourNavigator.BgImageFocused")));
			startHourNavigator.BgImageMouseOver = ((Image)(resources.GetObject("startHourNavigator.BgImageMouseOver")));
			startHourNavigator.BgImageNormal = ((Image)(resources.GetObject("startHourNavigator.BgImageNormal")));
			startHourNavigator.ButtonNextImage = ((Image)(resources.GetObject("startHourNavigator.ButtonNextImage")));
			startHourNavigator.ButtonNextImageDisabled = ((Image)(resources.GetObject("startHourNavigator.ButtonNextImageDisabled")));
			startHourNavigator.ButtonNextImageDown = ((Image)(resources.GetObject("startHourNavigator.ButtonNextImageDown")));
			startHourNavigator.ButtonNextImageOver = ((Image)(resources.GetObject("startHourNavigator.ButtonNextImageOver")));
			startHourNavigator.ButtonPrevImage = ((Image)(resources.GetObject("startHourNavigator.ButtonPrevImage")));
			startHourNavigator.ButtonPrevImageDisabled = ((Image)(resources.GetObject("startHourNavigator.ButtonPrevImageDisabled")));
			startHourNavigator.ButtonPrevImageDown = ((Image)(resources.GetObject("startHourNavigator.ButtonPrevImageDown")));
			startHourNavigator.ButtonPrevImageOver = ((Image)(resources.GetObject("startHourNavigator.ButtonPrevImageOver")));
			startHourNavigator.CircularNavigation = true;
			startHourNavigator.ControlID = "15";
			startHourNavigator.DoubleBuffer = true;
			startHourNavigator.Font = new Font("Verdana", 18F, FontStyle.Bold);
			startHourNavigator.ForeColor = Color.White;
			startHourNavigator.IgnoreArrowKeys = true;
			startHourNavigator.ItemArea = ((RectangleF)(resources.GetObject("startHourNavigator.ItemArea")));
			startHourNavigator.Location = new Point(216, 144);
			startHourNavigator.Name = "startHourNavigator";
			startHourNavigator.Navigable = false;
			startHourNavigator.NextArea = ((RectangleF)(resources.GetObject("startHourNavigator.NextArea")));
			startHourNavigator.NextKeys = new Keys[] { Keys.Down, Keys.Right };
			startHourNavigator.PrevArea = ((RectangleF)(resources.GetObject("startHourNavigator.PrevArea")));
			startHourNavigator.PrevKeys = new Keys[] { Keys.Up, Keys.Left };
			startHourNavigator.SelectedIndex = -1;
			startHourNavigator.Size = new Size(96, 40);
			startHourNavigator.TabIndex = 14;
			startHourNavigator.ExitNavigableState += new EventHandler(startHourNavigator_ExitNavigableState);
			startHourNavigator.Leave += new EventHandler(navigator_Leave);
			startHourNavigator.Navigate += new NavigateHandler(startHourNavigator_Navigate);
			// 
			// startMinuteNavigator
			// 
			startMinuteNavigator.BackColor = Color.Transparent;
			startMinuteNavigator.BackgroundImage = ((Image)(resources.GetObject("startMinuteNavigator.BackgroundImage")));
			startMinuteNavigator.BgImageDisabled = ((Image)(resources.GetObject("startMinuteNavigator.BgImageDisabled")));
			startMinuteNavigator.BgImageFocused = ((Image)(resources.GetObject("startMinuteNavigator.BgImageFocused")));
			startMinuteNavigator.BgImageMouseOver = ((Image)(resources.GetObject("startMinuteNavigator.BgImageMouseOver")));
			startMinuteNavigator.BgImageNormal = ((Image)(resources.GetObject("startMinuteNavigator.BgImageNormal")));
			startMinuteNavigator.ButtonNextImage = ((Image)(resources.GetObject("startMinuteNavigator.ButtonNextImage")));
			startMinuteNavigator.ButtonNextImageDisabled = ((Image)(resources.GetObject("startMinuteNavigator.ButtonNextImageDisabled")));
			startMinuteNavigator.ButtonNextImageDown = ((Image)(resources.GetObject("startMinuteNavigator.ButtonNextImageDown")));
			startMinuteNavigator.ButtonNextImageOver = ((Image)(resources.GetObject("startMinuteNavigator.ButtonNextImageOver")));
			startMinuteNavigator.ButtonPrevImage = ((Image)(resources.GetObject("startMinuteNavigator.ButtonPrevImage")));
			startMinuteNavigator.ButtonPrevImageDisabled = ((Image)(resources.GetObject("startMinuteNavigator.ButtonPrevImageDisabled")));
			startMinuteNavigator.ButtonPrevImageDown = ((Image)(resources.GetObject("startMinuteNavigator.ButtonPrevImageDown")));
			startMinuteNavigator.ButtonPrevImageOver = ((Image)(resources.GetObject("startMinuteNavigator.ButtonPrevImageOver")));
			startMinuteNavigator.CircularNavigation = true;
			startMinuteNavigator.ControlID = "16";
			startMinuteNavigator.DoubleBuffer = true;
			startMinuteNavigator.Font = new Font("Verdana", 18F, FontStyle.Bold);
			startMinuteNavigator.ForeColor = Color.White;
			startMinuteNavigator.IgnoreArrowKeys = true;
			startMinuteNavigator.ItemArea = ((RectangleF)(resources.GetObject("startMinuteNavigator.ItemArea")));
			startMinuteNavigator.Location = new Point(352, 168);
			startMinuteNavigator.Name = "startMinuteNavigator";
			startMinuteNavigator.Navigable = false;
			startMinuteNavigator.NextArea = ((RectangleF)(resources.GetObject("startMinuteNavigator.NextArea")));
			startMinuteNavigator.NextKeys = new Keys[] { Keys.Down, Keys.Right };
			startMinuteNavigator.PrevArea = ((RectangleF)(resources.GetObject("startMinuteNavigator.PrevArea")));
			startMinuteNavigator.PrevKeys = new Keys[] { Keys.Up, Keys.Left };
			startMinuteNavigator.SelectedIndex = -1;
			startMinuteNavigator.Size = new Size(104, 40);
			startMinuteNavigator.TabIndex = 15;
			startMinuteNavigator.ClickPrevious += new EventHandler(minute_ClickPrev);
			startMinuteNavigator.ExitNavigableState += new EventHandler(startMinuteNavigator_ExitNavigableState);
			startMinuteNavigator.Leave += new EventHandler(navigator_Leave);
			startMinuteNavigator.Navigate += new NavigateHandler(startMinuteNavigator_Navigate);
			startMinuteNavigator.ClickNext += new EventHandler(minute_ClickNext);
			// 
			// stopHourNavigator
			// 
			stopHourNavigator.BackColor = Color.Transparent;
			stopHourNavigator.BackgroundImage = ((Image)(resources.GetObject("stopHourNavigator.BackgroundImage")));
			stopHourNavigator.BgImageDisabled = ((Image)(resources.GetObject("stopHourNavigator.BgImageDisabled")));
			stopHourNavigator.BgImageFocused = ((Image)(resources.GetObject("stopHourNavigator.BgImageFocused")));
			stopHourNavigator.BgImageMouseOver = ((Image)(resources.GetObject("stopHourNavigator.BgImageMouseOver")));
			stopHourNavigator.BgImageNormal = ((Image)(resources.GetObject("stopHourNavigator.BgImageNormal")));
			stopHourNavigator.ButtonNextImage = ((Image)(resources.GetObject("stopHourNavigator.ButtonNextImage")));
			stopHourNavigator.ButtonNextImageDisabled = ((Image)(resources.GetObject("stopHourNavigator.ButtonNextImageDisabled")));
			stopHourNavigator.ButtonNextImageDown = ((Image)(resources.GetObject("stopHourNavigator.ButtonNextImageDown")));
			stopHourNavigator.ButtonNextImageOver = ((Image)(resources.GetObject("stopHourNavigator.ButtonNextImageOver")));
			stopHourNavigator.ButtonPrevImage = ((Image)(resources.GetObject("stopHourNavigator.ButtonPrevImage")));
			stopHourNavigator.ButtonPrevImageDisabled = ((Image)(resources.GetObject("stopHourNavigator.ButtonPrevImageDisabled")));
			stopHourNavigator.ButtonPrevImageDown = ((Image)(resources.GetObject("stopHourNavigator.ButtonPrevImageDown")));
			stopHourNavigator.ButtonPrevImageOver = ((Image)(resources.GetObject("stopHourNavigator.ButtonPrevImageOver")));
			stopHourNavigator.CircularNavigation = true;
			stopHourNavigator.ControlID = "17";
			stopHourNavigator.DoubleBuffer = true;
			stopHourNavigator.Font = new Font("Verdana", 18F, FontStyle.Bold);
			stopHourNavigator.ForeColor = Color.White;
			stopHourNavigator.IgnoreArrowKeys = true;
			stopHourNavigator.ItemArea = ((RectangleF)(resources.GetObject("stopHourNavigator.ItemArea")));
			stopHourNavigator.Location = new Point(216, 192);
			stopHourNavigator.Name = "stopHourNavigator";
			stopHourNavigator.Navigable = false;
			stopHourNavigator.NextArea = ((RectangleF)(resources.GetObject("stopHourNavigator.NextArea")));
			stopHourNavigator.NextKeys = new Keys[] { Keys.Down, Keys.Right };
			stopHourNavigator.PrevArea = ((RectangleF)(resources.GetObject("stopHourNavigator.PrevArea")));
			stopHourNavigator.PrevKeys = new Keys[] { Keys.Up, Keys.Left };
			stopHourNavigator.SelectedIndex = -1;
			stopHourNavigator.Size = new Size(96, 40);
			stopHourNavigator.TabIndex = 16;
			stopHourNavigator.ExitNavigableState += new EventHandler(stopHourNavigator_ExitNavigableState);
			stopHourNavigator.Leave += new EventHandler(navigator_Leave);
			stopHourNavigator.Navigate += new NavigateHandler(stopHourNavigator_Navigate);
			// 
			// stopMinuteNavigator
			// 
			stopMinuteNavigator.BackColor = Color.Transparent;
			stopMinuteNavigator.BackgroundImage = ((Image)(resources.GetObject("stopMinuteNavigator.BackgroundImage")));
			stopMinuteNavigator.BgImageDisabled = ((Image)(resources.GetObject("stopMinuteNavigator.BgImageDisabled")));
			stopMinuteNavigator.BgImageFocused = ((Image)(resources.GetObject("stopMinuteNavigator.BgImageFocused")));
			stopMinuteNavigator.BgImageMouseOver = ((Image)(resources.GetObject("stopMinuteNavigator.BgImageMouseOver")));
			stopMinuteNavigator.BgImageNormal = ((Image)(resources.GetObject("stopMinuteNavigator.BgImageNormal")));
			stopMinuteNavigator.ButtonNextImage = ((Image)(resources.GetObject("stopMinuteNavigator.ButtonNextImage")));
			stopMinuteNavigator.ButtonNextImageDisabled = ((Image)(resources.GetObject("stopMinuteNavigator.ButtonNextImageDisabled")));
			stopMinuteNavigator.ButtonNextImageDown = ((Image)(resources.GetObject("stopMinuteNavigator.ButtonNextImageDown")));
			stopMinuteNavigator.ButtonNextImageOver = ((Image)(resources.GetObject("stopMinuteNavigator.ButtonNextImageOver")));
			stopMinuteNavigator.ButtonPrevImage = ((Image)(resources.GetObject("stopMinuteNavigator.ButtonPrevImage")));
			stopMinuteNavigator.ButtonPrevImageDisabled = ((Image)(resources.GetObject("stopMinuteNavigator.ButtonPrevImageDisabled")));
			stopMinuteNavigator.ButtonPrevImageDown = ((Image)(resources.GetObject("stopMinuteNavigator.ButtonPrevImageDown")));
			stopMinuteNavigator.ButtonPrevImageOver = ((Image)(resources.GetObject("stopMinuteNavigator.ButtonPrevImageOver")));
			stopMinuteNavigator.CircularNavigation = true;
			stopMinuteNavigator.ControlID = "18";
			stopMinuteNavigator.DoubleBuffer = true;
			stopMinuteNavigator.Font = new Font("Verdana", 18F, FontStyle.Bold);
			stopMinuteNavigator.ForeColor = Color.White;
			stopMinuteNavigator.IgnoreArrowKeys = true;
			stopMinuteNavigator.ItemArea = ((RectangleF)(resources.GetObject("stopMinuteNavigator.ItemArea")));
			stopMinuteNavigator.Location = new Point(352, 216);
			stopMinuteNavigator.Name = "stopMinuteNavigator";
			stopMinuteNavigator.Navigable = false;
			stopMinuteNavigator.NextArea = ((RectangleF)(resources.GetObject("stopMinuteNavigator.NextArea")));
			stopMinuteNavigator.NextKeys = new Keys[] { Keys.Down, Keys.Right };
			stopMinuteNavigator.PrevArea = ((RectangleF)(resources.GetObject("stopMinuteNavigator.PrevArea")));
			stopMinuteNavigator.PrevKeys = new Keys[] { Keys.Up, Keys.Left };
			stopMinuteNavigator.SelectedIndex = -1;
			stopMinuteNavigator.Size = new Size(104, 40);
			stopMinuteNavigator.TabIndex = 17;
			stopMinuteNavigator.ClickPrevious += new EventHandler(minute_ClickPrev);
			stopMinuteNavigator.ExitNavigableState += new EventHandler(stopMinuteNavigator_ExitNavigableState);
			stopMinuteNavigator.Leave += new EventHandler(navigator_Leave);
			stopMinuteNavigator.Navigate += new NavigateHandler(stopMinuteNavigator_Navigate);
			stopMinuteNavigator.ClickNext += new EventHandler(minute_ClickNext);
			// 
			// durationNavigator
			// 
			durationNavigator.BackColor = Color.Transparent;
			durationNavigator.BackgroundImage = ((Image)(resources.GetObject("durationNavigator.BackgroundImage")));
			durationNavigator.BgImageDisabled = ((Image)(resources.GetObject("durationNavigator.BgImageDisabled")));
			durationNavigator.BgImageFocused = ((Image)(resources.GetObject("durationNavigator.BgImageFocused")));
			durationNavigator.BgImageMouseOver = ((Image)(resources.GetObject("durationNavigator.BgImageMouseOver")));
			durationNavigator.BgImageNormal = ((Image)(resources.GetObject("durationNavigator.BgImageNormal")));
			durationNavigator.ButtonNextImage = ((Image)(resources.GetObject("durationNavigator.ButtonNextImage")));
			durationNavigator.ButtonNextImageDisabled = ((Image)(resources.GetObject("durationNavigator.ButtonNextImageDisabled")));
			durationNavigator.ButtonNextImageDown = ((Image)(resources.GetObject("durationNavigator.ButtonNextImageDown")));
			durationNavigator.ButtonNextImageOver = ((Image)(resources.GetObject("durationNavigator.ButtonNextImageOver")));
			durationNavigator.ButtonPrevImage = ((Image)(resources.GetObject("durationNavigator.ButtonPrevImage")));
			durationNavigator.ButtonPrevImageDisabled = ((Image)(resources.GetObject("durationNavigator.ButtonPrevImageDisabled")));
			durationNavigator.ButtonPrevImageDown = ((Image)(resources.GetObject("durationNavigator.ButtonPrevImageDown")));
			durationNavigator.ButtonPrevImageOver = ((Image)(resources.GetObject("durationNavigator.ButtonPrevImageOver")));
			durationNavigator.CircularNavigation = true;
			durationNavigator.ControlID = "19";
			durationNavigator.DoubleBuffer = true;
			durationNavigator.Font = new Font("Verdana", 18F, FontStyle.Bold);
			durationNavigator.ForeColor = Color.White;
			durationNavigator.IgnoreArrowKeys = true;
			durationNavigator.ItemArea = ((RectangleF)(resources.GetObject("durationNavigator.ItemArea")));
			durationNavigator.Location = new Point(216, 248);
			durationNavigator.Name = "durationNavigator";
			durationNavigator.Navigable = false;
			durationNavigator.NextArea = ((RectangleF)(resources.GetObject("durationNavigator.NextArea")));
			durationNavigator.NextKeys = new Keys[] { Keys.Down, Keys.Right };
			durationNavigator.PrevArea = ((RectangleF)(resources.GetObject("durationNavigator.PrevArea")));
			durationNavigator.PrevKeys = new Keys[] { Keys.Up, Keys.Left };
			durationNavigator.SelectedIndex = -1;
			durationNavigator.TabIndex = 18;
			durationNavigator.ClickPrevious += new EventHandler(durationNavigator_ClickPrevious);
			durationNavigator.Leave += new EventHandler(navigator_Leave);
			durationNavigator.Navigate += new NavigateHandler(durationNavigator_Navigate);
			durationNavigator.ClickNext += new EventHandler(durationNavigator_ClickNext);
			// 
			// frequencyNavigator
			// 
			frequencyNavigator.BackColor = Color.Transparent;
			frequencyNavigator.BackgroundImage = ((Image)(resources.GetObject("frequencyNavigator.BackgroundImage")));
			frequencyNavigator.BgImageDisabled = ((Image)(resources.GetObject("frequencyNavigator.BgImageDisabled")));
			frequencyNavigator.BgImageFocused = ((Image)(resources.GetObject("frequencyNavigator.BgImageFocused")));
			frequencyNavigator.BgImageMouseOver = ((Image)(resources.GetObject("frequencyNavigator.BgImageMouseOver")));
			frequencyNavigator.BgImageNormal = ((Image)(resources.GetObject("frequencyNavigator.BgImageNormal")));
			frequencyNavigator.ButtonNextImage = ((Image)(resources.GetObject("frequencyNavigator.ButtonNextImage")));
			frequencyNavigator.ButtonNextImageDisabled = ((Image)(resources.GetObject("frequencyNavigator.ButtonNextImageDisabled")));
			frequencyNavigator.ButtonNextImageDown = ((Image)(resources.GetObject("frequencyNavigator.ButtonNextImageDown")));
			frequencyNavigator.ButtonNextImageOver = ((Image)(resources.GetObject("frequencyNavigator.ButtonNextImageOver")));
			frequencyNavigator.ButtonPrevImage = ((Image)(resources.GetObject("frequencyNavigator.ButtonPrevImage")));
			frequencyNavigator.ButtonPrevImageDisabled = ((Image)(resources.GetObject("frequencyNavigator.ButtonPrevImageDisabled")));
			frequencyNavigator.ButtonPrevImageDown = ((Image)(resources.GetObject("frequencyNavigator.ButtonPrevImageDown")));
			frequencyNavigator.ButtonPrevImageOver = ((Image)(resources.GetObject("frequencyNavigator.ButtonPrevImageOver")));
			frequencyNavigator.CircularNavigation = true;
			frequencyNavigator.ControlID = "20";
			frequencyNavigator.DoubleBuffer = true;
			frequencyNavigator.Font = new Font("Verdana", 18F, FontStyle.Bold);
			frequencyNavigator.ForeColor = Color.White;
			frequencyNavigator.IgnoreArrowKeys = true;
			frequencyNavigator.ItemArea = ((RectangleF)(resources.GetObject("frequencyNavigator.ItemArea")));
			frequencyNavigator.Location = new Point(216, 296);
			frequencyNavigator.Name = "frequencyNavigator";
			frequencyNavigator.Navigable = false;
			frequencyNavigator.NextArea = ((RectangleF)(resources.GetObject("frequencyNavigator.NextArea")));
			frequencyNavigator.NextKeys = new Keys[] { Keys.Down, Keys.Right };
			frequencyNavigator.PrevArea = ((RectangleF)(resources.GetObject("frequencyNavigator.PrevArea")));
			frequencyNavigator.PrevKeys = new Keys[] { Keys.Up, Keys.Left };
			frequencyNavigator.SelectedIndex = -1;
			frequencyNavigator.TabIndex = 19;
			frequencyNavigator.Leave += new EventHandler(navigator_Leave);
			frequencyNavigator.Navigate += new NavigateHandler(frequencyNavigator_Navigate);
			// 
			// formatNavigator
			// 
			formatNavigator.BackColor = Color.Transparent;
			formatNavigator.BackgroundImage = ((Image)(resources.GetObject("formatNavigator.BackgroundImage")));
			formatNavigator.BgImageDisabled = ((Image)(resources.GetObject("formatNavigator.BgImageDisabled")));
			formatNavigator.BgImageFocused = ((Image)(resources.GetObject("formatNavigator.BgImageFocused")));
			formatNavigator.BgImageMouseOver = ((Image)(resources.GetObject("formatNavigator.BgImageMouseOver")));
			formatNavigator.BgImageNormal = ((Image)(resources.GetObject("formatNavigator.BgImageNormal")));
			formatNavigator.ButtonNextImage = ((Image)(resources.GetObject("formatNavigator.ButtonNextImage")));
			formatNavigator.ButtonNextImageDisabled = ((Image)(resources.GetObject("formatNavigator.ButtonNextImageDisabled")));
			formatNavigator.ButtonNextImageDown = ((Image)(resources.GetObject("formatNavigator.ButtonNextImageDown")));
			formatNavigator.ButtonNextImageOver = ((Image)(resources.GetObject("formatNavigator.ButtonNextImageOver")));
			formatNavigator.ButtonPrevImage = ((Image)(resources.GetObject("formatNavigator.ButtonPrevImage")));
			formatNavigator.ButtonPrevImageDisabled = ((Image)(resources.GetObject("formatNavigator.ButtonPrevImageDisabled")));
			formatNavigator.ButtonPrevImageDown = ((Image)(resources.GetObject("formatNavigator.ButtonPrevImageDown")));
			formatNavigator.ButtonPrevImageOver = ((Image)(resources.GetObject("formatNavigator.ButtonPrevImageOver")));
			formatNavigator.CircularNavigation = true;
			formatNavigator.ControlID = "21";
			formatNavigator.DoubleBuffer = true;
			formatNavigator.Font = new Font("Verdana", 18F, FontStyle.Bold);
			formatNavigator.ForeColor = Color.White;
			formatNavigator.IgnoreArrowKeys = true;
			formatNavigator.ItemArea = ((RectangleF)(resources.GetObject("formatNavigator.ItemArea")));
			formatNavigator.Location = new Point(216, 344);
			formatNavigator.Name = "formatNavigator";
			formatNavigator.Navigable = false;
			formatNavigator.NextArea = ((RectangleF)(resources.GetObject("formatNavigator.NextArea")));
			formatNavigator.NextKeys = new Keys[] { Keys.Down, Keys.Right };
			formatNavigator.PrevArea = ((RectangleF)(resources.GetObject("formatNavigator.PrevArea")));
			formatNavigator.PrevKeys = new Keys[] { Keys.Up, Keys.Left };
			formatNavigator.SelectedIndex = -1;
			formatNavigator.TabIndex = 20;
			formatNavigator.Leave += new EventHandler(navigator_Leave);
			formatNavigator.Navigate += new NavigateHandler(formatNavigator_Navigate);
			// 
			// recordShowDestination
			// 
			recordShowDestination.AntiAlias = GalrozaTextAntiAlias.Video;
			recordShowDestination.BackColor = Color.Transparent;
			recordShowDestination.CaptionScale = new Size(1000, 1000);
			recordShowDestination.ControlID = "12";
			recordShowDestination.DoubleBuffer = true;
			recordShowDestination.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			recordShowDestination.ForeColor = Color.White;
			recordShowDestination.HorizontalAlign = StringAlignment.Far;
			recordShowDestination.Location = new Point(24, 384);
			recordShowDestination.MaxVisibleLines = 1;
			recordShowDestination.Name = "recordShowDestination";
			recordShowDestination.Offset = new Point(0, 0);
			recordShowDestination.Size = new Size(160, 26);
			recordShowDestination.StretchMode = GalrozaTextStretchModes.Normal;
			recordShowDestination.TabIndex = 0;
			recordShowDestination.TabStop = false;
			recordShowDestination.Text = "Destination:";
			recordShowDestination.TextTransparency = 0.5;
			recordShowDestination.VerticalAlign = StringAlignment.Center;
			// 
			// destinationNavigator
			// 
			destinationNavigator.BackColor = Color.Transparent;
			destinationNavigator.BackgroundImage = ((Image)(resources.GetObject("destinationNavigator.BackgroundImage")));
			destinationNavigator.BgImageDisabled = ((Image)(resources.GetObject("destinationNavigator.BgImageDisabled")));
			destinationNavigator.BgImageFocused = ((Image)(resources.GetObject("destinationNavigator.BgImageFocused")));
			destinationNavigator.BgImageMouseOver = ((Image)(resources.GetObject("destinationNavigator.BgImageMouseOver")));
			destinationNavigator.BgImageNormal = ((Image)(resources.GetObject("destinationNavigator.BgImageNormal")));
			destinationNavigator.ButtonNextImage = ((Image)(resources.GetObject("destinationNavigator.ButtonNextImage")));
			destinationNavigator.ButtonNextImageDisabled = ((Image)(resources.GetObject("destinationNavigator.ButtonNextImageDisabled")));
			destinationNavigator.ButtonNextImageDown = ((Image)(resources.GetObject("destinationNavigator.ButtonNextImageDown")));
			destinationNavigator.ButtonNextImageOver = ((Image)(resources.GetObject("destinationNavigator.ButtonNextImageOver")));
			destinationNavigator.ButtonPrevImage = ((Image)(resources.GetObject("destinationNavigator.ButtonPrevImage")));
			destinationNavigator.ButtonPrevImageDisabled = ((Image)(resources.GetObject("destinationNavigator.ButtonPrevImageDisabled")));
			destinationNavigator.ButtonPrevImageDown = ((Image)(resources.GetObject("destinationNavigator.ButtonPrevImageDown")));
			destinationNavigator.ButtonPrevImageOver = ((Image)(resources.GetObject("destinationNavigator.ButtonPrevImageOver")));
			destinationNavigator.CircularNavigation = true;
			destinationNavigator.ControlID = "23";
			destinationNavigator.DoubleBuffer = true;
			destinationNavigator.Font = new Font("Verdana", 18F, FontStyle.Bold);
			destinationNavigator.ForeColor = Color.White;
			destinationNavigator.IgnoreArrowKeys = true;
			destinationNavigator.ItemArea = ((RectangleF)(resources.GetObject("destinationNavigator.ItemArea")));
			destinationNavigator.Location = new Point(216, 392);
			destinationNavigator.Name = "destinationNavigator";
			destinationNavigator.Navigable = false;
			destinationNavigator.NextArea = ((RectangleF)(resources.GetObject("destinationNavigator.NextArea")));
			destinationNavigator.NextKeys = new Keys[] { Keys.Down, Keys.Right };
			destinationNavigator.PrevArea = ((RectangleF)(resources.GetObject("destinationNavigator.PrevArea")));
			destinationNavigator.PrevKeys = new Keys[] { Keys.Up, Keys.Left };
			destinationNavigator.SelectedIndex = -1;
			destinationNavigator.TabIndex = 21;
			destinationNavigator.Leave += new EventHandler(navigator_Leave);
			destinationNavigator.Navigate += new NavigateHandler(destinationNavigator_Navigate);
			// 
			// cancelButton
			// 
			cancelButton.BackColor = Color.Transparent;
			cancelButton.CaptionAntiAlias = GalrozaTextAntiAlias.Video;
			cancelButton.CaptionStretchMode = GalrozaTextStretchModes.Normal;
			cancelButton.Checked = false;
			cancelButton.ClickSound = "";
			cancelButton.ControlID = "24";
			cancelButton.DoubleBuffer = false;
			cancelButton.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			cancelButton.ForeColor = Color.White;
			cancelButton.ForeColorChecked = Color.White;
			cancelButton.ForeColorDisabled = Color.White;
			cancelButton.ForeColorDisabledChecked = Color.White;
			cancelButton.ForeColorDown = Color.White;
			cancelButton.ForeColorDownChecked = Color.White;
			cancelButton.ForeColorMouseOver = Color.White;
			cancelButton.ForeColorMouseOverChecked = Color.White;
			cancelButton.GotFocusSound = "";
			cancelButton.HotkeyUnderline = false;
			cancelButton.IgnoreArrowKeys = true;
			cancelButton.ImageChecked = null;
			cancelButton.ImageCheckedDisabled = null;
			cancelButton.ImageCheckedDown = null;
			cancelButton.ImageCheckedMouseOver = null;
			cancelButton.ImageDisabled = null;
			cancelButton.ImageDown = null;
			cancelButton.ImageMouseOver = null;
			cancelButton.ImageNormal = null;
			cancelButton.ImageStretch = true;
			cancelButton.Location = new Point(336, 488);
			cancelButton.LostFocusSound = "";
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(100, 30);
			cancelButton.TabIndex = 24;
			cancelButton.Text = "Cancel";
			cancelButton.Click += new EventHandler(cancelButton_Click);
			// 
			// preferredDeviceNavigator
			// 
			preferredDeviceNavigator.BackColor = Color.Transparent;
			preferredDeviceNavigator.BackgroundImage = ((Image)(resources.GetObject("preferredDeviceNavigator.BackgroundImage")));
			preferredDeviceNavigator.BgImageDisabled = ((Image)(resources.GetObject("preferredDeviceNavigator.BgImageDisabled")));
			preferredDeviceNavigator.BgImageFocused = ((Image)(resources.GetObject("preferredDeviceNavigator.BgImageFocused")));
			preferredDeviceNavigator.BgImageMouseOver = ((Image)(resources.GetObject("preferredDeviceNavigator.BgImageMouseOver")));
			preferredDeviceNavigator.BgImageNormal = ((Image)(resources.GetObject("preferredDeviceNavigator.BgImageNormal")));
			preferredDeviceNavigator.ButtonNextImage = ((Image)(resources.GetObject("preferredDeviceNavigator.ButtonNextImage")));
			preferredDeviceNavigator.ButtonNextImageDisabled = ((Image)(resources.GetObject("preferredDeviceNavigator.ButtonNextImageDisabled")));
			preferredDeviceNavigator.ButtonNextImageDown = ((Image)(resources.GetObject("preferredDeviceNavigator.ButtonNextImageDown")));
			preferredDeviceNavigator.ButtonNextImageOver = ((Image)(resources.GetObject("preferredDeviceNavigator.ButtonNextImageOver")));
			preferredDeviceNavigator.ButtonPrevImage = ((Image)(resources.GetObject("preferredDeviceNavigator.ButtonPrevImage")));
			preferredDeviceNavigator.ButtonPrevImageDisabled = ((Image)(resources.GetObject("preferredDeviceNavigator.ButtonPrevImageDisabled")));
			preferredDeviceNavigator.ButtonPrevImageDown = ((Image)(resources.GetObject("preferredDeviceNavigator.ButtonPrevImageDown")));
			preferredDeviceNavigator.ButtonPrevImageOver = ((Image)(resources.GetObject("preferredDeviceNavigator.ButtonPrevImageOver")));
			preferredDeviceNavigator.CircularNavigation = true;
			preferredDeviceNavigator.ControlID = "25";
			preferredDeviceNavigator.DoubleBuffer = true;
			preferredDeviceNavigator.Font = new Font("Verdana", 18F, FontStyle.Bold);
			preferredDeviceNavigator.ForeColor = Color.White;
			preferredDeviceNavigator.IgnoreArrowKeys = true;
			preferredDeviceNavigator.ItemArea = ((RectangleF)(resources.GetObject("preferredDeviceNavigator.ItemArea")));
			preferredDeviceNavigator.Location = new Point(224, 432);
			preferredDeviceNavigator.Name = "preferredDeviceNavigator";
			preferredDeviceNavigator.Navigable = false;
			preferredDeviceNavigator.NextArea = ((RectangleF)(resources.GetObject("preferredDeviceNavigator.NextArea")));
			preferredDeviceNavigator.NextKeys = new Keys[] { Keys.Down, Keys.Right };
			preferredDeviceNavigator.PrevArea = ((RectangleF)(resources.GetObject("preferredDeviceNavigator.PrevArea")));
			preferredDeviceNavigator.PrevKeys = new Keys[] { Keys.Up, Keys.Left };
			preferredDeviceNavigator.SelectedIndex = -1;
			preferredDeviceNavigator.TabIndex = 22;
			preferredDeviceNavigator.Navigate += new NavigateHandler(preferredDeviceNavigator_Navigate);
			// 
			// deviceLabel
			// 
			deviceLabel.AntiAlias = GalrozaTextAntiAlias.Video;
			deviceLabel.BackColor = Color.Transparent;
			deviceLabel.CaptionScale = new Size(1000, 1000);
			deviceLabel.ControlID = "26";
			deviceLabel.DoubleBuffer = true;
			deviceLabel.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			deviceLabel.ForeColor = Color.White;
			deviceLabel.HorizontalAlign = StringAlignment.Far;
			deviceLabel.Location = new Point(24, 432);
			deviceLabel.MaxVisibleLines = 1;
			deviceLabel.Name = "deviceLabel";
			deviceLabel.Offset = new Point(0, 0);
			deviceLabel.Size = new Size(160, 26);
			deviceLabel.StretchMode = GalrozaTextStretchModes.Normal;
			deviceLabel.TabIndex = 0;
			deviceLabel.TabStop = false;
			deviceLabel.Text = "Device:";
			deviceLabel.TextTransparency = 0.5;
			deviceLabel.VerticalAlign = StringAlignment.Center;
			// 
			// ScheduleRecording10ftUI
			// 
			AutoScaleBaseSize = new Size(5, 13);
			BackColor = Color.DimGray;
			ClientSize = new Size(640, 551);
			Name = "ScheduleRecording10ftUI";
			Text = "RecordShowsUI";
			panel.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
