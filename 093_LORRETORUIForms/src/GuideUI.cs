/*
 * Shows a TV program guide that the user browses either by time or by channel, and lets them
 * schedule, edit and cancel recordings for guide entries. Initialize gets four controllers from
 * the ControllerManager singleton, routes the EPG controller's events to overridable hooks, sets
 * up the shared ObjectNavigator for the controller's stored mode and then attaches the two
 * radio-button handlers; Uninitialize undoes these steps in reverse order. In time mode the
 * navigator's Next and Previous buttons step the EPG controller's time. In channel mode the
 * navigator lists the channels of the current folder, and changing the selection reloads that
 * channel's schedules. Many steps are empty virtual hooks that derived guide forms fill in.
 */
using Elreno.Elrivia.Controls;
using LORRETOR.PVR.Facade;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using Elreno.Spezi.Controls;
using NavigateHandler = Elreno.Elrivia.Controls.NavigateHandler;
using LORRETOR.UI.Forms.Controls;
using BraviVia.PMC.Base.IPC;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Tv;
using LORRETOR.Logging;
using LORRETOR.Typedefs;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// Summary description for GuideUI.
    /// </summary>
 
    public class GuideUI : LORRETOR.UI.Forms.BaseForm
   {
      /// <summary>
      /// The values also serve as indexes into StateImages.Images (Recording=0, Recorded=1,
      /// Scheduled=2, Broadcasting=3), and None=-1 means no icon, which GetStatusImage turns into
      /// null.
      /// </summary>
      protected enum StateIndex {None=-1, Recording=0, Recorded, Scheduled, Broadcasting};

      #region Events
      /// <summary>
      /// Raised only by DoEditSchedule, with the recording task that matches an EPG entry; it is
      /// not raised when nothing is subscribed or no matching task exists.
      /// </summary>
      public event EditScheduleHandler EditSchedule;
      #endregion

      #region Designer Controls
      protected GalrozaRadioButton ByTimeRadioButton;
      protected GalrozaRadioButton ByChannelRadioButton;
      /// <summary>
      /// Shared by both modes: in time mode its caption is the controller's formatted time, and in
      /// channel mode its Model holds IChannelItem objects and SelectedIndex picks the channel.
      /// </summary>
      protected GalrozaNavigator ObjectNavigator;
      /// <summary>
      /// Hidden, disabled holder of the status icons, looked up by StateIndex value through
      /// GetStatusImage.
      /// </summary>
      protected WinImageList StateImages;
      #endregion

      #region Controllers
      /// <summary>
      /// All four are created in InitializeControllers and set to null and released in
      /// UninitializeControllers, so they can only be used between Initialize and Uninitialize.
      /// </summary>
      protected EpgController epgController;
      protected ScheduledRecordingController scheduledRecordingController;
      protected GuideChannelBrowserController channelFolderController;
      protected RecordingController recordingController;
      #endregion

      /// <summary>
      /// Designer component container; Dispose disposes it only when it is not null.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      #region Constructors
      /// <summary>
      /// The panel's visibility handler calls SelectCurrentShow each time the panel becomes
      /// visible.
      /// </summary>
      public GuideUI() {
         // This call is required by the Windows Form Designer.
         InitializeComponent();

         // we want to monitor the window state 
         this.panel.VisibleChanged += new EventHandler(this.OnPanelVisibleChanged);
      }
      #endregion
    
      #region BaseForm Members
      /// <summary>
      /// UpdateProgramList uses epgController, so SetUp depends on Initialize having created the
      /// controllers.
      /// </summary>
      public override void SetUp() {
         base.SetUp();
         // display program list
         this.UpdateProgramList();
      }

      /// <summary>
      /// Order matters: InitializeUIControls reads epgController.Mode, so controllers come first,
      /// and the radio-button handlers are attached afterwards, so the initial Checked assignments
      /// are not handled by OnByTimeRadioButtonCheckedChanged or
      /// OnByChannelRadioButtonCheckedChanged.
      /// </summary>
      public override void Initialize() {
         base.Initialize();
         this.InitializeControllers();
         this.InitializeUIControls();         
         this.SetUpHandlers();
         
         // insure ChannelPlayer is running so we get proper EPG data
         LORRETOR.UI.Forms.ChannelPlayerFormTopology.StartPMCService();
      }

      /// <summary>
      /// Reverses Initialize: the radio-button handlers are detached and the navigator is reset
      /// before the controllers are released, and base cleanup runs last.
      /// </summary>
      public override void Uninitialize() {
         this.UnsetupHandlers();
         this.UninitializeControllers();
         base.Uninitialize();
      }
      #endregion

      #region IDisposable Members
      protected override void Dispose(bool disposing) {
         if (disposing) {
            if (this.components != null) {
               this.components.Dispose();
            }
         }
         base.Dispose(disposing);
      }
      #endregion

      #region Controller Logic
      /// <summary>
      /// Each controller comes from the ControllerManager singleton, and the EPG controller's five
      /// events feed the OnEpgController* hooks. SetTimeStep runs last so that overrides can
      /// already use every controller.
      /// </summary>
      protected virtual void InitializeControllers() {

          this.epgController = ControllerManager.GetInstance().CreateEPGController();
          this.scheduledRecordingController = ControllerManager.GetInstance().CreateScheduledRecordingController();
         this.channelFolderController = ControllerManager.GetInstance().CreateGuideChannelBrowserController();
         this.recordingController = ControllerManager.GetInstance().CreateRecordingController();

         // register controller events
         this.epgController.BeginUpdate += new EventHandler(this.OnEpgControllerBeginUpdate);
         this.epgController.EndUpdate += new EventHandler(this.OnEpgControllerEndUpdate);
         this.epgController.AddItem += new AddItemHandler(this.OnEpgControllerAddItem);
         this.epgController.ClearItems += new ClearItemsHandler(this.OnEpgControllerClearItems);
         this.epgController.UpdateItem += new UpdateItemHandler(this.OnEpgControllerUpdateItem);

         // make all local channels display by default!
         if (null == this.channelFolderController.CurrentFolder) {
            // With no current folder, channel mode would have nothing to list, so a
            // TvChannelFolder named with the translated "TV_CHANNELS" text is assigned.
            TvChannelFolder localChannels = new TvChannelFolder(BraviVia.Translation.LanguageManager.GetInstance().GetString("TV_CHANNELS"));
            this.channelFolderController.CurrentFolder = localChannels;
         }

         this.SetTimeStep();
      }

      /// <summary>
      /// Removing newly built delegates works because delegates for the same method and the same
      /// target instance compare equal. The fields are cleared first, and then each of the four
      /// controller types is released by type.
      /// </summary>
      protected virtual void UninitializeControllers() {
         // unregister controller events
         this.epgController.BeginUpdate -= new EventHandler(this.OnEpgControllerBeginUpdate);
         this.epgController.EndUpdate -= new EventHandler(this.OnEpgControllerEndUpdate);
         this.epgController.AddItem -= new AddItemHandler(this.OnEpgControllerAddItem);
         this.epgController.ClearItems -= new ClearItemsHandler(this.OnEpgControllerClearItems);
         this.epgController.UpdateItem -= new UpdateItemHandler(this.OnEpgControllerUpdateItem);

         // relase controller references
         this.epgController = null;
         this.scheduledRecordingController = null;
         this.channelFolderController = null;
         this.recordingController = null;

         ControllerManager cm = ControllerManager.GetInstance();
         cm.ReleaseController(typeof(LORRETOR.Controller.ChannelPlayer.RecordingController));
         cm.ReleaseController(typeof(LORRETOR.Controller.Tv.GuideChannelBrowserController));
         cm.ReleaseController(typeof(LORRETOR.Controller.ChannelPlayer.EpgController));
         cm.ReleaseController(typeof(LORRETOR.Controller.Tv.ScheduledRecordingController));
      }

      /// <summary>
      /// The buttons and the navigator follow the mode the EPG controller already has. If Mode is
      /// neither ChannelMode nor TimeMode, no button is checked and the navigator is not set up,
      /// but its caption is still centred.
      /// </summary>
      protected virtual void InitializeUIControls() {
         if (LORRETOR.Controller.ChannelPlayer.EpgMode.ChannelMode == this.epgController.Mode) {
            this.ByChannelRadioButton.Checked = true;
            this.SetupForChannelMode();
         }

         else if (LORRETOR.Controller.ChannelPlayer.EpgMode.TimeMode == this.epgController.Mode) {
            this.ByTimeRadioButton.Checked = true;
            this.SetupForTimeMode();
         }

         this.ObjectNavigator.TextManager.CaptionVerticalAlign = StringAlignment.Center;
         this.ObjectNavigator.TextManager.CaptionHorizontalAlign = StringAlignment.Center;
      }

      protected virtual void SetUpHandlers() {
         this.ByTimeRadioButton.CheckedChanged += new GalrozaCheckable.CheckedChangedHandler(this.OnByTimeRadioButtonCheckedChanged);
         this.ByChannelRadioButton.CheckedChanged += new GalrozaCheckable.CheckedChangedHandler(this.OnByChannelRadioButtonCheckedChanged);
      }

      /// <summary>
      /// Besides detaching the radio-button handlers, it resets the navigator, which removes
      /// whichever mode's navigator handlers are attached and clears its items and text.
      /// </summary>
      protected virtual void UnsetupHandlers() {
         this.ByTimeRadioButton.CheckedChanged -= new GalrozaCheckable.CheckedChangedHandler(this.OnByTimeRadioButtonCheckedChanged);
         this.ByChannelRadioButton.CheckedChanged -= new GalrozaCheckable.CheckedChangedHandler(this.OnByChannelRadioButtonCheckedChanged);
         this.ResetNavigator();
      }

      /// <summary>
      /// Time mode has no item list: the supplier is null, the caption comes from ShowSelectedTime,
      /// and circular navigation keeps Next and Previous always usable, because each click only
      /// shifts epgController.Time.
      /// </summary>
      protected virtual void SetupForTimeMode() {
         this.ResetNavigator();
         this.ObjectNavigator.ClickNext += new EventHandler(this.OnTimeNavigatorClickNext);
         this.ObjectNavigator.ClickPrevious += new EventHandler(this.OnTimeNavigatorClickPrevious);
         this.ObjectNavigator.CircularNavigation = true;
         this.ObjectNavigator.SetDataSupplier(null);

         this.SetupListForTimeMode();
         this.ShowSelectedTime();
      }

      /// <summary>
      /// Channel mode is linear: the buttons may disable at either end of the list, and
      /// GetChannelName turns each model item into its DisplayName. The model is filled from the
      /// current folder before ShowSelectedChannel picks the controller's channel in it.
      /// </summary>
      protected virtual void SetupForChannelMode() {
         this.ResetNavigator();
         this.SetupNavigatorEventsForChannelMode();
         this.ObjectNavigator.CircularNavigation = false;
         this.ObjectNavigator.CanDisableButtons = true;
         this.ObjectNavigator.SetDataSupplier(new DataSupplier(this.GetChannelName));

         this.SetupListForChannelMode();
         this.FillNavigatorWithChannelItems();
         this.ShowSelectedChannel();
      }

      /// <summary>
      /// Keep consistent event handling
      /// </summary>
      private void SetupNavigatorEventsForChannelMode() {
         // A click opens channel browsing through DoBrowseForChannel, and Navigate reloads the
         // program list for the newly selected channel.
         this.ObjectNavigator.Click += new EventHandler(this.OnChannelNavigatorClick);
         this.ObjectNavigator.Navigate += new NavigateHandler(this.OnChannelNavigatorNavigate);
      }
      /// <summary>
      /// Remove "false" event handlers before setting up again
      /// </summary>
      private void ResetNavigatorEvents() {
         // Detaches the handlers of both modes, so it can be called whichever mode was active
         // before.
         this.ObjectNavigator.Click -= new EventHandler(this.OnChannelNavigatorClick);
         this.ObjectNavigator.ClickNext -= new EventHandler(this.OnTimeNavigatorClickNext);
         this.ObjectNavigator.ClickPrevious -= new EventHandler(this.OnTimeNavigatorClickPrevious);
         this.ObjectNavigator.Navigate -= new NavigateHandler(this.OnChannelNavigatorNavigate);
      }

      /// <summary>
      /// Used before either mode's setup and on teardown, so no item list or caption from the
      /// previous mode is left behind.
      /// </summary>
      protected virtual void ResetNavigator() {
         this.ResetNavigatorEvents();
         this.ObjectNavigator.Model.Clear();
         this.ObjectNavigator.Text = "";
      }

      protected virtual string FormatTime(DateTime aTime) {
         // Gives an abbreviated weekday, a two-digit day followed by a period, an abbreviated
         // month and a 24-hour time; the day and month names follow the current culture.
         return aTime.ToString("ddd, dd. MMM, HH:mm");
      }

      /// <summary>
      /// Setup event handling for date and time mode,
      /// but avoid navigator initialization cause this
      /// has to performed only once (even if mode is changed).
      /// </summary>
      protected virtual void SetupListForTimeMode() {
      }

      /// <summary>
      /// Empty hook, called by SetupForChannelMode before the navigator is filled;
      /// SetupListForTimeMode is its time-mode counterpart.
      /// </summary>
      protected virtual void SetupListForChannelMode() {
      }
      #endregion

      #region EPG Controller events
      /// <summary>
      /// BeginUpdate, AddItem, UpdateItem and EndUpdate are empty hooks here; only ClearItems has
      /// behaviour.
      /// </summary>
      protected virtual void OnEpgControllerBeginUpdate(object sender, EventArgs e) {
      }
      /// <summary>
      /// ClearItems event is only valid while in EpgMode.ChannelMode.
      /// </summary>
      protected virtual void OnEpgControllerClearItems() {
         if (LORRETOR.Controller.ChannelPlayer.EpgMode.ChannelMode == this.epgController.Mode) {
            // Navigator handlers are detached during the refill and attached again afterwards, so
            // any Navigate raised while the model or SelectedIndex changes does not reach
            // OnChannelNavigatorNavigate and reload the schedules again.
            this.ResetNavigatorEvents();
            this.FillNavigatorWithChannelItems();
            this.ShowSelectedChannel();
            this.SetupNavigatorEventsForChannelMode();
         }
      }
      protected virtual void OnEpgControllerAddItem(IPMCEpgEntry anIPMCEpgEntry) {
      }
      protected virtual void OnEpgControllerUpdateItem(IPMCEpgEntry anIPMCEpgEntry) {
      }
      protected virtual void OnEpgControllerEndUpdate(object sender, EventArgs e) {
      }
      #endregion

      #region Logic
      /// <summary>
      /// Empty hooks: SetTimeStep runs at the end of InitializeControllers, SelectCurrentShow after
      /// a mode switch and whenever the panel becomes visible, and DoBrowseForChannel when the
      /// channel navigator is clicked.
      /// </summary>
      protected virtual void SetTimeStep() {
      }

      protected virtual void SelectCurrentShow() {
      }

      protected virtual void DoBrowseForChannel() {
      }

      protected void ShowSelectedTime() {
         this.ObjectNavigator.Text = this.FormatTime(this.epgController.Time);
      }

      /// <summary>
      /// Linear search with IsEqual against the controller's channel: for a model [A, B, C] with
      /// the controller on B, SelectedIndex becomes 1. The cast works because
      /// FillNavigatorWithChannelItems adds only IChannelItem objects.
      /// </summary>
      protected void ShowSelectedChannel() {
         // check if list is empty
         if (this.ObjectNavigator.Model.Count == 0) return;

         IChannelItem aChannel;
         for (int j = 0; j < this.ObjectNavigator.Model.Count; j++) {
            aChannel = this.ObjectNavigator.Model[j] as IChannelItem;
            if (aChannel.IsEqual(this.epgController.ChannelItem)) {
               this.ObjectNavigator.SelectedIndex = j;
               break;
            }
         }

         // failed to find current channel -> default to first item
         if (-1 == this.ObjectNavigator.SelectedIndex) {
            this.ObjectNavigator.SelectedIndex = 0;
         }
      }

      /// <summary>
      /// Returns null outside channel mode or when SelectedIndex is out of range (for example -1 on
      /// an empty list), and UpdateProgramList then passes that null on to the EPG controller.
      /// </summary>
      protected IChannelItem GetCurrentChannel() {
         if (LORRETOR.Controller.ChannelPlayer.EpgMode.ChannelMode == this.epgController.Mode &&
            this.ObjectNavigator.SelectedIndex >= 0 &&
            this.ObjectNavigator.SelectedIndex < this.ObjectNavigator.Model.Count) {
            return this.ObjectNavigator.Model[this.ObjectNavigator.SelectedIndex] as IChannelItem;
         }
         return null;
      }

      protected void DoEditSchedule(IPMCEpgEntry lorretorEpgEntry) {
         // Nothing happens for a null entry, when nothing is subscribed, or when the controller
         // finds no matching recording task.
         if (EditSchedule != null && lorretorEpgEntry != null) {
            IPMCRecordingTaskItem lorretorRecordingTaskItem = this.epgController.GetCorrespondingRecordingTask(lorretorEpgEntry);
            if (lorretorRecordingTaskItem != null) EditSchedule(lorretorRecordingTaskItem);
         }
      }

      /// <summary>
      /// implicit old state:
      /// Program is scheduled if it is broadcasting now, but not recorded, or it's not broadcasting.
      /// </summary>
      protected bool DoScheduleForRecording(IPMCEpgEntry lorretorEpgEntry, out StateIndex newState) {
         // Outcomes: a null entry gives false with None. An entry that is already scheduled or
         // recording opens the editor through DoEditSchedule and returns false with None.
         // Otherwise a successful CreateTask gives true with Scheduled, and an entry on air now is
         // also tuned through WatchShow and reported as Recording. A failed CreateTask gives false
         // with None.
         newState = StateIndex.None;
         if (null == lorretorEpgEntry)
            return false;

         if (this.epgController.IsScheduledForRecording(lorretorEpgEntry) || this.epgController.IsRecording(lorretorEpgEntry)) {
            this.DoEditSchedule(lorretorEpgEntry);
         }

         else if (this.CreateTask(lorretorEpgEntry)) {
            newState = StateIndex.Scheduled;

            if (this.epgController.IsBroadcasting(lorretorEpgEntry)) {
               this.WatchShow(lorretorEpgEntry);
               newState = StateIndex.Recording;
            }
            return true;
         }

         return false;
      }

      protected bool DoCancelSchedule(IPMCEpgEntry lorretorEpgEntry) {
         if (lorretorEpgEntry == null) return false;
         // Null gives false without calling the controller; otherwise the controller's result is
         // passed back.
         return this.epgController.CancelRecording(lorretorEpgEntry);
      }

      protected void WatchShow(IPMCEpgEntry lorretorEpgEntry) {
         if (null == lorretorEpgEntry) return;
         // A TV controller is acquired only for this switch and released right after it.
         ChannelPlayerController dtvController = ControllerManager.GetInstance().CreateTvController();
         dtvController.ForceSwitchToChannel(lorretorEpgEntry.ChannelItem);
         ControllerManager.GetInstance().ReleaseController(typeof(LORRETOR.Controller.Tv.TvController));
      }

      protected bool IsScheduled(IPMCEpgEntry anIPMCEpgEntry) {
         // Counts both a pending schedule and a recording in progress as scheduled.
         return this.epgController.IsScheduledForRecording(anIPMCEpgEntry) ||
            this.epgController.IsRecording(anIPMCEpgEntry);
      }

      protected Image GetStatusImage(int imageIndex) {
         // The range check turns -1 (None) or an index past the loaded images into null instead of
         // an out-of-range exception.
         if (imageIndex < 0 || imageIndex >= this.StateImages.Images.Length)
            return null;

         return this.StateImages.Images[imageIndex];
      }

      protected Image GetStatusImage(IPMCEpgEntry anIPMCEpgEntry) {
         int imageIndex = this.GetStatusImageIndex(anIPMCEpgEntry);
         return this.GetStatusImage(imageIndex);
      }

      /// <summary>
      /// Checked in priority order Recording, Broadcasting, Scheduled, so a scheduled entry that is
      /// on air now gets the Broadcasting icon; this method never returns Recorded.
      /// </summary>
      protected int GetStatusImageIndex(IPMCEpgEntry lorretorEpgEntry) {
         if (null == lorretorEpgEntry)
            return -1;

         if (this.epgController.IsRecording(lorretorEpgEntry)) {
            return (int)StateIndex.Recording;
         }

         if (this.epgController.IsBroadcasting(lorretorEpgEntry)) {
            return (int)StateIndex.Broadcasting;
         }

         if (this.epgController.IsScheduledForRecording(lorretorEpgEntry)) {
            return (int)StateIndex.Scheduled;
         }
         return -1;
      }

      protected void OnChannelSelected(IItem selectedChannel) {
         // Accepts a folder or a single channel. A folder becomes the browser's current folder and
         // its first subitem becomes the channel, or null if it is empty. For a folder [X, Y], X
         // is loaded and then selected in the refilled navigator.
         if (null == selectedChannel) return;

         // update epg controller with current channel
         IChannelItem currentChannel = null;

         if (selectedChannel is ChannelFolder) {
            ChannelFolder cf = selectedChannel as ChannelFolder;
            this.channelFolderController.CurrentFolder = cf;
            if (cf.Subitems.Count > 0) currentChannel = cf.Subitems[0] as IChannelItem;
         }

         else {
            currentChannel = selectedChannel as IChannelItem;
         }
         this.epgController.ChannelItem = currentChannel;
         this.epgController.GetNextSchedules();
         this.FillNavigatorWithChannelItems();
         this.ShowSelectedChannel();
      }

      /// <summary>
      /// Let's the user select another channel from the MyChannels bar.
      /// </summary>
      private void OnChannelNavigatorClick(object sender, EventArgs e) {
         this.DoBrowseForChannel();
      }

      private void OnByTimeRadioButtonCheckedChanged(bool newValue) {
         // Only the button that becomes checked reacts; the Unchecked event of the other button
         // returns here.
         if (false == newValue) return;

         // The navigator is set up in time mode before the controller's mode is switched;
         // ShowSelectedTime only reads the controller's time.
         this.SetupForTimeMode();
         this.epgController.Mode = LORRETOR.Controller.ChannelPlayer.EpgMode.TimeMode;
         this.SelectCurrentShow();
      }

      private void OnByChannelRadioButtonCheckedChanged(bool newValue) {
         if (false == newValue) return;

         // The mode changes first: the navigator's setup reloads the list for the channel it shows.
         this.epgController.Mode = LORRETOR.Controller.ChannelPlayer.EpgMode.ChannelMode;
         this.SetupForChannelMode();
         this.SelectCurrentShow();
      }


      private void OnChannelNavigatorNavigate(object sender, object currentObject) {
         // Reloads the schedules for the channel the navigator now shows.
         this.UpdateProgramList();
      }

      private void OnTimeNavigatorClickNext(object sender, EventArgs e) {
         // The controller moves its time by one step, and then the caption is rewritten from the
         // new time.
         this.epgController.IncreaseTime();
         this.ShowSelectedTime();
      }

      private void OnTimeNavigatorClickPrevious(object sender, EventArgs e) {
         this.epgController.DecreaseTime();
         this.ShowSelectedTime();
      }

      /// <summary>
      /// Probably not required just because EPG EVENTs are always up to date.
      /// At the moment updating program data is already triggered by changing the time span or channels.
      /// </summary>
      private void OnPanelVisibleChanged(object sender, EventArgs e) {
         // The program list is only refreshed when the panel becomes visible, not when it is
         // hidden.
         if (this.panel.Visible) {
            this.SelectCurrentShow();
         }
      }

      private bool OnConflictResolution() {

         // Answering with the first (Yes) button returns true. The three newline arguments fill
         // the placeholders in the translated message. This is the recording controller's conflict
         // callback during CreateTask.
         if (MessageBoxResult.FirstButton == SkinedMessageBox.ShowYesNoDialog(this.GetPanel(),
            string.Format(BraviVia.Translation.LanguageManager.GetInstance().GetString("MSG_SCHEDULED_RECORDING_CONFLICT_DETECTED"),
            "\n", "\n\n", "\n"), MessageBoxIconType.Exclamation)) {
            return true;
         }
         return false;
      }

      private void OnFailedDeletion() {
         // Shown through the recording controller's FailedDeletion event during CreateTask.
         SkinedMessageBox.ShowOkDialog(this.GetPanel(),
         BraviVia.Translation.LanguageManager.GetInstance().GetString("MSG_SCHEDULED_RECORDING_DELETION_FAILED"), MessageBoxIconType.Exclamation);
      }

      private void OnFailedScheduling() {
         // Shown through the recording controller's FailedScheduling event during CreateTask.
         SkinedMessageBox.ShowOkDialog(this.GetPanel(),
         BraviVia.Translation.LanguageManager.GetInstance().GetString("MSG_SCHEDULED_RECORDING_CONFLICT_RESOLUTION_FAILED"), MessageBoxIconType.Exclamation);
      }

      private void UpdateProgramList() {
         // The controller's channel follows the navigator's selection, or null outside channel
         // mode, before the next schedules are requested.
         this.epgController.ChannelItem = this.GetCurrentChannel();
         this.epgController.GetNextSchedules();
      }

      /// <summary>
      /// Navigator data supplier: a channel gives its DisplayName, and anything else gives an empty
      /// caption.
      /// </summary>
      private object GetChannelName(object fromObject) {
         IChannelItem aChannelItem = fromObject as IChannelItem;
         if (aChannelItem != null)
            return aChannelItem.DisplayName;
         else
            return string.Empty;
      }

      /// <summary>
      /// The browser's preselection is synchronised first, then the model is rebuilt from the
      /// current folder's subitems. Items that are not IChannelItem are skipped, and without a
      /// folder the model stays empty.
      /// </summary>
      private void FillNavigatorWithChannelItems() {
         this.SelectItemInFolderController();

         this.ObjectNavigator.Model.Clear();
         if (null == this.channelFolderController.CurrentFolder) return;

         IItemList all = this.channelFolderController.CurrentFolder.Subitems;
         foreach (IItem item in all) {
            IChannelItem aChannelItem = item as IChannelItem;
            if (aChannelItem != null)
               this.ObjectNavigator.Model.Add(aChannelItem);
         }
      }

      private bool CreateTask(IPMCEpgEntry lorretorEpgEntry) {
         // The three dialog handlers are attached only around ScheduleForRecording, so these
         // dialogs appear for scheduling started here. An existing task for the entry is reused,
         // and a new one is created only if none exists.
         this.recordingController.ConflictResolution += new ConflictResolutionEventHandler(this.OnConflictResolution);
         this.recordingController.FailedDeletion += new FailedDeletionEventHandler(this.OnFailedDeletion);
         this.recordingController.FailedScheduling += new FailedSchedulingEventHandler(this.OnFailedScheduling);

         IPMCRecordingTaskItem lorretorRecordingTaskItem = lorretorEpgEntry.GetCorrespondentRecordingTask();
         if (null == lorretorRecordingTaskItem) {
            lorretorRecordingTaskItem = lorretorEpgEntry.CreateRecordingTaskItem();
         }

         bool isOk = this.recordingController.ScheduleForRecording(lorretorRecordingTaskItem);
         this.recordingController.ConflictResolution -= new ConflictResolutionEventHandler(this.OnConflictResolution);
         this.recordingController.FailedDeletion -= new FailedDeletionEventHandler(this.OnFailedDeletion);
         this.recordingController.FailedScheduling -= new FailedSchedulingEventHandler(this.OnFailedScheduling);
         return isOk;
      }

      private void SelectItemInFolderController() {
         // A TV controller is acquired only to read its active channel list, which is translated
         // into a device name. The browser moves up one level and preselects the EPG controller's
         // channel, and the TV controller is then released by its runtime type.
         ChannelPlayerController cpController = ControllerManager.GetInstance().CreateTvController();

         this.channelFolderController.MoveUpLevel();
         this.channelFolderController.PreSelectItem(this.epgController.ChannelItem, 
                                                    LORRETOR.Controller.ChannelPlayer.ChannelPlayerController.TranslateDeviceName(cpController.ActiveChannelList));

         ControllerManager.GetInstance().ReleaseController(cpController.GetType());
         cpController = null;
      }
      #endregion

      #region Component Designer generated code
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GuideUI));
         this.ObjectNavigator = new Elreno.Elrivia.Controls.GalrozaNavigator();
         this.ByTimeRadioButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
         this.ByChannelRadioButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
         this.StateImages = new LORRETOR.UI.Forms.Controls.WinImageList();
         this.panel.SuspendLayout();
         this.SuspendLayout();
         // 
         // panel
         // 
         this.panel.Controls.Add(this.ByChannelRadioButton);
         this.panel.Controls.Add(this.ByTimeRadioButton);
         this.panel.Controls.Add(this.ObjectNavigator);
         this.panel.Controls.Add(this.StateImages);
         this.panel.Name = "panel";
         // 
         // ObjectNavigator
         // 
         this.ObjectNavigator.BackColor = System.Drawing.Color.Transparent;
         this.ObjectNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.BackgroundImage")));
         this.ObjectNavigator.BgImageDisabled = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.BgImageDisabled")));
         this.ObjectNavigator.BgImageFocused = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.BgImageFocused")));
         this.ObjectNavigator.BgImageMouseOver = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.BgImageMouseOver")));
         this.ObjectNavigator.BgImageNormal = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.BgImageNormal")));
         this.ObjectNavigator.ButtonNextImage = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.ButtonNextImage")));
         this.ObjectNavigator.ButtonNextImageDisabled = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.ButtonNextImageDisabled")));
         this.ObjectNavigator.ButtonNextImageDown = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.ButtonNextImageDown")));
         this.ObjectNavigator.ButtonNextImageOver = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.ButtonNextImageOver")));
         this.ObjectNavigator.ButtonPrevImage = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.ButtonPrevImage")));
         this.ObjectNavigator.ButtonPrevImageDisabled = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.ButtonPrevImageDisabled")));
         this.ObjectNavigator.ButtonPrevImageDown = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.ButtonPrevImageDown")));
         this.ObjectNavigator.ButtonPrevImageOver = ((System.Drawing.Image)(resources.GetObject("ObjectNavigator.ButtonPrevImageOver")));
         this.ObjectNavigator.ControlID = "110";
         this.ObjectNavigator.DoubleBuffer = true;
         this.ObjectNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
         this.ObjectNavigator.ForeColor = System.Drawing.Color.White;
         this.ObjectNavigator.ItemArea = ((System.Drawing.RectangleF)(resources.GetObject("ObjectNavigator.ItemArea")));
         this.ObjectNavigator.Location = new System.Drawing.Point(152, 8);
         this.ObjectNavigator.Name = "ObjectNavigator";
         this.ObjectNavigator.NavigableSwitchMode = Elreno.Spezi.Controls.NavigableSwitchMode.Automatic;
         this.ObjectNavigator.NextArea = ((System.Drawing.RectangleF)(resources.GetObject("ObjectNavigator.NextArea")));
         this.ObjectNavigator.NextKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Down,
        System.Windows.Forms.Keys.Right};
         this.ObjectNavigator.PrevArea = ((System.Drawing.RectangleF)(resources.GetObject("ObjectNavigator.PrevArea")));
         this.ObjectNavigator.PrevKeys = new System.Windows.Forms.Keys[] {
        System.Windows.Forms.Keys.Up,
        System.Windows.Forms.Keys.Left};
         this.ObjectNavigator.SelectedIndex = -1;
         this.ObjectNavigator.TabIndex = 0;
         // 
         // ByTimeRadioButton
         // 
         this.ByTimeRadioButton.BackColor = System.Drawing.Color.Transparent;
         this.ByTimeRadioButton.Checked = false;
         this.ByTimeRadioButton.ClickSound = "";
         this.ByTimeRadioButton.ControlID = "60";
         this.ByTimeRadioButton.DoubleBuffer = false;
         this.ByTimeRadioButton.GotFocusSound = "";
         this.ByTimeRadioButton.ImageChecked = null;
         this.ByTimeRadioButton.ImageCheckedDisabled = null;
         this.ByTimeRadioButton.ImageCheckedDown = null;
         this.ByTimeRadioButton.ImageCheckedMouseOver = null;
         this.ByTimeRadioButton.ImageDisabled = null;
         this.ByTimeRadioButton.ImageDown = null;
         this.ByTimeRadioButton.ImageMouseOver = null;
         this.ByTimeRadioButton.ImageNormal = null;
         this.ByTimeRadioButton.ImageStretch = true;
         this.ByTimeRadioButton.Location = new System.Drawing.Point(144, 64);
         this.ByTimeRadioButton.LostFocusSound = "";
         this.ByTimeRadioButton.Name = "ByTimeRadioButton";
         this.ByTimeRadioButton.Size = new System.Drawing.Size(100, 30);
         this.ByTimeRadioButton.TabIndex = 1;
         // 
         // ByChannelRadioButton
         // 
         this.ByChannelRadioButton.BackColor = System.Drawing.Color.Transparent;
         this.ByChannelRadioButton.Checked = false;
         this.ByChannelRadioButton.ClickSound = "";
         this.ByChannelRadioButton.ControlID = "65";
         this.ByChannelRadioButton.DoubleBuffer = false;
         this.ByChannelRadioButton.GotFocusSound = "";
         this.ByChannelRadioButton.ImageChecked = null;
         this.ByChannelRadioButton.ImageCheckedDisabled = null;
         this.ByChannelRadioButton.ImageCheckedDown = null;
         this.ByChannelRadioButton.ImageCheckedMouseOver = null;
         this.ByChannelRadioButton.ImageDisabled = null;
         this.ByChannelRadioButton.ImageDown = null;
         this.ByChannelRadioButton.ImageMouseOver = null;
         this.ByChannelRadioButton.ImageNormal = null;
         this.ByChannelRadioButton.ImageStretch = true;
         this.ByChannelRadioButton.Location = new System.Drawing.Point(288, 64);
         this.ByChannelRadioButton.LostFocusSound = "";
         this.ByChannelRadioButton.Name = "ByChannelRadioButton";
         this.ByChannelRadioButton.Size = new System.Drawing.Size(100, 30);
         this.ByChannelRadioButton.TabIndex = 2;
         // 
         // StateImages
         // 
         this.StateImages.ControlID = "55";
         this.StateImages.Enabled = false;
         this.StateImages.Images = new System.Drawing.Image[0];
         this.StateImages.Location = new System.Drawing.Point(16, 64);
         this.StateImages.Name = "StateImages";
         this.StateImages.Size = new System.Drawing.Size(100, 30);
         this.StateImages.TabIndex = 3;
         this.StateImages.TabStop = false;
         this.StateImages.Visible = false;
         // 
         // GuideUI
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.ClientSize = new System.Drawing.Size(568, 397);
         this.Name = "GuideUI";
         this.panel.ResumeLayout(false);
         this.ResumeLayout(false);

      }
      #endregion
   }
  }
