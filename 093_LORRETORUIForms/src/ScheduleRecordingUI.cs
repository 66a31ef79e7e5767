/*
 * Base form for creating or editing one scheduled recording held in
 * scheduledRecordingController.Task. Initialize copies the task's start and duration into a
 * ScheduleAdapter whose callbacks are the On...Changed hooks. UpdateUI then runs every hook so
 * subclass controls show the task. The protected properties read and write the task directly and
 * fire the matching hook. CreateTask copies the adapter back, submits the task through
 * recordingController and, on success, starts a fresh task.
 */
using LORRETOR.PVR.Facade;
using System;

using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;


using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;

using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.AutoPlay;


namespace LORRETOR.UI.Forms 
{
	public class ScheduleRecordingUI : BaseForm
	{
		#region Variables

		/// <summary>
		/// Tells a subclass which input to focus first. InitializeControllers sets Channel for a
		/// channel folder and Day for a day folder; otherwise the value stays Undefined.
		/// </summary>
		protected enum Field
		{
			Undefined = 0,
			Channel,
			Day,
			StartHour,
			StartMinute,
			StopHour,
			StopMinute,
			Duration,
			Frequency,
			Format,
			Destination
		}

		protected ScheduledRecordingController scheduledRecordingController;

		protected ScheduleAdapter adapter;

		protected string hour;
		protected string minute;

		private Field fieldToSelect;

		/// <summary>
		/// True while an existing task is being edited. FireTaskSaved uses it to pick OnTaskUpdated
		/// or OnTaskCreated, and a successful CreateTask clears it because the form then holds a
		/// new task.
		/// </summary>
		private bool inTaskUpdate;
		private RecordingController recordingController;

		private System.Collections.ArrayList recordingFormats;

		private DiskInsertedController diskInsertedController;

		#endregion
		#region Controls

		private System.ComponentModel.IContainer components = null;

		#endregion
		#region Ctor

		public ScheduleRecordingUI()
		{
			InitializeComponent();

			// Created before Initialize because OnDestinationChanged clears and refills this list
			// during UpdateUI.
			recordingFormats = new System.Collections.ArrayList();
		}

		#endregion
		#region Initialize/uninitialize

		/// <summary>
		/// Order matters: the adapter and the controllers must exist before SetupScheduleAdapter
		/// reads the task, and InitializeUIControls builds the controls before UpdateUI fills them.
		/// Snapshot runs after UpdateUI, which may already have written PreferredDevice into the
		/// task through OnChannelChanged.
		/// </summary>
		public override void Initialize() 
		{
			base.Initialize();

			adapter = new ScheduleAdapter();

			hour = LanguageManager.GetInstance().GetString("Hour");
			minute = LanguageManager.GetInstance().GetString("Minute");

			InitializeControllers();
			SetupScheduleAdapter();
			InitializeUIControls();
			UpdateUI();

			scheduledRecordingController.Snapshot();
		}

		/// <summary>
		/// The properties and hooks dereference scheduledRecordingController, so none of them may
		/// run after this.
		/// </summary>
		public override void Uninitialize()
		{
			adapter = null;

			UninitializeControllers();
			base.Uninitialize();
		}


		#endregion
		#region Protected, overridable

		/// <summary>
		/// Video media gives a TV folder; any other media type gives a filtered radio folder. Both
		/// show only recordable channels.
		/// </summary>
		protected ChannelFolder GetChannelFolder()
		{
			ChannelFolder channels;
			if (scheduledRecordingController.CurrentMediaType == ChannelMediaType.videoChannel)
			{
				channels = new TvChannelFolder(LanguageManager.GetInstance().GetString("TV_CHANNELS"));
			} 
			else 
			{
				channels = new RadioChannelFolder(LanguageManager.GetInstance().GetString("RADIO_CHANNELS"));
				channels.Filter = new RadioChannelsFilter();
			}
			channels.ShowOnlyRecordableChannels = true;
			return channels;
		}

