/*
 * Shows a floating picker that lets the user choose a radio channel from one of several channel
 * lists and returns the choice to a caller-supplied handler. The static PickItem closes any open
 * picker and builds a root radio folder on a browser controller. It then shows a new form modeless
 * through the main form's floating container manager, and stores the handler and tag only if the
 * form was shown. Initialize fills the combo with the root folder's channel lists, and picking a
 * list fills the list view with its channels. Clicking an active channel records it and either
 * switches to it directly or closes the form, whose close callback passes the controller's
 * selected item to the handler.
 */
namespace LORRETOR.UI.Forms
{
    using BraviVia.Translation;
    // using PMC; (no such namespace)
    using LORRETOR.Controller;
    using LORRETOR.Controller.Browser;
    using LORRETOR.Controller.ChannelPlayer;
    using LORRETOR.Controller.Radio;
    using LORRETOR.Controller.Tv;
    using LORRETOR.Logging;
    using LORRETOR.Typedefs;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class RadioChannelBrowser2ftUI : BaseForm
    {
        /// <summary>
        /// Held statically so the static close callback can read the selection; each PickItem call
        /// replaces it.
        /// </summary>
        private static BrowserController localBrowserController;
        /// <summary>
        /// The row that matched the controller's selected item at the last UpdateListView;
        /// OnPanelVisibleChanged scrolls it into view.
        /// </summary>
        private ListViewItem selectedListViewItem = null;
        /// <summary>
        /// Set only when the container reports the form as shown, and cleared right after it is
        /// invoked, so it fires at most once per shown picker.
        /// </summary>
        private static GetBrowseResultHandler clientsHandler;
        private RadioChannelBrowserController browserController; 
        private RadioController radioController;
        private LORRETOR.UI.Forms.Controls.ChannelListView channelsList;
        /// <summary>
        /// The caller's tag, exposed through CurrentTag while a picker's handler is pending and
        /// cleared together with the handler.
        /// </summary>
        private static object currentTag;
        private WinComboBox listsCombo;
        private System.ComponentModel.Container components = null;
        private ColumnHeader columnHeader1;
        private Elreno.Spezi.Controls.GalrozaTextControl comboLabel;
        private Elreno.Spezi.Controls.GalrozaTextControl channelsLabel;
        private ToolTip toolTip;
        
        /// <summary>
        /// Replaces the designer's single column with two: a name column and a centered second
        /// column. LastColumnFitsWidth is off because Skin and OnPanelVisibleChanged size both
        /// columns by hand.
        /// </summary>
        public RadioChannelBrowser2ftUI()
        {
            InitializeComponent();
            channelsList.LastColumnFitsWidth = false;
            channelsList.Columns.Clear();
            channelsList.Columns.Add(new ColumnHeader());
            channelsList.Columns.Add(new ColumnHeader());
            channelsList.Columns[1].TextAlign = HorizontalAlignment.Center;

            toolTip = new ToolTip();
            toolTip.AutomaticDelay = 500;
            toolTip.ShowAlways = true;
        }

        /// <summary>
        /// ClosePicker runs first, so at most one picker of this type is open. If the container
        /// returns false, the handler and tag are not stored and the handler is never called.
        /// </summary>
        public static void PickItem(IItem aSelectedItem, GetBrowseResultHandler handler, bool pushPin, object aTag, bool onlyRecordableChannels) 
        {           
            ClosePicker();

            RadioChannelFolder folder = new RadioChannelFolder(LanguageManager.GetInstance().GetString("RADIO_CHANNELS"));
            folder.Filter = new RadioChannelsFilter();
            folder.ShowOnlyRecordableChannels = onlyRecordableChannels;
            
            BaseForm dialog = new RadioChannelBrowser2ftUI();
            localBrowserController = ControllerManager.GetInstance().CreateRadioChannelBrowserController();

            // The folder is set before the form is shown, so Initialize and UpdateFavoritesCombo
            // can walk up from it.
            localBrowserController.CurrentFolder = folder;
            
            // Seeds the selection with the caller's item; closing without choosing hands back
            // whatever the controller still holds here.
            localBrowserController.SelectedItem = aSelectedItem;
            bool shown;

            // pushPin only chooses the container style; both paths register OnDialogClosed as the
            // close callback.
            if (pushPin)
            {
                shown = PmcForm.MainForm.FloatingContainerManager.ShowModelessPushpinContainer(dialog, true, new EventHandler(OnDialogClosed) );
            }
            else
            {
                shown = PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(dialog, true, new EventHandler(OnDialogClosed));
            }

            if (shown)
            {
                clientsHandler = handler;
                currentTag = aTag;
            }
        }

        public static void ClosePicker()
        {
            PmcForm.MainForm.FloatingContainerManager.CloseDialog(typeof(RadioChannelBrowser2ftUI));
        }

        public static object CurrentTag
        {
            get
            {
                return currentTag;
            }
        }

        /// <summary>
        /// Invoked on close whether or not a channel was chosen. The controller is released by type
        /// even when no handler is pending.
        /// </summary>
        private static void OnDialogClosed(object sender, EventArgs e)
        {
            LORRETOR.Typedefs.IItem browserItem = localBrowserController.SelectedItem;

            if (clientsHandler != null)
            {
                clientsHandler(browserItem);
                clientsHandler = null;
                currentTag = null;
            }

            ControllerManager.GetInstance().ReleaseController(localBrowserController.GetType());
        }

        /// <summary>
        /// The controllers must exist before UpdateFavoritesCombo, which reads browserController's
        /// folder and selection.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            browserController = ControllerManager.GetInstance().CreateRadioChannelBrowserController();
            radioController = ControllerManager.GetInstance().CreateRadioController();

            UpdateFavoritesCombo();
        }

