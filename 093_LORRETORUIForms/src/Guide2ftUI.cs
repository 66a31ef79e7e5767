/*
 * Shows the electronic programme guide (EPG) entries in a list view, with columns for time,
 * channel and title in time mode and for time and title in channel mode. The EPG controller fills
 * the list through the BeginUpdate, ClearItems, AddItem and EndUpdate callbacks, and EndUpdate
 * then reselects the controller's selected entry. Each row's Tag holds its IPMCEpgEntry, which the
 * selection and button handlers read back. Date browsing points a browser controller at a
 * DayFolder and hands control to BrowseForDate subscribers. When the browse finishes, the previous
 * folder is restored, the controller is released and schedules are fetched for the chosen day.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.UI;
// using Misc.Windows.Controls; (no such namespace)
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
	public class Guide2ftUI : GuideUI
	{
        /// <summary>
        /// Backing fields for the two events below; the custom add/remove accessors simply combine
        /// delegates into these fields, which stay null while nobody subscribes.
        /// </summary>
        private BrowseForDateEventHandler			                browseForDate;
		private BrowseForChannelEventHandler		                browseForChannel;

		private GalrozaButton CalendarButton;
		private GalrozaButton EditButton;
		private GalrozaTextBox InfoEditBox;
		private GalrozaTextControl InfoLabel;
		private WinListView ProgramListView;
		private GalrozaButton RecordButton;
		private GalrozaButton WatchButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>			
		private System.ComponentModel.IContainer		            components;

		private ColumnHeader timeColumn;
		private ColumnHeader channelColumn;
		private ColumnHeader titleColumn;

        /// <summary>
        /// Shared between OnCalendarButtonClick and OnBrowseForDateFinished, so that the finish
        /// callback can find the controller it must restore and release.
        /// </summary>
        private BrowserController dateBrowserController;
        /// <summary>
        /// Folder the browser controller showed before the calendar replaced it, put back once the
        /// date browse finishes.
        /// </summary>
        private IFolder prevFolder;

		#region constructor / destructor
		
        public Guide2ftUI()
		{
			// Required designer method
			InitializeComponent();
		}

		#endregion constructor / destructor

		#region event registration / unregistration

		public event BrowseForDateEventHandler			                BrowseForDate
		{
			add { browseForDate += value; }
			remove { browseForDate -= value; }
		}

		public event BrowseForChannelEventHandler		                BrowseForChannel
		{
			add { browseForChannel += value; }
			remove { browseForChannel -= value; }
		}

		#endregion event registration / unregistration

		#region Topology management

		protected override BaseFormTopology CreateTopology()
		{
			return new FloatingFormTopology(this);
		}

		#endregion Topology management

		#region Skinning

		protected override void Skin()
		{
			base.Skin();
			ProgramListView.SkinImages = StateImages.Images;
		}

		#endregion Skinning

		#region UI initialization

		/// <summary>
		/// The three headers are created once here and reused on every mode switch; they are
		/// disposed only in UninitializeUIControls.
		/// </summary>
		protected override void InitializeUIControls()
		{
			timeColumn = new ColumnHeader();
			titleColumn = new ColumnHeader();
			channelColumn = new ColumnHeader();

			timeColumn.Width = 65;
			channelColumn.Width = 80;
			titleColumn.Width = 260;
			
			ObjectNavigator.Font = new System.Drawing.Font ("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			ObjectNavigator.TextManager.CaptionAntiAlias = GalrozaTextAntiAlias.None;
			ObjectNavigator.TextManager.CaptionStretchMode = GalrozaTextStretchModes.Normal;
            ByTimeRadioButton.CaptionAntiAlias = GalrozaTextAntiAlias.None;
            ByTimeRadioButton.CaptionStretchMode = GalrozaTextStretchModes.Normal;
			ByChannelRadioButton.CaptionAntiAlias = GalrozaTextAntiAlias.None;
			ByChannelRadioButton.CaptionStretchMode = GalrozaTextStretchModes.Normal;

			base.InitializeUIControls();
		}

		/// <summary>
		/// Disposes the column headers before the base teardown runs.
		/// </summary>
		public override void Uninitialize()
		{
			UninitializeUIControls();
			base.Uninitialize();
		}

		private void UninitializeUIControls()
		{
			timeColumn.Dispose();
			titleColumn.Dispose();
			channelColumn.Dispose();
		}

		#endregion UI initialization

		#region UI registration / unregistration

		protected override void SetUpHandlers()
		{
			base.SetUpHandlers();

			CalendarButton.Click += new System.EventHandler(OnCalendarButtonClick);
			WatchButton.Click			+= new System.EventHandler(OnWatchButtonClick);
			RecordButton.Click			+= new System.EventHandler(OnRecordButtonClick);
			EditButton.Click			+= new System.EventHandler(OnEditButtonClick);

			ProgramListView.SelectedIndexChanged += new System.EventHandler(OnProgramListViewSelectedIndexChanged); 

		}

		/// <summary>
		/// Removing with fresh delegate instances works because delegate equality compares target
		/// and method, not the instance.
		/// </summary>
		protected override void UnsetupHandlers()
		{
			base.UnsetupHandlers();

			CalendarButton.Click -= new System.EventHandler(OnCalendarButtonClick);
			WatchButton.Click			-= new System.EventHandler(OnWatchButtonClick);
			RecordButton.Click			-= new System.EventHandler(OnRecordButtonClick);
			EditButton.Click			-= new System.EventHandler(OnEditButtonClick);

			ProgramListView.SelectedIndexChanged -= new System.EventHandler(OnProgramListViewSelectedIndexChanged);
		}

		protected override void SetupForChannelMode()
		{
			base.SetupForChannelMode();

			ObjectNavigator.KeyDown += new System.Windows.Forms.KeyEventHandler(OnChannelNavigatorKeyDown);
		}

		/// <summary>
		/// Detaches the SELECT-key handler that SetupForChannelMode attaches; removing a handler
		/// that was never attached does nothing.
		/// </summary>
		protected override void ResetNavigator()
		{
			base.ResetNavigator();

			ObjectNavigator.KeyDown -= new System.Windows.Forms.KeyEventHandler(OnChannelNavigatorKeyDown);
		}

		protected override void SetupListForTimeMode()
		{	
			ProgramListView.BeginUpdate();

			// The same header objects are cleared and re-added, and channel mode simply leaves
			// channelColumn out.
			ProgramListView.Columns.Clear();
			ProgramListView.Columns.AddRange(new ColumnHeader[] { timeColumn, channelColumn, titleColumn});

			ProgramListView.EndUpdate();
		}

		protected override void SetupListForChannelMode()
		{
			ProgramListView.BeginUpdate();

			ProgramListView.Columns.Clear();
			ProgramListView.Columns.AddRange(new ColumnHeader[] { timeColumn, titleColumn});

			ProgramListView.EndUpdate();
		}

		protected override void OnEpgControllerBeginUpdate( object sender, System.EventArgs e)
		{
			ProgramListView.BeginUpdate();
		}

		protected override void OnEpgControllerClearItems()
		{
			base.OnEpgControllerClearItems();

			ProgramListView.Items.Clear();
			InfoEditBox.Text = "";
		}

		/// <summary>
		/// The subitem order must match the column order set by SetupListForTimeMode and
		/// SetupListForChannelMode. The channel subitem is added only in TimeMode, so the title
		/// always lands in the last column.
		/// </summary>
		protected override void OnEpgControllerAddItem( IPMCEpgEntry pmcEpgEntry)
		{
			ShowUI showUI = new ShowUI(pmcEpgEntry, null);

			ListViewItem item = new ListViewItem();
			item.Text = showUI.StartTime;
			if(epgController.Mode == EpgMode.TimeMode)
				item.SubItems.Add(showUI.Channel);
			item.SubItems.Add(showUI.Title);

			item.ImageIndex			= GetStatusImageIndex(pmcEpgEntry);
			// The entry kept in Tag is what the selection, record, edit and update handlers read
			// back later.
			item.Tag				= pmcEpgEntry;

			ProgramListView.Items.Add (item);
		}

		/// <summary>
		/// Scans rows linearly and compares Tag by reference, so only the same entry object
		/// matches. Only the status icon of the first match is refreshed.
		/// </summary>
		protected override void OnEpgControllerUpdateItem(IPMCEpgEntry pmcEpgEntry)
		{ 
			foreach(ListViewItem item in ProgramListView.Items)
				if(item.Tag == pmcEpgEntry)
				{
					item.ImageIndex = GetStatusImageIndex(pmcEpgEntry);
					break;
				}
		}

		/// <summary>
		/// Closes the BeginUpdate from OnEpgControllerBeginUpdate before reselecting, so the
		/// selection is applied to the finished list.
		/// </summary>
		protected override void OnEpgControllerEndUpdate( object sender, System.EventArgs e)
		{
			ProgramListView.EndUpdate();

			SelectCurrentShow();
		}

		protected override void SelectCurrentShow()
		{
			if(epgController == null || ProgramListView == null)
				return;
			
			if(epgController.SelectedPMCEpgEntry == null || ProgramListView.Items.Count == 0)
				return;

			// Index stays 0 when no row equals the selected entry, so the first row is selected.
			// For example, with 5 rows and no match, row 0 is focused and scrolled into view.
			int index = 0;

			for(int n = 0 ; n < ProgramListView.Items.Count ; n++)
				if(((IPMCEpgEntry)ProgramListView.Items[n].Tag).IsEqual(epgController.SelectedPMCEpgEntry))
				{
					index = n;
					break;
				}
		
			ProgramListView.Focus();
			ProgramListView.Items[index].Selected = true;
			ProgramListView.Items[index].Focused = true;
			ProgramListView.EnsureVisible(index);
		}

		protected override void SetTimeStep()
		{
			// 2ft needs 1 day [00:00 - 23:59] steps for calendar
			epgController.TimeStep = TimeIncrementMode.Large;
		}

		protected override FormMode GetMode()
		{
			return	FormMode.TwoFt;
		}

		/// <summary>
		/// Passes the current channel and OnChannelSelected as the result callback; with no
		/// subscribers nothing happens.
		/// </summary>
		protected override void DoBrowseForChannel() 
		{
			if(browseForChannel != null)
				browseForChannel(GetCurrentChannel(), new GetBrowseResultHandler(OnChannelSelected));
		}

		#endregion UI registration / unregistration

		#region event handling

		private void OnChannelNavigatorKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(MappedKey.SELECT.IsEqual(e))
				DoBrowseForChannel();
		}

		private void OnCalendarButtonClick(object sender, System.EventArgs e)
		{
            // Both fields are reset first, so with no BrowseForDate subscriber they stay null and
            // no controller is created.
            dateBrowserController = null;
            prevFolder = null;
            if (browseForDate == null)
                return;

            dateBrowserController = ControllerManager.GetInstance().CreateBrowserController();

            prevFolder = dateBrowserController.CurrentFolder;

            DateTime from, to;
            // When the controller reports no availability interval, the day folder spans only
            // today.
            if (epgController.GetAvailabilityInterval(out from, out to))
                dateBrowserController.CurrentFolder = new DayFolder(from, to);
            else
                dateBrowserController.CurrentFolder = new DayFolder(DateTime.Now.Date, DateTime.Now.Date);

            // Preselects the day matching the guide's current time, so the browse opens on the day
            // being shown.
            dateBrowserController.SelectedItem = (IItem)(dateBrowserController.CurrentFolder as DayFolder).GetItem(epgController.Time);

            browseForDate(new System.EventHandler(OnBrowseForDateFinished));   

        }
        /// <summary>
        /// If a day was chosen, the guide time becomes that day's midnight (Day.Date). The previous
        /// folder is then restored before the controller is released, and the schedules are
        /// refetched for the new time.
        /// </summary>
        private void OnBrowseForDateFinished(object sender, System.EventArgs e)
        {
            if (dateBrowserController.SelectedItem != null)
                epgController.Time = (dateBrowserController.SelectedItem as DayItem).Day.Date;

            dateBrowserController.CurrentFolder = prevFolder;

            ControllerManager.GetInstance().ReleaseController(dateBrowserController.GetType());

			epgController.GetNextSchedules();

			ShowSelectedTime();

		}

		private void OnWatchButtonClick(object sender, System.EventArgs e)
		{
			WatchShow(GetSelectedShow());
		}

		/// <summary>
		/// Acts only on exactly one selected row. On success that row's icon is set from the
		/// returned state and Edit is enabled.
		/// </summary>
		private void OnRecordButtonClick(object sender, System.EventArgs e)
		{
			if(ProgramListView.SelectedIndices.Count != 1)
				return;

			IPMCEpgEntry pmcEpgEntry = GetSelectedShow();

			StateIndex s;
			if(pmcEpgEntry != null && 
				DoScheduleForRecording(pmcEpgEntry, out s))
			{
				ProgramListView.Items[ProgramListView.SelectedIndices[0]].ImageIndex = (int)s;
				EditButton.Enabled = true; 
			}
		}
		
		/// <summary>
		/// Uses the first selected item; the designer sets MultiSelect to false, so there is at
		/// most one.
		/// </summary>
		private void OnEditButtonClick(object sender, System.EventArgs e)
		{
            if (ProgramListView.SelectedIndices.Count == 0)
				return;
            
			DoEditSchedule((IPMCEpgEntry)ProgramListView.SelectedItems[0].Tag);
		}

		private void OnProgramListViewSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Cleared before the null check, so an empty selection leaves the info box blank and
			// the buttons as they were.
			InfoEditBox.Text = "";

			IPMCEpgEntry pmcEpgEntry = GetSelectedShow();
			if(pmcEpgEntry == null)
				return;

			epgController.SelectedPMCEpgEntry = pmcEpgEntry;

			// Make sure Watch is enable
			WatchButton.Enabled = !recordingController.RecordingInProgress() && epgController.IsBroadcasting(pmcEpgEntry);
			RecordButton.Enabled = !epgController.IsScheduledForRecording(pmcEpgEntry);
			EditButton.Enabled = IsScheduled(pmcEpgEntry);

			string description = string.Empty;
			// The extended description is preferred when it is neither empty nor null; otherwise
			// the short description is used.
			if (pmcEpgEntry.ExtendedDescription != string.Empty && 
				pmcEpgEntry.ExtendedDescription != null)
				description = pmcEpgEntry.ExtendedDescription;
			else
				description = pmcEpgEntry.ShortDescription;
				
                    
            ShowUI showUI = new ShowUI(pmcEpgEntry, null);
			// The result is the start time, " - ", the end time, two spaces and then the
			// description.
			description = showUI.StartTime + " - " + showUI.EndTime + "  " + description;

			InfoEditBox.Text = description;
        }
        /// <summary>
        /// Returns the selected show from ProgramListView
        /// </summary>
        /// <returns>Selected IPMCEpgEntry</returns>
        private IPMCEpgEntry GetSelectedShow()
        {
            // Returns null unless exactly one row is selected.
            IPMCEpgEntry selectedShow = null;

            if (ProgramListView.SelectedIndices.Count == 1)
                selectedShow = (IPMCEpgEntry)ProgramListView.Items[ProgramListView.SelectedIndices[0]].Tag;

            return selectedShow;
        }

		#endregion event handling

		#region Dispose
		
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container holds the buttons created with it in InitializeComponent,
			// so disposing it releases them.
			if( disposing )
				if(components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

		#endregion Dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.CalendarButton = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.EditButton		= new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.InfoEditBox	= new Elreno.Spezi.Controls.GalrozaTextBox();
			this.InfoLabel		= new Elreno.Spezi.Controls.GalrozaTextControl();
			this.ProgramListView	= new WinListView();
			this.RecordButton	= new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.WatchButton	= new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ByTimeRadioButton
			// 
			this.ByTimeRadioButton.Location = new System.Drawing.Point(16, 16);
			this.ByTimeRadioButton.Name = "ByTimeRadioButton";
			this.ByTimeRadioButton.Size = new System.Drawing.Size(56, 30);
            // 
            // ByChannelRadioButton
            // 
            this.ByChannelRadioButton.Location = new System.Drawing.Point(104, 16);
			this.ByChannelRadioButton.Name = "ByChannelRadioButton";
			this.ByChannelRadioButton.Size = new System.Drawing.Size(56, 30);
			// 
			// ObjectNavigator
			// 
			this.ObjectNavigator.Location = new System.Drawing.Point(248, 8);
			this.ObjectNavigator.Name = "ObjectNavigator";
			this.ObjectNavigator.Size = new System.Drawing.Size(184, 40);
            // 
            // panel
            // 
            this.panel.Controls.Add(InfoEditBox);
			this.panel.Controls.Add(InfoLabel);
            this.panel.Controls.Add(EditButton);
            this.panel.Controls.Add(RecordButton);
			this.panel.Controls.Add(WatchButton);
			this.panel.Controls.Add(ProgramListView);
			this.panel.Controls.Add(CalendarButton);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(496, 312);
			this.panel.Controls.SetChildIndex(this.CalendarButton, 0);
			this.panel.Controls.SetChildIndex(this.ProgramListView, 0);
			this.panel.Controls.SetChildIndex(this.WatchButton, 0);
			this.panel.Controls.SetChildIndex(this.RecordButton, 0);
			this.panel.Controls.SetChildIndex(this.EditButton, 0);
			this.panel.Controls.SetChildIndex(this.InfoLabel, 0);
			this.panel.Controls.SetChildIndex(this.InfoEditBox, 0);
			this.panel.Controls.SetChildIndex(this.ObjectNavigator, 0);
			this.panel.Controls.SetChildIndex(this.ByTimeRadioButton, 0);
			this.panel.Controls.SetChildIndex(this.ByChannelRadioButton, 0);
			// 
			// CalendarButton
			// 
			this.CalendarButton.BackColor	= System.Drawing.Color.Transparent;
			this.CalendarButton.ClickSound	= "";
			this.CalendarButton.ControlID	= "130";
			this.CalendarButton.DoubleBuffer	= false;
			this.CalendarButton.GotFocusSound	= "";
			this.CalendarButton.ImageDisabled	= null;
			this.CalendarButton.ImageDown	= null;
			this.CalendarButton.ImageMouseOver	= null;
			this.CalendarButton.ImageNormal	= null;
			this.CalendarButton.ImageStretch	= true;
			this.CalendarButton.Location	= new System.Drawing.Point(440, 16);
			this.CalendarButton.LostFocusSound	= "";
			this.CalendarButton.Name		= "CalendarButton";
			this.CalendarButton.Size		= new System.Drawing.Size(32, 24);
			this.CalendarButton.TabIndex	= 4;
			// 
			// EditButton
			// 
			this.EditButton.BackColor	= System.Drawing.Color.Transparent;
			this.EditButton.ClickSound	= "";
			this.EditButton.ControlID	= "160";
			this.EditButton.DoubleBuffer	= false;
			this.EditButton.GotFocusSound	= "";
			this.EditButton.ImageDisabled	= null;
			this.EditButton.ImageDown	= null;
			this.EditButton.ImageMouseOver	= null;
			this.EditButton.ImageNormal	= null;
			this.EditButton.ImageStretch	= true;
			this.EditButton.Location	= new System.Drawing.Point(368, 208);
			this.EditButton.LostFocusSound	= "";
			this.EditButton.Name		= "EditButton";
			this.EditButton.Size		= new System.Drawing.Size(112, 24);
			this.EditButton.TabIndex	= 8;
			this.EditButton.Text		= "Edt";
			// 
			// InfoEditBox
			// 
			this.InfoEditBox.BackColor	= System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200)));
			this.InfoEditBox.BorderStyle	= System.Windows.Forms.BorderStyle.None;
			this.InfoEditBox.ControlID	= "180";
			this.InfoEditBox.ForegroundTransparency	= 1F;
			this.InfoEditBox.Location	= new System.Drawing.Point(16, 264);
			this.InfoEditBox.Multiline	= true;
			this.InfoEditBox.Name		= "InfoEditBox";
			this.InfoEditBox.ReadOnly	= true;
			this.InfoEditBox.ScrollBars	= System.Windows.Forms.ScrollBars.Vertical;
			this.InfoEditBox.Size		= new System.Drawing.Size(464, 40);
			this.InfoEditBox.TabIndex	= 10;
			this.InfoEditBox.Text		= "";
			this.InfoEditBox.Transparency = 1;
			// 
			// InfoLabel
			// 
			this.InfoLabel.AntiAlias	= GalrozaTextAntiAlias.None;
			this.InfoLabel.BackColor	= System.Drawing.Color.Transparent;
			this.InfoLabel.ControlID	= "170";
			this.InfoLabel.DoubleBuffer	= true;
			this.InfoLabel.HorizontalAlign	= System.Drawing.StringAlignment.Near;
			this.InfoLabel.Location		= new System.Drawing.Point(16, 240);
			this.InfoLabel.Name			= "InfoLabel";
			this.InfoLabel.Size			= new System.Drawing.Size(88, 16);
			this.InfoLabel.StretchMode	= GalrozaTextStretchModes.Normal;
			this.InfoLabel.TabIndex		= 9;
			this.InfoLabel.Text			= "Inf";
			this.InfoLabel.TextTransparency	= 1F;
			this.InfoLabel.VerticalAlign	= System.Drawing.StringAlignment.Center;
			// 
			// ProgramListView
			// 
			this.ProgramListView.BackColor	= System.Drawing.SystemColors.ControlLight;
			this.ProgramListView.BorderStyle	= System.Windows.Forms.BorderStyle.FixedSingle;
			this.ProgramListView.ControlID	= "200";
			this.ProgramListView.FullRowSelect	= true;
			this.ProgramListView.HeaderStyle	= System.Windows.Forms.ColumnHeaderStyle.None;
			this.ProgramListView.HideSelection	= false;
			this.ProgramListView.LastColumnFitsWidth = true;
			this.ProgramListView.Location		= new System.Drawing.Point(16, 48);
			this.ProgramListView.MultiSelect	= false;
			this.ProgramListView.Name		= "ProgramListView";
			this.ProgramListView.Size		= new System.Drawing.Size(328, 184);
			this.ProgramListView.TabIndex	= 5;
			this.ProgramListView.View		= System.Windows.Forms.View.Details;
			// 
			// RecordButton
			// 
			this.RecordButton.BackColor	= System.Drawing.Color.Transparent;
			this.RecordButton.ClickSound	= "";
			this.RecordButton.ControlID	= "150";
			this.RecordButton.DoubleBuffer	= false;
			this.RecordButton.GotFocusSound	= "";
			this.RecordButton.ImageDisabled	= null;
			this.RecordButton.ImageDown	= null;
			this.RecordButton.ImageMouseOver	= null;
			this.RecordButton.ImageNormal	= null;
			this.RecordButton.ImageStretch	= true;
			this.RecordButton.Location	= new System.Drawing.Point(368, 88);
			this.RecordButton.LostFocusSound	= "";
			this.RecordButton.Name		= "RecordButton";
			this.RecordButton.Size		= new System.Drawing.Size(112, 24);
			this.RecordButton.TabIndex	= 7;
			this.RecordButton.Text		= "Rec";
			// 
			// WatchButton
			// 
			this.WatchButton.BackColor	= System.Drawing.Color.Transparent;
			this.WatchButton.ClickSound	= "";
			this.WatchButton.ControlID	= "140";
			this.WatchButton.DoubleBuffer	= false;
			this.WatchButton.GotFocusSound	= "";
			this.WatchButton.ImageDisabled	= null;
			this.WatchButton.ImageDown	= null;
			this.WatchButton.ImageMouseOver	= null;
			this.WatchButton.ImageNormal	= null;
			this.WatchButton.ImageStretch	= true;
			this.WatchButton.Location	= new System.Drawing.Point(368, 48);
			this.WatchButton.LostFocusSound	= "";
			this.WatchButton.Name		= "WatchButton";
			this.WatchButton.Size		= new System.Drawing.Size(112, 24);
			this.WatchButton.TabIndex	= 6;
			this.WatchButton.Text		= "Watch";
			// 
			// Guide2ftUI
			// 
			this.AutoScaleBaseSize	= new System.Drawing.Size(6, 14);
			this.ClientSize			= new System.Drawing.Size(560, 375);
			this.Font				= new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name				= "Guide2ftUI";
			this.Text				= "Guide2ftUI";

			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
        #endregion
    }
}
