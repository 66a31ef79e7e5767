/*
 * Hosts the programme guide, manual recording, scheduled list and recorded list as tabs of one
 * floating form, showing one child form at a time inside the selected tab. Initialize creates the
 * EPG and scheduled recording controllers, drops the pages the licence or settings rule out, and
 * opens the page chosen by the static StartPage. Each tab change builds a new child form through
 * SwitchToForm, which wires the form's events, parents its panel into the tab and disposes the
 * previous child. EditSchedule loads a task into the controller and jumps to the manual record
 * tab.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LORRETOR.UI.Controls;

// using PMC.Delegates; (no such namespace)
using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Tv;
using Elreno.Spezi.Controls;

using BraviVia.PMC.Licensing;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
	public class EpgMain2ftUI : BaseForm
	{
		#region Constructors
        
		public EpgMain2ftUI(ChannelMediaType aMediaType)
		{
			InitializeComponent();

			currentMediaType = aMediaType;
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Write-only and static, so it must be set before the next instance initializes.
		/// SetupPages opens this tab index, and Uninitialize resets it to 0.
		/// </summary>
		public static int StartPage 
		{
			set
			{
				startPage = value;
			}
		}

		public ChannelMediaType CurrentMediaType
		{
			get
			{
				return currentMediaType;
			}
			set
			{
				// Setting the same type does nothing. A new type rebuilds the pages, which also
				// recreates the child form, and then passes the type to the scheduled recording
				// controller.
				if (currentMediaType == value)
					return;

				currentMediaType = value;
				SetupPages();
				UpdateControllersMediaType();
			}
		}
		#endregion
		private static int startPage = 0;

		#region Public methods

		public override void Initialize()
		{
			base.Initialize();

			// The controllers are created, and the media type passed on, before SetupPages builds
			// the first child form.
			InitializeControllers();
			// The recorded page is removed before SetupPages, so the page count there already
			// reflects the licence.
			if (!BraviVia.PMC.Licensing.License.GetLicense().IsMediaManagerAvailable())
				TheTabControl.TabPages.Remove(RecordedPage);
			SetupPages();
		}

		public override void Uninitialize()
		{
			// A channel picker opened for the current child is closed before that child is
			// disposed.
			if (TvChannelBrowser2ftUI.CurrentTag == currentForm)
				TvChannelBrowser2ftUI.ClosePicker();

			StartPage = 0;
			// Passing null only tears down the current child form, with no new one shown.
			SwitchToForm(null);

			UnInitializeControllers();
			base.Uninitialize();
		}

		#endregion

		#region Private properties
		private WinTabControl TheTabControl;
		private WinTabPage GuidePage;
		private WinTabPage TitanTVGuidePage;
		private WinTabPage CurrentGuidePage;
		private WinTabPage ManualRecordPage;
		private WinTabPage ScheduledPage;
		private WinTabPage RecordedPage;

		/// <summary>
		/// OnEditSchedule sets this just before it selects the manual record tab, so that tab's
		/// handler keeps the loaded task instead of creating a new one.
		/// </summary>
		bool bEditTask = false;
		/// <summary>
		/// The child form whose panel is shown in the selected tab. It is null before the first
		/// switch and after Uninitialize.
		/// </summary>
		BaseForm currentForm = null;
		
		ScheduledRecordingController scheduledRecordingController = null;

		ChannelMediaType currentMediaType = ChannelMediaType.unknownChannel;

		#endregion

		#region Private methods

		private void SetupPages()
		{
			// Taken before any page is removed, counting both guide pages as present. The drop in
			// page count is then added to startPage so the switch below still finds the right form.
			int startIndex = TheTabControl.TabPages.Count - 1;
			if (TheTabControl.TabPages.IndexOf(GuidePage) == -1)
				startIndex++;
			if (TheTabControl.TabPages.IndexOf(TitanTVGuidePage) == -1)
				startIndex++;

            bool isTitanTV = false;

            // RegistryAccess's root key is shared static state, so it is saved here and put back
            // on both the success path and the failure path.
            string regKeyLocation = RegistryAccess.PcleRootKeyName;
            string titanTVGuidePagesVal;
            // Check for the Titan TV country setting:
            try
            {
                RegistryAccess.PcleRootKeyName = "Software\\Elreno Systems";
                titanTVGuidePagesVal = RegistryAccess.GetLocalMachineKey("TVCountry");
                RegistryAccess.PcleRootKeyName = regKeyLocation;

                // Only the value 1 turns Titan TV on. Text that is not a number throws and is
                // treated as off by the catch.
                int val = System.Convert.ToInt32(titanTVGuidePagesVal);

                if (val == 1)
                    isTitanTV = true;
            }
            catch
            {
                // No Titan TV setting
                RegistryAccess.PcleRootKeyName = regKeyLocation;
            }
			
			BaseForm newForm = null;

            // Exactly one of the two guide pages stays, and the other is taken out of the tab
            // control and hidden.
            if( isTitanTV )
            {
                CurrentGuidePage = TitanTVGuidePage;
                TheTabControl.TabPages.Remove( GuidePage );
                GuidePage.Hide();

            }
            else
            {
                CurrentGuidePage = GuidePage;
                TheTabControl.TabPages.Remove(TitanTVGuidePage);
                TitanTVGuidePage.Hide();
            }

			//Disable guide (note that the first page is currently always the guide
			if( (!EpgController.HasEpg()) || (currentMediaType == ChannelMediaType.audioChannel) )
			{
				// Without EPG data, or for radio, the chosen guide page is removed as well.
				TheTabControl.TabPages.Remove(CurrentGuidePage);
				CurrentGuidePage.Hide();
			}
			else
			{
				// The guide page is put back at the front if an earlier call removed it, for
				// example when the media type changes from radio to TV.
				if (TheTabControl.TabPages.IndexOf(CurrentGuidePage) == -1)
				{
					TheTabControl.TabPages.Insert(0, CurrentGuidePage);
					CurrentGuidePage.TabIndex = 0;
					CurrentGuidePage.Show();
				}
			}
			// Trace: all five pages are present at first, so startIndex is 4. After one guide page
			// goes, the count is 4 and the offset 0, so startPage 0 opens the guide. If the guide
			// is also removed, the count is 3 and the offset 1, so startPage 0 opens the manual
			// record form. A sum past 3 leaves newForm null.
			switch (startPage + (startIndex - TheTabControl.TabPages.Count))
			{
				case 0:
                    newForm = (CurrentGuidePage != GuidePage) ? (BaseForm)new TitanTVGuide2ftUI() : (BaseForm)new Guide2ftUI();
                    break;
				case 1:
					newForm = new ScheduleRecording2ftUI();
					break;
				case 2:
					newForm = new ScheduledRecordingBrowser2ftUI();
					break;
				case 3:
					newForm = new RecordedBrowser2ftUI(currentMediaType);
					break;
			}

			// The tab is selected before SwitchToForm runs, because SwitchToForm parents the new
			// panel into whichever tab is selected.
			TheTabControl.SelectedTab = TheTabControl.TabPages[startPage];

            SwitchToForm(newForm);
		}

		protected override BaseFormTopology CreateTopology()
		{
			return new FloatingFormTopology(this);
		}

		protected override FormMode GetMode()
		{
			return FormMode.TwoFt;
		}
		
		private void InitializeControllers()
		{
			// The EPG controller is created but not kept here; UnInitializeControllers releases it
			// by type.
			ControllerManager.GetInstance().CreateEPGController();
			scheduledRecordingController = ControllerManager.GetInstance().CreateScheduledRecordingController();
			UpdateControllersMediaType();
		}

		private void UnInitializeControllers()
		{
			// The field is cleared so that UpdateControllersMediaType stops forwarding to the
			// released controller.
			scheduledRecordingController = null;
			ControllerManager.GetInstance().ReleaseController(typeof(ScheduledRecordingController));
			ControllerManager.GetInstance().ReleaseController(typeof(EpgController));
		}

		private void UpdateControllersMediaType()
		{
			if (scheduledRecordingController != null)
				scheduledRecordingController.CurrentMediaType = currentMediaType;
		}

		private void SwitchToForm(BaseForm toForm)
		{
			if (toForm != null)
			{
				// The new form is wired up, initialized and shown before the old one is torn down.
				HookWindowEvents(toForm);

				toForm.Initialize();
				toForm.SetUp();

				Control newWindow = toForm.GetPanel();
				// hack to prevent flickering with skinned galrozaControl
				if (newWindow is GalrozaPanel)
				{
					GalrozaPanel galrozaPanel = newWindow as GalrozaPanel;
					galrozaPanel.RescaleMode = false;
					galrozaPanel.SmoothResize = false;
					galrozaPanel.DrawParentBackground = true;
					galrozaPanel.BackColor = Color.Transparent;
				}

				// The panel goes into the tab selected at this moment.
				newWindow.Parent = TheTabControl.SelectedTab;
				newWindow.Dock = DockStyle.Fill;	
				newWindow.Visible = true;
			}

			// The pickers tied to the old form are closed and its handlers are removed before it
			// is disposed.
			if (currentForm != null)
			{
				if (TvChannelBrowser2ftUI.CurrentTag == currentForm)
					TvChannelBrowser2ftUI.ClosePicker();

				if (RadioChannelBrowser2ftUI.CurrentTag == currentForm)
					RadioChannelBrowser2ftUI.ClosePicker();

				UnHookWindowEvents(currentForm);

				// MUST dispose of the control explicitly now.
				currentForm.GetPanel().Parent = null;
				// Detaching the panel first keeps it out of the tab's controls while the form
				// uninitializes and is disposed.
				currentForm.Uninitialize();
				currentForm.Dispose();
				currentForm = null;
			}

			currentForm = toForm;
		}

		private void HookWindowEvents(BaseForm instance)
		{
			// Each form type gets only the events it raises. UnHookWindowEvents mirrors this list,
			// so every handler added here is removed again.
			if (instance is Guide2ftUI)
			{
				Guide2ftUI theGuide = instance as Guide2ftUI;
				theGuide.EditSchedule += new EditScheduleHandler(OnEditSchedule);
				theGuide.BrowseForChannel += new BrowseForChannelEventHandler(OnBrowseForChannel);
				theGuide.BrowseForDate += new BrowseForDateEventHandler(OnBrowseForDate);
			}
			else if (instance is ScheduleRecording2ftUI)
			{
				ScheduleRecording2ftUI theScheduleRecording = instance as ScheduleRecording2ftUI;
				theScheduleRecording.BrowseForChannel += new BrowseForChannelEventHandler(OnBrowseForChannel);
			}
			else if (instance is ScheduledRecordingBrowser2ftUI)
			{
				ScheduledRecordingBrowser2ftUI theScheduleBrowser = instance as ScheduledRecordingBrowser2ftUI;
				theScheduleBrowser.EditSchedule += new EditScheduleHandler(OnEditSchedule);
			}
		}

		private void UnHookWindowEvents(BaseForm instance)
		{
			if (instance is Guide2ftUI)
			{
				Guide2ftUI theGuide = instance as Guide2ftUI;
				theGuide.EditSchedule -= new EditScheduleHandler(OnEditSchedule);
				theGuide.BrowseForChannel -= new BrowseForChannelEventHandler(OnBrowseForChannel);
				theGuide.BrowseForDate -= new BrowseForDateEventHandler(OnBrowseForDate);
			}
			else if (instance is ScheduleRecording2ftUI)
			{
				ScheduleRecording2ftUI theScheduleRecording = instance as ScheduleRecording2ftUI;
				theScheduleRecording.BrowseForChannel -= new BrowseForChannelEventHandler(OnBrowseForChannel);
			}
			else if (instance is ScheduledRecordingBrowser2ftUI)
			{
				ScheduledRecordingBrowser2ftUI theScheduleBrowser = instance as ScheduledRecordingBrowser2ftUI;
				theScheduleBrowser.EditSchedule -= new EditScheduleHandler(OnEditSchedule);
			}
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Every tab change builds a fresh child form, and SwitchToForm disposes the previous one,
		/// so no child form is reused.
		/// </summary>
		private void OnTabControlSelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( TheTabControl.SelectedTab == GuidePage )
			{
				SwitchToForm(new Guide2ftUI());
			}
            else if (TheTabControl.SelectedTab == TitanTVGuidePage)
            {
                SwitchToForm(new TitanTVGuide2ftUI());
            }
            else if( TheTabControl.SelectedTab == ManualRecordPage )
			{
				if (!bEditTask) // otherwise the task we want gets replaced by a new one!
					scheduledRecordingController.CreateNewTask(DateTime.Now);

				SwitchToForm(new ScheduleRecording2ftUI());
					// The flag is cleared after the form is built, so only the one tab change
					// raised by OnEditSchedule keeps the loaded task.
					bEditTask = false;
			}
			else if( TheTabControl.SelectedTab == ScheduledPage )
			{
				SwitchToForm(new ScheduledRecordingBrowser2ftUI());
			}
			else if( TheTabControl.SelectedTab == RecordedPage )
			{
				SwitchToForm(new RecordedBrowser2ftUI(currentMediaType));
			}
		}

		private void OnEditSchedule(IPMCRecordingTaskItem task)
		{
			scheduledRecordingController.Task = task;

			bEditTask = true;
			// Selecting the tab raises SelectedIndexChanged, which opens the manual record form on
			// the task set above.
			TheTabControl.SelectedTab = ManualRecordPage;
		}

		private void OnBrowseForChannel(IItem aDefaultItem, GetBrowseResultHandler browseForChannelResultHandler)
		{
			// bCanShowChild2Screen is true only when the current child is the manual record form.
			bool bCanShowChild2Screen = currentForm is ScheduleRecording2ftUI;

            // For any other media type, no picker is opened and the result handler is not passed
            // on.
            if (currentMediaType == ChannelMediaType.videoChannel)
            {
                TvChannelBrowser2ftUI.PickItem(aDefaultItem, browseForChannelResultHandler, false, currentForm, bCanShowChild2Screen);
            }
            else if (currentMediaType == ChannelMediaType.audioChannel)
			{
                RadioChannelBrowser2ftUI.PickItem(aDefaultItem, browseForChannelResultHandler, false, currentForm, bCanShowChild2Screen);
			}
		}

		private void OnBrowseForDate(EventHandler onBrowseFinished)
		{
            // The date browser is shown modeless, and onBrowseFinished is handed to the container
            // manager.
            PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(new DateBrowser2ftUI(), true, onBrowseFinished);
		}
		#endregion
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.TheTabControl = new WinTabControl();
			this.GuidePage = new WinTabPage();
			this.TitanTVGuidePage = new WinTabPage();
			this.ManualRecordPage = new WinTabPage();
			this.ScheduledPage = new WinTabPage();
			this.RecordedPage = new WinTabPage();
			this.panel.SuspendLayout();
			this.TheTabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Controls.Add(this.TheTabControl);
			this.panel.DockPadding.All = 16;
			this.panel.Name = "panel";
			// 
			// TheTabControl
			// 
			this.TheTabControl.ControlID = "250";
			this.TheTabControl.Controls.Add(this.GuidePage);
            this.TheTabControl.Controls.Add(this.TitanTVGuidePage);
			this.TheTabControl.Controls.Add(this.ManualRecordPage);
			this.TheTabControl.Controls.Add(this.ScheduledPage);
			this.TheTabControl.Controls.Add(this.RecordedPage);
			this.TheTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TheTabControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TheTabControl.ItemSize = new System.Drawing.Size(125, 24);
			this.TheTabControl.Location = new System.Drawing.Point(0, 0);
			this.TheTabControl.Name = "TheTabControl";
			this.TheTabControl.SelectedIndex = 0;
			this.TheTabControl.Size = new System.Drawing.Size(528, 344);
			this.TheTabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.TheTabControl.TabIndex = 1;
			this.TheTabControl.SelectedIndexChanged += new System.EventHandler(this.OnTabControlSelectedIndexChanged);
			// 
			// GuidePage
			// 
			this.GuidePage.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.GuidePage.Location = new System.Drawing.Point(0, 28);
			this.GuidePage.Name = "GuidePage";
			this.GuidePage.Size = new System.Drawing.Size(528, 316);
			this.GuidePage.TabIndex = 0;
			this.GuidePage.Text = "Gid ";
			// 
			// TitanTVGuidePage
			// 
			this.TitanTVGuidePage.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TitanTVGuidePage.Location = new System.Drawing.Point(0, 28);
			this.TitanTVGuidePage.Name = "TitanTVGuidePage";
			this.TitanTVGuidePage.Size = new System.Drawing.Size(528, 316);
			this.TitanTVGuidePage.TabIndex = 0;
			this.TitanTVGuidePage.Text = "";
			this.TitanTVGuidePage.Visible = false;
			// 
			// ManualRecordPage
			// 
			this.ManualRecordPage.ImageIndex = 0;
			this.ManualRecordPage.Location = new System.Drawing.Point(0, 28);
			this.ManualRecordPage.Name = "ManualRecordPage";
			this.ManualRecordPage.Size = new System.Drawing.Size(528, 316);
			this.ManualRecordPage.TabIndex = 1;
			this.ManualRecordPage.Text = "ManRec";
			this.ManualRecordPage.Visible = false;
			// 
			// ScheduledPage
			// 
			this.ScheduledPage.ImageIndex = 0;
			this.ScheduledPage.Location = new System.Drawing.Point(0, 28);
			this.ScheduledPage.Name = "ScheduledPage";
			this.ScheduledPage.Size = new System.Drawing.Size(528, 316);
			this.ScheduledPage.TabIndex = 2;
			this.ScheduledPage.Text = "Sched";
			this.ScheduledPage.Visible = false;
			// 
			// RecordedPage
			// 
			this.RecordedPage.ImageIndex = 0;
			this.RecordedPage.Location = new System.Drawing.Point(0, 28);
			this.RecordedPage.Name = "RecordedPage";
			this.RecordedPage.Size = new System.Drawing.Size(528, 316);
			this.RecordedPage.TabIndex = 3;
			this.RecordedPage.Text = "Rec";
			this.RecordedPage.Visible = false;
			// 
			// EpgMain2ftUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 397);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "EpgMain2ftUI";
			this.panel.ResumeLayout(false);
			this.TheTabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