		protected ChannelPlayerController GetChannelPlayerController()
		{
			if (scheduledRecordingController.CurrentMediaType == ChannelMediaType.videoChannel)
			{
				return ControllerManager.GetInstance().CreateTvController();
			}
			return ControllerManager.GetInstance().CreateRadioController();
		}

		protected virtual void InitializeUIControls() 
		{
		}

		/// <summary>
		/// Runs every hook in a fixed order. The base SetDestinations only translates the list in
		/// place. OnRecordingFormatChanged runs before OnDestinationChanged rebuilds
		/// RecordingFormats, so here it sees the previous list, which is empty on the first pass.
		/// </summary>
		protected virtual void UpdateUI()
		{
			SetDestinations(scheduledRecordingController.Task.GetAvailableRecordingDestinations());

			OnChannelChanged();
			OnDayChanged();
			OnDurationChanged();
			OnStartHourChanged();
			OnStartMinuteChanged();
			OnStopHourChanged();
			OnStopMinuteChanged();
			OnFrequencyChanged();
			OnRecordingFormatChanged();
			OnDestinationChanged();
			OnPreferredDeviceChanged();
		}

		/// <summary>
		/// The device is chosen in this order: the task's preferred device, then the channel's
		/// default device, else an empty name. Assigning PreferredDevice resolves the name on the
		/// channel, writes it into the task and fires OnPreferredDeviceChanged.
		/// </summary>
		protected virtual void OnChannelChanged()
		{
			FillDeviceList();

			IDeviceId device = scheduledRecordingController.Task.PreferredDevice;
			if (device == null)
			{
				device = Channel.GetDefaultDeviceId();
			}
			if (device == null)
			{
				PreferredDevice = string.Empty;
			}
			else
			{
				PreferredDevice = device.DeviceName;
			}

			SetDestinations(scheduledRecordingController.Task.GetAvailableRecordingDestinations());
		}

		protected virtual void OnDayChanged()
		{
		}

		protected virtual void OnDurationChanged()
		{
		}

		protected virtual void OnStartHourChanged()
		{
		}

		protected virtual void OnStartMinuteChanged()
		{
		}

		protected virtual void OnStopHourChanged()
		{
		}

		protected virtual void OnStopMinuteChanged()
		{
		}

		protected virtual void OnFrequencyChanged()
		{
		}

		protected virtual void OnRecordingFormatChanged()
		{
		}

		/// <summary>
		/// Rebuilds RecordingFormats with one entry per format and quality. A format with no
		/// qualities gets one entry with a null quality, and an Auto entry always comes last.
		/// Example: format A with qualities High and Low, plus format B with none, gives A/High,
		/// A/Low, B/null, Auto/null. With no controller or task, the list stays empty and has no
		/// Auto entry.
		/// </summary>
		protected virtual void OnDestinationChanged()
		{
			recordingFormats.Clear();

			if (scheduledRecordingController == null ||
				scheduledRecordingController.Task == null)
			{
				return;
			}

			System.Collections.ArrayList destinations = scheduledRecordingController.Task.GetAvailableRecordingFormats();

			System.Collections.ArrayList qualities;

			foreach (string format in destinations)
			{
				qualities = scheduledRecordingController.Task.GetAvailableQualities(format);
				if (qualities.Count > 0)
				{
					foreach (LORRETORRecordingQuality quality in qualities)
					{
						recordingFormats.Add(new RecordingFormat(format, quality.ToString()));
					}
				}
				else
				{
					recordingFormats.Add(new RecordingFormat(format,null));
				}
			}

			recordingFormats.Add(new RecordingFormat("Auto",null));
		}

		protected virtual void OnPreferredDeviceChanged()
		{
		}

