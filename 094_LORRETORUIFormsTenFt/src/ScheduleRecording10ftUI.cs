/*
 * Drives a full-screen form for scheduling a recording on top of ScheduleRecordingUI. Day, start
 * and stop time, duration, frequency, format, destination and device navigators write their
 * choices into the base class's adapter and properties, and the base class's On...Changed
 * callbacks write adapter values back into the navigators. The sentinel flags stop those
 * write-backs from echoing through the Navigate handlers. Digits typed while a time or duration
 * navigator is navigable go through a NumericInput and are bounded by maximumValue. Format and
 * destination changes recompute the longest recordable duration from free disc space, rebuild the
 * duration list and clamp the adapter to it. Initialize must run before Uninitialize, and Done,
 * Cancel and the channel button set ignoreCanClose so that CanClose does not prompt.
 */
using System;
using LORRETOR.PVR.Facade;
using Elreno.Elrivia.Controls;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Drawing;

using LORRETOR.Logging;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Tv;
using Elreno.Spezi.Controls;
using LORRETOR.Controller.Settings;

using LanguageManager = BraviVia.Translation.LanguageManager;
using NavigateHandler = Elreno.Elrivia.Controls.NavigateHandler;

namespace LORRETOR.UI.Forms.TenFt {
    public class ScheduleRecording10ftUI : ScheduleRecordingUI {

        #region Fields
        /// <summary>
        /// Upper bound for a number typed through numericInput. navigator_EnterNavigableState sets
        /// it to 23 for hours, 59 for minutes and 999 for duration.
        /// </summary>
        private int maximumValue;
        /// <summary>
        /// Built from the current duration value list. Its Format entries fill durationNavigator,
        /// and it maps a minute count to the nearest list index for the click handlers.
        /// </summary>
        private DurationParser durationParser;
        /// <summary>
        /// Set by Done, Cancel and the channel button so that CanClose returns true without asking
        /// to save.
        /// </summary>
        private bool ignoreCanClose;
        /// <summary>
        /// True while OnStopHourChanged or OnStopMinuteChanged write into the stop navigators. The
        /// stop Navigate handlers then return without writing the value back into the adapter.
        /// </summary>
        private bool sentinel;
        /// <summary>
        /// Same guard for durationNavigator while OnDurationChanged writes its text.
        /// </summary>
        private bool durationSentinel;
        /// <summary>
        /// Longest duration that fits the chosen destination at the chosen quality.
        /// LimitMaxDuration sets it, and both stop-time handlers clamp adapter.Duration to it.
        /// </summary>
        private TimeSpan maxDuration;

        /// <summary>
        /// Created at the end of InitializeListBoxControllers. Its digit Count is switched per
        /// navigator when that navigator becomes navigable.
        /// </summary>
        private NumericInput numericInput;
        /// <summary>
        /// OnNumericInputChanged writes typed numbers into this control only when it is a
        /// GalrozaNavigator.
        /// </summary>
        private Control currentControl;

        /// <summary>
        /// Channel browser used to pick the channel for this recording. It is created in Initialize
        /// and released by type in Uninitialize.
        /// </summary>
        private ChannelBrowserController channelFolderController;

        private Container components = null;
        protected GalrozaTextControl recordShowFormat;
        protected GalrozaTextControl recordShowFrequency;
        protected GalrozaTextControl recordShowDuration;
        protected GalrozaTextControl recordShowDay;
        protected GalrozaTextControl recordShowChannel;
        protected GalrozaRadioButton channelButton;
        protected GalrozaRadioButton doneButton;
        protected GalrozaTextControl recordStartTime;
        protected GalrozaTextControl recordStopTime;
        protected GalrozaTextControl galrozaTextControl1;
        protected GalrozaTextControl galrozaTextControl2;
        protected GalrozaNavigator dayNavigator;
        protected GalrozaNavigator startHourNavigator;
        protected GalrozaNavigator startMinuteNavigator;
        protected GalrozaNavigator stopHourNavigator;
        protected GalrozaNavigator stopMinuteNavigator;
        protected GalrozaNavigator durationNavigator;
        protected GalrozaNavigator frequencyNavigator;
        protected GalrozaNavigator destinationNavigator;
        protected GalrozaTextControl recordShowDestination;
        protected GalrozaNavigator formatNavigator;
        protected GalrozaNavigator preferredDeviceNavigator;
        protected GalrozaTextControl deviceLabel;
        protected GalrozaRadioButton cancelButton;
        #endregion

        #region Initialization & Uninitialization
        /// <summary>
        /// Runs the base initialization before creating the browser controller. IsChannelPickerOnly
        /// limits the browser to choosing a channel.
        /// </summary>
        public override void Initialize() {
            base.Initialize();
            channelFolderController = ControllerManager.GetInstance().CreateChannelBrowserController();
            channelFolderController.IsChannelPickerOnly = true;
        }
        /// <summary>
        /// Requires Initialize to have run, because channelFolderController is dereferenced here
        /// without a null check. The controller is released before the base teardown.
        /// </summary>
        public override void Uninitialize() {
            ControllerManager.GetInstance().ReleaseController(channelFolderController.GetType());
            base.Uninitialize();
        }
        /// <summary>
        /// The panel's controls must be registered with the Navigator before any of them can be
        /// selected. Without a preferred field, the first work-area control gets focus.
        /// </summary>
        public override void SelectDefaultControl(string aDefaultAction) {
            Navigator.AddWorkAreaControlCollection(panel);
            Control controlToSelect = ControlToSelect();
            if (controlToSelect != null) {
                Navigator.SelectControl(controlToSelect);
            } else {
                Navigator.SelectFirstWorkAreaControl();
            }
        }
        
