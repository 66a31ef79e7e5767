/*
 * Schedules a recording, or edits an existing one, through a fixed set of form controls that feed
 * a shared recording task. InitializeUIControls fills the combos and selectors and then attaches
 * the event handlers. Uninitialize detaches them again. While the user edits, the Validating
 * handlers write times and durations into `adapter`. The base class then calls the OnXxxChanged
 * overrides, which write the adapter values back into the controls. The record button validates
 * every field, copies them into the adapter and the task, rejects a start in the past and calls
 * CreateTask. Changing the destination or format recomputes `maxDuration` from free disc space,
 * and that value caps the duration.
 */
namespace LORRETOR.UI.Forms
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	
	using LORRETOR.Typedefs;
	using LORRETOR.Controller;
	using LORRETOR.Controller.ChannelPlayer;
	using LORRETOR.Controller.Browser;
	using Elreno.Spezi.Controls;
	using BraviVia.PMC.PMCSettingsManager;
	using BraviVia.Translation;
	using BraviVia.Misc.Windows;

using LORRETOR.PVR.Facade;
using BraviVia.PMC.Licensing;
using System.Collections.Generic;

    public class ScheduleRecording2ftUI : ScheduleRecordingUI
    {
        private Elreno.Spezi.Controls.GalrozaButton RecordButton;
        private System.Windows.Forms.DateTimePicker DayDateTimePicker;
        private LORRETOR.UI.Forms.WinLabel ChannelLabel;
        private LORRETOR.UI.Forms.WinComboBox DurationComboBox;
        private LORRETOR.UI.Forms.WinComboBox StopTimeComboBox;
        private LORRETOR.UI.Forms.WinComboBox StartTimeComboBox;
        private LORRETOR.UI.Forms.WinComboBox FormatComboBox;
        private LORRETOR.UI.Forms.WinComboBox DestinationComboBox;
        private LORRETOR.UI.Forms.WinComboBox FrequencyComboBox;
        private LORRETOR.UI.Forms.WinComboBox PreferredDeviceComboBox;
        private LORRETOR.UI.Forms.WinLabel DayLabel;
        private LORRETOR.UI.Forms.WinLabel StartTimeLabel;
        private LORRETOR.UI.Forms.WinLabel StopTimeLabel;
        private LORRETOR.UI.Forms.WinLabel FrequencyLabel;
        private LORRETOR.UI.Forms.WinLabel DurationLabel;
        private	LORRETOR.UI.Forms.WinLabel FormatLabel;
        private LORRETOR.UI.Forms.WinLabel DestinationLabel;
        private LORRETOR.UI.Forms.WinLabel PreferredDeviceLabel;

        private System.ComponentModel.IContainer components;
        private Elreno.Elrivia.Controls.GalrozaNavigator ChannelNavigator;
        public event BrowseForChannelEventHandler BrowseForChannel;

        /// <summary>
        /// Set by ValidateStartTimeComboBox and ValidateStopTimeComboBox and read by GatherData, so
        /// ValidateData must run before GatherData.
        /// </summary>
        private DateTime startTime;
        private DateTime endTime;
        /// <summary>
        /// Total minutes parsed by ValidateDurationComboBox, for example 2 h 30 min gives 150; read
        /// later by GatherData.
        /// </summary>
        private int durationInMinutes;
        /// <summary>
        /// Stays TimeSpan.Zero until LimitMaxDuration assigns it. LimitMaxDuration returns early
        /// when the task has no destination. OnStopHourChanged and OnStopMinuteChanged compare the
        /// adapter duration against this value.
        /// </summary>
        private TimeSpan maxDuration;

        private LORRETOR.UI.Controls.WinCheckBox ShutdownWhenDone;

        private WinTextBox StartPaddingTextBox;
        private WinTextBox EndPaddingTextBox;
        private LORRETOR.UI.Forms.WinLabel LabelStartPadding;
        private LORRETOR.UI.Forms.WinLabel LabelEndPadding;

        /// <summary>
        /// Passes straight through to the task's flag and keeps no local copy, so it always
        /// reflects the current task.
        /// </summary>
        private bool ShutdownWhenCompleted
        {
            get { return scheduledRecordingController.Task.ShutdownWhenCompleted; }
            set { scheduledRecordingController.Task.ShutdownWhenCompleted = value; }
        }

        /// <summary>
        /// The setter also stores the whole minutes as text under "Capture.StartPadding", for
        /// example 5 minutes is stored as "5". GatherData reads that key back as its fallback when
        /// the text box does not parse.
        /// </summary>
        private TimeSpan StartTimePadding
        {
            get { return scheduledRecordingController.Task.StartPadding; }
            set
            {
                scheduledRecordingController.Task.StartPadding = value;
                PmcSettingsManager.Instance.SetProperty("Capture.StartPadding", value.TotalMinutes.ToString());
            }
        }
        /// <summary>
        /// Same as StartTimePadding, but stored under "Capture.EndPadding", which GatherData falls
        /// back to with a default of 10.
        /// </summary>
        private TimeSpan EndTimePadding
        {
            get { return scheduledRecordingController.Task.EndPadding; }
            set
            {
                scheduledRecordingController.Task.EndPadding = value;
                PmcSettingsManager.Instance.SetProperty("Capture.EndPadding", value.TotalMinutes.ToString());
            }
        } 
         // for PreRoll and PostRoll

        #region Initialization
        public ScheduleRecording2ftUI()
        {
            // Builds the controls and wires only ChannelNavigator.Navigate. All other handlers are
            // attached later by SetupHandlers from InitializeUIControls.
            InitializeComponent();
        }

        /// <summary>
        /// MinDate set to today stops past days from being picked. The handlers are attached last,
        /// so filling the combos and assigning Destination here does not reach the handlers added
        /// in SetupHandlers.
        /// </summary>
        protected override void InitializeUIControls()
        {
            DayDateTimePicker.MinDate = System.DateTime.Now.Date;
            FillStartStopCombos();
            FillDurationComboBox(LanguageManager.GetInstance().GetString("ScheduleRecord.Durations"));
            SetComboItems(FrequencyComboBox, "RecordShowsUI.Frequency.Format");
            // The navigator turns each model object into its displayed text through
            // GetChannelName.
            ChannelNavigator.SetDataSupplier(new DataSupplier(GetChannelName));
            SetChannelNavigatorItems();
            UpdateCurrentChannelInChannelNavigator();
            Destination = scheduledRecordingController.Task.Destination;
            UpdateFormatComboBox();
            SetupHandlers();
        }

        /// <summary>
        /// The base localization runs first, then the record button caption is set again, because
        /// it depends on InTaskUpdate.
        /// </summary>
        protected override void Localize()
        {
            base.Localize ();
            UpdateCommitButtonCaption(); 
        }

        /// <summary>
        /// Handlers are removed before the base teardown, so no control event reaches this form
        /// while it is being uninitialized.
        /// </summary>
        public override void Uninitialize()
        {
            CleanUpHandlers();
            base.Uninitialize();
        }
        #endregion

        protected override BaseFormTopology CreateTopology()
        {
            return new FloatingFormTopology(this);
        }

 #region Event Handlers
       /// <summary>
       /// Calls the base OnChannelChanged directly, not this class's override, so a user step in
       /// the navigator does not search the navigator again for the task's channel.
       /// </summary>
       private void OnChannelNavigate(object Sender, object e)
        {
            base.OnChannelChanged();
        }
        /// <summary>
        /// With no subscriber nothing happens. Otherwise the browser receives the current channel
        /// and calls OnChannelSelected with the user's choice.
        /// </summary>
        private void OnChannelNavigatorClick(object sender, System.EventArgs e)
        {
            if (BrowseForChannel != null)
                BrowseForChannel(GetCurrentChannel(), new GetBrowseResultHandler(OnChannelSelected));
        }
        /// <summary>
        /// Items that are not IChannelItem are ignored, leaving the task's channel and the
        /// navigator selection unchanged.
        /// </summary>
        private void OnChannelSelected (LORRETOR.Typedefs.IItem newChannel)
        {
            if (newChannel is LORRETOR.Typedefs.IChannelItem)
            {
                scheduledRecordingController.Task.ChannelItem = newChannel as LORRETOR.Typedefs.IChannelItem;
                UpdateCurrentChannelInChannelNavigator();
            }
        }

        /// <summary>
        /// The past-start check must follow GatherData, because adapter.Start is only current after
        /// the day and start fields have been copied in. If CreateTask returns false the form is
        /// not reset, but the caption is still refreshed.
        /// </summary>
        private void OnRecordButtonClick(object sender, System.EventArgs e)
        {
            if (!ValidateData()) 
                return;
            
            GatherData();

            if (adapter.Start < DateTime.Now)
            {
                SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_START_TIME_ERROR"), MessageBoxIconType.Error);
                StartTimeComboBox.SelectAll();
                StartTimeComboBox.Focus();
                return;
            }
            
            if (CreateTask())
                this.Reset();
            UpdateCommitButtonCaption();
        }

        /// <summary>
        /// GetTimeFromUI returns DateTime.MinValue for text that is not a valid HH:mm time, so that
        /// value means invalid here.
        /// </summary>
        private bool ValidateStartTimeComboBox()
        {
            startTime = GetTimeFromUI(this.StartTimeComboBox);
            if (startTime == DateTime.MinValue)
            {
                SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_START_TIME_INVALID") , MessageBoxIconType.Exclamation);
                StartTimeComboBox.Select ();

                return false;
            }
            else
                return true;
        }
        
        private bool ValidateStopTimeComboBox()
        {
            endTime = GetTimeFromUI(this.StopTimeComboBox);
            if (endTime == DateTime.MinValue)
            {
                SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_END_TIME_INVALID") , MessageBoxIconType.Exclamation);
                StopTimeComboBox.Select ();
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Accepts 0 h 1 min up to 23 h 59 min. For example "0 h 0 min" or "24 h" shows the error
        /// and returns false. The value returned by SplitDurationString is not checked, so leftover
        /// text after the minutes does not fail here.
        /// </summary>
        private bool ValidateDurationComboBox()
        {
            int hour;
            int minutes;
            string duration = DurationComboBox.Text;

            SplitDurationString(duration, out hour, out minutes);

            if ((hour == 0 && minutes == 0) || hour > 23 || minutes > 59)
            {
                SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_DURATION_INVALID"), MessageBoxIconType.Exclamation);
                DurationComboBox.Select ();
                return false;
            }
            durationInMinutes = hour * 60 + minutes;
            return true;
        }

        /// <summary>
        /// Text that does not parse as an int, including an empty box, becomes -1 and is rejected.
        /// "0" and any positive number are accepted.
        /// </summary>
        private bool ValidateMinuteField(Control aControl)
        {
            int mins;

            try
            {
                mins = int.Parse(aControl.Text);
            }
            catch
            { mins = -1; }

            if (mins < 0)
            {
                SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MINUTES_FIELD_WRONG"), MessageBoxIconType.Exclamation);
                aControl.Select ();
                return false;
            }
            else
                return true;
        }
        
        /// <summary>
        /// Every += here has a matching -= in CleanUpHandlers. Any handler added here must also be
        /// removed there, or it stays attached after Uninitialize.
        /// </summary>
        private void SetupHandlers()
        {
            ChannelNavigator.Click += new EventHandler(OnChannelNavigatorClick);
            RecordButton.Click += new EventHandler(OnRecordButtonClick);
            DestinationComboBox.SelectedValueChanged += new EventHandler(OnDestinationComboBoxSelectedValueChanged);

            DurationComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnDurationComboBoxValidating);
            FormatComboBox.SelectedIndexChanged += new EventHandler(OnFormatComboBoxSelectedIndexChanged);
            StopTimeComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnStopTimeComboBoxValidating);
            StartTimeComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnStartTimeComboBoxValidating);
        }

        /// <summary>
        /// A new delegate with the same target and method compares equal to the one added, so each
        /// -= removes the handler added in SetupHandlers.
        /// </summary>
        private void CleanUpHandlers()
        {
            ChannelNavigator.Click -= new EventHandler(OnChannelNavigatorClick);
            RecordButton.Click -= new EventHandler(OnRecordButtonClick);
            DestinationComboBox.SelectedValueChanged -= new EventHandler(OnDestinationComboBoxSelectedValueChanged);
            DurationComboBox.Validating -= new System.ComponentModel.CancelEventHandler(this.OnDurationComboBoxValidating);
            FormatComboBox.SelectedIndexChanged -= new EventHandler(OnFormatComboBoxSelectedIndexChanged);
            StopTimeComboBox.Validating -= new System.ComponentModel.CancelEventHandler(this.OnStopTimeComboBoxValidating);
            StartTimeComboBox.Validating -= new System.ComponentModel.CancelEventHandler(this.OnStartTimeComboBoxValidating);
        }
        #endregion

        /// <summary>
        /// Stops at the first failing field, so only one message is shown and focus goes to that
        /// control. As a side effect it fills startTime, endTime and durationInMinutes.
        /// </summary>
        private bool ValidateData()
        {
            if (!ValidateStartTimeComboBox())
                return false;
            
            if (!ValidateStopTimeComboBox())
                return false;

            if (!ValidateDurationComboBox())
                return false;

            if (!ValidateMinuteField(StartPaddingTextBox) || 
                !ValidateMinuteField(EndPaddingTextBox))
                return false;

            return true;
        }

        private void GatherData()
        {
            // Gather from child UI
            adapter.StartHour = startTime.Hour;
            adapter.StartMinute = startTime.Minute;
            adapter.StopHour = endTime.Hour;
            adapter.StopMinute = endTime.Minute;
            // The start, stop and duration values are copied separately. GatherData does not check
            // that start plus duration equals the stop time.
            adapter.DurationInMinutes = durationInMinutes;

            // Gather from parent UI
            Channel = GetCurrentChannel();
            adapter.Day = DayDateTimePicker.Value.Date; // make sure there is no time data
            // The cast relies on the item order from the "RecordShowsUI.Frequency.Format" resource
            // matching the numeric values of LORRETORScheduledRecordingType. OnFrequencyChanged
            // relies on the same mapping in reverse.
            Frequency = (LORRETORScheduledRecordingType) FrequencyComboBox.SelectedIndex;
            Quality = GetRecordingQuality();
            Format = GetRecordingFormat();
            Destination = DestinationComboBox.Text;

            // Advanced
            IDeviceId pref = PreferredDeviceComboBox.SelectedItem as IDeviceId;
            // With no device selected, PreferredDevice keeps its previous value.
            if (pref != null)
                PreferredDevice = pref.DeviceName;

            // shutdown
            ShutdownWhenCompleted = ShutdownWhenDone.Checked;

            // Pre-roll delay
            int minutes;
            // Text that does not parse falls back to the stored setting, with a default of 5. That
            // value is written back to the box and then stored again through the property setter.
            try
            {
                minutes = Int32.Parse(StartPaddingTextBox.Text);
            }
            catch
            {
                minutes = PmcSettingsManager.Instance.GetPropertyAsInt("Capture.StartPadding", 5);
                StartPaddingTextBox.Text = minutes.ToString();
            }
            StartTimePadding = TimeSpan.FromMinutes(minutes);

            // Post-roll delay
            try
            {
                minutes = Int32.Parse(EndPaddingTextBox.Text);
            }
            catch
            {
                // Same fallback for the end padding, with a default of 10 minutes.
                minutes = PmcSettingsManager.Instance.GetPropertyAsInt("Capture.EndPadding", 10);
                EndPaddingTextBox.Text = minutes.ToString();
            }
            EndTimePadding = TimeSpan.FromMinutes(minutes)

                ;
        }

        #region UI helpers
        /// <summary>
        /// Splits the localized text on commas without trimming, so "a, b" yields the items "a" and
        /// " b".
        /// </summary>
        private void SetComboItems(ComboBox combo, string resourceID)
        {
            string itemsAsString = LanguageManager.GetInstance().GetString(resourceID);
            char[] delimiters = new Char[1] { ',' };

            combo.Items.Clear();
            string[] items = itemsAsString.Split(delimiters);
            combo.Items.AddRange(items);
        }

        /// <summary>
        /// Adds 48 entries, 00:00, 00:30 through 23:30, to both time combos. Today's date is used
        /// only to step through one day; only the time text is kept.
        /// </summary>
        private void FillStartStopCombos()
        {
            string timeAsString;
            DateTime now = DateTime.Now;

            DateTime from = now.Date;
            DateTime to = (now.Date).AddDays(1).Date;

            for (DateTime current = from; current < to; current = current.AddMinutes(30) )
            {
                timeAsString = TimeAsString(current);
                this.StartTimeComboBox.Items.Add(timeAsString);
                this.StopTimeComboBox.Items.Add(timeAsString);
            }
        }

        /// <summary>
        /// Duplicate formats are skipped by Equals-based List.Contains. An entry is added only when
        /// Licenses.VerifyFormatQuality accepts the form's current Format and Quality. The entry
        /// matching the task's format and quality text is selected; otherwise the first entry is
        /// selected if there is one.
        /// </summary>
        private void UpdateFormatComboBox()
        {
            int index = 0;
            System.Collections.Generic.List<RecordingFormat> alreadyAdded
                = new System.Collections.Generic.List<RecordingFormat>();
            FormatComboBox.Items.Clear();

            foreach (RecordingFormat rf in RecordingFormats)
            {
                if (alreadyAdded.Contains(rf))
                    continue;

                if(Licenses.VerifyFormatQuality(Format, Quality.ToString()))
                {
                    index = this.FormatComboBox.Items.Add(rf);
                    alreadyAdded.Add(rf);

                    if (rf.Format == scheduledRecordingController.Task.Format &&
                        rf.Quality == scheduledRecordingController.Task.Quality.ToString())
                    {
                        FormatComboBox.SelectedIndex = index;
                    }
                }
            }
            if (FormatComboBox.SelectedIndex == -1 && FormatComboBox.Items.Count > 0)
                FormatComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Does nothing while the task has no destination. The DVD recorder destination uses free
        /// DVD space and any other destination uses free disk space. The duration list is rebuilt
        /// from that maximum, and a longer adapter duration is shortened to it.
        /// </summary>
        private void LimitMaxDuration(LORRETORRecordingQuality quality)
        {

            if (scheduledRecordingController.Task.Destination == null)
                return ;

            RecordingDiscSpace freeSpace = new RecordingDiscSpace();

            maxDuration = scheduledRecordingController.Task.Destination.Equals(RecordingController.DEST_DVD_RECORDER) ?
                freeSpace.GetFreeDVDSpace(quality) : freeSpace.GetFreeHDSpace(quality);

            CaptureDuration capDuration = new CaptureDuration();
            string newDurations = capDuration.SetupCapSize((int) maxDuration.TotalMinutes, true);

            FillDurationComboBox(newDurations);

            if (maxDuration.TotalMinutes < adapter.DurationInMinutes)
                adapter.Duration = maxDuration;
        }

        /// <summary>
        /// Entries that are not integers are skipped, so "30,x,90" yields two items. When no entry
        /// parses, the list stays empty and only the box text is set to the 60-minute form.
        /// </summary>
        private void FillDurationComboBox(string valueListAsString)
        {
            DurationComboBox.Items.Clear();
            char[] delimiters = new Char[1] { ',' };
            string[] values = valueListAsString.Split(delimiters);
            for (int i = 0; i < values.Length; i++)
            {
                int time = -1;
                try
                {
                    time = Int32.Parse(values[i]);
                }
                catch { }

                if (time != -1)
                    DurationComboBox.Items.Add(DurationAsString(time));
            }

            // fill minimum if not found
            if (DurationComboBox.Items.Count == 0)
                DurationComboBox.Text = DurationAsString(60);
        }

        /// <summary>
        /// ForceFlat is set before Subitems is read. Only IChannelItem entries reach the model,
        /// which UpdateCurrentChannelInChannelNavigator and GetCurrentChannel index into.
        /// </summary>
        private void SetChannelNavigatorItems()
        {
            ChannelNavigator.Text = "";
            ChannelNavigator.Model.Clear();

            ChannelFolder folder = this.GetChannelFolder();
            
            // Set flat flag
            folder.ForceFlat = true;

            // Sort the thing into navigator sequence.
            IItemList items = folder.Subitems;

            foreach( IItem item in items )
            {
                IChannelItem channel = item as IChannelItem;
                if (channel != null)
                    ChannelNavigator.Model.Add(channel);
            }
        }

        /// <summary>
        /// Used as the navigator's data supplier. Non-channel objects display as an empty string.
        /// </summary>
        private object GetChannelName(object fromObject)
        {
            IChannelItem channelItem = fromObject as IChannelItem;
            
            if (channelItem != null)
                return channelItem.DisplayName;
            else
                return string.Empty;
        }

        /// <summary>
        /// Needs exactly one colon and values in range. "7:5" gives 7 and 5 and returns true.
        /// "24:00", "07" and "ab:cd" return false. On false, hour and minutes may still hold parsed
        /// values, or -1.
        /// </summary>
        private bool SplitStringTime(string s, out int hour, out int minutes)
        {
            hour = -1;
            minutes = -1;

            string[] values = s.Split(":".ToCharArray());
            if (values.Length == 2)
            {
                try
                {
                    hour = Int32.Parse(values[0]);
                    minutes = Int32.Parse(values[1]);
                }
                catch (Exception)
                {
                    hour = -1;
                    minutes = -1;
                }
            }

            return !((hour < 0 || hour > 23) || (minutes < 0 || minutes > 59));
        }

        /// <summary>
        /// Produces zero-padded "HH:mm" text, for example 9:05 gives "09:05", which SplitStringTime
        /// parses back.
        /// </summary>
        private string TimeAsString(DateTime dt)
        {
            return string.Format("{0}:{1}", dt.Hour.ToString("00"), dt.Minute.ToString("00"));
        }

        /// <summary>
        /// Extracts an int value from duration using fieldName as indicator of the value position
        /// Ex hour field name is "h" and we expect: 4 h 15 m
        /// Note that multiple blanks are allowed
        /// </summary>
        /// <param name="duration"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private int ExtractDurationField(ref string duration, string fieldName)
        {
            // Example with "h": "4 h 15 m" becomes "4h15m". The marker is found at index 1, the
            // value is 4, and duration becomes "15m". A missing marker returns 0 with only the
            // blanks removed. A value that does not parse still returns 0, but the marker and its
            // text are consumed.
            int result = 0;
            int fieldLen = fieldName.Length;
            duration = duration.Replace(" ", ""); // remove blanks

            int endOfValue = duration.IndexOf(fieldName);          // get the end of value position
            if (endOfValue != -1)
            {
                string valueAsStr = duration.Substring(0, endOfValue);
                try
                {
                    result = Int32.Parse(valueAsStr);
                }
                catch { }
                
                // Remove the extracted value and update duration with modified value
                if (endOfValue + fieldLen < duration.Length)
                    duration = duration.Substring(endOfValue + fieldLen, duration.Length - (endOfValue + fieldLen));
                else
                    duration = string.Empty;
            }

            return result;
        }
        /// <summary>
        /// Duration string expected to have the format as: "4 h 30 min"
        /// </summary>
        /// <param name="duration"></param>
        /// <param name="hours"></param>
        /// <param name="minutes"></param>
        /// <returns>true on success, and false on error</returns>
        private bool SplitDurationString(string duration, out int hours, out int minutes)
        {
            // 23 h 45 min
            hours = ExtractDurationField(ref duration, hour); // remove the "h "
            // The minutes are read from whatever the hour pass left. The result is true only when
            // nothing remains after the markers `hour` and `minute` are taken out.
            minutes = ExtractDurationField(ref duration, minute); // remove the "min"

            return duration == string.Empty;
        }

        /// <summary>
        /// Combines the picker's date with the parsed time. For example "21:30" gives that day at
        /// 21:30. Invalid text yields DateTime.MinValue.
        /// </summary>
        private DateTime GetTimeFromUI(ComboBox combo)
        {
            DateTime aDateTime = DateTime.MinValue;

            int hour;
            int minutes;
            if (SplitStringTime(combo.Text, out hour, out minutes))
            {
                aDateTime = DayDateTimePicker.Value.Date;
                aDateTime = aDateTime.AddHours(hour);
                aDateTime = aDateTime.AddMinutes(minutes);
            }

            return aDateTime;
        }

        /// <summary>
        /// Returns null when nothing is selected, the index is -1, or the index is past the model.
        /// </summary>
        private IChannelItem GetCurrentChannel()
        {
            if (ChannelNavigator.SelectedIndex >= 0 && ChannelNavigator.SelectedIndex < ChannelNavigator.Model.Count)
                return ChannelNavigator.Model[ChannelNavigator.SelectedIndex] as IChannelItem;

            return null;
        }

        

        /// <summary>
        /// Selects the first model entry whose IsEqual matches the task's channel. With no match,
        /// the previous selection stays.
        /// </summary>
        private void UpdateCurrentChannelInChannelNavigator()
        {
            for (int i = 0; i < ChannelNavigator.Model.Count; i++)
            {
                IChannelItem currentChannel = ChannelNavigator.Model[i] as IChannelItem;
                IChannelItem channelInTask = scheduledRecordingController.Task.ChannelItem;

                if (currentChannel.IsEqual(channelInTask))
                {
                    ChannelNavigator.SelectedIndex = i;
                    return;
                }
            }
        }
 

        /// <summary>
        /// When InTaskUpdate is set the button shows the save caption; otherwise it shows the
        /// record caption.
        /// </summary>
        private void UpdateCommitButtonCaption()
        {
            if (InTaskUpdate)
            {
                RecordButton.Text = LanguageManager.GetInstance().GetString("buttonSAVE.Text");
            }
            else
            {
                RecordButton.Text = LanguageManager.GetInstance().GetString("RecordButton.Text");
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Runs the base handling and also moves the navigator to the task's channel.
        /// </summary>
        protected override void OnChannelChanged()
        {
            base.OnChannelChanged();
            UpdateCurrentChannelInChannelNavigator();  // my event.
        }

        protected override void OnDayChanged()
        {
            DayDateTimePicker.Value = adapter.Day;
        }

        /// <summary>
        /// Refreshes both the duration text and the stop-time text from the adapter.
        /// </summary>
        protected override void OnDurationChanged()
        {
            DurationComboBox.Text = DurationAsString(adapter.DurationInMinutes);
            StopTimeComboBox.Text = adapter.StopHour.ToString("00") + ":" + adapter.StopMinute.ToString("00");
        }

        /// <summary>
        /// The start-hour and start-minute overrides write the same combined "HH:mm" text.
        /// </summary>
        protected override void OnStartHourChanged()
        {
            StartTimeComboBox.Text = adapter.StartHour.ToString("00") + ":" + adapter.StartMinute.ToString("00");
        }
        protected override void OnStartMinuteChanged()
        {
            StartTimeComboBox.Text = adapter.StartHour.ToString("00") + ":" + adapter.StartMinute.ToString("00");
        }
        /// <summary>
        /// Before the stop time is shown, an adapter duration longer than maxDuration is shortened
        /// to it.
        /// </summary>
        protected override void OnStopHourChanged()
        {
            if (maxDuration < adapter.Duration)
                adapter.Duration = maxDuration;
            StopTimeComboBox.Text = adapter.StopHour.ToString("00") + ":" + adapter.StopMinute.ToString("00");
        }
        protected override void OnStopMinuteChanged()
        {
            if (maxDuration < adapter.Duration)
                adapter.Duration = maxDuration;
            StopTimeComboBox.Text = adapter.StopHour.ToString("00") + ":" + adapter.StopMinute.ToString("00");
        }

        /// <summary>
        /// With no format entry selected, the quality comes from the base class.
        /// </summary>
        protected override LORRETORRecordingQuality GetRecordingQuality()
        {
            RecordingFormat rf = FormatComboBox.SelectedItem as RecordingFormat;
            if (rf == null)
                return base.GetRecordingQuality();
            else
            {
                try
                {
                    // The quality comes from the stored text of the format entry. Text that does
                    // not name a LORRETORRecordingQuality member falls back to SP.
                    return (LORRETORRecordingQuality)Enum.Parse(typeof(LORRETORRecordingQuality), rf.Quality);
                }
                catch (Exception)
                {
                    return LORRETORRecordingQuality.Normal; // backward compatibility with pre Agora!
                }
            }
        }
        protected override string GetRecordingFormat()
        {
            RecordingFormat rf = FormatComboBox.SelectedItem as RecordingFormat;
            if (rf == null)
                return base.GetRecordingFormat();
            else
                return rf.Format;
        }

        #region UI Updates
        /// <summary>
        /// A new format may mean a new quality, so the duration limit is recomputed for it.
        /// </summary>
        public void OnFormatComboBoxSelectedIndexChanged(object sender, EventArgs eventargs)
        {
            LORRETORRecordingQuality currentQulity = GetRecordingQuality();
            LimitMaxDuration(currentQulity);
        }

        /// <summary>
        /// Invalid text leaves the adapter unchanged and does not cancel validation, so focus can
        /// move on. The error message appears only when the record button runs
        /// ValidateDurationComboBox.
        /// </summary>
        private void OnDurationComboBoxValidating(object sender, CancelEventArgs eventargs)
        {
            int hour;
            int minutes;
            string duration = DurationComboBox.Text;

            SplitDurationString(duration, out hour, out minutes);

            if ((hour != 0 || minutes != 0) && hour <= 23 && minutes <= 59)
            {
                adapter.DurationInMinutes = hour * 60 + minutes;
            }

            return ;
        }

        /// <summary>
        /// Invalid start text is ignored here, the same way, until the record button validates it.
        /// </summary>
        private void OnStartTimeComboBoxValidating(object sender, CancelEventArgs e)
        {
            DateTime t = GetTimeFromUI(StartTimeComboBox);

            if (t == DateTime.MinValue)
                return;

            adapter.StartHour = t.Hour;
            adapter.StartMinute = t.Minute;
        }

        /// <summary>
        /// Both times use the picker's day, so a stop before the start, such as 23:00 to 01:00,
        /// gives a negative difference and leaves the duration unchanged.
        /// </summary>
        private void OnStopTimeComboBoxValidating(object sender, CancelEventArgs e)
        {
            // First updating the duration if stop time is possitive duration
            DateTime startTime = GetTimeFromUI(StartTimeComboBox);
            DateTime endTime = GetTimeFromUI(StopTimeComboBox);
            if (endTime.Subtract(startTime).TotalMinutes > 0)
            {
                adapter.DurationInMinutes = (int)endTime.Subtract(startTime).TotalMinutes;
            }
        }

        /// <summary>
        /// The reverse of the cast in GatherData: the enum value is used directly as the combo
        /// index.
        /// </summary>
        protected override void OnFrequencyChanged()
        {
            FrequencyComboBox.SelectedIndex = (int) Frequency;
        }

        /// <summary>
        /// After the base update, the translated name is shown. The format list and duration limit
        /// are then rebuilt for the new destination.
        /// </summary>
        protected override void OnDestinationChanged()
        {
            base.OnDestinationChanged();
            DestinationComboBox.Text = DestinationTranslated;
            UpdateFormatComboBox();
            LimitMaxDuration(Quality);
        }

        /// <summary>
        /// The destination is taken from the combo text before the formats and the duration limit
        /// are recomputed from it.
        /// </summary>
        public void OnDestinationComboBoxSelectedValueChanged(object sender, EventArgs eventargs)
        {
            Destination = DestinationComboBox.Text;
            UpdateFormatComboBox();
            LimitMaxDuration(Quality);
        }

        /// <summary>
        /// Matches on DeviceName. With no match, the combo keeps its current selection.
        /// </summary>
        protected override void OnPreferredDeviceChanged()
        {
            foreach (IDeviceId device in PreferredDeviceComboBox.Items)
            {
                if (PreferredDevice == device.DeviceName)
                {
                    PreferredDeviceComboBox.SelectedItem = device;
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// The translated destination is reselected. IndexOf returns -1 when it is absent, and the
        /// next check then falls back to the first entry.
        /// </summary>
        protected override void SetDestinations(ArrayList destinations)
        {
            base.SetDestinations(destinations);
            this.DestinationComboBox.Items.Clear ();
            foreach (string item in destinations)
            {
                this.DestinationComboBox.Items.Add (item);
            }

            if (DestinationTranslated != string.Empty)
                DestinationComboBox.SelectedIndex = DestinationComboBox.Items.IndexOf(DestinationTranslated);
            if (DestinationComboBox.SelectedIndex == -1 && DestinationComboBox.Items.Count > 0)
                DestinationComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Sets FriendlyDeviceName on each of Channel's device objects before adding it, so Channel
        /// must be set before this runs.
        /// </summary>
        protected override void FillDeviceList()
        {
            PreferredDeviceComboBox.Items.Clear();

            foreach (IDeviceId device in Channel.Devices)
            {
                device.FriendlyDeviceName = ChannelPlayerController.TranslateFull2Small(device.DeviceName);
                PreferredDeviceComboBox.Items.Add(device);
            }
        }

        protected override void OnTaskCreated()
        {
            SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_TASK_CREATED_SUCCESS"), MessageBoxIconType.Information);
        }

        protected override void OnTaskUpdated()
        {
            SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_TASK_EDIT_SUCCESS"), MessageBoxIconType.Information);
        }

        #endregion  // Overrides
        #region UI field location
        protected override FormMode GetMode()
        {
            return FormMode.TwoFt;
        }
        #endregion

        /// <summary>
        /// The base update runs first. The checkbox and padding boxes are then loaded from the
        /// task, for example 5 minutes shows as "5".
        /// </summary>
        protected override void UpdateUI()
        {
            base.UpdateUI();

            ShutdownWhenDone.Checked = ShutdownWhenCompleted;

            StartPaddingTextBox.Text = StartTimePadding.TotalMinutes.ToString();
            EndPaddingTextBox.Text = EndTimePadding.TotalMinutes.ToString();
        }

        #region WinFORMS Specific
        /// <summary>
        /// Disposes the designer's components container when disposing is true, and always calls
        /// the base Dispose afterwards.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScheduleRecording2ftUI));
            this.RecordButton = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.DayDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.ChannelLabel = new LORRETOR.UI.Forms.WinLabel();
            this.DurationComboBox = new LORRETOR.UI.Forms.WinComboBox();
            this.StopTimeComboBox = new LORRETOR.UI.Forms.WinComboBox();
            this.StartTimeComboBox = new LORRETOR.UI.Forms.WinComboBox();
            this.FormatComboBox = new LORRETOR.UI.Forms.WinComboBox();
            this.DestinationComboBox = new LORRETOR.UI.Forms.WinComboBox();
            this.FrequencyComboBox = new LORRETOR.UI.Forms.WinComboBox();
            this.PreferredDeviceComboBox = new LORRETOR.UI.Forms.WinComboBox();
            this.DayLabel = new LORRETOR.UI.Forms.WinLabel();
            this.StartTimeLabel = new LORRETOR.UI.Forms.WinLabel();
            this.StopTimeLabel = new LORRETOR.UI.Forms.WinLabel();
            this.FrequencyLabel = new LORRETOR.UI.Forms.WinLabel();
            this.DurationLabel = new LORRETOR.UI.Forms.WinLabel();
            this.FormatLabel = new LORRETOR.UI.Forms.WinLabel();
            this.DestinationLabel = new LORRETOR.UI.Forms.WinLabel();
            this.PreferredDeviceLabel = new LORRETOR.UI.Forms.WinLabel();
            this.ChannelNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
            this.ShutdownWhenDone = new LORRETOR.UI.Controls.WinCheckBox();
            this.StartPaddingTextBox = new LORRETOR.UI.Forms.WinTextBox();
            this.EndPaddingTextBox = new LORRETOR.UI.Forms.WinTextBox();
            this.LabelStartPadding = new LORRETOR.UI.Forms.WinLabel();
            this.LabelEndPadding = new LORRETOR.UI.Forms.WinLabel();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.LabelEndPadding);
            this.panel.Controls.Add(this.LabelStartPadding);
            this.panel.Controls.Add(this.StartPaddingTextBox);
            this.panel.Controls.Add(this.EndPaddingTextBox);
            this.panel.Controls.Add(this.ShutdownWhenDone);
            this.panel.Controls.Add(this.PreferredDeviceLabel);
            this.panel.Controls.Add(this.DestinationLabel);
            this.panel.Controls.Add(this.FormatLabel);
            this.panel.Controls.Add(this.DurationLabel);
            this.panel.Controls.Add(this.FrequencyLabel);
            this.panel.Controls.Add(this.StopTimeLabel);
            this.panel.Controls.Add(this.StartTimeLabel);
            this.panel.Controls.Add(this.DayLabel);
            this.panel.Controls.Add(this.RecordButton);
            this.panel.Controls.Add(this.PreferredDeviceComboBox);
            this.panel.Controls.Add(this.DestinationComboBox);
            this.panel.Controls.Add(this.FrequencyComboBox);
            this.panel.Controls.Add(this.FormatComboBox);
            this.panel.Controls.Add(this.StartTimeComboBox);
            this.panel.Controls.Add(this.StopTimeComboBox);
            this.panel.Controls.Add(this.DurationComboBox);
            this.panel.Controls.Add(this.ChannelLabel);
            this.panel.Controls.Add(this.DayDateTimePicker);
            this.panel.Controls.Add(this.ChannelNavigator);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(496, 392);
            // 
            // RecordButton
            // 
            this.RecordButton.BackColor = System.Drawing.Color.Transparent;
            this.RecordButton.ClickSound = "";
            this.RecordButton.ControlID = "190";
            this.RecordButton.DoubleBuffer = false;
            this.RecordButton.GotFocusSound = "";
            this.RecordButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("RecordButton.ImageDisabled")));
            this.RecordButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("RecordButton.ImageDown")));
            this.RecordButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("RecordButton.ImageMouseOver")));
            this.RecordButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("RecordButton.ImageNormal")));
            this.RecordButton.ImageStretch = true;
            this.RecordButton.Location = new System.Drawing.Point(352, 352);
            this.RecordButton.LostFocusSound = "";
            this.RecordButton.Name = "RecordButton";
            this.RecordButton.Selectable = true;
            this.RecordButton.Size = new System.Drawing.Size(126, 29);
            this.RecordButton.TabIndex = 21;
            this.RecordButton.Text = "Rec";
            this.RecordButton.ToolTip = "";
            // 
            // DayDateTimePicker
            // 
            this.DayDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DayDateTimePicker.Location = new System.Drawing.Point(168, 45);
            this.DayDateTimePicker.Name = "DayDateTimePicker";
            this.DayDateTimePicker.Size = new System.Drawing.Size(208, 20);
            this.DayDateTimePicker.TabIndex = 2;
            // 
            // ChannelLabel
            // 
            this.ChannelLabel.ControlID = "210";
            this.ChannelLabel.Location = new System.Drawing.Point(8, 16);
            this.ChannelLabel.Name = "ChannelLabel";
            this.ChannelLabel.Size = new System.Drawing.Size(144, 23);
            this.ChannelLabel.TabIndex = 0;
            this.ChannelLabel.Text = "Chan:";
            this.ChannelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DurationComboBox
            // 
            this.DurationComboBox.ControlID = "150";
            this.DurationComboBox.Location = new System.Drawing.Point(168, 144);
            this.DurationComboBox.MaxDropDownItems = 10;
            this.DurationComboBox.Name = "DurationComboBox";
            this.DurationComboBox.Size = new System.Drawing.Size(208, 21);
            this.DurationComboBox.TabIndex = 8;
            // 
            // StopTimeComboBox
            // 
            this.StopTimeComboBox.ControlID = "140";
            this.StopTimeComboBox.Location = new System.Drawing.Point(168, 112);
            this.StopTimeComboBox.Name = "StopTimeComboBox";
            this.StopTimeComboBox.Size = new System.Drawing.Size(208, 21);
            this.StopTimeComboBox.TabIndex = 6;
            // 
            // StartTimeComboBox
            // 
            this.StartTimeComboBox.ControlID = "130";
            this.StartTimeComboBox.Location = new System.Drawing.Point(168, 80);
            this.StartTimeComboBox.Name = "StartTimeComboBox";
            this.StartTimeComboBox.Size = new System.Drawing.Size(208, 21);
            this.StartTimeComboBox.TabIndex = 4;
            // 
            // FormatComboBox
            // 
            this.FormatComboBox.ControlID = "180";
            this.FormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FormatComboBox.Location = new System.Drawing.Point(168, 208);
            this.FormatComboBox.Name = "FormatComboBox";
            this.FormatComboBox.Size = new System.Drawing.Size(208, 21);
            this.FormatComboBox.TabIndex = 12;
            // 
            // DestinationComboBox
            // 
            this.DestinationComboBox.ControlID = "170";
            this.DestinationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DestinationComboBox.Location = new System.Drawing.Point(168, 240);
            this.DestinationComboBox.Name = "DestinationComboBox";
            this.DestinationComboBox.Size = new System.Drawing.Size(208, 21);
            this.DestinationComboBox.TabIndex = 14;
            // 
            // FrequencyComboBox
            // 
            this.FrequencyComboBox.ControlID = "160";
            this.FrequencyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FrequencyComboBox.Location = new System.Drawing.Point(168, 176);
            this.FrequencyComboBox.Name = "FrequencyComboBox";
            this.FrequencyComboBox.Size = new System.Drawing.Size(208, 21);
            this.FrequencyComboBox.TabIndex = 10;
            // 
            // PreferredDeviceComboBox
            // 
            this.PreferredDeviceComboBox.ControlID = "185";
            this.PreferredDeviceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PreferredDeviceComboBox.Location = new System.Drawing.Point(240, 272);
            this.PreferredDeviceComboBox.Name = "PreferredDeviceComboBox";
            this.PreferredDeviceComboBox.Size = new System.Drawing.Size(208, 21);
            this.PreferredDeviceComboBox.TabIndex = 16;
            // 
            // DayLabel
            // 
            this.DayLabel.ControlID = "215";
            this.DayLabel.Location = new System.Drawing.Point(8, 48);
            this.DayLabel.Name = "DayLabel";
            this.DayLabel.Size = new System.Drawing.Size(144, 23);
            this.DayLabel.TabIndex = 1;
            this.DayLabel.Text = "D:";
            this.DayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // StartTimeLabel
            // 
            this.StartTimeLabel.ControlID = "220";
            this.StartTimeLabel.Location = new System.Drawing.Point(8, 80);
            this.StartTimeLabel.Name = "StartTimeLabel";
            this.StartTimeLabel.Size = new System.Drawing.Size(144, 23);
            this.StartTimeLabel.TabIndex = 3;
            this.StartTimeLabel.Text = "StaTime:";
            this.StartTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // StopTimeLabel
            // 
            this.StopTimeLabel.ControlID = "225";
            this.StopTimeLabel.Location = new System.Drawing.Point(8, 112);
            this.StopTimeLabel.Name = "StopTimeLabel";
            this.StopTimeLabel.Size = new System.Drawing.Size(144, 23);
            this.StopTimeLabel.TabIndex = 5;
            this.StopTimeLabel.Text = "StoTime:";
            this.StopTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FrequencyLabel
            // 
            this.FrequencyLabel.ControlID = "235";
            this.FrequencyLabel.Location = new System.Drawing.Point(8, 176);
            this.FrequencyLabel.Name = "FrequencyLabel";
            this.FrequencyLabel.Size = new System.Drawing.Size(144, 23);
            this.FrequencyLabel.TabIndex = 9;
            this.FrequencyLabel.Text = "Freq:";
            this.FrequencyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DurationLabel
            // 
            this.DurationLabel.ControlID = "230";
            this.DurationLabel.Location = new System.Drawing.Point(8, 144);
            this.DurationLabel.Name = "DurationLabel";
            this.DurationLabel.Size = new System.Drawing.Size(144, 23);
            this.DurationLabel.TabIndex = 7;
            this.DurationLabel.Text = "Dur:";
            this.DurationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FormatLabel
            // 
            this.FormatLabel.ControlID = "245";
            this.FormatLabel.Location = new System.Drawing.Point(8, 208);
            this.FormatLabel.Name = "FormatLabel";
            this.FormatLabel.Size = new System.Drawing.Size(144, 23);
            this.FormatLabel.TabIndex = 11;
            this.FormatLabel.Text = "Fmt:";
            this.FormatLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DestinationLabel
            // 
            this.DestinationLabel.ControlID = "240";
            this.DestinationLabel.Location = new System.Drawing.Point(8, 240);
            this.DestinationLabel.Name = "DestinationLabel";
            this.DestinationLabel.Size = new System.Drawing.Size(144, 23);
            this.DestinationLabel.TabIndex = 12;
            this.DestinationLabel.Text = "Dst:";
            this.DestinationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PreferredDeviceLabel
            // 
            this.PreferredDeviceLabel.ControlID = "250";
            this.PreferredDeviceLabel.Location = new System.Drawing.Point(8, 246);
            this.PreferredDeviceLabel.Name = "PreferredDeviceLabel";
            this.PreferredDeviceLabel.Size = new System.Drawing.Size(144, 23);
            this.PreferredDeviceLabel.TabIndex = 13;
            this.PreferredDeviceLabel.Text = "PrefDev:";
            this.PreferredDeviceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ChannelNavigator
            // 
            this.ChannelNavigator.BackColor = System.Drawing.Color.Transparent;
            this.ChannelNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.BackgroundImage")));
            this.ChannelNavigator.BgImageDisabled = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.BgImageDisabled")));
            this.ChannelNavigator.BgImageFocused = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.BgImageFocused")));
            this.ChannelNavigator.BgImageMouseOver = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.BgImageMouseOver")));
            this.ChannelNavigator.BgImageNormal = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.BgImageNormal")));
            this.ChannelNavigator.ButtonNextImage = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.ButtonNextImage")));
            this.ChannelNavigator.ButtonNextImageDisabled = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.ButtonNextImageDisabled")));
            this.ChannelNavigator.ButtonNextImageDown = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.ButtonNextImageDown")));
            this.ChannelNavigator.ButtonNextImageOver = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.ButtonNextImageOver")));
            this.ChannelNavigator.ButtonPrevImage = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.ButtonPrevImage")));
            this.ChannelNavigator.ButtonPrevImageDisabled = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.ButtonPrevImageDisabled")));
            this.ChannelNavigator.ButtonPrevImageDown = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.ButtonPrevImageDown")));
            this.ChannelNavigator.ButtonPrevImageOver = ((System.Drawing.Image)(resources.GetObject("ChannelNavigator.ButtonPrevImageOver")));
            this.ChannelNavigator.ControlID = "110";
            this.ChannelNavigator.DoubleBuffer = true;
            this.ChannelNavigator.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ChannelNavigator.ForeColor = System.Drawing.Color.Black;
            this.ChannelNavigator.ItemArea = ((System.Drawing.RectangleF)(resources.GetObject("ChannelNavigator.ItemArea")));
            this.ChannelNavigator.Location = new System.Drawing.Point(168, 16);
            this.ChannelNavigator.Name = "ChannelNavigator";
            this.ChannelNavigator.NavigableSwitchMode = Elreno.Spezi.Controls.NavigableSwitchMode.Automatic;
            this.ChannelNavigator.NextArea = ((System.Drawing.RectangleF)(resources.GetObject("ChannelNavigator.NextArea")));
            this.ChannelNavigator.NextKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Down,
        System.Windows.Forms.Keys.Right};
            this.ChannelNavigator.PrevArea = ((System.Drawing.RectangleF)(resources.GetObject("ChannelNavigator.PrevArea")));
            this.ChannelNavigator.PrevKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Up,
        System.Windows.Forms.Keys.Left};
            this.ChannelNavigator.Selectable = true;
            this.ChannelNavigator.SelectedIndex = -1;
            this.ChannelNavigator.Size = new System.Drawing.Size(208, 24);
            this.ChannelNavigator.TabIndex = 0;
            this.ChannelNavigator.ToolTip = "";
            this.ChannelNavigator.Navigate += new Elreno.Elrivia.Controls.NavigateHandler(this.OnChannelNavigate);
            // 
            // ShutdownWhenDone
            // 
            this.ShutdownWhenDone.ControlID = "187";
            this.ShutdownWhenDone.Location = new System.Drawing.Point(24, 360);
            this.ShutdownWhenDone.Name = "ShutdownWhenDone";
            this.ShutdownWhenDone.Size = new System.Drawing.Size(312, 24);
            this.ShutdownWhenDone.TabIndex = 20;
            this.ShutdownWhenDone.Text = "shutdown Windows when done";
            // 
            // StartPaddingTextBox
            // 
            this.StartPaddingTextBox.ControlID = "188";
            this.StartPaddingTextBox.Location = new System.Drawing.Point(168, 344);
            this.StartPaddingTextBox.Name = "StartPaddingTextBox";
            this.StartPaddingTextBox.Size = new System.Drawing.Size(312, 20);
            this.StartPaddingTextBox.TabIndex = 19;
            this.StartPaddingTextBox.Text = "5";
            // 
            // EndPaddingTextBox
            // 
            this.EndPaddingTextBox.ControlID = "186";
            this.EndPaddingTextBox.Location = new System.Drawing.Point(168, 312);
            this.EndPaddingTextBox.Name = "EndPaddingTextBox";
            this.EndPaddingTextBox.Size = new System.Drawing.Size(312, 20);
            this.EndPaddingTextBox.TabIndex = 18;
            this.EndPaddingTextBox.Text = "10";
            // 
            // LabelStartPadding
            // 
            this.LabelStartPadding.ControlID = "208";
            this.LabelStartPadding.Location = new System.Drawing.Point(80, 280);
            this.LabelStartPadding.Name = "LabelStartPadding";
            this.LabelStartPadding.TabIndex = 15;
            this.LabelStartPadding.Text = "Start time padding:";
            this.LabelStartPadding.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LabelEndPadding
            // 
            this.LabelEndPadding.ControlID = "209";
            this.LabelEndPadding.Location = new System.Drawing.Point(64, 320);
            this.LabelEndPadding.Name = "LabelEndPadding";
            this.LabelEndPadding.TabIndex = 17;
            this.LabelEndPadding.Text = "End time padding:";
            this.LabelEndPadding.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ScheduleRecording2ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(536, 421);
            this.Name = "ScheduleRecording2ftUI";
            this.Text = "ScheduleRecording2ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