		/// <summary>
		/// Overwrites each entry of the caller's list with its translated text, so the list passed
		/// in is changed in place. Entries that are not strings are looked up as null.
		/// </summary>
		protected virtual void SetDestinations(System.Collections.ArrayList destinations)
		{
			for (int i = 0; i < destinations.Count; i++)
			{
				destinations[i] = LanguageManager.GetInstance().GetString(destinations[i] as string);
			}
		}

		protected virtual void FillDeviceList()
		{
		}

		#endregion

		protected virtual void OnTaskUpdated()
		{
		}

		protected virtual void OnTaskCreated()
		{
		}

		#region Properties

		protected override BaseFormTopology CreateTopology()
		{
			return new TvPlayerFormTopology(this);
		}

		protected bool InTaskUpdate
		{
			get { return inTaskUpdate; }
		}

		#endregion
		#region Protected

		/// <summary>
		/// Event handlers are attached only for this call, so their dialogs appear over this form,
		/// and they are detached whatever the result. wasTaskRunning is read before submission. On
		/// success, FireTaskSaved runs before inTaskUpdate is cleared, so it still sees whether
		/// this was an edit. The PMC service starts only if it is not running and the task was not
		/// already running. On failure, the task and inTaskUpdate stay unchanged.
		/// </summary>
		protected bool CreateTask()
		{
			UpdateController(true);

			recordingController.ConflictResolution += OnConflictResolution;
			recordingController.FailedDeletion += OnFailedDeletion;
			recordingController.FailedScheduling += OnFailedScheduling;

			bool isOk;

            bool wasTaskRunning = scheduledRecordingController.Task.IsRunning;

			recordingController.SetCurrentRecording(scheduledRecordingController.Task);
			isOk = recordingController.UpdateCurrentRecording();
			if (isOk)
			{
				FireTaskSaved();
				scheduledRecordingController.CreateNewTask(DateTime.Now);
				inTaskUpdate = false;

                if (!RecordingController.IsPMCSRunning() && !wasTaskRunning)
                {
                    ChannelPlayerFormTopology.StartPMCService();
                }
			}

			recordingController.ConflictResolution -= OnConflictResolution;
			recordingController.FailedDeletion -= OnFailedDeletion;
			recordingController.FailedScheduling -= OnFailedScheduling;

			return isOk;
		}

		/// <summary>
		/// The raw task destination is compared here, so an empty one never counts as DVD. Only for
		/// the DVD recorder with bCheckDVD set is the duration replaced by what
		/// SetupDVDRecordingTask returns for the current quality.
		/// </summary>
		protected void UpdateController(bool bCheckDVD)
		{
			scheduledRecordingController.Task.StartTime = adapter.Start;
			scheduledRecordingController.Task.Duration = adapter.Duration;

			if (scheduledRecordingController.Task.Destination.Equals(RecordingController.DEST_DVD_RECORDER))
			{
				if (bCheckDVD)
				{
					DVDRecordingUI dvdRecordUI = new DVDRecordingUI();
					System.TimeSpan actualDuration = dvdRecordUI.SetupDVDRecordingTask(scheduledRecordingController.Task.Duration, Quality);
					scheduledRecordingController.Task.Duration = actualDuration;
					dvdRecordUI.Cleanup();
				}
			}
		}

		/// <summary>
		/// Uses the translated hour and minute words. Zero, or a day or more, gives an empty
		/// string. For example, 90 gives "1 hour 30 minute", 60 gives "1 hour", 45 gives "45
		/// minute" and 1440 gives "". An input of -30 passes both checks and gives "-30 minute".
		/// </summary>
		protected string DurationAsString(int durationInMinutes)
		{
			TimeSpan time = new TimeSpan(0, durationInMinutes, 0);

			if (time.Days > 0 || time.TotalMinutes == 0)
			{
				return "";
			}

			System.Text.StringBuilder text = new System.Text.StringBuilder(20);

			if (time.Hours > 0)
			{
				text.Append(time.Hours.ToString() + " " + hour);
			}

			if (time.Minutes > 0 || time.Hours == 0)
			{
				if (time.Hours > 0)
				{
					text.Append(" ");
				}
				text.Append(time.Minutes.ToString() + " " + minute);
			}

			return text.ToString();
		}