        public override bool CanClose() {
            // Pushes the current UI values into the controller without saving, so that Changed
            // reflects what is on screen.
            UpdateController(false);

            if (ignoreCanClose)
                return true;
            if (!scheduledRecordingController.Changed)
                return true;

            string message = LanguageManager.GetInstance().GetString("MSG_SAVE_SETTINGS");
            MessageBoxResult dialogResult = 
                SkinedMessageBox.ShowYesNoCancelDialog(GetPanel(), message);

            // Yes saves and returns CreateTask's result, so a failed create keeps the form open.
            // No reloads the task and closes. Cancel keeps the form open. Any other result closes.
            if (dialogResult == MessageBoxResult.FirstButton) {
                UpdateController(true);
                return CreateTask();
            } else if (dialogResult == MessageBoxResult.SecondButton) {
                DiscardChanges();
                return true;
            } else if (dialogResult == MessageBoxResult.ThirdButton) {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Hook for subclasses, called at the end of LimitMaxDuration with the newly computed
        /// limit.
        /// </summary>
        protected virtual void MaxDurationChanged(TimeSpan maxDuration) { }
        protected override void InitializeUIControls() {
            // Fills the models first. All five time and duration navigators then share the enter
            // and exit handlers that start and stop numericInput.
            InitializeListBoxControllers();
            startHourNavigator.EnterNavigableState += 
                new EventHandler(navigator_EnterNavigableState);
            startMinuteNavigator.EnterNavigableState += 
                new EventHandler(navigator_EnterNavigableState);
            stopHourNavigator.EnterNavigableState += 
                new EventHandler(navigator_EnterNavigableState);
            stopMinuteNavigator.EnterNavigableState += 
                new EventHandler(navigator_EnterNavigableState);
            durationNavigator.EnterNavigableState +=
                new EventHandler(navigator_EnterNavigableState);
            startHourNavigator.ExitNavigableState +=
                new EventHandler(navigator_ExitNavigableState);
            startMinuteNavigator.ExitNavigableState +=
                new EventHandler(navigator_ExitNavigableState);
            stopHourNavigator.ExitNavigableState +=
                new EventHandler(navigator_ExitNavigableState);
            stopMinuteNavigator.ExitNavigableState +=
                new EventHandler(navigator_ExitNavigableState);
            durationNavigator.ExitNavigableState +=
                new EventHandler(navigator_ExitNavigableState);
        }
        
        protected override void HandleKeyDown(object sender, KeyEventArgs e) {
            // Keys reach numericInput only while its timer runs, which is after Start in navigable
            // state. Base key handling follows in every case.
            if (numericInput != null && numericInput.TimerEnable)
                numericInput.HandleKeys(e);

            base.HandleKeyDown(sender, e);
        }
        protected override void Dispose(bool disposing) {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Updating UI
        protected override void OnChannelChanged() {
            base.OnChannelChanged();
            // A null channel shows the translated BROWSE_NO_CHANNEL text on the button.
            if (Channel == null) {
                channelButton.Text = LanguageManager.GetInstance().GetString("BROWSE_NO_CHANNEL");
            } else {
                channelButton.Text = Channel.DisplayName;
            }
        }
        protected override void OnStopHourChanged() {
            sentinel = true;
            // Selecting by index works because the hour model holds 00 to 23 at indexes 0 to 23.
            stopHourNavigator.SelectedIndex = adapter.StopHour;
            sentinel = false;
        }
        protected override void OnStopMinuteChanged() {
            sentinel = true;
            // The minute is written as text rather than as an index, because the minute list only
            // has multiples of five.
            stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");
            sentinel = false;
        }
        protected override void OnDurationChanged() {
            durationSentinel = true;
            durationNavigator.Text = DurationAsString(adapter.DurationInMinutes);
            durationSentinel = false;
        }
        protected override void OnDestinationChanged() {
            base.OnDestinationChanged();
            // The handler is detached during the programmatic selection. Otherwise it would set
            // Destination and recompute the duration limit, which would re-enter this path.
            destinationNavigator.Navigate -= new NavigateHandler(destinationNavigator_Navigate);
            SelectDestination();
            destinationNavigator.Navigate += new NavigateHandler(destinationNavigator_Navigate);

            AddFormats();
        }
        protected override void SetDestinations(ArrayList destinations) {
            base.SetDestinations(destinations);
            destinationNavigator.Model.Clear();
            // Every destination must be a string. The foreach cast throws InvalidCastException for
            // anything else.
            foreach (string destination in destinations) {
                destinationNavigator.Model.Add(destination);
            }

            SelectDestination();
        }
        private void SelectDestination() {
            // Selects the entry equal to DestinationTranslated, or falls back to the first entry.
            // On an empty list the index stays -1.
            destinationNavigator.SelectedIndex = 
                destinationNavigator.Model.IndexOf(DestinationTranslated);
            if (destinationNavigator.SelectedIndex == -1
                && destinationNavigator.Model.Count > 0) {
                destinationNavigator.SelectedIndex = 0;
            }
        }
        protected override void FillDeviceList() {
            preferredDeviceNavigator.Model.Clear();
            // Needs a non-null Channel. It sets each device's FriendlyDeviceName to the short form
            // of its DeviceName, which OnPreferredDeviceChanged later matches against.
            foreach (IDeviceId deviceId in Channel.Devices) {
                deviceId.FriendlyDeviceName = ChannelPlayerController.TranslateFull2Small(deviceId.DeviceName);
                preferredDeviceNavigator.Model.Add(deviceId);
            }
        }
        protected override LORRETORRecordingQuality GetRecordingQuality() {
            // The range check covers -1 and any index left over from an earlier model. An
            // unparsable Quality string, a non-RecordingFormat entry or no selection all yield
            // High.
            if (0 <= formatNavigator.SelectedIndex
                && formatNavigator.SelectedIndex < formatNavigator.Model.Count) {
                RecordingFormat recFormat = formatNavigator.Model[formatNavigator.SelectedIndex] as RecordingFormat;
                if (recFormat != null) {
                    try {
                        return (LORRETORRecordingQuality)Enum.Parse(
                            typeof(LORRETORRecordingQuality),
                            recFormat.Quality);
                    } catch (Exception) {
                        return LORRETORRecordingQuality.High;
                    }
                }
            }
            return LORRETORRecordingQuality.High;
        }
        /// <summary>
        /// Returns the selected entry's Format, or an empty string when nothing valid is selected.
        /// </summary>
        protected override string GetRecordingFormat() {
            if (0 <= formatNavigator.SelectedIndex
                && formatNavigator.SelectedIndex < formatNavigator.Model.Count) {
                RecordingFormat recFormat = formatNavigator.Model[formatNavigator.SelectedIndex] as RecordingFormat;
                if (recFormat != null) {
                    return recFormat.Format;
                }
            }
            return string.Empty;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Public entry with the same body as FillDurationNavigator. It replaces both the list and
        /// the parser that the click handlers use.
        /// </summary>
        public void RefillList(string newList) {
            durationNavigator.Model.Clear();
            durationParser = new DurationParser(newList);
            foreach (string s in durationParser.Format) {
                durationNavigator.Model.Add(s);
            }
        }
        #endregion
        #region Private Methods
        private void FillDurationNavigator(string aValueList) {
            durationNavigator.Model.Clear();
            // The parser must be replaced together with the model, so that GetNearestIndex indexes
            // the list that is actually shown.
            durationParser = new DurationParser(aValueList);
            foreach (string s in durationParser.Format) {
                durationNavigator.Model.Add(s);
            }
        }
        private void SetDayNavigatorSelectedIndex(DateTime day) {
            // DayOfWeek runs from Sunday = 0 to Saturday = 6 and is used directly as the model
            // index, so the translated list is read as starting on Sunday.
            dayNavigator.SelectedIndex = (int)day.DayOfWeek;
        }
        private Control ControlToSelect() {
            // Chooses the initial focus from FieldToSelect. Null means the first work-area
            // control.
            if (FieldToSelect == Field.Channel) {
                return channelButton;
            } else if (FieldToSelect == Field.Day) {
                return dayNavigator;
            }
            return null;
        }
        private void InitializeListBoxControllers() {
            // Adding days of week
            try {
                string daysOfWeekString = LanguageManager.GetInstance().GetString("DAYS_OF_WEEK");
                // Entries of the translated DAYS_OF_WEEK string are split on commas and trimmed.
                string[] days = daysOfWeekString.Split(new char[] { ',' });
                foreach (string day in days) {
                    dayNavigator.Model.Add(day.Trim());
                }
            } catch (Exception exception) {
                Logger.GetLogger().Error("Exception cought while loading days of week: " +
                    exception.Message + ". Falling back to system defaults");
            }
            // Pads to seven entries with enum names from the current count. A three-entry
            // translation gets Wednesday to Saturday (DayOfWeek 3 to 6) added. More than seven
            // entries are kept as they are.
            while (dayNavigator.Model.Count < 7)
                dayNavigator.Model.Add(((DayOfWeek)dayNavigator.Model.Count).ToString());

            SetDayNavigatorSelectedIndex(scheduledRecordingController.Task.StartTime);
            
            // Adding intervals for start and stop time
            for (int i = 0; i < 24; ++i) {
                startHourNavigator.Model.Add(i.ToString("00"));
                stopHourNavigator.Model.Add(i.ToString("00"));
            }
            startHourNavigator.SelectedIndex = 
                scheduledRecordingController.Task.StartTime.Hour;
            // The stop time is start plus duration and can wrap past midnight. For example, 22:30
            // plus 2 hours gives stop hour index 0.
            stopHourNavigator.SelectedIndex = 
                (scheduledRecordingController.Task.StartTime +
                scheduledRecordingController.Task.Duration).Hour;
            // Twelve minute entries, 00, 05 … 55. The minute is then set as text, so a start
            // minute like 07 still shows.
            for (int i = 0; i < 60; i += 5) {
                startMinuteNavigator.Model.Add(i.ToString("00"));
                stopMinuteNavigator.Model.Add(i.ToString("00"));
            }

            startMinuteNavigator.Text = scheduledRecordingController.Task.StartTime.Minute.ToString("00");
            stopMinuteNavigator.Text = (scheduledRecordingController.Task.StartTime + scheduledRecordingController.Task.Duration).Minute.ToString("00");

            FillDurationNavigator(
                LanguageManager.GetInstance().GetString("RECORD_NOW_DURATION.Format"));
            // A new task snaps to the nearest list entry. An existing task shows its exact minutes
            // as text, for example "90".
            if (scheduledRecordingController.CreatedNewTask) {
                durationNavigator.SelectedIndex = 
                    durationParser.GetNearestIndex((int)scheduledRecordingController.Task.Duration.TotalMinutes);
            } else {
                durationNavigator.Text = scheduledRecordingController.Task.Duration.TotalMinutes.ToString();
            }

            // Schedule Frequency list
            string scheduleFrequencies = 
                LanguageManager.GetInstance().GetString(GetFrequencyResourceId());
            foreach (string frequency in scheduleFrequencies.Split(new char[] { ',' })) {
                frequencyNavigator.Model.Add(frequency);
            }
            // The frequency index is cast straight to LORRETORScheduledRecordingType, so the translated
            // list order must match the enum order. An out-of-range type leaves the selection
            // untouched.
            if ((int)scheduledRecordingController.Task.Type <
                frequencyNavigator.Model.Count) {
                frequencyNavigator.SelectedIndex =
                    (int)scheduledRecordingController.Task.Type;
            }

            // Formats
            AddFormats();

			// Init numeric input
			numericInput = new NumericInput();
			// Three digits, matching the 999 limit used for duration.
			numericInput.Count = 3;
            numericInput.NumberChanged += new EventHandler(OnNumericInputChanged);
        }
        /// <summary>
        /// Resource key of the comma-separated frequency list. Subclasses can override it.
        /// </summary>
        protected virtual string GetFrequencyResourceId() {
            return "RecordShowsUI.Frequency.Format";
        }
        private void AddFormats() {
            int index = 0;
            formatNavigator.Model.Clear();
            // Selects the entry whose Format and Quality text match the task. If several entries
            // match, the last one is selected.
            foreach (RecordingFormat format in RecordingFormats) {
                formatNavigator.Model.Add(format);
                if (format.Format == scheduledRecordingController.Task.Format &&
                    format.Quality == scheduledRecordingController.Task.Quality.ToString()) {
                    formatNavigator.SelectedIndex = index;
                }
                index++;
            }

            // If no match left a valid index, the first format is selected. An empty list leaves
            // the selection as it was.
            if (formatNavigator.SelectedIndex < 0 ||
                formatNavigator.SelectedIndex >= formatNavigator.Model.Count) {
                if (formatNavigator.Model.Count > 0) {
                    formatNavigator.SelectedIndex = 0;
                }
            }
        }
        private void DiscardChanges() {
            try {
                // Restores the task from its stored state. A ReloadInternalTaskFailedException is
                // only logged.
                scheduledRecordingController.Task.ReloadInternalTask();
            } catch (LORRETOR.Typedefs.ReloadInternalTaskFailedException) {
                Logger.GetLogger().Error("Failed to reread task");
            }
        }
        #endregion Private Methods
        #region Control Event Handling
        void OnNumericInputChanged(object sender, EventArgs e) {
            // A temporary number means digits are still being collected, so nothing is written
            // yet.
            if (numericInput.IsTempNumber)
                return;
	
	        Logger.GetLogger().Info("numeric input produced " + numericInput.Number.ToString());
	
            if (currentControl is GalrozaNavigator) {
		        int number = numericInput.Number;
		        // Values above maximumValue are dropped. Accepted values are padded to two digits,
		        // so 7 becomes "07" and 120 stays "120".
		        if (number <= maximumValue) {
			        (currentControl as GalrozaNavigator).Text = numericInput.Number.ToString("00");
		        }
	        }
            // Restarts collection for the next entry.
            numericInput.Start();
        }
        private void ControlSelectedHandler(Control aControl) {
            currentControl = aControl;
        }

        private void ChannelButtonClick(object sender, EventArgs e) {
            // Opens the browser on the channel folder with current-item notifications suppressed.
            // The current channel is preselected on the player's active list, and the player
            // controller is released right after use.
            channelFolderController.CurrentFolder = GetChannelFolder();
            // Disable notification of current item change when browsing through channels in this UI
            channelFolderController.StopCurrentItemChangedNotification = true;
            if (Channel != null) {
                ChannelPlayerController playerController = GetChannelPlayerController();
                channelFolderController.PreSelectItem(Channel, 
                    ChannelPlayerController.TranslateDeviceName(playerController.ActiveChannelList));
                ControllerManager.GetInstance().ReleaseController(playerController.GetType());
            }
            // Unsaved UI values go into the controller before leaving, and ignoreCanClose stops
            // the channel-select action from prompting.
            UpdateController(false);
            ignoreCanClose = true;
            OnAction(MappedAction.ACTION_SELECT_CHANNEL_FOR_RECORDING);
        }
        private void DoneClick(object sender, EventArgs e) {
            if (!scheduledRecordingController.Task.IsRunning) {
                // A pending task whose day is today and whose start has already passed is moved to
                // the next matching weekday. If today is Wednesday (3) and Wednesday is selected,
                // the else branch adds 7 - (3 - 3) = 7 days. If Friday (5) is selected, 2 days are
                // added.
                if (adapter.Day == DateTime.Now.Date
                    && adapter.Start.TimeOfDay <= DateTime.Now.TimeOfDay) {
                    if (dayNavigator.SelectedIndex > (int)DateTime.Today.DayOfWeek) {
                        adapter.Day = DateTime.Today.AddDays(
                            dayNavigator.SelectedIndex - (int)DateTime.Today.DayOfWeek);
                    } else {
                        adapter.Day = DateTime.Today.AddDays(7 -
                            ((int)DateTime.Today.DayOfWeek - dayNavigator.SelectedIndex));
                    }
                }
            }
            // If creating the task fails, the form stays open.
            if (CreateTask() == false) {
                return;
            }
            ignoreCanClose = true;
            Back();
        }

        private void cancelButton_Click(object sender, EventArgs e) {
            ignoreCanClose = true;
            DiscardChanges();
            Back();
        }

        #region Navigation
        private void dayNavigator_Navigate(object sender, object currentObject) {
            if (adapter == null)
                return;

            // The selected weekday becomes today or the next such day. If today is Thursday (4)
            // and Monday (1) is selected, the result is 7 - (4 - 1) = 4 days ahead.
            if (dayNavigator.SelectedIndex == (int)DateTime.Today.DayOfWeek) {
                adapter.Day = DateTime.Today;
            } else if (dayNavigator.SelectedIndex > (int)DateTime.Today.DayOfWeek) {
                adapter.Day = DateTime.Today.AddDays(
                    dayNavigator.SelectedIndex - (int)DateTime.Today.DayOfWeek);
            } else {
                adapter.Day = DateTime.Today.AddDays(7 -
                    ((int)DateTime.Today.DayOfWeek - dayNavigator.SelectedIndex));
            }
        }
        private void startHourNavigator_Navigate(object sender, object currentObject) {
            if (adapter == null)
                return;

            // Convert.ToInt32 throws FormatException on non-numeric text. A value of 24 or more
            // only has its text wrapped, for example 25 becomes "01", and the adapter is not
            // updated on that pass.
            int hour = Convert.ToInt32(startHourNavigator.Text);
            if (hour >= 24) {
                hour %= 24;
                startHourNavigator.Text = hour.ToString("00");
            } else {
                adapter.StartHour = hour;
            }
        }
        private void startMinuteNavigator_Navigate(object sender, object currentObject) {
            if (adapter == null)
                return;

            // Same wrap for minutes, where 60 or more is reduced modulo 60.
            int minute = Convert.ToInt32(startMinuteNavigator.Text);
            if (minute >= 60) {
                minute %= 60;
                startMinuteNavigator.Text = minute.ToString("00");
            } else {
                adapter.StartMinute = minute;
            }
        }
        private void stopHourNavigator_Navigate(object sender, object currentObject) {
            if (adapter == null)
                return;

            if (sentinel)
                return;

            int hour = Convert.ToInt32(stopHourNavigator.Text);
            if (hour >= 24) {
                hour %= 24;
                stopHourNavigator.Text = hour.ToString("00");
            } else {
                adapter.StopHour = hour;
            }
            // After the stop time changes, a duration longer than maxDuration is cut to
            // maxDuration. Both stop navigators then redisplay whatever stop time the adapter now
            // reports.
            if (maxDuration < adapter.Duration) {
                adapter.Duration = maxDuration;
                stopHourNavigator.SelectedIndex = adapter.StopHour;
                stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");
            }
        }
        private void stopMinuteNavigator_Navigate(object sender, object currentObject) {
            if (adapter == null)
                return;

            if (sentinel)
                return;
            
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
            if (adapter == null)
                return;

            if (durationSentinel)
                return;
	
            // The text "999" is reset to "0" without touching the adapter.
            if (durationNavigator.Text == "999")
            {
                durationNavigator.Text = "0";
                return;
            }
            
            // Parses minutes from the shown text into a TimeSpan of zero days, zero hours and that
            // many minutes.
            TimeSpan Temp = new TimeSpan(0, 0, DurationParser.GetTimeFromFormat(durationNavigator.Text), 0, 0);
            adapter.Duration = Temp;
        }
        private void frequencyNavigator_Navigate(object sender, object currentObject) {
            Frequency = (LORRETORScheduledRecordingType)frequencyNavigator.SelectedIndex;
        }
        private void formatNavigator_Navigate(object sender, object currentObject) {
            // Quality and Format come from the current selection, and the duration limit is
            // recomputed for that quality.
            Quality = GetRecordingQuality();
            Format = GetRecordingFormat();
            LimitMaxDuration(Quality);
        }
        private void destinationNavigator_Navigate(object sender, object currentObject) {
            // The limit is first recomputed with the task's current quality. The formats are then
            // rebuilt for the new destination, and the limit is applied again with the possibly
            // different Quality.
            Destination = destinationNavigator.Text;
            LimitMaxDuration(scheduledRecordingController.Task.Quality);
            UpdateFormatNavigator();
        }
        private void UpdateFormatNavigator() {
            if (scheduledRecordingController.Task.Destination == null)
                return;
            AddFormats();
            LimitMaxDuration(Quality);
        }
        /// <summary>
        /// Returns early when the task has no destination.
        /// </summary>
        private void LimitMaxDuration(LORRETORRecordingQuality quality) {
            if (scheduledRecordingController.Task.Destination == null)
                return;
            
            RecordingDiscSpace discInfo = new RecordingDiscSpace();
            // The DVD recorder destination uses free DVD space, and any other destination uses
            // free hard disk space, both as a time at the given quality.
            maxDuration = scheduledRecordingController.Task.Destination.Equals(RecordingController.DEST_DVD_RECORDER)
                ? discInfo.GetFreeDVDSpace(quality)
                : discInfo.GetFreeHDSpace(quality);

            CaptureDuration capTime = new CaptureDuration();
            // Builds a duration value list up to the limit in minutes and replaces the duration
            // list and parser with it.
            string newValueList = capTime.SetupCapSize((int)maxDuration.TotalMinutes, false);
            FillDurationNavigator(newValueList);
            
            // An adapter duration above the limit is clamped. OnDurationChanged then redisplays it
            // with durationSentinel set.
            if(maxDuration.TotalMinutes < adapter.DurationInMinutes) {
                adapter.Duration = maxDuration;
            }
            
            OnDurationChanged();

            MaxDurationChanged(maxDuration);
        }
        private void preferredDeviceNavigator_Navigate(object sender, object currentObject) {
            // An entry that is not an IDeviceId leaves the preferred device unchanged.
            IDeviceId deviceId = preferredDeviceNavigator.Model[preferredDeviceNavigator.SelectedIndex] as IDeviceId;
            if (deviceId == null)
                return;
            scheduledRecordingController.Task.PreferredDevice = deviceId;
        }
        private void durationNavigator_ClickNext(object sender, EventArgs e) {
            // Aligns the list selection with the adapter's duration. When the duration is not
            // exactly a list value, the selection goes one below the nearest index. For example,
            // if the nearest index is 2 with value 60 and the duration is 50, the selection
            // becomes 1.
            int index = durationParser.GetNearestIndex(adapter.DurationInMinutes);
            if (durationParser.GetNearestDurationValue(adapter.DurationInMinutes)
                != adapter.DurationInMinutes) {
                index--;
            }
            durationNavigator.SelectedIndex = index;
        }
        private void durationNavigator_ClickPrevious(object sender, EventArgs e) {
            // Selects the nearest list index to the adapter's duration.
            int index = durationParser.GetNearestIndex(adapter.DurationInMinutes);
            durationNavigator.SelectedIndex = index;
        }
        private void minute_ClickNext(object sender, EventArgs e) {
            GalrozaNavigator currentNavigator = sender as GalrozaNavigator;
            if (currentNavigator == null) {
                return;
            }
            int currentVal = Convert.ToInt32(currentNavigator.Text);
            // Navigator is configured to have index values that go from 0 - element.Count.  
            // To get the current time value, those value is multiplied by 5, 
            // since the navigator doesn't contain a value for every minute
            int currentIndex = currentVal / 5; 
            // For example, "37" maps to index 7, which is "35".
            currentNavigator.SelectedIndex = currentIndex;
        }
        private void minute_ClickPrev(object sender, EventArgs e) {
            GalrozaNavigator currentNavigator = sender as GalrozaNavigator;
            if (currentNavigator == null) {
                return;
            }
            int currentVal = Convert.ToInt32(currentNavigator.Text);
            // Navigator is configured to have index values that go from 0 - 12.  
            // To get the current time value, those value is multiplied by 5, 
            // since the navigator doesn't contain a value for every minute
            int currentIndex = currentVal / 5; 
            // If the entered time (eg 7) isn't evenly divided by 5, have the 
            // the index jump to the next value.
            if ((currentIndex * 5).ToString("00") != currentNavigator.Text) {
                currentIndex++;
                // Wraps at the end of the list. For "57", the index is 11, "55" differs from the
                // text, so it becomes 12, which equals Count 12 and wraps to 0.
                if (currentIndex >= currentNavigator.Model.Count) {
                    currentIndex = 0;
                }
            }
            currentNavigator.SelectedIndex = currentIndex;
        }
        /// <summary>
        /// Leaving navigable state moves focus along a chain: start hour, start minute, stop hour,
        /// stop minute, duration.
        /// </summary>
        private void startHourNavigator_ExitNavigableState(object sender, EventArgs e) {
            Navigator.SelectControl(startMinuteNavigator);
        }
        private void startMinuteNavigator_ExitNavigableState(object sender, EventArgs e) {
            Navigator.SelectControl(stopHourNavigator);
        }
        private void stopHourNavigator_ExitNavigableState(object sender, EventArgs e) {
            Navigator.SelectControl(stopMinuteNavigator);
        }
        private void stopMinuteNavigator_ExitNavigableState(object sender, EventArgs e) {
            Navigator.SelectControl(durationNavigator);
        }

        /// <summary>
        /// Leaving a navigator always clears its Navigable flag.
        /// </summary>
        private void navigator_Leave(object sender, EventArgs e) {
            GalrozaNavigator leaveNavigator = sender as GalrozaNavigator;
            if (leaveNavigator == null) {
                return;
            }
            
            if (leaveNavigator.Navigable) {
                leaveNavigator.Navigable = false;
            }
        }
        private void navigator_EnterNavigableState(object sender, EventArgs e) {
            GalrozaNavigator navigator = sender as GalrozaNavigator;
            if (navigator == null) {
                return;
            }
            
            // Duration takes three digits up to 999. Hours take two digits up to 23, and minutes
            // take two digits up to 59.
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
        /// <summary>
        /// Stops numeric collection, so HandleKeyDown no longer forwards keys.
        /// </summary>
        private void navigator_ExitNavigableState(object sender, EventArgs e) {
            numericInput.Stop();
        }
        #endregion
        #endregion Event handling
        #region Generated Methods
        protected override void OnPreferredDeviceChanged() {
            // Compares the short form of PreferredDevice with the FriendlyDeviceName values set by
            // FillDeviceList. If nothing matches, the selection is -1.
            string deviceString = ChannelPlayerController.TranslateFull2Small(PreferredDevice);
            int deviceIndex = -1;
            for (int i = 0; i < preferredDeviceNavigator.Model.Count; i++) {
                IDeviceId deviceId = preferredDeviceNavigator.Model[i] as IDeviceId;
                if (deviceId != null && string.Equals(deviceId.FriendlyDeviceName, deviceString)) {
                    deviceIndex = i;
                    break;
                }
            }
            preferredDeviceNavigator.SelectedIndex = deviceIndex;
        }
        #endregion Generated Methods

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScheduleRecording10ftUI));
            this.channelButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
            this.recordShowFormat = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.recordShowFrequency = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.recordShowDuration = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.recordStartTime = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.recordShowDay = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.recordShowChannel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.doneButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
            this.recordStopTime = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.galrozaTextControl1 = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.galrozaTextControl2 = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.dayNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
            this.startHourNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
            this.startMinuteNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
            this.stopHourNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
            this.stopMinuteNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
            this.durationNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
            this.frequencyNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
            this.formatNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
            this.recordShowDestination = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.destinationNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
            this.cancelButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
            this.preferredDeviceNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
            this.deviceLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.Color.Brown;
            this.panel.Controls.Add(this.deviceLabel);
            this.panel.Controls.Add(this.preferredDeviceNavigator);
            this.panel.Controls.Add(this.cancelButton);
            this.panel.Controls.Add(this.destinationNavigator);
            this.panel.Controls.Add(this.recordShowDestination);
            this.panel.Controls.Add(this.formatNavigator);
            this.panel.Controls.Add(this.frequencyNavigator);
            this.panel.Controls.Add(this.durationNavigator);
            this.panel.Controls.Add(this.stopMinuteNavigator);
            this.panel.Controls.Add(this.stopHourNavigator);
            this.panel.Controls.Add(this.startMinuteNavigator);
            this.panel.Controls.Add(this.startHourNavigator);
            this.panel.Controls.Add(this.dayNavigator);
            this.panel.Controls.Add(this.galrozaTextControl2);
            this.panel.Controls.Add(this.galrozaTextControl1);
            this.panel.Controls.Add(this.recordStopTime);
            this.panel.Controls.Add(this.doneButton);
            this.panel.Controls.Add(this.channelButton);
            this.panel.Controls.Add(this.recordShowFormat);
            this.panel.Controls.Add(this.recordShowFrequency);
            this.panel.Controls.Add(this.recordShowDuration);
            this.panel.Controls.Add(this.recordStartTime);
            this.panel.Controls.Add(this.recordShowDay);
            this.panel.Controls.Add(this.recordShowChannel);
            this.panel.Location = new System.Drawing.Point(16, 14);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(608, 522);
            // 
            // channelButton
            // 
            this.channelButton.BackColor = System.Drawing.Color.Transparent;
            this.channelButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.channelButton.CaptionHorizontalAlign = System.Drawing.StringAlignment.Center;
            this.channelButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.channelButton.Checked = false;
            this.channelButton.ClickSound = "";
            this.channelButton.ControlID = "13";
            this.channelButton.DoubleBuffer = false;
            this.channelButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.channelButton.ForeColor = System.Drawing.Color.White;
            this.channelButton.ForeColorChecked = System.Drawing.Color.White;
            this.channelButton.ForeColorDisabled = System.Drawing.Color.White;
            this.channelButton.ForeColorDisabledChecked = System.Drawing.Color.White;
            this.channelButton.ForeColorDown = System.Drawing.Color.White;
            this.channelButton.ForeColorDownChecked = System.Drawing.Color.White;
            this.channelButton.ForeColorMouseOver = System.Drawing.Color.White;
            this.channelButton.ForeColorMouseOverChecked = System.Drawing.Color.White;
            this.channelButton.GotFocusSound = "";
            this.channelButton.HotkeyUnderline = false;
            this.channelButton.IgnoreArrowKeys = true;
            this.channelButton.ImageChecked = null;
            this.channelButton.ImageCheckedDisabled = null;
            this.channelButton.ImageCheckedDown = null;
            this.channelButton.ImageCheckedMouseOver = null;
            this.channelButton.ImageDisabled = null;
            this.channelButton.ImageDown = null;
            this.channelButton.ImageMouseOver = null;
            this.channelButton.ImageNormal = null;
            this.channelButton.ImageStretch = true;
            this.channelButton.Location = new System.Drawing.Point(224, 72);
            this.channelButton.LostFocusSound = "";
            this.channelButton.Name = "channelButton";
            this.channelButton.Size = new System.Drawing.Size(100, 30);
            this.channelButton.TabIndex = 12;
            this.channelButton.Click += new System.EventHandler(this.ChannelButtonClick);
            // 
            // recordShowFormat
            // 
            this.recordShowFormat.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.recordShowFormat.BackColor = System.Drawing.Color.Transparent;
            this.recordShowFormat.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.recordShowFormat.ControlID = "12";
            this.recordShowFormat.DoubleBuffer = true;
            this.recordShowFormat.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.recordShowFormat.ForeColor = System.Drawing.Color.White;
            this.recordShowFormat.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.recordShowFormat.Location = new System.Drawing.Point(48, 344);
            this.recordShowFormat.MaxVisibleLines = 1;
            this.recordShowFormat.Name = "recordShowFormat";
            this.recordShowFormat.Offset = new System.Drawing.Point(0, 0);
            this.recordShowFormat.Size = new System.Drawing.Size(130, 26);
            this.recordShowFormat.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.recordShowFormat.TabIndex = 0;
            this.recordShowFormat.TabStop = false;
            this.recordShowFormat.Text = "Format:";
            this.recordShowFormat.TextTransparency = 0.5;
            this.recordShowFormat.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // recordShowFrequency
            // 
            this.recordShowFrequency.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.recordShowFrequency.BackColor = System.Drawing.Color.Transparent;
            this.recordShowFrequency.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.recordShowFrequency.ControlID = "8";
            this.recordShowFrequency.DoubleBuffer = true;
            this.recordShowFrequency.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.recordShowFrequency.ForeColor = System.Drawing.Color.White;
            this.recordShowFrequency.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.recordShowFrequency.Location = new System.Drawing.Point(48, 304);
            this.recordShowFrequency.MaxVisibleLines = 1;
            this.recordShowFrequency.Name = "recordShowFrequency";
            this.recordShowFrequency.Offset = new System.Drawing.Point(0, 0);
            this.recordShowFrequency.Size = new System.Drawing.Size(130, 26);
            this.recordShowFrequency.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.recordShowFrequency.TabIndex = 0;
            this.recordShowFrequency.TabStop = false;
            this.recordShowFrequency.Text = "Frequency:";
            this.recordShowFrequency.TextTransparency = 0.5;
            this.recordShowFrequency.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // recordShowDuration
            // 
            this.recordShowDuration.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.recordShowDuration.BackColor = System.Drawing.Color.Transparent;
            this.recordShowDuration.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.recordShowDuration.ControlID = "7";
            this.recordShowDuration.DoubleBuffer = true;
            this.recordShowDuration.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.recordShowDuration.ForeColor = System.Drawing.Color.White;
            this.recordShowDuration.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.recordShowDuration.Location = new System.Drawing.Point(48, 248);
            this.recordShowDuration.MaxVisibleLines = 1;
            this.recordShowDuration.Name = "recordShowDuration";
            this.recordShowDuration.Offset = new System.Drawing.Point(0, 0);
            this.recordShowDuration.Size = new System.Drawing.Size(130, 26);
            this.recordShowDuration.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.recordShowDuration.TabIndex = 0;
            this.recordShowDuration.TabStop = false;
            this.recordShowDuration.Text = "Duration:";
            this.recordShowDuration.TextTransparency = 0.5;
            this.recordShowDuration.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // recordStartTime
            // 
            this.recordStartTime.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.recordStartTime.BackColor = System.Drawing.Color.Transparent;
            this.recordStartTime.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.recordStartTime.ControlID = "5";
            this.recordStartTime.DoubleBuffer = true;
            this.recordStartTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.recordStartTime.ForeColor = System.Drawing.Color.White;
            this.recordStartTime.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.recordStartTime.Location = new System.Drawing.Point(48, 152);
            this.recordStartTime.MaxVisibleLines = 1;
            this.recordStartTime.Name = "recordStartTime";
            this.recordStartTime.Offset = new System.Drawing.Point(0, 0);
            this.recordStartTime.Size = new System.Drawing.Size(130, 26);
            this.recordStartTime.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.recordStartTime.TabIndex = 0;
            this.recordStartTime.TabStop = false;
            this.recordStartTime.Text = "Start time:";
            this.recordStartTime.TextTransparency = 0.5;
            this.recordStartTime.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // recordShowDay
            // 
            this.recordShowDay.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.recordShowDay.BackColor = System.Drawing.Color.Transparent;
            this.recordShowDay.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.recordShowDay.ControlID = "4";
            this.recordShowDay.DoubleBuffer = true;
            this.recordShowDay.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.recordShowDay.ForeColor = System.Drawing.Color.White;
            this.recordShowDay.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.recordShowDay.Location = new System.Drawing.Point(48, 112);
            this.recordShowDay.MaxVisibleLines = 1;
            this.recordShowDay.Name = "recordShowDay";
            this.recordShowDay.Offset = new System.Drawing.Point(0, 0);
            this.recordShowDay.Size = new System.Drawing.Size(130, 26);
            this.recordShowDay.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.recordShowDay.TabIndex = 0;
            this.recordShowDay.TabStop = false;
            this.recordShowDay.Text = "Day:";
            this.recordShowDay.TextTransparency = 0.5;
            this.recordShowDay.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // recordShowChannel
            // 
            this.recordShowChannel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.recordShowChannel.BackColor = System.Drawing.Color.Transparent;
            this.recordShowChannel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.recordShowChannel.ControlID = "3";
            this.recordShowChannel.DoubleBuffer = true;
            this.recordShowChannel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.recordShowChannel.ForeColor = System.Drawing.Color.White;
            this.recordShowChannel.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.recordShowChannel.Location = new System.Drawing.Point(48, 72);
            this.recordShowChannel.MaxVisibleLines = 1;
            this.recordShowChannel.Name = "recordShowChannel";
            this.recordShowChannel.Offset = new System.Drawing.Point(0, 0);
            this.recordShowChannel.Size = new System.Drawing.Size(130, 26);
            this.recordShowChannel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.recordShowChannel.TabIndex = 0;
            this.recordShowChannel.Text = "Channel:";
            this.recordShowChannel.TextTransparency = 0.5;
            this.recordShowChannel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // doneButton
            // 
            this.doneButton.BackColor = System.Drawing.Color.Transparent;
            this.doneButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.doneButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.doneButton.Checked = false;
            this.doneButton.ClickSound = "";
            this.doneButton.ControlID = "22";
            this.doneButton.DoubleBuffer = false;
            this.doneButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.doneButton.ForeColor = System.Drawing.Color.White;
            this.doneButton.ForeColorChecked = System.Drawing.Color.White;
            this.doneButton.ForeColorDisabled = System.Drawing.Color.White;
            this.doneButton.ForeColorDisabledChecked = System.Drawing.Color.White;
            this.doneButton.ForeColorDown = System.Drawing.Color.White;
            this.doneButton.ForeColorDownChecked = System.Drawing.Color.White;
            this.doneButton.ForeColorMouseOver = System.Drawing.Color.White;
            this.doneButton.ForeColorMouseOverChecked = System.Drawing.Color.White;
            this.doneButton.GotFocusSound = "";
            this.doneButton.HotkeyUnderline = false;
            this.doneButton.IgnoreArrowKeys = true;
            this.doneButton.ImageChecked = null;
            this.doneButton.ImageCheckedDisabled = null;
            this.doneButton.ImageCheckedDown = null;
            this.doneButton.ImageCheckedMouseOver = null;
            this.doneButton.ImageDisabled = null;
            this.doneButton.ImageDown = null;
            this.doneButton.ImageMouseOver = null;
            this.doneButton.ImageNormal = null;
            this.doneButton.ImageStretch = true;
            this.doneButton.Location = new System.Drawing.Point(224, 488);
            this.doneButton.LostFocusSound = "";
            this.doneButton.Name = "doneButton";
            this.doneButton.Size = new System.Drawing.Size(100, 30);
            this.doneButton.TabIndex = 23;
            this.doneButton.Text = "OK";
            this.doneButton.Click += new System.EventHandler(this.DoneClick);
            // 
            // recordStopTime
            // 
            this.recordStopTime.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.recordStopTime.BackColor = System.Drawing.Color.Transparent;
            this.recordStopTime.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.recordStopTime.ControlID = "6";
            this.recordStopTime.DoubleBuffer = true;
            this.recordStopTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.recordStopTime.ForeColor = System.Drawing.Color.White;
            this.recordStopTime.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.recordStopTime.Location = new System.Drawing.Point(48, 192);
            this.recordStopTime.MaxVisibleLines = 1;
            this.recordStopTime.Name = "recordStopTime";
            this.recordStopTime.Offset = new System.Drawing.Point(0, 0);
            this.recordStopTime.Size = new System.Drawing.Size(130, 26);
            this.recordStopTime.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.recordStopTime.TabIndex = 0;
            this.recordStopTime.TabStop = false;
            this.recordStopTime.Text = "Stop time:";
            this.recordStopTime.TextTransparency = 0.5;
            this.recordStopTime.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // galrozaTextControl1
            // 
            this.galrozaTextControl1.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.galrozaTextControl1.BackColor = System.Drawing.Color.Transparent;
            this.galrozaTextControl1.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.galrozaTextControl1.ControlID = "10";
            this.galrozaTextControl1.DoubleBuffer = true;
            this.galrozaTextControl1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.galrozaTextControl1.ForeColor = System.Drawing.Color.White;
            this.galrozaTextControl1.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.galrozaTextControl1.Location = new System.Drawing.Point(325, 174);
            this.galrozaTextControl1.MaxVisibleLines = 1;
            this.galrozaTextControl1.Name = "galrozaTextControl1";
            this.galrozaTextControl1.Offset = new System.Drawing.Point(0, 0);
            this.galrozaTextControl1.Size = new System.Drawing.Size(20, 26);
            this.galrozaTextControl1.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.galrozaTextControl1.TabIndex = 9;
            this.galrozaTextControl1.Text = ":";
            this.galrozaTextControl1.TextTransparency = 1;
            this.galrozaTextControl1.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // galrozaTextControl2
            // 
            this.galrozaTextControl2.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.galrozaTextControl2.BackColor = System.Drawing.Color.Transparent;
            this.galrozaTextControl2.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.galrozaTextControl2.ControlID = "11";
            this.galrozaTextControl2.DoubleBuffer = true;
            this.galrozaTextControl2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.galrozaTextControl2.ForeColor = System.Drawing.Color.White;
            this.galrozaTextControl2.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.galrozaTextControl2.Location = new System.Drawing.Point(326, 216);
            this.galrozaTextControl2.MaxVisibleLines = 1;
            this.galrozaTextControl2.Name = "galrozaTextControl2";
            this.galrozaTextControl2.Offset = new System.Drawing.Point(0, 0);
            this.galrozaTextControl2.Size = new System.Drawing.Size(20, 26);
            this.galrozaTextControl2.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.galrozaTextControl2.TabIndex = 10;
            this.galrozaTextControl2.Text = ":";
            this.galrozaTextControl2.TextTransparency = 1;
            this.galrozaTextControl2.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // dayNavigator
            // 
            this.dayNavigator.BackColor = System.Drawing.Color.Transparent;
            this.dayNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dayNavigator.BackgroundImage")));
            this.dayNavigator.BgImageDisabled = ((System.Drawing.Image)(resources.GetObject("dayNavigator.BgImageDisabled")));
            this.dayNavigator.BgImageFocused = ((System.Drawing.Image)(resources.GetObject("dayNavigator.BgImageFocused")));
            this.dayNavigator.BgImageMouseOver = ((System.Drawing.Image)(resources.GetObject("dayNavigator.BgImageMouseOver")));
            this.dayNavigator.BgImageNormal = ((System.Drawing.Image)(resources.GetObject("dayNavigator.BgImageNormal")));
            this.dayNavigator.ButtonNextImage = ((System.Drawing.Image)(resources.GetObject("dayNavigator.ButtonNextImage")));
            this.dayNavigator.ButtonNextImageDisabled = ((System.Drawing.Image)(resources.GetObject("dayNavigator.ButtonNextImageDisabled")));
            this.dayNavigator.ButtonNextImageDown = ((System.Drawing.Image)(resources.GetObject("dayNavigator.ButtonNextImageDown")));
            this.dayNavigator.ButtonNextImageOver = ((System.Drawing.Image)(resources.GetObject("dayNavigator.ButtonNextImageOver")));
            this.dayNavigator.ButtonPrevImage = ((System.Drawing.Image)(resources.GetObject("dayNavigator.ButtonPrevImage")));
            this.dayNavigator.ButtonPrevImageDisabled = ((System.Drawing.Image)(resources.GetObject("dayNavigator.ButtonPrevImageDisabled")));
            this.dayNavigator.ButtonPrevImageDown = ((System.Drawing.Image)(resources.GetObject("dayNavigator.ButtonPrevImageDown")));
            this.dayNavigator.ButtonPrevImageOver = ((System.Drawing.Image)(resources.GetObject("dayNavigator.ButtonPrevImageOver")));
            this.dayNavigator.CircularNavigation = true;
            this.dayNavigator.ControlID = "14";
            this.dayNavigator.DoubleBuffer = true;
            this.dayNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
            this.dayNavigator.ForeColor = System.Drawing.Color.White;
            this.dayNavigator.IgnoreArrowKeys = true;
            this.dayNavigator.ItemArea = ((System.Drawing.RectangleF)(resources.GetObject("dayNavigator.ItemArea")));
            this.dayNavigator.Location = new System.Drawing.Point(216, 104);
            this.dayNavigator.Name = "dayNavigator";
            this.dayNavigator.Navigable = false;
            this.dayNavigator.NextArea = ((System.Drawing.RectangleF)(resources.GetObject("dayNavigator.NextArea")));
            this.dayNavigator.NextKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Down,
        System.Windows.Forms.Keys.Right};
            this.dayNavigator.PrevArea = ((System.Drawing.RectangleF)(resources.GetObject("dayNavigator.PrevArea")));
            this.dayNavigator.PrevKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Up,
        System.Windows.Forms.Keys.Left};
            this.dayNavigator.SelectedIndex = -1;
            this.dayNavigator.TabIndex = 13;
            this.dayNavigator.Text = "dayNavigator";
            this.dayNavigator.Leave += new System.EventHandler(this.navigator_Leave);
            this.dayNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(this.dayNavigator_Navigate);
            // 
            // startHourNavigator
            // 
            this.startHourNavigator.BackColor = System.Drawing.Color.Transparent;
            this.startHourNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.BackgroundImage")));
            this.startHourNavigator.BgImageDisabled = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.BgImageDisabled")));
            this.startHourNavigator.BgImageFocused = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.BgImageFocused")));
            this.startHourNavigator.BgImageMouseOver = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.BgImageMouseOver")));
            this.startHourNavigator.BgImageNormal = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.BgImageNormal")));
            this.startHourNavigator.ButtonNextImage = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.ButtonNextImage")));
            this.startHourNavigator.ButtonNextImageDisabled = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.ButtonNextImageDisabled")));
            this.startHourNavigator.ButtonNextImageDown = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.ButtonNextImageDown")));
            this.startHourNavigator.ButtonNextImageOver = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.ButtonNextImageOver")));
            this.startHourNavigator.ButtonPrevImage = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.ButtonPrevImage")));
            this.startHourNavigator.ButtonPrevImageDisabled = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.ButtonPrevImageDisabled")));
            this.startHourNavigator.ButtonPrevImageDown = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.ButtonPrevImageDown")));
            this.startHourNavigator.ButtonPrevImageOver = ((System.Drawing.Image)(resources.GetObject("startHourNavigator.ButtonPrevImageOver")));
            this.startHourNavigator.CircularNavigation = true;
            this.startHourNavigator.ControlID = "15";
            this.startHourNavigator.DoubleBuffer = true;
            this.startHourNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
            this.startHourNavigator.ForeColor = System.Drawing.Color.White;
            this.startHourNavigator.IgnoreArrowKeys = true;
            this.startHourNavigator.ItemArea = ((System.Drawing.RectangleF)(resources.GetObject("startHourNavigator.ItemArea")));
            this.startHourNavigator.Location = new System.Drawing.Point(216, 144);
            this.startHourNavigator.Name = "startHourNavigator";
            this.startHourNavigator.Navigable = false;
            this.startHourNavigator.NextArea = ((System.Drawing.RectangleF)(resources.GetObject("startHourNavigator.NextArea")));
            this.startHourNavigator.NextKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Down,
        System.Windows.Forms.Keys.Right};
            this.startHourNavigator.PrevArea = ((System.Drawing.RectangleF)(resources.GetObject("startHourNavigator.PrevArea")));
            this.startHourNavigator.PrevKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Up,
        System.Windows.Forms.Keys.Left};
            this.startHourNavigator.SelectedIndex = -1;
            this.startHourNavigator.Size = new System.Drawing.Size(96, 40);
            this.startHourNavigator.TabIndex = 14;
            this.startHourNavigator.ExitNavigableState += new System.EventHandler(this.startHourNavigator_ExitNavigableState);
            this.startHourNavigator.Leave += new System.EventHandler(this.navigator_Leave);
            this.startHourNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(this.startHourNavigator_Navigate);
            // 
            // startMinuteNavigator
            // 
            this.startMinuteNavigator.BackColor = System.Drawing.Color.Transparent;
            this.startMinuteNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.BackgroundImage")));
            this.startMinuteNavigator.BgImageDisabled = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.BgImageDisabled")));
            this.startMinuteNavigator.BgImageFocused = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.BgImageFocused")));
            this.startMinuteNavigator.BgImageMouseOver = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.BgImageMouseOver")));
            this.startMinuteNavigator.BgImageNormal = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.BgImageNormal")));
            this.startMinuteNavigator.ButtonNextImage = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.ButtonNextImage")));
            this.startMinuteNavigator.ButtonNextImageDisabled = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.ButtonNextImageDisabled")));
            this.startMinuteNavigator.ButtonNextImageDown = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.ButtonNextImageDown")));
            this.startMinuteNavigator.ButtonNextImageOver = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.ButtonNextImageOver")));
            this.startMinuteNavigator.ButtonPrevImage = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.ButtonPrevImage")));
            this.startMinuteNavigator.ButtonPrevImageDisabled = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.ButtonPrevImageDisabled")));
            this.startMinuteNavigator.ButtonPrevImageDown = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.ButtonPrevImageDown")));
            this.startMinuteNavigator.ButtonPrevImageOver = ((System.Drawing.Image)(resources.GetObject("startMinuteNavigator.ButtonPrevImageOver")));
            this.startMinuteNavigator.CircularNavigation = true;
            this.startMinuteNavigator.ControlID = "16";
            this.startMinuteNavigator.DoubleBuffer = true;
            this.startMinuteNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
            this.startMinuteNavigator.ForeColor = System.Drawing.Color.White;
            this.startMinuteNavigator.IgnoreArrowKeys = true;
            this.startMinuteNavigator.ItemArea = ((System.Drawing.RectangleF)(resources.GetObject("startMinuteNavigator.ItemArea")));
            this.startMinuteNavigator.Location = new System.Drawing.Point(352, 168);
            this.startMinuteNavigator.Name = "startMinuteNavigator";
            this.startMinuteNavigator.Navigable = false;
            this.startMinuteNavigator.NextArea = ((System.Drawing.RectangleF)(resources.GetObject("startMinuteNavigator.NextArea")));
            this.startMinuteNavigator.NextKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Down,
        System.Windows.Forms.Keys.Right};
            this.startMinuteNavigator.PrevArea = ((System.Drawing.RectangleF)(resources.GetObject("startMinuteNavigator.PrevArea")));
            this.startMinuteNavigator.PrevKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Up,
        System.Windows.Forms.Keys.Left};
            this.startMinuteNavigator.SelectedIndex = -1;
            this.startMinuteNavigator.Size = new System.Drawing.Size(104, 40);
            this.startMinuteNavigator.TabIndex = 15;
            this.startMinuteNavigator.ClickPrevious += new System.EventHandler(this.minute_ClickPrev);
            this.startMinuteNavigator.ExitNavigableState += new System.EventHandler(this.startMinuteNavigator_ExitNavigableState);
            this.startMinuteNavigator.Leave += new System.EventHandler(this.navigator_Leave);
            this.startMinuteNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(this.startMinuteNavigator_Navigate);
            this.startMinuteNavigator.ClickNext += new System.EventHandler(this.minute_ClickNext);
            // 
            // stopHourNavigator
            // 
            this.stopHourNavigator.BackColor = System.Drawing.Color.Transparent;
            this.stopHourNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.BackgroundImage")));
            this.stopHourNavigator.BgImageDisabled = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.BgImageDisabled")));
            this.stopHourNavigator.BgImageFocused = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.BgImageFocused")));
            this.stopHourNavigator.BgImageMouseOver = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.BgImageMouseOver")));
            this.stopHourNavigator.BgImageNormal = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.BgImageNormal")));
            this.stopHourNavigator.ButtonNextImage = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.ButtonNextImage")));
            this.stopHourNavigator.ButtonNextImageDisabled = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.ButtonNextImageDisabled")));
            this.stopHourNavigator.ButtonNextImageDown = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.ButtonNextImageDown")));
            this.stopHourNavigator.ButtonNextImageOver = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.ButtonNextImageOver")));
            this.stopHourNavigator.ButtonPrevImage = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.ButtonPrevImage")));
            this.stopHourNavigator.ButtonPrevImageDisabled = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.ButtonPrevImageDisabled")));
            this.stopHourNavigator.ButtonPrevImageDown = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.ButtonPrevImageDown")));
            this.stopHourNavigator.ButtonPrevImageOver = ((System.Drawing.Image)(resources.GetObject("stopHourNavigator.ButtonPrevImageOver")));
            this.stopHourNavigator.CircularNavigation = true;
            this.stopHourNavigator.ControlID = "17";
            this.stopHourNavigator.DoubleBuffer = true;
            this.stopHourNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
            this.stopHourNavigator.ForeColor = System.Drawing.Color.White;
            this.stopHourNavigator.IgnoreArrowKeys = true;
            this.stopHourNavigator.ItemArea = ((System.Drawing.RectangleF)(resources.GetObject("stopHourNavigator.ItemArea")));
            this.stopHourNavigator.Location = new System.Drawing.Point(216, 192);
            this.stopHourNavigator.Name = "stopHourNavigator";
            this.stopHourNavigator.Navigable = false;
            this.stopHourNavigator.NextArea = ((System.Drawing.RectangleF)(resources.GetObject("stopHourNavigator.NextArea")));
            this.stopHourNavigator.NextKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Down,
        System.Windows.Forms.Keys.Right};
            this.stopHourNavigator.PrevArea = ((System.Drawing.RectangleF)(resources.GetObject("stopHourNavigator.PrevArea")));
            this.stopHourNavigator.PrevKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Up,
        System.Windows.Forms.Keys.Left};
            this.stopHourNavigator.SelectedIndex = -1;
            this.stopHourNavigator.Size = new System.Drawing.Size(96, 40);
            this.stopHourNavigator.TabIndex = 16;
            this.stopHourNavigator.ExitNavigableState += new System.EventHandler(this.stopHourNavigator_ExitNavigableState);
            this.stopHourNavigator.Leave += new System.EventHandler(this.navigator_Leave);
            this.stopHourNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(this.stopHourNavigator_Navigate);
            // 
            // stopMinuteNavigator
            // 
            this.stopMinuteNavigator.BackColor = System.Drawing.Color.Transparent;
            this.stopMinuteNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.BackgroundImage")));
            this.stopMinuteNavigator.BgImageDisabled = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.BgImageDisabled")));
            this.stopMinuteNavigator.BgImageFocused = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.BgImageFocused")));
            this.stopMinuteNavigator.BgImageMouseOver = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.BgImageMouseOver")));
            this.stopMinuteNavigator.BgImageNormal = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.BgImageNormal")));
            this.stopMinuteNavigator.ButtonNextImage = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.ButtonNextImage")));
            this.stopMinuteNavigator.ButtonNextImageDisabled = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.ButtonNextImageDisabled")));
            this.stopMinuteNavigator.ButtonNextImageDown = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.ButtonNextImageDown")));
            this.stopMinuteNavigator.ButtonNextImageOver = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.ButtonNextImageOver")));
            this.stopMinuteNavigator.ButtonPrevImage = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.ButtonPrevImage")));
            this.stopMinuteNavigator.ButtonPrevImageDisabled = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.ButtonPrevImageDisabled")));
            this.stopMinuteNavigator.ButtonPrevImageDown = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.ButtonPrevImageDown")));
            this.stopMinuteNavigator.ButtonPrevImageOver = ((System.Drawing.Image)(resources.GetObject("stopMinuteNavigator.ButtonPrevImageOver")));
            this.stopMinuteNavigator.CircularNavigation = true;
            this.stopMinuteNavigator.ControlID = "18";
            this.stopMinuteNavigator.DoubleBuffer = true;
            this.stopMinuteNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
            this.stopMinuteNavigator.ForeColor = System.Drawing.Color.White;
            this.stopMinuteNavigator.IgnoreArrowKeys = true;
            this.stopMinuteNavigator.ItemArea = ((System.Drawing.RectangleF)(resources.GetObject("stopMinuteNavigator.ItemArea")));
            this.stopMinuteNavigator.Location = new System.Drawing.Point(352, 216);
            this.stopMinuteNavigator.Name = "stopMinuteNavigator";
            this.stopMinuteNavigator.Navigable = false;
            this.stopMinuteNavigator.NextArea = ((System.Drawing.RectangleF)(resources.GetObject("stopMinuteNavigator.NextArea")));
            this.stopMinuteNavigator.NextKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Down,
        System.Windows.Forms.Keys.Right};
            this.stopMinuteNavigator.PrevArea = ((System.Drawing.RectangleF)(resources.GetObject("stopMinuteNavigator.PrevArea")));
            this.stopMinuteNavigator.PrevKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Up,
        System.Windows.Forms.Keys.Left};
            this.stopMinuteNavigator.SelectedIndex = -1;
            this.stopMinuteNavigator.Size = new System.Drawing.Size(104, 40);
            this.stopMinuteNavigator.TabIndex = 17;
            this.stopMinuteNavigator.ClickPrevious += new System.EventHandler(this.minute_ClickPrev);
            this.stopMinuteNavigator.ExitNavigableState += new System.EventHandler(this.stopMinuteNavigator_ExitNavigableState);
            this.stopMinuteNavigator.Leave += new System.EventHandler(this.navigator_Leave);
            this.stopMinuteNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(this.stopMinuteNavigator_Navigate);
            this.stopMinuteNavigator.ClickNext += new System.EventHandler(this.minute_ClickNext);
            // 
            // durationNavigator
            // 
            this.durationNavigator.BackColor = System.Drawing.Color.Transparent;
            this.durationNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("durationNavigator.BackgroundImage")));
            this.durationNavigator.BgImageDisabled = ((System.Drawing.Image)(resources.GetObject("durationNavigator.BgImageDisabled")));
            this.durationNavigator.BgImageFocused = ((System.Drawing.Image)(resources.GetObject("durationNavigator.BgImageFocused")));
            this.durationNavigator.BgImageMouseOver = ((System.Drawing.Image)(resources.GetObject("durationNavigator.BgImageMouseOver")));
            this.durationNavigator.BgImageNormal = ((System.Drawing.Image)(resources.GetObject("durationNavigator.BgImageNormal")));
            this.durationNavigator.ButtonNextImage = ((System.Drawing.Image)(resources.GetObject("durationNavigator.ButtonNextImage")));
            this.durationNavigator.ButtonNextImageDisabled = ((System.Drawing.Image)(resources.GetObject("durationNavigator.ButtonNextImageDisabled")));
            this.durationNavigator.ButtonNextImageDown = ((System.Drawing.Image)(resources.GetObject("durationNavigator.ButtonNextImageDown")));
            this.durationNavigator.ButtonNextImageOver = ((System.Drawing.Image)(resources.GetObject("durationNavigator.ButtonNextImageOver")));
            this.durationNavigator.ButtonPrevImage = ((System.Drawing.Image)(resources.GetObject("durationNavigator.ButtonPrevImage")));
            this.durationNavigator.ButtonPrevImageDisabled = ((System.Drawing.Image)(resources.GetObject("durationNavigator.ButtonPrevImageDisabled")));
            this.durationNavigator.ButtonPrevImageDown = ((System.Drawing.Image)(resources.GetObject("durationNavigator.ButtonPrevImageDown")));
            this.durationNavigator.ButtonPrevImageOver = ((System.Drawing.Image)(resources.GetObject("durationNavigator.ButtonPrevImageOver")));
            this.durationNavigator.CircularNavigation = true;
            this.durationNavigator.ControlID = "19";
            this.durationNavigator.DoubleBuffer = true;
            this.durationNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
            this.durationNavigator.ForeColor = System.Drawing.Color.White;
            this.durationNavigator.IgnoreArrowKeys = true;
            this.durationNavigator.ItemArea = ((System.Drawing.RectangleF)(resources.GetObject("durationNavigator.ItemArea")));
            this.durationNavigator.Location = new System.Drawing.Point(216, 248);
            this.durationNavigator.Name = "durationNavigator";
            this.durationNavigator.Navigable = false;
            this.durationNavigator.NextArea = ((System.Drawing.RectangleF)(resources.GetObject("durationNavigator.NextArea")));
            this.durationNavigator.NextKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Down,
        System.Windows.Forms.Keys.Right};
            this.durationNavigator.PrevArea = ((System.Drawing.RectangleF)(resources.GetObject("durationNavigator.PrevArea")));
            this.durationNavigator.PrevKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Up,
        System.Windows.Forms.Keys.Left};
            this.durationNavigator.SelectedIndex = -1;
            this.durationNavigator.TabIndex = 18;
            this.durationNavigator.ClickPrevious += new System.EventHandler(this.durationNavigator_ClickPrevious);
            this.durationNavigator.Leave += new System.EventHandler(this.navigator_Leave);
            this.durationNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(this.durationNavigator_Navigate);
            this.durationNavigator.ClickNext += new System.EventHandler(this.durationNavigator_ClickNext);
            // 
            // frequencyNavigator
            // 
            this.frequencyNavigator.BackColor = System.Drawing.Color.Transparent;
            this.frequencyNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.BackgroundImage")));
            this.frequencyNavigator.BgImageDisabled = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.BgImageDisabled")));
            this.frequencyNavigator.BgImageFocused = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.BgImageFocused")));
            this.frequencyNavigator.BgImageMouseOver = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.BgImageMouseOver")));
            this.frequencyNavigator.BgImageNormal = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.BgImageNormal")));
            this.frequencyNavigator.ButtonNextImage = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.ButtonNextImage")));
            this.frequencyNavigator.ButtonNextImageDisabled = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.ButtonNextImageDisabled")));
            this.frequencyNavigator.ButtonNextImageDown = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.ButtonNextImageDown")));
            this.frequencyNavigator.ButtonNextImageOver = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.ButtonNextImageOver")));
            this.frequencyNavigator.ButtonPrevImage = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.ButtonPrevImage")));
            this.frequencyNavigator.ButtonPrevImageDisabled = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.ButtonPrevImageDisabled")));
            this.frequencyNavigator.ButtonPrevImageDown = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.ButtonPrevImageDown")));
            this.frequencyNavigator.ButtonPrevImageOver = ((System.Drawing.Image)(resources.GetObject("frequencyNavigator.ButtonPrevImageOver")));
            this.frequencyNavigator.CircularNavigation = true;
            this.frequencyNavigator.ControlID = "20";
            this.frequencyNavigator.DoubleBuffer = true;
            this.frequencyNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
            this.frequencyNavigator.ForeColor = System.Drawing.Color.White;
            this.frequencyNavigator.IgnoreArrowKeys = true;
            this.frequencyNavigator.ItemArea = ((System.Drawing.RectangleF)(resources.GetObject("frequencyNavigator.ItemArea")));
            this.frequencyNavigator.Location = new System.Drawing.Point(216, 296);
            this.frequencyNavigator.Name = "frequencyNavigator";
            this.frequencyNavigator.Navigable = false;
            this.frequencyNavigator.NextArea = ((System.Drawing.RectangleF)(resources.GetObject("frequencyNavigator.NextArea")));
            this.frequencyNavigator.NextKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Down,
        System.Windows.Forms.Keys.Right};
            this.frequencyNavigator.PrevArea = ((System.Drawing.RectangleF)(resources.GetObject("frequencyNavigator.PrevArea")));
            this.frequencyNavigator.PrevKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Up,
        System.Windows.Forms.Keys.Left};
            this.frequencyNavigator.SelectedIndex = -1;
            this.frequencyNavigator.TabIndex = 19;
            this.frequencyNavigator.Leave += new System.EventHandler(this.navigator_Leave);
            this.frequencyNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(this.frequencyNavigator_Navigate);
            // 
            // formatNavigator
            // 
            this.formatNavigator.BackColor = System.Drawing.Color.Transparent;
            this.formatNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("formatNavigator.BackgroundImage")));
            this.formatNavigator.BgImageDisabled = ((System.Drawing.Image)(resources.GetObject("formatNavigator.BgImageDisabled")));
            this.formatNavigator.BgImageFocused = ((System.Drawing.Image)(resources.GetObject("formatNavigator.BgImageFocused")));
            this.formatNavigator.BgImageMouseOver = ((System.Drawing.Image)(resources.GetObject("formatNavigator.BgImageMouseOver")));
            this.formatNavigator.BgImageNormal = ((System.Drawing.Image)(resources.GetObject("formatNavigator.BgImageNormal")));
            this.formatNavigator.ButtonNextImage = ((System.Drawing.Image)(resources.GetObject("formatNavigator.ButtonNextImage")));
            this.formatNavigator.ButtonNextImageDisabled = ((System.Drawing.Image)(resources.GetObject("formatNavigator.ButtonNextImageDisabled")));
            this.formatNavigator.ButtonNextImageDown = ((System.Drawing.Image)(resources.GetObject("formatNavigator.ButtonNextImageDown")));
            this.formatNavigator.ButtonNextImageOver = ((System.Drawing.Image)(resources.GetObject("formatNavigator.ButtonNextImageOver")));
            this.formatNavigator.ButtonPrevImage = ((System.Drawing.Image)(resources.GetObject("formatNavigator.ButtonPrevImage")));
            this.formatNavigator.ButtonPrevImageDisabled = ((System.Drawing.Image)(resources.GetObject("formatNavigator.ButtonPrevImageDisabled")));
            this.formatNavigator.ButtonPrevImageDown = ((System.Drawing.Image)(resources.GetObject("formatNavigator.ButtonPrevImageDown")));
            this.formatNavigator.ButtonPrevImageOver = ((System.Drawing.Image)(resources.GetObject("formatNavigator.ButtonPrevImageOver")));
            this.formatNavigator.CircularNavigation = true;
            this.formatNavigator.ControlID = "23";
            this.formatNavigator.DoubleBuffer = true;
            this.formatNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
            this.formatNavigator.ForeColor = System.Drawing.Color.White;
            this.formatNavigator.IgnoreArrowKeys = true;
            this.formatNavigator.ItemArea = ((System.Drawing.RectangleF)(resources.GetObject("formatNavigator.ItemArea")));
            this.formatNavigator.Location = new System.Drawing.Point(216, 344);
            this.formatNavigator.Name = "formatNavigator";
            this.formatNavigator.Navigable = false;
            this.formatNavigator.NextArea = ((System.Drawing.RectangleF)(resources.GetObject("formatNavigator.NextArea")));
            this.formatNavigator.NextKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Down,
        System.Windows.Forms.Keys.Right};
            this.formatNavigator.PrevArea = ((System.Drawing.RectangleF)(resources.GetObject("formatNavigator.PrevArea")));
            this.formatNavigator.PrevKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Up,
        System.Windows.Forms.Keys.Left};
            this.formatNavigator.SelectedIndex = -1;
            this.formatNavigator.TabIndex = 21;
            this.formatNavigator.Leave += new System.EventHandler(this.navigator_Leave);
            this.formatNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(this.formatNavigator_Navigate);
            // 
            // recordShowDestination
            // 
            this.recordShowDestination.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.recordShowDestination.BackColor = System.Drawing.Color.Transparent;
            this.recordShowDestination.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.recordShowDestination.ControlID = "9";
            this.recordShowDestination.DoubleBuffer = true;
            this.recordShowDestination.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.recordShowDestination.ForeColor = System.Drawing.Color.White;
            this.recordShowDestination.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.recordShowDestination.Location = new System.Drawing.Point(24, 384);
            this.recordShowDestination.MaxVisibleLines = 1;
            this.recordShowDestination.Name = "recordShowDestination";
            this.recordShowDestination.Offset = new System.Drawing.Point(0, 0);
            this.recordShowDestination.Size = new System.Drawing.Size(160, 26);
            this.recordShowDestination.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.recordShowDestination.TabIndex = 0;
            this.recordShowDestination.TabStop = false;
            this.recordShowDestination.Text = "Destination:";
            this.recordShowDestination.TextTransparency = 0.5;
            this.recordShowDestination.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // destinationNavigator
            // 
            this.destinationNavigator.BackColor = System.Drawing.Color.Transparent;
            this.destinationNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.BackgroundImage")));
            this.destinationNavigator.BgImageDisabled = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.BgImageDisabled")));
            this.destinationNavigator.BgImageFocused = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.BgImageFocused")));
            this.destinationNavigator.BgImageMouseOver = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.BgImageMouseOver")));
            this.destinationNavigator.BgImageNormal = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.BgImageNormal")));
            this.destinationNavigator.ButtonNextImage = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.ButtonNextImage")));
            this.destinationNavigator.ButtonNextImageDisabled = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.ButtonNextImageDisabled")));
            this.destinationNavigator.ButtonNextImageDown = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.ButtonNextImageDown")));
            this.destinationNavigator.ButtonNextImageOver = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.ButtonNextImageOver")));
            this.destinationNavigator.ButtonPrevImage = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.ButtonPrevImage")));
            this.destinationNavigator.ButtonPrevImageDisabled = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.ButtonPrevImageDisabled")));
            this.destinationNavigator.ButtonPrevImageDown = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.ButtonPrevImageDown")));
            this.destinationNavigator.ButtonPrevImageOver = ((System.Drawing.Image)(resources.GetObject("destinationNavigator.ButtonPrevImageOver")));
            this.destinationNavigator.CircularNavigation = true;
            this.destinationNavigator.ControlID = "21";
            this.destinationNavigator.DoubleBuffer = true;
            this.destinationNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
            this.destinationNavigator.ForeColor = System.Drawing.Color.White;
            this.destinationNavigator.IgnoreArrowKeys = true;
            this.destinationNavigator.ItemArea = ((System.Drawing.RectangleF)(resources.GetObject("destinationNavigator.ItemArea")));
            this.destinationNavigator.Location = new System.Drawing.Point(216, 392);
            this.destinationNavigator.Name = "destinationNavigator";
            this.destinationNavigator.Navigable = false;
            this.destinationNavigator.NextArea = ((System.Drawing.RectangleF)(resources.GetObject("destinationNavigator.NextArea")));
            this.destinationNavigator.NextKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Down,
        System.Windows.Forms.Keys.Right};
            this.destinationNavigator.PrevArea = ((System.Drawing.RectangleF)(resources.GetObject("destinationNavigator.PrevArea")));
            this.destinationNavigator.PrevKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Up,
        System.Windows.Forms.Keys.Left};
            this.destinationNavigator.SelectedIndex = -1;
            this.destinationNavigator.TabIndex = 20;
            this.destinationNavigator.Leave += new System.EventHandler(this.navigator_Leave);
            this.destinationNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(this.destinationNavigator_Navigate);
            // 
            // cancelButton
            // 
            this.cancelButton.BackColor = System.Drawing.Color.Transparent;
            this.cancelButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.cancelButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.cancelButton.Checked = false;
            this.cancelButton.ClickSound = "";
            this.cancelButton.ControlID = "24";
            this.cancelButton.DoubleBuffer = false;
            this.cancelButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cancelButton.ForeColor = System.Drawing.Color.White;
            this.cancelButton.ForeColorChecked = System.Drawing.Color.White;
            this.cancelButton.ForeColorDisabled = System.Drawing.Color.White;
            this.cancelButton.ForeColorDisabledChecked = System.Drawing.Color.White;
            this.cancelButton.ForeColorDown = System.Drawing.Color.White;
            this.cancelButton.ForeColorDownChecked = System.Drawing.Color.White;
            this.cancelButton.ForeColorMouseOver = System.Drawing.Color.White;
            this.cancelButton.ForeColorMouseOverChecked = System.Drawing.Color.White;
            this.cancelButton.GotFocusSound = "";
            this.cancelButton.HotkeyUnderline = false;
            this.cancelButton.IgnoreArrowKeys = true;
            this.cancelButton.ImageChecked = null;
            this.cancelButton.ImageCheckedDisabled = null;
            this.cancelButton.ImageCheckedDown = null;
            this.cancelButton.ImageCheckedMouseOver = null;
            this.cancelButton.ImageDisabled = null;
            this.cancelButton.ImageDown = null;
            this.cancelButton.ImageMouseOver = null;
            this.cancelButton.ImageNormal = null;
            this.cancelButton.ImageStretch = true;
            this.cancelButton.Location = new System.Drawing.Point(336, 488);
            this.cancelButton.LostFocusSound = "";
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 30);
            this.cancelButton.TabIndex = 24;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // preferredDeviceNavigator
            // 
            this.preferredDeviceNavigator.BackColor = System.Drawing.Color.Transparent;
            this.preferredDeviceNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.BackgroundImage")));
            this.preferredDeviceNavigator.BgImageDisabled = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.BgImageDisabled")));
            this.preferredDeviceNavigator.BgImageFocused = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.BgImageFocused")));
            this.preferredDeviceNavigator.BgImageMouseOver = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.BgImageMouseOver")));
            this.preferredDeviceNavigator.BgImageNormal = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.BgImageNormal")));
            this.preferredDeviceNavigator.ButtonNextImage = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.ButtonNextImage")));
            this.preferredDeviceNavigator.ButtonNextImageDisabled = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.ButtonNextImageDisabled")));
            this.preferredDeviceNavigator.ButtonNextImageDown = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.ButtonNextImageDown")));
            this.preferredDeviceNavigator.ButtonNextImageOver = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.ButtonNextImageOver")));
            this.preferredDeviceNavigator.ButtonPrevImage = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.ButtonPrevImage")));
            this.preferredDeviceNavigator.ButtonPrevImageDisabled = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.ButtonPrevImageDisabled")));
            this.preferredDeviceNavigator.ButtonPrevImageDown = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.ButtonPrevImageDown")));
            this.preferredDeviceNavigator.ButtonPrevImageOver = ((System.Drawing.Image)(resources.GetObject("preferredDeviceNavigator.ButtonPrevImageOver")));
            this.preferredDeviceNavigator.CircularNavigation = true;
            this.preferredDeviceNavigator.ControlID = "25";
            this.preferredDeviceNavigator.DoubleBuffer = true;
            this.preferredDeviceNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
            this.preferredDeviceNavigator.ForeColor = System.Drawing.Color.White;
            this.preferredDeviceNavigator.IgnoreArrowKeys = true;
            this.preferredDeviceNavigator.ItemArea = ((System.Drawing.RectangleF)(resources.GetObject("preferredDeviceNavigator.ItemArea")));
            this.preferredDeviceNavigator.Location = new System.Drawing.Point(224, 432);
            this.preferredDeviceNavigator.Name = "preferredDeviceNavigator";
            this.preferredDeviceNavigator.Navigable = false;
            this.preferredDeviceNavigator.NextArea = ((System.Drawing.RectangleF)(resources.GetObject("preferredDeviceNavigator.NextArea")));
            this.preferredDeviceNavigator.NextKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Down,
        System.Windows.Forms.Keys.Right};
            this.preferredDeviceNavigator.PrevArea = ((System.Drawing.RectangleF)(resources.GetObject("preferredDeviceNavigator.PrevArea")));
            this.preferredDeviceNavigator.PrevKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Up,
        System.Windows.Forms.Keys.Left};
            this.preferredDeviceNavigator.SelectedIndex = -1;
            this.preferredDeviceNavigator.TabIndex = 22;
            this.preferredDeviceNavigator.Leave += new System.EventHandler(this.navigator_Leave);
            this.preferredDeviceNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(this.preferredDeviceNavigator_Navigate);
            // 
            // deviceLabel
            // 
            this.deviceLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.deviceLabel.BackColor = System.Drawing.Color.Transparent;
            this.deviceLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.deviceLabel.ControlID = "26";
            this.deviceLabel.DoubleBuffer = true;
            this.deviceLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.deviceLabel.ForeColor = System.Drawing.Color.White;
            this.deviceLabel.HorizontalAlign = System.Drawing.StringAlignment.Far;
            this.deviceLabel.Location = new System.Drawing.Point(24, 432);
            this.deviceLabel.MaxVisibleLines = 1;
            this.deviceLabel.Name = "deviceLabel";
            this.deviceLabel.Offset = new System.Drawing.Point(0, 0);
            this.deviceLabel.Size = new System.Drawing.Size(160, 26);
            this.deviceLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitControl;
            this.deviceLabel.TabIndex = 0;
            this.deviceLabel.TabStop = false;
            this.deviceLabel.Text = "Device:";
            this.deviceLabel.TextTransparency = 0.5;
            this.deviceLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // ScheduleRecording10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(640, 551);
            this.Name = "ScheduleRecording10ftUI";
            this.Text = "RecordShowsUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
