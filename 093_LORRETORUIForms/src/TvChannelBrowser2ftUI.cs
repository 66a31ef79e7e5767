/*
 * Presents a floating picker in which the user chooses a TV channel, either from one of several
 * channel lists picked in a combo box or from a second list built from the special channels
 * folder. The static PickItem opens the form in a floating container and keeps the caller's
 * handler and tag in static fields; when the container closes, OnDialogClosed reads the selected
 * item from the browser controller and hands it to that handler once. Each open instance gets its
 * controllers in Initialize and releases them in Uninitialize. In Initialize, the current channel
 * is looked up, the combo is rebuilt, and its selection change refills the channel list. A click
 * or the select key stores the chosen item on the browser controller, then closes the form or only
 * announces the new selection.
 */
using LORRETOR.PVR.Facade;
using System;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using ChannelChangedHandler = LORRETOR.Controller.ChannelPlayer.ChannelChangedHandler;
using LORRETOR.Controller.Tv;
using LORRETOR.Logging;
using LORRETOR.Typedefs;
using BraviVia.Translation;
using LORRETOR.Controller.Browser;
using LORRETOR.UI.Forms.Controls;

namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// Summary description for TvChannelBrowser2ftUI.
    /// </summary>
    public class TvChannelBrowser2ftUI : BaseForm
    {
        /// <summary>
        /// The tooltip waits about 500 ms before it appears, and ShowAlways lets it show even when
        /// this form is not the active window.
        /// </summary>
        public TvChannelBrowser2ftUI(bool showOnlyRecordableChannels)
        {
            InitializeComponent();
            onlyRecordableChannels = showOnlyRecordableChannels;
            toolTip = new ToolTip();
            toolTip.AutomaticDelay = 500;
            toolTip.ShowAlways = true;
        }

        /// <summary>
        /// Any open picker of this type is closed first, so at most one is open at a time. The
        /// handler and tag are kept only when the container reports that it showed the dialog. If
        /// it did not, OnDialogClosed finds no handler and makes no callback.
        /// </summary>
        public static void PickItem(IItem aSelectedItem, GetBrowseResultHandler handler, bool pushPin, object aTag, bool onlyRecordableChannels)
        {
            ClosePicker();
            localBrowserController = ControllerManager.GetInstance().CreateTvChannelBrowserController();
            localBrowserController.SelectedItem = aSelectedItem;
            BaseForm dialog = new TvChannelBrowser2ftUI(onlyRecordableChannels);
            bool result;
            if (pushPin)
            {
                // The pushPin flag only chooses which kind of container hosts the dialog; both
                // kinds report closing through OnDialogClosed.
                result = PmcForm.MainForm.FloatingContainerManager.ShowModelessPushpinContainer(dialog, true, OnDialogClosed);
            }
            else
            {
                result = PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(dialog, true, OnDialogClosed);
            }
            if (result)
            {
                clientsHandler = handler;
                currentTag = aTag;
            }
        }

        /// <summary>
        /// The dialog is found by its type, not by instance, so this closes whichever picker is
        /// open.
        /// </summary>
        public static void ClosePicker()
        {
            PmcForm.MainForm.FloatingContainerManager.CloseDialog(typeof(TvChannelBrowser2ftUI));
        }

        /// <summary>
        /// Gives callers the tag of the request that opened the current picker; it goes back to
        /// null once the handler has run.
        /// </summary>
        public static object CurrentTag
        {
            get { return currentTag; }
        }

        /// <summary>
        /// The handler is cleared right after it is called, so a later close event cannot deliver
        /// the result a second time. The controller is released by type whether or not a handler
        /// was waiting.
        /// </summary>
        private static void OnDialogClosed(object sender, EventArgs e)
        {
            IItem selectedItem = localBrowserController.SelectedItem;
            if (clientsHandler != null)
            {
                clientsHandler(selectedItem);
                clientsHandler = null;
                currentTag = null;
            }
            ControllerManager.GetInstance().ReleaseController(typeof(TvChannelBrowserController));
        }

        public override void Initialize()
        {
            base.Initialize();

            // Both controllers are held until Uninitialize, which releases them through the same
            // ControllerManager.
            browserController = ControllerManager.GetInstance().CreateTvChannelBrowserController();
            tvController = ControllerManager.GetInstance().CreateTvController();

            // Hack show only recordable channles.
            if( browserController.TVChannelsFolder is ChannelFolder)
                ((ChannelFolder)browserController.TVChannelsFolder).ShowOnlyRecordableChannels = onlyRecordableChannels;

            // The recordable-only flag is set on both folders before any list is filled, so every
            // fill below already runs with it in place.
            if( browserController.SpecialChannelsFolder is ChannelFolder)
                ((ChannelFolder)browserController.SpecialChannelsFolder).ShowOnlyRecordableChannels = onlyRecordableChannels;

            // Removing the handler in Uninitialize with a new delegate works, because delegate
            // removal matches on target and method.
            tvController.ChannelSwitched +=
                new ChannelChangedHandler(OnActivePlayerChanged);

            // Select current channel...
            OnActivePlayerChanged(tvController.CurrentChannelName, false);
            // The inputs list is filled once, here. The channels list is filled later, when
            // OnActivePlayerChanged sets the combo selection.
            UpdateListView(inputsList, browserController.SpecialChannelsFolder);
        }

        /// <summary>
        /// Reverses Initialize: it unsubscribes before releasing the controllers, so no switch
        /// event reaches a released controller.
        /// </summary>
        public override void Uninitialize()
        {
            tvController.ChannelSwitched -= new ChannelChangedHandler(OnActivePlayerChanged);

            channelsList.Clear();
            inputsList.Clear();

            // Each controller is released by its runtime type, as ControllerManager tracks them by
            // type.
            ControllerManager.GetInstance().ReleaseController(browserController.GetType());
            ControllerManager.GetInstance().ReleaseController(tvController.GetType());
            
            base.Uninitialize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override FormMode GetMode()
        {
            return FormMode.TwoFt;
        }

        protected override BaseFormTopology CreateTopology()
        {
            return new FloatingFormTopology(this);
        }

        /// <summary>
        /// Real switches are ignored. Only the call from Initialize, which passes false, moves the
        /// selection. If the name is in neither folder, SelectedItem becomes null and no row is
        /// marked.
        /// </summary>
        private void OnActivePlayerChanged(string aChannelName, bool realSwitch)
        {            
            if (realSwitch)
            {
                return;
            }

            IItem channelFolder = FindItem(browserController.TVChannelsFolder, aChannelName);
            if (channelFolder == null)
            {
                channelFolder = FindItem(browserController.SpecialChannelsFolder, aChannelName);
            }
			
            browserController.SelectedItem = channelFolder;

            // Change lists to channelFolder-parent folder...
            UpdateChannelListsCombo();
            // Called directly so the newly marked row is scrolled into view and the columns are
            // resized, even though the panel's visibility did not change.
            OnPanelVisibleChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Depth-first search by display name. Subfolders are searched before the items after them,
        /// and folders themselves are never matched. For example, with root {FolderA{X}, Y},
        /// searching "Y" first searches FolderA, finds nothing, continues, and returns Y. The first
        /// match wins.
        /// </summary>
        private IItem FindItem(IFolder aFolder, string anItemName)
        {
            IItem item = null;

            foreach (IItem folder in aFolder.Subitems)
            {
                if (folder is IFolder)
                {
                    item = FindItem(folder as IFolder, anItemName);
                    if (item != null)
                    {
                        break;
                    }
                    continue;
                }
                
                if (folder.DisplayName == anItemName)
                {
                    item = folder;
                    break;
                }
            }
            return item;
        }

        // This is here because OnAppear is called to early in the 
        // life of "this".
        private void OnPanelVisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // selectedListViewItem is the row UpdateListView last marked as selected, possibly
                // from an earlier fill.
                if (panel.Visible)
                {
                    if (selectedListViewItem != null)
                    {
                        // Ensure that the selected item is visible ...
                        selectedListViewItem.EnsureVisible();
                    }
                }

				channelsList.Select();

                // A width of -1 makes the column fit its longest entry. The name column then takes
                // what is left minus 2 px; for example, a client width of 144 and an index column
                // of 30 give a name column of 112.
                columnChannelIndex.Width = -1;
                columnChannelName.Width = channelsList.ClientSize.Width - columnChannelIndex.Width - 2;
            }
            catch (Exception ex)
            {
                Logger.GetLogger().Error("Failed to select listview item: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the combo from the root of the channel lists and selects the active list.
        /// Assigning SelectedIndex raises SelectedIndexChanged, which refills channelsList through
        /// OnSelectedListChanged.
        /// </summary>
        private void UpdateChannelListsCombo()
        {
            try
            {                
                // Limit to list root — regardless of if that root is root list, sub channelList or all-video/all-audio.
                // Problem is that all-video/all-audio are not classified as root dir, neither are they classified as 'subfolder'.
                while (browserController.TVChannelsFolder.Parent != null)
                {
                    // This replaces the controller's TVChannelsFolder itself with its root, not
                    // just a local copy, so later users of the folder see the root.
                    browserController.TVChannelsFolder = browserController.TVChannelsFolder.Parent;
                }
                const int NO_FOUND = -1;
                
                int activeListIndex = NO_FOUND;
                int allChannelsIndex = NO_FOUND;
                
                favoritesCombo.Items.Clear();
                // Only ChannelFolder subitems become combo entries; any other item at the root is
                // skipped.
                foreach (IItem listSubItem in browserController.TVChannelsFolder.Subitems)
                {
                    ChannelFolder channelList = listSubItem as ChannelFolder;
                    if (channelList != null)
                    {
                        int index = favoritesCombo.Items.Add(new ChannelListComboItem(channelList));
                        

                        // 07-07-30 Fix MEM-722: Remove a channellist -> Save Settings still vissable to user to save channelsetting.
                        if (channelList.ListName == browserController.ActiveTvChannelList)
                        {
                            activeListIndex = index;
                        }

                        if (channelList.ListName == LanguageManager.GetInstance().GetString("AllVideo"))
                        {
                            allChannelsIndex = index;
                        }
                    }
                }

                if (favoritesCombo.Items.Count == 0)
                {
                    // A placeholder with no folder shows the localized no-list text.
                    // OnSelectedListChanged ignores it, so channelsList is not refilled.
                    favoritesCombo.Items.Add(new ChannelListComboItem(null));
                    favoritesCombo.SelectedIndex = 0;
                }
                else
                {
                    // 07-07-30 Fix MEM-722 
                    if (activeListIndex == NO_FOUND)
                    {
                        // Falls back to the localized "AllVideo" list. If that is missing too, the
                        // index stays -1 and the combo shows no selection.
                        activeListIndex = allChannelsIndex;
                    }
                    favoritesCombo.SelectedIndex = activeListIndex;
                }
            }
            catch (Exception ex)
            {
                Logger.GetLogger().Error("Error initializing channel lists combo", ex);
            }
        }


        /// <summary>
        /// Fills aList with the channel items of aFolder and marks the one equal to the
        /// controller's selection. Items that are not IChannelItem are skipped.
        /// </summary>
        private void UpdateListView(ListView aList, IFolder aFolder)
        {
            try
            {
                IItem selectedItem = browserController.SelectedItem;

                // EndUpdate sits in the finally block, so drawing resumes even on the early return
                // for a null folder or on an exception.
                aList.BeginUpdate();
                try
                {
                    aList.Items.Clear();

                    if (aFolder == null)
                    {
                        return;
                    }

                    foreach (IItem item in aFolder.Subitems)
                    {
                        if (item is IChannelItem)
                        {
                            ChannelListViewItem listViewItem = new ChannelListViewItem((item as IChannelItem), tvController);
                            listViewItem.Selected = listViewItem.ChannelItem.IsEqual(selectedItem);

                            // selectedListViewItem changes only when a match is found, so after a
                            // fill with no match it still refers to an earlier row.
                            if (listViewItem.Selected)
                            {
                                selectedListViewItem = listViewItem;
                            }
                            
                            aList.Items.Add(listViewItem);
                            // Channels that the player controller reports as inactive are greyed
                            // out. SelectItem refuses them.
                            if (listViewItem.IsActive())
                            {
                                listViewItem.ForeColor = Color.Black;
                            }
                            else
                            {
                                listViewItem.ForeColor = Color.Gray;
                            }
                        }
                    }
                }
                finally
                {
                    aList.EndUpdate();
                }
            }
            catch (Exception ex)
            {
                Logger.GetLogger().Error("Error updating the channel listview.", ex);
            }
        }

        private void OnSelectedListChanged(object sender, EventArgs e)
        {
            try
            {
                // A null item or a null folder means there is nothing to show, and the list keeps
                // its current contents.
                ChannelListComboItem item = favoritesCombo.SelectedItem as ChannelListComboItem;
                if (item == null)
                {
                    return;
                }

                ChannelFolder folder = item.ChannelFolder;
                if (folder == null)
                {
                    return;
                }

                UpdateListView(channelsList, folder);
            }
            catch (Exception ex)
            {
                Logger.GetLogger().Error("Error on channel list change.", ex);
            }
        }

        // Implements CLICK and KEY-ENTER...
        private void SelectItem(object sender, EventArgs e)
        {
            // Mode to next selected FavoriteChannelLists...
            ChannelListComboItem activeItem = favoritesCombo.SelectedItem as ChannelListComboItem;
            // The combo's list name is saved as the active channel list before the channel itself
            // is taken. A separate TvController is obtained and released just for this.
            if (activeItem != null)
            {
                try
                {
                    TvController tvContoller = ControllerManager.GetInstance().CreateTvController();
                    tvContoller.ActiveChannelList = activeItem.ListName;
                    ControllerManager.GetInstance().ReleaseController(typeof(TvController));
                }
                catch (Exception ex)
                {
                    Logger.GetLogger().Error("Exeption " + ex.GetType().ToString() + " setting list name: " + ex.Message + ex.StackTrace);
                }
            }
            // Select the channel and close...
            try
            {
                // Only the list that raised the event supplies the selection. When the sender is
                // the combo, neither branch runs and the controller keeps its previous selection.
                if (channelsList.Equals(sender))
                {
                    if (channelsList.SelectedItems.Count <= 0)
                        return;

                    // An empty selection or an inactive channel returns without closing, so the
                    // user stays in the picker.
                    if (!(channelsList.SelectedItems[0] as ChannelListViewItem).IsActive())
                        return;

                    browserController.SelectedItem = (channelsList.SelectedItems[0] as ChannelListViewItem).ChannelItem as IItem;
                }

                if (inputsList.Equals(sender))
                {
                    if (inputsList.SelectedItems.Count <= 0)
                        return;

                    if (!(inputsList.SelectedItems[0] as ChannelListViewItem).IsActive())
                        return;

                    browserController.SelectedItem = (inputsList.SelectedItems[0] as ChannelListViewItem).ChannelItem as IItem;
                }


                // When the host container cannot close, the picker stays open and only raises the
                // selection change; without such a container, or when closing is allowed, the form
                // closes and OnDialogClosed delivers the item.
                IFloatingContainer container = 
                    this.panel.TopLevelControl as IFloatingContainer;

                if (container == null || container.CanClose)
                    OnClosedForm(sender, e);
                else
                    browserController.FireSelectionChanged();
            }
            catch (Exception ex)
            {
                Logger.GetLogger().Error("Exeption " + ex.GetType().ToString() + " picking channel: " + ex.Message + ex.StackTrace);
            }
        }

        // Implements KEY-HANDLING...
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Cancel input, named parent because temps use is to close dialog and goto listening to TV.

            if (MappedKey.PARENT.IsEqual(e) || MappedKey.HOME.IsEqual(e))
            {
                // There is no return after closing, so the checks below still run for the same
                // key.
                OnClosedForm(sender, e);
            }
            // Ctrl+Q opens a modal view of the selected list, but only when the
            // "General.DebugWindows" setting is true.
            if (e.KeyCode == Keys.Q && e.Control && favoritesCombo.SelectedItem is ChannelListComboItem && BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.Instance.GetPropertyAsBool("General.DebugWindows", false))
            {
                DebugChannelList debug = new DebugChannelList((favoritesCombo.SelectedItem as ChannelListComboItem).ChannelFolder);
                debug.ShowDialog();
            }

            if(MappedKey.SELECT.IsEqual(e))
            {
                // Passes null event args; SelectItem uses only the sender to decide which list to
                // read.
                SelectItem(sender, null);
            }

            //Passing arrow keys to BaseForm::OnKeyDown allows us to join the chanel lists.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// The tooltip shows the channel name and, when the index column exists, " - " and its
        /// number. Over empty space it is turned off.
        /// </summary>
        private void OnListViewMouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem mouseOverListViewItem = channelsList.GetItemAt(e.X, e.Y);

            if (mouseOverListViewItem != null && mouseOverListViewItem is ChannelListViewItem)
            {
                toolTip.Active = true;
                if (mouseOverListViewItem.SubItems.Count > 1)
                {
                    toolTip.SetToolTip(channelsList, (mouseOverListViewItem as ChannelListViewItem).Text
                        + " - " + mouseOverListViewItem.SubItems[1].Text);
                }
                else
                {
                    toolTip.SetToolTip(channelsList, (mouseOverListViewItem as ChannelListViewItem).Text);
                }
            }
            else
            {
                toolTip.Active = false;
            }
        }

        /// <summary>
        /// Each SetChildIndex call moves a control to the front, so inputsList ends up on top, then
        /// channelsList, then favoritesCombo, where they overlap.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TvChannelBrowser2ftUI));
            favoritesCombo = new WinComboBox();
            comboLabel = new GalrozaTextControl();
            channelsLabel = new GalrozaTextControl();
            channelsList = new ChannelListView();
            columnChannelName = new System.Windows.Forms.ColumnHeader();
            columnChannelIndex = new System.Windows.Forms.ColumnHeader();
            columnInput = new System.Windows.Forms.ColumnHeader();
            inputsList = new WinListView();
            panel.SuspendLayout();
            SuspendLayout();
            //
            // panel
            //
            panel.BackColor = System.Drawing.SystemColors.Control;
            panel.Controls.Add(inputsList);
            panel.Controls.Add(channelsList);
            panel.Controls.Add(favoritesCombo);
            panel.Controls.Add(comboLabel);
            panel.Controls.Add(channelsLabel);
            panel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            panel.Location = new System.Drawing.Point(8, 8);
            panel.Name = "panel";
            panel.ControlID = "100";
            panel.Size = new System.Drawing.Size(184, 352);
            panel.VisibleChanged += new System.EventHandler(OnPanelVisibleChanged);
            this.panel.Controls.SetChildIndex(this.favoritesCombo, 0);
            this.panel.Controls.SetChildIndex(this.channelsList, 0);
            this.panel.Controls.SetChildIndex(this.inputsList, 0);
            //
            // channelsList
            //
            channelsList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            channelsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnChannelName, columnChannelIndex });
            channelsList.ControlID = "21";
            channelsList.FullRowSelect = true;
            channelsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            channelsList.LastColumnFitsWidth = true;
            channelsList.Location = new System.Drawing.Point(8, 40);
            channelsList.MultiSelect = false;
            channelsList.Name = "channelsList";
            channelsList.Size = new System.Drawing.Size(144, 224);
            channelsList.TabIndex = 0;
            channelsList.View = System.Windows.Forms.View.Details;
            channelsList.KeyDown += new KeyEventHandler(OnKeyDown);
            channelsList.Click +=new EventHandler(SelectItem);
            channelsList.MouseMove += new MouseEventHandler(OnListViewMouseMove);

            //
            // columnChannelName
            //
            this.columnChannelName.Text = "Channel";
            //
            // columnInput
            //
            this.columnInput.Text = "Input";
            this.columnInput.Width = -1;
            //
            // columnChannelIndex
            //
            this.columnChannelIndex.Text = "No";
            this.columnChannelIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // inputsList
            //
            this.inputsList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.inputsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnInput });
            this.inputsList.ControlID = "125";
            this.inputsList.FullRowSelect = true;
            this.inputsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.inputsList.LastColumnFitsWidth = true;
            this.inputsList.Location = new System.Drawing.Point(8, 272);
            this.inputsList.MultiSelect = false;
            this.inputsList.Name = "inputsList";
            this.inputsList.Size = new System.Drawing.Size(144, 72);
            this.inputsList.TabIndex = 1;
            this.inputsList.View = System.Windows.Forms.View.Details;
            this.inputsList.KeyDown += new KeyEventHandler(OnKeyDown);
            this.inputsList.Click +=new EventHandler(SelectItem);
            //
            // favoritesCombo
            //
            favoritesCombo.ControlID = "20";
            favoritesCombo.Location = new System.Drawing.Point(8, 40);
            favoritesCombo.Name = "favoritesCombo";
            favoritesCombo.Size = new System.Drawing.Size(160, 304);
            favoritesCombo.TabIndex = 2;
            favoritesCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            favoritesCombo.SelectedIndexChanged += new System.EventHandler(OnSelectedListChanged);
            favoritesCombo.KeyDown += new KeyEventHandler(OnKeyDown);
            //
            // comboLabel
            //
            comboLabel.AntiAlias = GalrozaTextAntiAlias.None;
            comboLabel.BackColor = System.Drawing.Color.Transparent;
            comboLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            comboLabel.ControlID = "25";
            comboLabel.DoubleBuffer = true;
            comboLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            comboLabel.HorizontalAlign = StringAlignment.Center;
            comboLabel.Location = new System.Drawing.Point(8, 8);
            comboLabel.MaxVisibleLines = 1;
            comboLabel.Name = "comboLabel";
            comboLabel.Offset = new System.Drawing.Point(0, 0);
            comboLabel.Selectable = false;
            comboLabel.Size = new System.Drawing.Size(144, 23);
            comboLabel.StretchMode = GalrozaTextStretchModes.Normal;
            comboLabel.TabIndex = 5;
            comboLabel.TabStop = false;
            comboLabel.Text = "Channel lists";
            comboLabel.TextTransparency = 1;
            comboLabel.ToolTip = "";
            comboLabel.VerticalAlign = StringAlignment.Center;
            comboLabel.MouseDown += new MouseEventHandler(OnMouseDownForm);
            //
            // channelsLabel
            //
            channelsLabel.AntiAlias = GalrozaTextAntiAlias.None;
            channelsLabel.BackColor = System.Drawing.Color.Transparent;
            channelsLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            channelsLabel.ControlID = "26";
            channelsLabel.DoubleBuffer = true;
            channelsLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            channelsLabel.HorizontalAlign = StringAlignment.Center;
            channelsLabel.Location = new System.Drawing.Point(8, 8);
            channelsLabel.MaxVisibleLines = 1;
            channelsLabel.Name = "channelsLabel";
            channelsLabel.Offset = new System.Drawing.Point(0, 0);
            channelsLabel.Selectable = false;
            channelsLabel.Size = new System.Drawing.Size(144, 23);
            channelsLabel.StretchMode = GalrozaTextStretchModes.Normal;
            channelsLabel.TabIndex = 6;
            channelsLabel.TabStop = false;
            channelsLabel.Text = "Channels";
            channelsLabel.TextTransparency = 1;
            channelsLabel.ToolTip = "";
            channelsLabel.VerticalAlign = StringAlignment.Center;
            channelsLabel.MouseDown += new MouseEventHandler(OnMouseDownForm);
            //
            // TvFavoritesBrowser2ftUI
            //
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(200, 365);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            KeyPreview = true;
            Name = "TvFavoritesBrowser2ftUI";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Channel list";
            panel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #region Private Members
        /// <summary>
        /// Static, so one picker request at a time owns it. It is read in OnDialogClosed after the
        /// form is gone.
        /// </summary>
        private static TvChannelBrowserController localBrowserController = null;
        /// <summary>
        /// Set only after a successful show, and cleared after one call.
        /// </summary>
        private static GetBrowseResultHandler clientsHandler = null;
        private static object currentTag = null;
        /// <summary>
        /// Used to scroll the marked row into view when the panel becomes visible.
        /// </summary>
        private ListViewItem selectedListViewItem = null;


        private WinComboBox favoritesCombo;
        private GalrozaTextControl comboLabel;
        private GalrozaTextControl channelsLabel;


        /// <summary>
        /// Valid only between Initialize and Uninitialize.
        /// </summary>
        private TvChannelBrowserController browserController;
        private TvController tvController;
        private ChannelListView channelsList;
        private WinListView inputsList;
        private System.Windows.Forms.ColumnHeader columnChannelName;
        private System.Windows.Forms.ColumnHeader columnChannelIndex;
        private System.Windows.Forms.ColumnHeader columnInput;
        private ToolTip toolTip;

        /// <summary>
        /// Copied from the constructor and applied to the channel folders in Initialize.
        /// </summary>
        private bool onlyRecordableChannels = false;
        #endregion Private Members

        #region Designer code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion Designer code
    }

    /// <summary>
    /// ChannelListComboItem class.
    /// </summary>
    internal class ChannelListComboItem
    {
        /// <summary>
        /// A null folder is allowed and makes this the placeholder entry.
        /// </summary>
        public ChannelListComboItem(ChannelFolder aFolder)
        {
            channelFolder = aFolder;
        }

        public ChannelFolder ChannelFolder
        {
            get
            {
                return channelFolder;
            }
        }

        /// <summary>
        /// Returns an empty string for the placeholder, which SelectItem still stores as the active
        /// list name.
        /// </summary>
        public string ListName
        {
            get
            {
                if (channelFolder == null)
                {
                    return string.Empty;
                }
                else
                {
                    return channelFolder.ListName;
                }
            }
        }

        #region Overrides

        /// <summary>
        /// ToString.
        /// </summary>
        /// <returns>Human readable string describing this object.</returns>
        public override string ToString()
        {
            // The combo box shows items through ToString, so this is the entry's visible text.
            if (channelFolder == null)
            {
                return LanguageManager.GetInstance().GetString("NO_CHANNEL_LIST_AVAILABLE");
            }
            else
            {
                return channelFolder.DisplayName;
            }
        }



        #endregion

        #region Private Members

        private ChannelFolder channelFolder;

        #endregion Private Members
    }

    /// <summary>
    /// A list row for one channel. It needs the player controller only to tell whether the channel
    /// is active.
    /// </summary>
    internal class ChannelListViewItem : ListViewItem, IActiveItem
    {
        public ChannelListViewItem(IChannelItem anItem, ChannelPlayerController aPlayerController)
        {
            if (anItem != null)
            {
                Text = anItem.DisplayName;
                channelItem = anItem;

                // The channel number column is added only when IsUS() is false. The tooltip checks
                // SubItems.Count for this case.
                if (!ChannelFolder.IsUS())
                    SubItems.Add(anItem.Index.ToString());
            }
            playerController = aPlayerController;
        }

        public IChannelItem ChannelItem
        {
            get
            {
                return channelItem;
            }
        }

        /// <summary>
        /// Returns false when either the channel or the controller is missing. Rows built from a
        /// null item are therefore never selectable.
        /// </summary>
        public bool IsActive()
        {
            if (channelItem == null || playerController == null)
            {
                return false;
            }

            return playerController.IsChannelActive(channelItem);
        }

        private IChannelItem channelItem;
        private ChannelPlayerController playerController;
    }
}