		protected virtual LORRETORRecordingQuality GetRecordingQuality()
		{
			return LORRETORRecordingQuality.Auto;
		}

		protected virtual string GetRecordingFormat()
		{
			return string.Empty;
		}

		protected string GetFormatValuesResourceId()
		{
			if (scheduledRecordingController.Task.Destination.Equals(RecordingController.DEST_DVD_RECORDER))
			{
				return "RecordShowsUI.Quality.FormatDVD";
			}
			else
			{
				return "RecordShowsUI.Quality.Format";
			}
		}

		/// <summary>
		/// Reloads the adapter from whatever task the controller now holds, for example the new
		/// task made by CreateTask, then redraws.
		/// </summary>
		protected void Reset()
		{
			SetupScheduleAdapter();
			UpdateUI();
		}

		protected bool TaskIsRunning()
		{
			return scheduledRecordingController.Task.IsRunning;
		}

		protected IChannelItem Channel
		{
			get
			{
				return scheduledRecordingController.Task.ChannelItem;
			}
			set
			{
				scheduledRecordingController.Task.ChannelItem = value;
			}
		}

		/// <summary>
		/// These setters write the task first, then fire their hook, so the hook sees the new
		/// value. Quality and Format share OnRecordingFormatChanged.
		/// </summary>
		protected LORRETORScheduledRecordingType Frequency
		{
			get 
			{
				return scheduledRecordingController.Task.Type; 
			}
			set 
			{
				scheduledRecordingController.Task.Type = value; 
				OnFrequencyChanged();
			}
		}

		protected LORRETORRecordingQuality Quality
		{
			get 
			{
				return scheduledRecordingController.Task.Quality; 
			}
			set 
			{
				scheduledRecordingController.Task.Quality = value; 
				OnRecordingFormatChanged();
			}
		}

		protected string Format
		{
			get 
			{
				return scheduledRecordingController.Task.Format; 
			}
			set 
			{
				scheduledRecordingController.Task.Format = value; 
				OnRecordingFormatChanged();
			}
		}

		protected string Destination
		{
			get 
			{ 
				// If task has defaulted to nothing
				if (scheduledRecordingController.Task.Destination == "")
				{
					bool useHdd = PmcSettingsManager.GetInstance().GetPropertyAsBool("Capture.HDDDestination", true);
					if (!useHdd)
					{
						return RecordingController.DEST_DVD_RECORDER;
					}
					return RecordingController.DEST_FILE_WRITER;
				}

				return scheduledRecordingController.Task.Destination; 
			}
			// Takes translated display names and stores raw constants. The DVD name is kept only
			// if IsDVDOk, which can show dialogs, finds a usable disc; otherwise it becomes the
			// translated file writer name, which the next test converts. Any other value is stored
			// unchanged.
			set 
			{
				if (value.Equals(LanguageManager.GetInstance().GetString(RecordingController.DEST_DVD_RECORDER)))
				{
					// this will check if we have a valid disc for a DVD-R(W), else it will switch to HDD
					if (IsDVDOk())
					{
						value = RecordingController.DEST_DVD_RECORDER;
					} else {
						value = LanguageManager.GetInstance().GetString(RecordingController.DEST_FILE_WRITER);
					}
				}
				
				if (value.Equals(LanguageManager.GetInstance().GetString(RecordingController.DEST_FILE_WRITER)))
				{
					value = RecordingController.DEST_FILE_WRITER;
				}

				scheduledRecordingController.Task.Destination = value; 
				OnDestinationChanged();
			}
		}