        /// <summary>
        /// Releases both controllers by type and clears the fields, so the form must not touch them
        /// after this point.
        /// </summary>
        public override void Uninitialize()
        {
            ControllerManager.GetInstance().ReleaseController(browserController.GetType());
            browserController = null;

            ControllerManager.GetInstance().ReleaseController(typeof(RadioController));
            radioController = null;

            base.Uninitialize();
        }

        protected override BaseFormTopology CreateTopology()
        {
            return new FloatingFormTopology(this);
        }

        protected override void Skin()
        {
            base.Skin();

            // The name column takes the remaining width minus the scrollbar so no horizontal
            // scrollbar appears. With a 136-pixel client width, a 40-pixel second column and a
            // 17-pixel scrollbar, column 0 becomes 79.
            channelsList.Columns[0].Width = channelsList.ClientSize.Width - channelsList.Columns[1].Width - SystemInformation.VerticalScrollBarWidth;
           
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// BeginUpdate is paired with EndUpdate in finally, so the list repaints even on the early
        /// return for a null folder. Only IChannelItem subitems are listed. Rows are marked
        /// selected when they equal the controller's selection, and inactive channels are drawn
        /// gray.
        /// </summary>
        protected virtual void UpdateListView( IFolder aFolder )
        {
            channelsList.BeginUpdate();
            
            try
            {
                channelsList.Items.Clear();
           
                if (aFolder == null)
                {
                    return;
                }

                IItem selectedItem = browserController.SelectedItem;
                foreach (IItem item in aFolder.Subitems)
                {
                    if (item is IChannelItem)
                    {
                        ChannelListViewItem lv = new ChannelListViewItem(item as IChannelItem, radioController) ;
                        lv.Selected = lv.ChannelItem.IsEqual(selectedItem);
                        if (lv.Selected)
                        {
                            selectedListViewItem = lv;
                        }
                        
                        this.channelsList.Items.Add(lv);

                        if (lv.IsActive())
                        {
                            lv.ForeColor = Color.Black;
                        }
                        else
                        {
                            lv.ForeColor = Color.Gray;
                        }
                    }
                }
            }
            finally
            {
                channelsList.EndUpdate();
            }

        }

        protected override FormMode GetMode()
        {
            return FormMode.TwoFt;
        }

        #region Controls Setup

        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.channelsList = new LORRETOR.UI.Forms.Controls.ChannelListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.listsCombo = new LORRETOR.UI.Forms.WinComboBox();
			this.comboLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.channelsLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Controls.Add(this.listsCombo);
			this.panel.Controls.Add(this.channelsList);
			this.panel.Controls.Add(this.comboLabel);
			this.panel.Controls.Add(this.channelsLabel);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(288, 288);
			this.panel.VisibleChanged += new System.EventHandler(this.OnPanelVisibleChanged);
			// 
			// channelsList
			// 
			this.channelsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
			this.channelsList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.channelsList.ControlID = "21";
			this.channelsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.channelsList.LastColumnFitsWidth = false;
			this.channelsList.FullRowSelect = true;
			this.channelsList.Location = new System.Drawing.Point(144, 32);
			this.channelsList.Name = "channelsList";
			this.channelsList.Size = new System.Drawing.Size(136, 248);
			this.channelsList.TabIndex = 0;
			this.channelsList.MultiSelect = false;
			this.channelsList.View = System.Windows.Forms.View.Details;
			this.channelsList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnChannelsListKeyDown);
			this.channelsList.Click += new System.EventHandler(this.OnChannelsListClick);
			this.channelsList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnListViewMouseMove);
			// 
			// listsCombo
			// 
			this.listsCombo.ControlID = "20";
			this.listsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.listsCombo.Location = new System.Drawing.Point(8, 32);
			this.listsCombo.Name = "listsCombo";
			this.listsCombo.Size = new System.Drawing.Size(128, 248);
			this.listsCombo.TabIndex = 1;
			this.listsCombo.SelectedIndexChanged += new System.EventHandler(this.OnNodeSelect);
			// 
			// comboLabel
			// 
			this.comboLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.comboLabel.BackColor = System.Drawing.Color.Transparent;
			this.comboLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.comboLabel.ControlID = "25";
			this.comboLabel.DoubleBuffer = true;
			this.comboLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboLabel.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.comboLabel.Location = new System.Drawing.Point(8, 8);
			this.comboLabel.MaxVisibleLines = 1;
			this.comboLabel.Name = "comboLabel";
			this.comboLabel.Offset = new System.Drawing.Point(0, 0);
			this.comboLabel.Selectable = false;
			this.comboLabel.Size = new System.Drawing.Size(144, 23);
			this.comboLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.comboLabel.TabIndex = 5;
			this.comboLabel.TabStop = false;
			this.comboLabel.Text = "Channel lists";
			this.comboLabel.TextTransparency = 1D;
			this.comboLabel.ToolTip = "";
			this.comboLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.comboLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownForm);
			// 
			// channelsLabel
			// 
			this.channelsLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.channelsLabel.BackColor = System.Drawing.Color.Transparent;
			this.channelsLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.channelsLabel.ControlID = "26";
			this.channelsLabel.DoubleBuffer = true;
			this.channelsLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.channelsLabel.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.channelsLabel.Location = new System.Drawing.Point(8, 8);
			this.channelsLabel.MaxVisibleLines = 1;
			this.channelsLabel.Name = "channelsLabel";
			this.channelsLabel.Offset = new System.Drawing.Point(0, 0);
			this.channelsLabel.Selectable = false;
			this.channelsLabel.Size = new System.Drawing.Size(144, 23);
			this.channelsLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.channelsLabel.TabIndex = 6;
			this.channelsLabel.TabStop = false;
			this.channelsLabel.Text = "Channels";
			this.channelsLabel.TextTransparency = 1D;
			this.channelsLabel.ToolTip = "";
			this.channelsLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.channelsLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownForm);
			// 
			// RadioChannelBrowser2ftUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(312, 309);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.Name = "RadioChannelBrowser2ftUI";
			this.Text = "RadioChannelBrowser2ftUI";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Errors here are logged rather than thrown, since this runs from a visibility event.
        /// </summary>
        private void OnPanelVisibleChanged(object sender, EventArgs e)
        {
            try
            {
                //focus the new selected channel
                if (panel.Visible && selectedListViewItem != null)
                {
                    selectedListViewItem.EnsureVisible();
                }

                channelsList.Select();
                // A width of -1 makes the list view size the column to its content. Column 0 then
                // takes the rest minus 2 pixels; for example, a 136-pixel width and a 30-pixel
                // content column give 104.
                channelsList.Columns[1].Width = -1; // size to content
                channelsList.Columns[0].Width = channelsList.ClientSize.Width - channelsList.Columns[1].Width - 2;

            }
            catch (Exception ex)
            {
                Logger.GetLogger().Error("Failed to select listview item: " + ex.Message);
            }
        }

        /// <summary>
        /// Moves the controller's current folder up to the root, so it is changed as a side effect,
        /// then adds one combo entry per ChannelFolder child.
        /// </summary>
        private void UpdateFavoritesCombo()
        {

            this.listsCombo.Items.Clear();

            //Go up the channel list browser tree until top is reached
            while (browserController.CurrentFolder.Parent != null)
            {
                browserController.CurrentFolder = browserController.CurrentFolder.Parent;
            }

            IChannelItem selectedChannelItem = browserController.SelectedItem as IChannelItem;
            int selectedComboListItem = -1;
            // Used as the fallback when the active list does not contain the selected channel.
            int defaultComboListItem = -1; //"All Radio" list will be selected if channel not found in the other ones.

            this.listsCombo.Items.Clear();

            foreach (IFolder currentList in browserController.CurrentFolder.Subitems)
            {

                ChannelFolder chFolder = currentList as ChannelFolder;
                if (chFolder != null)
                {
                    int selList = this.listsCombo.Items.Add(new ChannelListComboItem(chFolder));
                    
                    //Looks for the channel in the current channel list. 
                    if (selectedComboListItem == -1 && (chFolder.ListName == browserController.ActiveRadioChannelList))
                    {
                        
                        if (chFolder.LookForChannel(selectedChannelItem))
                        {
                            //Highligh the current folder, if the channel is found on this list.
                            selectedComboListItem = selList;
                        }
                    }

                    //Saves the index of the "All Radio" list
                    if (chFolder.ListName == BraviVia.Translation.LanguageManager.GetInstance().GetString("AllAudio"))
                    {
                        defaultComboListItem = selList;
                    }

                }
            }

            if (selectedComboListItem == -1)
            {
                //list the "All Radio" list instead
                selectedComboListItem = defaultComboListItem;
            }

            // Setting SelectedIndex after the clear raises SelectedIndexChanged, which fills the
            // channel list through OnNodeSelect.
            if (selectedComboListItem != -1)
            {
                this.listsCombo.SelectedIndex = selectedComboListItem;
            }
            else
            {
                //If the channel is not contained in the ALL RADIO list.
                //The current channel might be a channel not in line with the current region
                //Therefore the radio channel is shown read-only
                this.listsCombo.Items.Add(new ChannelListComboItem(null));
                this.listsCombo.SelectedIndex = 0; 
            }
        }

        /// <summary>
        /// Skips both a non-list selection and the entry with no folder, leaving the current rows
        /// in place.
        /// </summary>
        private void OnNodeSelect(object sender, EventArgs e)
        {
            ChannelListComboItem item = listsCombo.SelectedItem as ChannelListComboItem;

            if (item == null)
            {
                return;
            }

            ChannelFolder folder = item.ChannelFolder;

            if (folder == null)
            {
                return;
            }

            UpdateListView(folder);
        }

        /// <summary>
        /// SELECT behaves like a click, and PARENT closes the form; the two keys are checked
        /// independently.
        /// </summary>
        private void OnChannelsListKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (MappedKey.SELECT.IsEqual(e))
            {
                OnChannelsListClick(sender, EventArgs.Empty);
            }

            if (MappedKey.PARENT.IsEqual(e)) 
            {
                OnClosedForm(sender, e);
            }

        }

        /// <summary>
        /// Rows whose channel the radio controller reports as inactive are ignored, so gray rows
        /// cannot be picked.
        /// </summary>
        private void OnChannelsListClick(object sender, EventArgs e)
        {
            if (channelsList.SelectedItems.Count < 1)
            {
                return;
            }
            
            ChannelListViewItem item = channelsList.SelectedItems[0] as ChannelListViewItem;             
            if (item == null || item.ChannelItem == null || !radioController.IsChannelActive(item.ChannelItem))
            {
                return;
            }
            
            browserController.SelectedItem = (channelsList.SelectedItems[0] as ChannelListViewItem).ChannelItem;

            //activate selected list
            ChannelListComboItem selectedListCombo = listsCombo.SelectedItem as ChannelListComboItem;

            // Makes the list shown in the combo the radio controller's active channel list.
            if (selectedListCombo != null)
            {
                radioController.ActiveChannelList = selectedListCombo.ListName;
            }

            // When the top-level container cannot close, the radio switches to the channel and the
            // picker stays open; otherwise the form closes and the close callback delivers the
            // selection.
            IFloatingContainer floatingContainer = panel.TopLevelControl as IFloatingContainer;
            if ((floatingContainer != null) && (floatingContainer.CanClose == false))
            {
                radioController.SwitchToChannel(item.ChannelItem);
            }
            else
            {
                OnClosedForm(sender, e);
            }

        }

        /// <summary>
        /// The tooltip shows the row text, followed by the second column's text when the row has
        /// one, and is turned off over empty space or other rows.
        /// </summary>
        private void OnListViewMouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem item = channelsList.GetItemAt(e.X, e.Y);
            if (item != null && item is ChannelListViewItem)
            {
                toolTip.Active = true;
                if (item.SubItems.Count > 1)
                {
                    toolTip.SetToolTip(channelsList, (item as ChannelListViewItem).Text +
                        " - " + item.SubItems[1].Text);
                }
                else
                {
                    toolTip.SetToolTip(channelsList, (item as ChannelListViewItem).Text);
                }
            }
            else
            {
                toolTip.Active = false;
            }
        }

    }
}
