/*
 * Shows electronic programme guide entries in a 10-ft remote-control layout, with a list box that
 * can be laid out by time or by channel through a two-button radio group. Guide events from the
 * controller add, clear, repaint and reselect rows. Key presses in the list are turned into guide
 * actions: more info, schedule or cancel recording, and watch. Other keys are passed to the base
 * form. The TV controller is taken in InitializeControllers and released in
 * UninitializeControllers, and any full-window overlay this form turned on is undone there.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Tv;
using LORRETOR.Logging;
using LORRETOR.Typedefs;
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.ListBox.CompoundItem;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms.TenFt {
    /// <summary>
    /// Remote-friendly guide form built on GuideUI; its list rows are ShowUI items wrapping one EPG
    /// entry each.
    /// </summary>
    public class Guide10ftUI : GuideUI {
        #region Handlers

        /// <summary>
        /// Raised by DoBrowseForChannel with the current channel; SetUpHandlers subscribes this
        /// form's own OnGuide10ftUI_browseForChannel, whose return value is always null.
        /// </summary>
        public event BrowseHandler BrowseForChannel;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds designer controls first, so the button, radio group and navigator targets exist
        /// before they are configured below.
        /// </summary>
        public Guide10ftUI() {
            InitializeComponent();

            // Different graphics for remote controls dependent on version
            var aPMCSettings = PmcSettingsManager.GetInstance();
            // A missing setting reads as 0, which gives the "i" caption; only the value 1 gives
            // "?".
            var aVersionOnPhysicalRemote = aPMCSettings.GetPropertyAsInt("General.RemoteVersion", 0);
            MoreInfoButton.Text = aVersionOnPhysicalRemote == 1 ? "?" : "i";

            // Rows per visible page; SetupList divides the list height by this, e.g. 576 / 10
            // gives 57-pixel rows with integer division.
            noOfEntriesDisplayed = 10;
            // Stays false until WatchShow10ft makes the TV overlay fill the window.
            alteredTvController = false;

            // Grouping the two buttons makes checking one uncheck the other, which the right-arrow
            // toggle in HandleKeyDown relies on.
            ModeRadioButtonGroup.AddButton(ByTimeRadioButton);
            ModeRadioButtonGroup.AddButton(ByChannelRadioButton);

            // Registers the controls that Navigator.SelectControl may later move focus to.
            Navigator.AddWorkAreaControl(ObjectNavigator);
            Navigator.AddWorkAreaControl(ModeRadioButtonGroup);
            Navigator.AddWorkAreaControl(ItemsListBox);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Base setup runs first; then the radio group is switched to parent coordinates.
        /// </summary>
        public override void SetUp() {
            base.SetUp();
            ModeRadioButtonGroup.UseParentCoordinates();
        }

        /// <summary>
        /// The requested action is ignored; focus goes to the list when it is enabled or holds
        /// rows, otherwise to ObjectNavigator, which is also the only choice when the guide is
        /// empty.
        /// </summary>
        public override void SelectDefaultControl(string aDefaultAction) {
            // Handle the case where there are no entries and where the only control is the radiolist used to filter the entries
            if (ItemsListBox.Enabled || ItemsListBox.ItemCount > 0) {
                Navigator.SelectControl(ItemsListBox);
            } else {
                Navigator.SelectControl(ObjectNavigator);
            }
        }

        protected override BaseFormTopology CreateTopology() {
            return new Epg10ftFormTopology(this);
        }

        /// <summary>
        /// The given action is dropped, so the base always stores null.
        /// </summary>
        public override void SetStoredAction(string aStoredAction) {
            base.SetStoredAction(null);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Base controllers are set up first; then the TV controller is created for watching shows.
        /// </summary>
        protected override void InitializeControllers() {
            base.InitializeControllers();
            tvController = ControllerManager.GetInstance().CreateTvController();

            // Only a channel selection narrows the EPG controller; any other folder item leaves
            // its channel unchanged.
            if (channelFolderController.SelectedItem is IChannelItem) {
                epgController.ChannelItem = channelFolderController.SelectedItem as IChannelItem;
            }
        }

        protected override void UninitializeControllers() {
            // Restores the overlay only if WatchShow10ft changed it, so a TV controller configured
            // elsewhere is left alone.
            if (alteredTvController) {
                tvController.OverlayFillsWindow = false;
            }

            // The reference is dropped before the manager releases the controller by type, and
            // base cleanup runs last.
            tvController = null;
            ControllerManager.GetInstance().ReleaseController(typeof(TvController));
            base.UninitializeControllers();
        }

        /// <summary>
        /// Only keys pressed while the list has focus get guide handling; Home is passed to the
        /// base but is then still checked against the keys below.
        /// </summary>
        protected override void HandleKeyDown(object sender, KeyEventArgs e) {
            if (ItemsListBox.ContainsFocus) {
                // Add Home button press.
                if (MappedKey.HOME.IsEqual(e)) {
                    // Let the parent handle this key event.
                    base.HandleKeyDown(sender, e);
                }

                // Add right keypress to switch list between 'Time' and 'Channel' selection
                if (MappedKey.MOVE_RIGHT.IsEqual(e)) {
                    // Right arrow flips between the two modes and refocuses the list; it needs no
                    // selected row.
                    e.Handled = true;

                    if (ModeRadioButtonGroup.CheckedButton == ByTimeRadioButton) {
                        ModeRadioButtonGroup.CheckedButton = ByChannelRadioButton;
                    } else {
                        ModeRadioButtonGroup.CheckedButton = ByTimeRadioButton;
                    }

                    Navigator.SelectControl(ItemsListBox);

                    return;
                }

                //Returns the current selected item as an ItemUI object. We use this object to change the State icon of the current item.
                var aCurrentItem = GetSelectedItem();
                if (aCurrentItem == null) {
                    return;
                }

                //Returns a reference to the current selected object.
                var aPmcEpgEntry = aCurrentItem.PMCEpgEntry;
                if (aPmcEpgEntry == null) {
                    return;
                }

                // Pressing on the info button
                if (MappedKey.INFO.IsEqual(e)) {
                    e.Handled = true;
                    ShowMoreInfo(aPmcEpgEntry);

                    // Pressing on the RECORD or SELECT button to Schedule for Recording.
                } else if (MappedKey.RECORD.IsEqual(e)
                           || (MappedKey.SELECT.IsEqual(e)
                               && (epgController.IsRecording(aPmcEpgEntry) ||
                                   epgController.IsScheduledForRecording(aPmcEpgEntry)))) {
                    // RECORD always reaches this branch; SELECT only does when the entry is
                    // already recording or scheduled, so other SELECT presses stay unhandled. The
                    // icon changes only when scheduling succeeds and returns the new state.
                    StateIndex aStateIndex;
                    if (DoScheduleForRecording(aPmcEpgEntry, out aStateIndex)) {
                        e.Handled = true;
                        ChangeStateImage(aCurrentItem, aStateIndex);
                    }

                    // Pressing on the PLAY button
                } else if (MappedKey.PLAY.IsEqual(e)) {
                    //Switch to TV only if the show is currently running.
                    if (epgController.IsBroadcasting(aPmcEpgEntry)) {
                        e.Handled = true;
                        WatchShow10ft(aPmcEpgEntry);
                    }

                    // Pressing on the STOP button (Cancel Scheduled Recording)
                } else if (MappedKey.STOP.IsEqual(e)) {
                    // After a successful cancel the icon is reset to None, or to Broadcasting if
                    // the show is running now.
                    if (DoCancelSchedule(aPmcEpgEntry)) {
                        e.Handled = true;
                        var anImageIndex = StateIndex.None;
                        if (epgController.IsBroadcasting(aCurrentItem.PMCEpgEntry)) {
                            anImageIndex = StateIndex.Broadcasting;
                        }

                        ChangeStateImage(aCurrentItem, anImageIndex);
                    }
                }
            } else {
                // Keys pressed while other controls have focus go straight to the base form.
                base.HandleKeyDown(sender, e);
            }
        }

        protected override void InitializeUIControls() {
            base.InitializeUIControls();

            // The navigator starts non-navigable; OnObjectNavigatorLeave sets it back to that
            // state whenever focus leaves it.
            ObjectNavigator.NavigableSwitchMode = NavigableSwitchMode.Disabled;
            ObjectNavigator.Navigable = false;
            ObjectNavigator.TextManager.CaptionAntiAlias = GalrozaTextAntiAlias.ClearType;
            ObjectNavigator.TextManager.CaptionStretchMode = GalrozaTextStretchModes.FitAllButGrow;

            ByTimeRadioButton.CaptionAntiAlias = GalrozaTextAntiAlias.ClearType;
            ByTimeRadioButton.CaptionStretchMode = GalrozaTextStretchModes.FitAllButGrow;

            ByChannelRadioButton.CaptionAntiAlias = GalrozaTextAntiAlias.ClearType;
            ByChannelRadioButton.CaptionStretchMode = GalrozaTextStretchModes.FitAllButGrow;

            // The font and button placement are set before SetupLayout so the layout is computed
            // with them.
            ItemsListBox.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ItemsListBox.ButtonUpAtTop = false;
            ItemsListBox.ButtonDownAtTop = false;

            ItemsListBox.SetupLayout();
        }

        /// <summary>
        /// Wires list, button and navigator events, and subscribes this form to its own
        /// EditSchedule and BrowseForChannel events.
        /// </summary>
        protected override void SetUpHandlers() {
            base.SetUpHandlers();

            ItemsListBox.SelectedIndexChanged += OnItemsListBoxSelectedIndexChanged;
            ItemsListBox.DoubleClickItem += OnItemsListBoxDoubleClickItem;
            ObjectNavigator.Leave += OnObjectNavigatorLeave;
            MoreInfoButton.Click += OnMoreInfoButtonClick;
            EditSchedule += OnGuide10ftUI_editSchedule;
            BrowseForChannel += OnGuide10ftUI_browseForChannel;
        }

        /// <summary>
        /// Any value returned by the handler is discarded.
        /// </summary>
        protected override void DoBrowseForChannel() {
            if (BrowseForChannel != null) {
                BrowseForChannel(GetCurrentChannel());
            }
        }

        #endregion

        #region Controller Event Handlers methods - overridden by due to different UI control display

        /// <summary>
        /// Column shares of row width are time, channel, title and state. At width 824 they give
        /// 164, 206, 387 and 57 pixels after truncation.
        /// </summary>
        protected override void SetupListForTimeMode() {
            SetupList(0.20F, 0.25F, 0.47F, 0.07F);
        }

        /// <summary>
        /// A channel share of zero drops the channel column, since one channel's rows would repeat
        /// it; the title widens to 0.72, or 593 of 824 pixels.
        /// </summary>
        protected override void SetupListForChannelMode() {
            SetupList(0.20F, 0.00F, 0.72F, 0.07F);
        }

        /// <summary>
        /// Left empty, so nothing in the list changes when an update begins.
        /// </summary>
        protected override void OnEpgControllerBeginUpdate(object sender, EventArgs e) {
        }

        /// <summary>
        /// An empty result disables the list, which makes SelectDefaultControl fall back to
        /// ObjectNavigator.
        /// </summary>
        protected override void OnEpgControllerEndUpdate(object sender, EventArgs e) {
            ItemsListBox.Enabled = ItemsListBox.ItemCount > 0;
            SelectCurrentShow();
        }

        /// <summary>
        /// Null entries are skipped; each row gets its status image when it is added.
        /// </summary>
        protected override void OnEpgControllerAddItem(IPMCEpgEntry pmcEpgEntry) {
            if (pmcEpgEntry == null) {
                return;
            }

            ItemsListBox.Model.Add(new ShowUI(pmcEpgEntry, GetStatusImage(pmcEpgEntry)));
        }

        /// <summary>
        /// Rows hold the entry itself, so a repaint is enough to show the change.
        /// </summary>
        protected override void OnEpgControllerUpdateItem(IPMCEpgEntry pmcEpgEntry) {
            if (pmcEpgEntry == null) {
                return;
            }

            ItemsListBox.Invalidate();
        }

        /// <summary>
        /// Selection and scroll position are reset before the model is emptied, so neither points
        /// past the new list.
        /// </summary>
        protected override void OnEpgControllerClearItems() {
            base.OnEpgControllerClearItems();

            ItemsListBox.ClearSelected();
            ItemsListBox.TopIndex = 0;
            ItemsListBox.Model.Clear();
        }

        /// <summary>
        /// Does nothing without a controller selection or rows.
        /// </summary>
        protected override void SelectCurrentShow() {
            if (epgController.SelectedPMCEpgEntry == null || ItemsListBox.ItemCount == 0) {
                return;
            }

            // Falls back to the first row when no row matches the selected entry.
            var anIndex = 0;
            for (var aIndex = 0; aIndex < ItemsListBox.ItemCount; ++aIndex) {
                // The cast holds for rows added by OnEpgControllerAddItem, which are all ShowUI.
                if (((ShowUI)ItemsListBox.Model[aIndex]).PMCEpgEntry.IsEqual(epgController.SelectedPMCEpgEntry)) {
                    anIndex = aIndex;
                    break;
                }
            }

            ItemsListBox.SelectedIndex = anIndex;
            ItemsListBox.EnsureVisible(anIndex);
        }

        /// <summary>
        /// Time mode moves through the guide one hour per step.
        /// </summary>
        protected override void SetTimeStep() {
            epgController.TimeStep = TimeIncrementMode.Hour;
        }

        #endregion

        #region My Event Handlers

        /// <summary>
        /// With no selection GetSelectedShow returns null and ShowMoreInfo ignores it.
        /// </summary>
        private void OnMoreInfoButtonClick(Object sender, EventArgs e) {
            ShowMoreInfo(GetSelectedShow());
        }

        // Description: Invoked when an item in the list box is selected
        private void OnItemsListBoxSelectedIndexChanged(Object sender, EventArgs args) {
            // Clearing the selection (index -1) writes null back to the controller.
            epgController.SelectedPMCEpgEntry = GetSelectedShow();
        }

        /// <summary>
        /// WatchShow10ft ignores null and shows that are not on air.
        /// </summary>
        private void OnItemsListBoxDoubleClickItem(Object sender, EventArgs e) {
            WatchShow10ft(GetSelectedShow());
        }

        /// <summary>
        /// Resets the navigator to non-navigable each time it loses focus.
        /// </summary>
        private void OnObjectNavigatorLeave(Object sender, EventArgs e) {
            ObjectNavigator.Navigable = false;
        }

        /// <summary>
        /// A running task opens the recording view; any other task is handed to the schedule
        /// editor.
        /// </summary>
        private void OnGuide10ftUI_editSchedule(IPMCRecordingTaskItem task) {
            if (task == null) {
                return;
            }

            if (task.IsRunning) {
                recordingController.SetCurrentRecording(task);
                OnAction(MappedAction.ACTION_GUIDE_RECORD);
            } else {
                scheduledRecordingController.Task = task;
                OnAction(MappedAction.ACTION_GUIDE_EDIT_SCHEDULE);
            }
        }

        /// <summary>
        /// Puts the channel folder in picker-only mode around the given item and opens the channel
        /// list; null is returned whatever is chosen later.
        /// </summary>
        private IItem OnGuide10ftUI_browseForChannel(IItem defaultSelectedItem) {
            channelFolderController.SelectedItem = defaultSelectedItem;
            channelFolderController.IsChannelPickerOnly = true;

            OnAction(MappedAction.ACTION_CHANNEL_LIST_TV);
            return null;
        }

        #endregion

        #region My Helper Methods

        /// <summary>
        /// Builds a single row line whose columns run left to right, each starting at the sum of
        /// earlier widths. A zero-width column is skipped but still adds nothing to later offsets.
        /// </summary>
        private void SetupList(float timePercent, float channelPercent, float titlePercent, float statePercent) {
            ItemsListBox.ItemDescriptor.Clear();
            // Row height is list height divided by rows per page; the width fills the list.
            ItemsListBox.ItemDesignedSize = new Size(ItemsListBox.Width, ItemsListBox.Height / noOfEntriesDisplayed);
            var aSize = ItemsListBox.ItemDesignedSize;
            var aTimeWidth = (Int32)(aSize.Width * timePercent);
            var aChannelWidth = (Int32)(aSize.Width * channelPercent);
            var anInfoWidth = (Int32)(aSize.Width * titlePercent);
            var aStateWidth = (Int32)(aSize.Width * statePercent);
            var aDescriptionLine = ItemsListBox.AddDescriptionLine(0, aSize.Height);

            // Start Time
            if (aTimeWidth != 0) {
                var aTimeDescriptor = (StringDescriptor)
                                      ItemsListBox.AddDescriptionColumn(aDescriptionLine, 0, aTimeWidth, ColumnType.StringColumn, "StartTime", null);
                aTimeDescriptor.TextManager.CaptionStretchMode = GalrozaTextStretchModes.FitAllButShrink;
                aTimeDescriptor.TextManager.CaptionHorizontalAlign = StringAlignment.Center;
                aTimeDescriptor.TextManager.CaptionVerticalAlign = StringAlignment.Center;
            }

            // Channel Name
            if (aChannelWidth != 0) {
                // The channel cell is built directly and added as a sub-item, inset vertically to
                // 10%–90% of row height, e.g. y 5.7 and height 45.6 for a 57-pixel row.
                var aChannelDescriptor = new StringDescriptor(new RectangleF(aTimeWidth, 0.1F * aSize.Height, aChannelWidth, 0.8F * aSize.Height), "Channel", null);
                ItemsListBox.ItemDescriptor.AddSubItem(aChannelDescriptor);
                aChannelDescriptor.TextManager.CaptionStretchMode = GalrozaTextStretchModes.FitAllButShrink;
                aChannelDescriptor.TextManager.CaptionHorizontalAlign = StringAlignment.Near;
                aChannelDescriptor.TextManager.CaptionVerticalAlign = StringAlignment.Center;
            }

            // Show Title
            if (anInfoWidth != 0) {
                var aTitleDescriptor = (StringDescriptor)
                                       ItemsListBox.AddDescriptionColumn(aDescriptionLine, aTimeWidth + aChannelWidth, anInfoWidth, ColumnType.StringColumn, "Title", null);
                aTitleDescriptor.TextManager.CaptionStretchMode = GalrozaTextStretchModes.FitAllButShrink;
                aTitleDescriptor.TextManager.CaptionHorizontalAlign = StringAlignment.Near;
                aTitleDescriptor.TextManager.CaptionVerticalAlign = StringAlignment.Center;
                aTitleDescriptor.TextManager.Trimming = StringTrimming.EllipsisCharacter;
            }

            // State Image
            if (aStateWidth != 0) {
                var aStateDescriptor = (ImageDescriptor)
                                       ItemsListBox.AddDescriptionColumn(aDescriptionLine, aTimeWidth + aChannelWidth + anInfoWidth, aStateWidth, ColumnType.ImageColumn, "StateImage", null);
                aStateDescriptor.Alignment = ContentAlignment.MiddleRight;
            }
        }

        // Description: This method parses through to get the current Epg Entry
        private IPMCEpgEntry GetSelectedShow() {
            // An index of -1 means no selection and gives null.
            return ItemsListBox.SelectedIndex != -1? ((ShowUI)ItemsListBox.Model[ItemsListBox.SelectedIndex]).PMCEpgEntry: null;
        }

        // Description: This method Returns a reference to the item object selected.
        private ShowUI GetSelectedItem() {
            return ItemsListBox.SelectedIndex != -1? (ShowUI)ItemsListBox.Model[ItemsListBox.SelectedIndex] : null;
        }

        // Description: This method handles the cases when a show is selected and the user wants to display the
        // additional information of the show.
        private void ShowMoreInfo(IPMCEpgEntry pmcEpgEntry) {
            if (pmcEpgEntry == null) {
                return;
            }
            // The entry is stored as the controller's selection before the more-info action is
            // raised.
            epgController.SelectedPMCEpgEntry = pmcEpgEntry;
            OnAction(MappedAction.ACTION_GUIDE_MORE_INFO);
        }

        // Description: This method Changes the State Image Icon of an Item in the ListBox.
        private void ChangeStateImage(ShowUI aShowUi, StateIndex aStateIndex) {
            if (aShowUi == null) {
                return;
            }
            // The enum is passed as its integer value, and the list is repainted to show the new
            // icon.
            aShowUi.StateImage = GetStatusImage((Int32)aStateIndex);
            ItemsListBox.Invalidate();
        }

        //Description - This method handles watching a show from 10 ft. guide and changes to full screen mode
        private void WatchShow10ft(IPMCEpgEntry pmcEpgEntry) {
            if (pmcEpgEntry == null) {
                return;
            }
            // Only on-air shows are watched; the overlay change is flagged so
            // UninitializeControllers can undo it.
            if (epgController.IsBroadcasting(pmcEpgEntry)) {
                WatchShow(pmcEpgEntry);
                tvController.OverlayFillsWindow = true;
                alteredTvController = true;
                OnAction(MappedAction.ACTION_TV);
            }
        }

        #endregion

        #region GuideListBox - inner class

        /// <summary>
        /// List box that marks Up and Down as handled while the selection can still move inside the
        /// list, before base processing; at the first or last row the key stays unhandled.
        /// </summary>
        private class GuideListBox : GalrozaCompoundItemListBox {
            #region Events

            protected override void OnKeyDown(KeyEventArgs e) {
                HandleKeyDown(e);
                base.OnKeyDown(e);
            }

            #endregion

            #region Private Methods

            private void HandleKeyDown(KeyEventArgs e) {
                var aKey = e.KeyData;
                var anIndex = SelectedIndex;
                // With 10 rows, Down at index 9 and Up at index 0 stay unhandled, while Down at
                // index 3 is handled.
                if ((aKey == Keys.Up && anIndex > 0) || (aKey == Keys.Down && anIndex < Model.Count - 1)) {
                    e.Handled = true;
                }
            }

            #endregion
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Rows per page, set in the constructor and used by SetupList.
        /// </summary>
        private int noOfEntriesDisplayed;
        private GalrozaTextControl ShowProgress;
        private GalrozaRadioButtonGroup ModeRadioButtonGroup;
        /// <summary>
        /// Set in InitializeControllers and set to null in UninitializeControllers.
        /// </summary>
        private TvController tvController;
        private bool alteredTvController;
        private IContainer components = null;

        #endregion

        #region From GuideUI

        private GuideListBox ItemsListBox;
        private UnselectableButton MoreInfoButton;
        private GalrozaTextControl MoreInfoLabel;

        #endregion

        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only managed components are disposed; base cleanup runs in both cases.
            if (disposing) {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Guide10ftUI));
            this.ItemsListBox = new LORRETOR.UI.Forms.TenFt.Guide10ftUI.GuideListBox();
            this.MoreInfoButton = new LORRETOR.UI.Forms.UnselectableButton(this.components);
            this.MoreInfoLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.ShowProgress = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.ModeRadioButtonGroup = new Elreno.Spezi.Controls.GalrozaRadioButtonGroup();
            this.panel.SuspendLayout();
            this.SuspendLayout();

            // 
            // ByTimeRadioButton
            // 
            this.ByTimeRadioButton.Font = new System.Drawing.Font("Verdana", 8.25F,
                System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ByTimeRadioButton.IgnoreArrowKeys = true;
            this.ByTimeRadioButton.Location = new System.Drawing.Point(0, 0);
            this.ByTimeRadioButton.Name = "ByTimeRadioButton";
            // 
            // ByChannelRadioButton
            // 
            this.ByChannelRadioButton.Font = new System.Drawing.Font("Verdana", 8.25F,
                System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ByChannelRadioButton.IgnoreArrowKeys = true;
            this.ByChannelRadioButton.Location = new System.Drawing.Point(0, 0);
            this.ByChannelRadioButton.Name = "ByChannelRadioButton";
            // 
            // ObjectNavigator
            // 
            this.ObjectNavigator.IgnoreArrowKeys = true;
            this.ObjectNavigator.Name = "ObjectNavigator";
            // 
            // panel
            // 
            this.panel.Controls.Add(this.ShowProgress);
            this.panel.Controls.Add(this.ItemsListBox);
            this.panel.Controls.Add(this.ModeRadioButtonGroup);
            this.panel.Controls.Add(this.MoreInfoLabel);
            this.panel.Controls.Add(this.MoreInfoButton);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(912, 704);
            this.panel.Controls.SetChildIndex(this.MoreInfoButton, 0);
            this.panel.Controls.SetChildIndex(this.MoreInfoLabel, 0);
            this.panel.Controls.SetChildIndex(this.ObjectNavigator, 0);
            this.panel.Controls.SetChildIndex(this.ModeRadioButtonGroup, 0);
            this.panel.Controls.SetChildIndex(this.ItemsListBox, 0);
            this.panel.Controls.SetChildIndex(this.ShowProgress, 0);
            // 
            // ItemsListBox
            // 
            this.ItemsListBox.BackColor = System.Drawing.Color.Transparent;
            this.ItemsListBox.ButtonDownAtTop = false;
            this.ItemsListBox.ButtonDownImage = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonDownImage")));
            this.ItemsListBox.ButtonDownImageDisabled = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonDownImageDisabled")));
            this.ItemsListBox.ButtonDownImageDown = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonDownImageDown")));
            this.ItemsListBox.ButtonDownImageOver = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonDownImageOver")));
            this.ItemsListBox.ButtonUpAtTop = false;
            this.ItemsListBox.ButtonUpImage = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonUpImage")));
            this.ItemsListBox.ButtonUpImageDisabled = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonUpImageDisabled")));
            this.ItemsListBox.ButtonUpImageDown = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonUpImageDown")));
            this.ItemsListBox.ButtonUpImageOver = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ButtonUpImageOver")));
            this.ItemsListBox.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.ItemsListBox.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
            this.ItemsListBox.ControlID = "21";
            this.ItemsListBox.DoubleBuffer = true;
            this.ItemsListBox.EffectiveHeight = 576;
            this.ItemsListBox.EffectiveWidth = 727;
            this.ItemsListBox.ImageChecked = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageChecked")));
            this.ItemsListBox.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageCheckedDisabled")));
            this.ItemsListBox.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageCheckedDown")));
            this.ItemsListBox.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageCheckedMouseOver")));
            this.ItemsListBox.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageDisabled")));
            this.ItemsListBox.ImageDown = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageDown")));
            this.ItemsListBox.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageMouseOver")));
            this.ItemsListBox.ImageNormal = ((System.Drawing.Image)(resources.GetObject("ItemsListBox.ImageNormal")));
            this.ItemsListBox.ItemDesignedSize = new System.Drawing.Size(400, 12);
            this.ItemsListBox.LargeStepSize = 47;
            this.ItemsListBox.Location = new System.Drawing.Point(64, 112);
            this.ItemsListBox.MaxItems = 48;
            this.ItemsListBox.Name = "ItemsListBox";
            this.ItemsListBox.Offset = new System.Drawing.Point(0, 0);
            this.ItemsListBox.OffsetChecked = new System.Drawing.Point(0, 0);
            this.ItemsListBox.OffsetDisabled = new System.Drawing.Point(0, 0);
            this.ItemsListBox.OffsetDisabledChecked = new System.Drawing.Point(0, 0);
            this.ItemsListBox.OffsetDown = new System.Drawing.Point(0, 0);
            this.ItemsListBox.OffsetDownChecked = new System.Drawing.Point(0, 0);
            this.ItemsListBox.OffsetOver = new System.Drawing.Point(0, 0);
            this.ItemsListBox.OffsetOverChecked = new System.Drawing.Point(0, 0);
            this.ItemsListBox.ScrollDownSound = "";
            this.ItemsListBox.ScrollUpSound = "";
            this.ItemsListBox.Selectable = true;
            this.ItemsListBox.SelectedIndexChangedSound = "";
            this.ItemsListBox.Size = new System.Drawing.Size(824, 576);
            this.ItemsListBox.SmallStepSize = 1;
            this.ItemsListBox.TabIndex = 3;
            // 
            // MoreInfoButton
            // 
            this.MoreInfoButton.BackColor = System.Drawing.Color.Transparent;
            this.MoreInfoButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitAllButGrow;
            this.MoreInfoButton.ClickSound = "";
            this.MoreInfoButton.ControlID = "195";
            this.MoreInfoButton.DoubleBuffer = false;
            this.MoreInfoButton.GotFocusSound = "";
            this.MoreInfoButton.IgnoreArrowKeys = true;
            this.MoreInfoButton.ImageDisabled = null;
            this.MoreInfoButton.ImageDown = null;
            this.MoreInfoButton.ImageMouseOver = null;
            this.MoreInfoButton.ImageNormal = null;
            this.MoreInfoButton.ImageStretch = true;
            this.MoreInfoButton.Location = new System.Drawing.Point(24, 96);
            this.MoreInfoButton.LostFocusSound = "";
            this.MoreInfoButton.Name = "MoreInfoButton";
            this.MoreInfoButton.Selectable = false;
            this.MoreInfoButton.Size = new System.Drawing.Size(32, 29);
            this.MoreInfoButton.TabIndex = 4;
            this.MoreInfoButton.TabStop = false;
            this.MoreInfoButton.Text = "?";
            // 
            // MoreInfoLabel
            // 
            this.MoreInfoLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.MoreInfoLabel.BackColor = System.Drawing.Color.Transparent;
            this.MoreInfoLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.MoreInfoLabel.ControlID = "196";
            this.MoreInfoLabel.DoubleBuffer = true;
            this.MoreInfoLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MoreInfoLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.MoreInfoLabel.Location = new System.Drawing.Point(64, 96);
            this.MoreInfoLabel.MaxVisibleLines = 1;
            this.MoreInfoLabel.Name = "MoreInfoLabel";
            this.MoreInfoLabel.Offset = new System.Drawing.Point(0, 0);
            this.MoreInfoLabel.Selectable = false;
            this.MoreInfoLabel.Size = new System.Drawing.Size(75, 23);
            this.MoreInfoLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitAllButShrink;
            this.MoreInfoLabel.TabIndex = 5;
            this.MoreInfoLabel.TabStop = false;
            this.MoreInfoLabel.TextTransparency = 1;
            this.MoreInfoLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // ShowProgress
            // 
            this.ShowProgress.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.ClearType;
            this.ShowProgress.BackColor = System.Drawing.Color.Transparent;
            this.ShowProgress.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.ShowProgress.ControlID = "89";
            this.ShowProgress.DoubleBuffer = true;
            this.ShowProgress.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShowProgress.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.ShowProgress.Location = new System.Drawing.Point(504, 16);
            this.ShowProgress.MaxVisibleLines = 1;
            this.ShowProgress.Name = "ShowProgress";
            this.ShowProgress.Offset = new System.Drawing.Point(0, 0);
            this.ShowProgress.Selectable = false;
            this.ShowProgress.Size = new System.Drawing.Size(75, 23);
            this.ShowProgress.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.FitAllButGrow;
            this.ShowProgress.TabIndex = 9;
            this.ShowProgress.TabStop = false;
            this.ShowProgress.Text = "Progress of selected show";
            this.ShowProgress.TextTransparency = 1;
            this.ShowProgress.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // ModeRadioButtonGroup
            // 
            this.ModeRadioButtonGroup.BackColor = System.Drawing.Color.Transparent;
            this.ModeRadioButtonGroup.CheckedButton = null;
            this.ModeRadioButtonGroup.ControlID = "63";
            this.ModeRadioButtonGroup.DrawParentBackground = true;
            this.ModeRadioButtonGroup.Location = new System.Drawing.Point(600, 8);
            this.ModeRadioButtonGroup.Name = "ModeRadioButtonGroup";
            this.ModeRadioButtonGroup.RescaleMode = true;
            this.ModeRadioButtonGroup.Size = new System.Drawing.Size(300, 96);
            this.ModeRadioButtonGroup.SmoothResize = false;
            this.ModeRadioButtonGroup.TabStop = true;
            this.ModeRadioButtonGroup.TabIndex = 2;

            // 
            // Guide10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1016, 741);
            this.Name = "Guide10ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