		/// <summary>
		/// The display keys here, "FileWriterTranscoded" and "DVDRecorder", differ from the keys
		/// the Destination setter compares against. Unknown destinations are returned untranslated.
		/// </summary>
		protected string DestinationTranslated
		{
			get
			{
				string destination = Destination;
				if (destination.Equals(RecordingController.DEST_FILE_WRITER))
				{
					return LanguageManager.GetInstance().GetString("FileWriterTranscoded");
				}
				else if (destination.Equals(RecordingController.DEST_DVD_RECORDER))
				{
					return LanguageManager.GetInstance().GetString("DVDRecorder");
				}
				return destination; 
			}
		}

		protected string PreferredDevice
		{
			get
			{
				IDeviceId device = scheduledRecordingController.Task.PreferredDevice;
				if (device == null)
				{
					return string.Empty;
				}
				return device.DeviceName; 
			}
			// The name is looked up on the task's current channel, so it must name one of that
			// channel's devices.
			set
			{
				scheduledRecordingController.Task.PreferredDevice = scheduledRecordingController.Task.ChannelItem.GetDeviceByName(value);
				OnPreferredDeviceChanged();
			}
		}

		protected Field FieldToSelect
		{
			get { return fieldToSelect; }
		}

		protected System.Collections.ArrayList RecordingFormats
		{
			get { return recordingFormats; }
		}

		#endregion
		#region Private

		private bool OnConflictResolution()
		{
			// True only when the first button of the yes/no dialog is chosen. The newline
			// arguments fill line breaks in the translated message.
			return MessageBoxResult.FirstButton == SkinedMessageBox.ShowYesNoDialog(GetPanel(), string.Format(LanguageManager.GetInstance().GetString("MSG_SCHEDULED_RECORDING_CONFLICT_DETECTED"), "\n", "\n\n", "\n"), MessageBoxIconType.Exclamation);
		}

		private void OnFailedDeletion()
		{
			SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_SCHEDULED_RECORDING_DELETION_FAILED"), MessageBoxIconType.Exclamation);
		}

		private void OnFailedScheduling()
		{
			SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_SCHEDULED_RECORDING_CONFLICT_RESOLUTION_FAILED"), MessageBoxIconType.Exclamation);
		}

		/// <summary>
		/// Only a DVD destination is affected: IsDVDOk prompts for a disc, and if the user cancels,
		/// the destination falls back to the file writer.
		/// </summary>
		private void OnDiskEjected(object sender, System.EventArgs e)
		{
			// Just switch to hard drive destination
			if (IsDVDDestination())
			{
				if (!IsDVDOk())
				{
					SetHDDDestination();
				}
			}
		}

		private void InitializeControllers()
		{
			diskInsertedController = ControllerManager.GetInstance().CreateDiskInsertedController();
			diskInsertedController.DiskEjected += OnDiskEjected;

			scheduledRecordingController = ControllerManager.GetInstance().CreateScheduledRecordingController();

			recordingController = ControllerManager.GetInstance().CreateRecordingController();


			// Identify which field to select
			ChannelBrowserController browserController = ControllerManager.GetInstance().CreateChannelBrowserController();
			ChannelFolder channelFolder = browserController.CurrentFolder as ChannelFolder;
			if (channelFolder != null)
			{
				IChannelItem selectedChannel = browserController.SelectedItem as IChannelItem;
				if (selectedChannel != null)
				{
					Channel = selectedChannel;
				}
				fieldToSelect = Field.Channel;
			}

			DayFolder dayFolder = browserController.CurrentFolder as DayFolder;
			if (dayFolder != null)
			{
				DateTime selectedDay = (browserController.SelectedItem as DayItem).Day.Date;
				DateTime oldTime = scheduledRecordingController.Task.StartTime;
				scheduledRecordingController.Task.StartTime = new DateTime(selectedDay.Year, selectedDay.Month, selectedDay.Day, oldTime.Hour, oldTime.Minute, 0);
				fieldToSelect = Field.Day;
			}
			ControllerManager.GetInstance().ReleaseController(browserController.GetType());

			inTaskUpdate = !(scheduledRecordingController.Task as IItem).DisplayName.Equals("");
		}

		private void UninitializeControllers()
		{
			diskInsertedController.DiskEjected -= OnDiskEjected;
			ControllerManager.GetInstance().ReleaseController(diskInsertedController.GetType());
			diskInsertedController = null;

			ControllerManager.GetInstance().ReleaseController(recordingController.GetType());
			recordingController = null;

			ControllerManager.GetInstance().ReleaseController(scheduledRecordingController.GetType());
			scheduledRecordingController = null;
		}

		/// <summary>
		/// Copies the start date, hour, minute and duration from the task into the adapter, then
		/// wires the adapter callbacks to the hooks.
		/// </summary>
		private void SetupScheduleAdapter()
		{

			adapter.Day = scheduledRecordingController.Task.StartTime.Date;
			adapter.StartHour = scheduledRecordingController.Task.StartTime.Hour;
			adapter.StartMinute = scheduledRecordingController.Task.StartTime.Minute;
			adapter.Duration = scheduledRecordingController.Task.Duration;

			adapter.DayChanged = OnDayChanged;
			adapter.StartHourChanged = OnStartHourChanged;
			adapter.StartMinuteChanged = OnStartMinuteChanged;
			adapter.StopHourChanged = OnStopHourChanged;
			adapter.StopMinuteChanged = OnStopMinuteChanged;
			adapter.DurationChanged = OnDurationChanged;
		}

		private void FireTaskSaved()
		{
			if (InTaskUpdate)
			{
				OnTaskUpdated();
			}
			else
			{
				OnTaskCreated();
			}
		}

		/// <summary>
		/// Uses the Destination property, so an empty destination counts as DVD when the HDD
		/// setting is false.
		/// </summary>
		private bool IsDVDDestination()
		{
			return Destination.Equals(RecordingController.DEST_DVD_RECORDER);
		}

		/// <summary>
		/// Passes display text, because the Destination setter expects it and converts this name to
		/// the raw constant.
		/// </summary>
		private void SetHDDDestination()
		{
			Destination = LanguageManager.GetInstance().GetString(RecordingController.DEST_FILE_WRITER);
		}

		/// <summary>
		/// Loops with an OK/Cancel prompt until a ready disc is erasable or blank; only Cancel ends
		/// the loop with false. DiskEjected is detached while the prompt is open, so an ejection
		/// then cannot re-enter this method through OnDiskEjected. It is reattached on both
		/// branches.
		/// </summary>
		private bool IsDVDOk()
		{
			bool bDiscAvail;

			string msg = string.Format(LanguageManager.GetInstance().GetString("MSG_INSERT_BLANK"), "\n", "\n");
			bDiscAvail = (LORRETOR.Controller.ChannelPlayer.DVDInfo.IsMediaReady() && (LORRETOR.Controller.ChannelPlayer.DVDInfo.IsDiscErasable() || LORRETOR.Controller.ChannelPlayer.DVDInfo.IsDiscBlank()));
			while (!bDiscAvail)
			{
				// Temporarily remove the DiskEjected event
				diskInsertedController.DiskEjected -= OnDiskEjected;
				if (SkinedMessageBox.ShowOkCancelDialog(GetPanel(), msg, MessageBoxIconType.Exclamation) == MessageBoxResult.SecondButton)
				{
					// Cancel
					diskInsertedController.DiskEjected += OnDiskEjected;
					break;
				}
				else
				{
					diskInsertedController.DiskEjected += OnDiskEjected;
					bDiscAvail = (LORRETOR.Controller.ChannelPlayer.DVDInfo.IsMediaReady() && (LORRETOR.Controller.ChannelPlayer.DVDInfo.IsDiscErasable() || LORRETOR.Controller.ChannelPlayer.DVDInfo.IsDiscBlank()));
				}
			}

			return bDiscAvail;
		}

		#endregion
		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion
		#region Windows Form Designer generated code

		/// <summary> 
		/// Initializes the designer
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion
	}
}
