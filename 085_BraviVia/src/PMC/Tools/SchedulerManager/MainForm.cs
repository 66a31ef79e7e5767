/*
 * A Windows Forms tool that lists the stored recording scheduler tasks, shows the last IPC message
 * from each process, and displays two log files from the root of drive C. The constructor sets
 * things up in a fixed order: layout, log watchers, test menu entries, persistence managers and
 * plug-ins, the first task-list fill, the channel submenu, the IPC watchdog and event manager, and
 * last the status-bar clock. Persistence and watchdog notifications are marshalled to the form's
 * thread with Invoke or BeginInvoke, and end up in UpdateTaskList or UpdateProcessMessages. The
 * supressUpdate flag makes task-list refreshes return early while a bulk operation is running. The
 * operation then refreshes once at its end.
 */
namespace BraviVia.PMC.Tools.SchedulerManager
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.IO;
    using System.Diagnostics;
    using System.Collections;
    using BraviVia.OOF;
    using BraviVia.PMC.Base;
    using BraviVia.PMC.Base.IPC;
    using BraviVia.PMC.Base.Schedule;
    using BraviVia.PMC.Base.MediaItems;
    using BraviVia.PMC.Base.EPG;

	public class MainForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItemFile;
        private System.Windows.Forms.MenuItem menuItemHelp;
        private System.Windows.Forms.MenuItem menuItemExit;
        private System.Windows.Forms.MenuItem menuItemTasks;
        private System.Windows.Forms.MenuItem menuItemDelete;
        private System.Windows.Forms.MenuItem menuItemDeleteAll;
        private System.Windows.Forms.MenuItem menuItemDumpList;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItemRecording;
        private System.Windows.Forms.MenuItem menuItemAddRecordTask;
        private System.Windows.Forms.MenuItem menuItemAddRecordTaskDialog;
        private System.Windows.Forms.MenuItem menuItemAddRecordTaskRandomDialog;
        private System.Windows.Forms.MenuItem menuItemRecordTaskIncreaseDuration;
        private System.Windows.Forms.MenuItem menuItemStopRecordTask;
        private System.Windows.Forms.MenuItem menuItemGetInfo;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItemTests;
        private System.Windows.Forms.ListView ListView1;
        private System.Windows.Forms.ColumnHeader columnHeaderChannel;
        private System.Windows.Forms.ColumnHeader columnHeaderStartTime;
        private System.Windows.Forms.ColumnHeader columnHeaderEndTime;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderEPG;
        private System.Windows.Forms.ColumnHeader columnHeaderPriority;
        private System.Windows.Forms.ColumnHeader columnHeaderQuality;
        private System.Windows.Forms.ColumnHeader columnStatus;
        private System.Windows.Forms.ColumnHeader columnNextRunTime;
        private System.Windows.Forms.ColumnHeader columnLastRunTime;
        private System.Windows.Forms.ColumnHeader columnHeaderLastFileName;
        private System.Windows.Forms.ListView ListView2;
        private System.Windows.Forms.ColumnHeader columnHeaderProcessID;
        private System.Windows.Forms.ColumnHeader columnHeaderProcessActive;
        private System.Windows.Forms.ColumnHeader columnHeaderLastMessage;
        private System.Windows.Forms.ColumnHeader columnHeaderLastResponse;
        private System.Windows.Forms.MenuItem menuItemRefresh;
        /// <summary>
        /// Keyed by the IPC sender string; each value is that sender's last stored message text,
        /// the header plus data in parentheses. MainForm_MessageReceived writes it and
        /// UpdateProcessMessages reads it to rebuild ListView2.
        /// </summary>
        private System.Collections.Hashtable processMessages;
        /// <summary>
        /// One handler instance is shared by every channel entry in the immediate-record submenu.
        /// The handler tells channels apart by the ChannelMenuItem passed as sender.
        /// </summary>
        private System.EventHandler _eventHandlerAddRecordingTask;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        /// <summary>
        /// While true, UpdateTaskList returns without touching the list. Delete-all and the
        /// random-task dialog set it around their work, clear it, and then refresh once.
        /// </summary>
        private bool supressUpdate = false;

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TextBox textBox1;
        /// <summary>
        /// Raises events only while the tasktimes tab is selected, because
        /// tabControl_SelectedIndexChanged is the only code that enables it.
        /// </summary>
        private System.IO.FileSystemWatcher tasktimesWatcher;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItemRemoveTasktimes;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TextBox textBox2;
        /// <summary>
        /// Like tasktimesWatcher, it is enabled only while its own tab (the recorder log) is
        /// selected.
        /// </summary>
        private System.IO.FileSystemWatcher recorderLogWatcher;
        private System.Windows.Forms.MenuItem menuItemRemoveRecorderLog;
        private System.Windows.Forms.StatusBar statusBar1;
        /// <summary>
        /// Ticks once per second to update the status bar with the time and whether the server
        /// process is running.
        /// </summary>
        private System.Windows.Forms.Timer _clockTimer;
        
        [STAThread]
		static void Main() 
		{
			// STAThread is required for Windows Forms and the dialogs run on this thread.
			Application.Run(new MainForm());
		}


		/// <summary>
		/// InitializeComponent must run first because every later step touches controls.
		/// InitializePersistenceLayer must run before UpdateTaskList and AddChannelsToMenu, since
		/// their queries rely on the managers it registers.
		/// </summary>
		public MainForm() {
			// Required for Windows Form Designer support
			InitializeComponent();
            processMessages = new Hashtable();

            // Both log viewers are filled once here; their watchers stay disabled until a log tab
            // is selected.
            InitializeTaskTimes();
            InitializeRecorderLog();
            _clockTimer = new System.Windows.Forms.Timer();
            _clockTimer.Interval = 1000;
            _clockTimer.Tick += new EventHandler(_clockTimer_Tick);
            (menuItemTests.MenuItems).Add(new TestMenuItem(new Test_AllChannels()));
            (menuItemTests.MenuItems).Add(new TestMenuItem(new Test_NightShift()));
            // The Tests menu is disabled only when it has no entries; with the two test items
            // added above, it is enabled.
            menuItemTests.Enabled = (menuItemTests.MenuItems).Count > 0;
            InitializePersistenceLayer();
            UpdateTaskList();
            UpdateProcessMessages();
            AddChannelsToMenu();
            // The watchdog gets a three-second timeout, and its Running and ConnectionLost
            // handlers are attached before it connects to the event manager.
            IPCProcessWatchDog.CreateProcessWatchDog().Timeout = new TimeSpan(0, 0, 0, 3, 0);
            IPCProcessWatchDog.CreateProcessWatchDog().Running += new IPCProcessWatchDogEventHandler(MainForm_Running);
            IPCProcessWatchDog.CreateProcessWatchDog().ConnectionLost += new IPCProcessWatchDogEventHandler(MainForm_ConnectionLost);
            IPCProcessWatchDog.CreateProcessWatchDog().ConnectoToIPC(EventManager.CreateEventManager());
            EventManager.CreateEventManager().MessageReceived += new IPCMessageEventHandler(MainForm_MessageReceived);
            IPCMessageEventHandler recorderContinue = new IPCMessageEventHandler(MainForm_RecorderContinue);
            // Messages with the header "SchedulerTask.Conflict.RecorderBusy" are routed to
            // MainForm_RecorderContinue, which asks the user how to resolve the conflict.
            EventManager.CreateEventManager().AddFilter(new IPCMessageFilter("SchedulerTask.Conflict.RecorderBusy", recorderContinue));
            // Reception starts only after all handlers and filters are attached;
            // menuItemExit_Click ends it again.
            EventManager.CreateEventManager().BeginReceive();
            _clockTimer.Start();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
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
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemFile = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.menuItemTasks = new System.Windows.Forms.MenuItem();
            this.menuItemDumpList = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItemDeleteAll = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemRefresh = new System.Windows.Forms.MenuItem();
            this.menuItemRecording = new System.Windows.Forms.MenuItem();
            this.menuItemTests = new System.Windows.Forms.MenuItem();
            this.menuItemAddRecordTaskDialog = new System.Windows.Forms.MenuItem();
            this.menuItemAddRecordTaskRandomDialog = new System.Windows.Forms.MenuItem();
            this.menuItemAddRecordTask = new System.Windows.Forms.MenuItem();
            this.menuItemRecordTaskIncreaseDuration = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemStopRecordTask = new System.Windows.Forms.MenuItem();
            this.menuItemGetInfo = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemRemoveTasktimes = new System.Windows.Forms.MenuItem();
            this.menuItemRemoveRecorderLog = new System.Windows.Forms.MenuItem();
            this.menuItemHelp = new System.Windows.Forms.MenuItem();
            this.ListView1 = new System.Windows.Forms.ListView();
            this.columnHeaderChannel = new System.Windows.Forms.ColumnHeader();
            this.columnStatus = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStartTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderEndTime = new System.Windows.Forms.ColumnHeader();
            this.columnNextRunTime = new System.Windows.Forms.ColumnHeader();
            this.columnLastRunTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderQuality = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPriority = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderEPG = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderLastFileName = new System.Windows.Forms.ColumnHeader();
            this.ListView2 = new System.Windows.Forms.ListView();
            this.columnHeaderProcessID = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderLastMessage = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderLastResponse = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderProcessActive = new System.Windows.Forms.ColumnHeader();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.SuspendLayout();
            // mainMenu1
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemFile,
            this.menuItemTasks,
            this.menuItemRecording,
            this.menuItem1,
            this.menuItemHelp});
            // menuItemFile
            this.menuItemFile.Index = 0;
            this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemExit});
            this.menuItemFile.Text = "&File";
            // menuItemExit
            this.menuItemExit.Index = 0;
            this.menuItemExit.Text = "&Exit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // menuItemTasks
            this.menuItemTasks.Index = 1;
            this.menuItemTasks.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemDelete,
            this.menuItemDeleteAll,
            this.menuItem2,
            this.menuItemRefresh,
            this.menuItemDumpList});
            this.menuItemTasks.Text = "&Tasks";
            // menuItemDumpList
            this.menuItemDumpList.Index = 4;
            this.menuItemDumpList.Text = "Dump list to C:\\tasklist.txt";
            this.menuItemDumpList.Click += new System.EventHandler(this.menuItemDumpList_Click);
            // menuItemDelete
            this.menuItemDelete.Index = 0;
            this.menuItemDelete.Text = "Delete";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // menuItemDeleteAll
            this.menuItemDeleteAll.Index = 1;
            this.menuItemDeleteAll.Text = "Delete All";
            this.menuItemDeleteAll.Click += new System.EventHandler(this.menuItemDeleteAll_Click);
            // menuItem2
            this.menuItem2.Index = 2;
            this.menuItem2.Text = "-";
            // menuItemRefresh
            this.menuItemRefresh.Index = 3;
            this.menuItemRefresh.Text = "Refresh";
            this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
            // menuItemRecording
            this.menuItemRecording.Index = 2;
            this.menuItemRecording.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddRecordTaskDialog,
            this.menuItemAddRecordTaskRandomDialog,
            this.menuItemAddRecordTask,
            this.menuItemTests,
            this.menuItem3,
            this.menuItemStopRecordTask,
            this.menuItemRecordTaskIncreaseDuration,
            this.menuItemGetInfo});
            this.menuItemRecording.Text = "&Recording";
            // menuItemAddRecordTaskDialog
            this.menuItemAddRecordTaskDialog.Text = "Add Record Task ...";
            this.menuItemAddRecordTaskDialog.Click += new System.EventHandler(this.menuItemAddRecordTaskDialog_Click);
            // menuItemAddRecordTaskRandomDialog
            this.menuItemAddRecordTaskRandomDialog.Text = "Add Random Record Tasks ...";
            this.menuItemAddRecordTaskRandomDialog.Click += new System.EventHandler(this.menuItemAddRecordTaskRandomDialog_Click);
            // menuItemAddRecordTask
            this.menuItemAddRecordTask.Text = "Add immediate Record Task";
            // menuItemTests
            this.menuItemTests.Text = "Test Cases";
            // menuItem3
            this.menuItem3.Text = "-";
            // menuItemStopRecordTask
            this.menuItemStopRecordTask.Text = "Stop all recording tasks";
            this.menuItemStopRecordTask.Click += new System.EventHandler(this.menuItemStopRecordTask_Click);
            // menuItemRecordTaskIncreaseDuration
            this.menuItemRecordTaskIncreaseDuration.Text = "Increase Duration on selected Task for 10 sec";
            this.menuItemRecordTaskIncreaseDuration.Click += new System.EventHandler(this.menuItemRecordTaskIncreaseDuration_Click);
            // menuItemGetInfo
            this.menuItemGetInfo.Text = "Get Info";
            this.menuItemGetInfo.Click += new System.EventHandler(this.menuItemGetInfo_Click);
            // menuItem1
            this.menuItem1.Index = 3;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemRemoveTasktimes,
            this.menuItemRemoveRecorderLog});
            this.menuItem1.Text = "Debug";
            // menuItemRemoveTasktimes
            this.menuItemRemoveTasktimes.Index = 0;
            this.menuItemRemoveTasktimes.Text = "Remove C:\\Tasktimes.txt";
            this.menuItemRemoveTasktimes.Click += new System.EventHandler(this.menuItemRemoveTasktimes_Click);
            // menuItemRemoveRecorderLog
            this.menuItemRemoveRecorderLog.Index = 1;
            this.menuItemRemoveRecorderLog.Text = "Remove C:\\Recorder.txt";
            this.menuItemRemoveRecorderLog.Click += new System.EventHandler(this.menuItemRemoveRecorderLog_Click);
            // menuItemHelp
            this.menuItemHelp.Index = 4;
            this.menuItemHelp.Text = "&Help";
            // ListView1
            this.ListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderChannel,
            this.columnStatus,
            this.columnHeaderStartTime,
            this.columnHeaderEndTime,
            this.columnNextRunTime,
            this.columnLastRunTime,
            this.columnHeaderType,
            this.columnHeaderQuality,
            this.columnHeaderPriority,
            this.columnHeaderEPG,
            this.columnHeaderLastFileName});
            this.ListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListView1.FullRowSelect = true;
            this.ListView1.Location = new System.Drawing.Point(0, 0);
            this.ListView1.Name = "ListView1";
            this.ListView1.Size = new System.Drawing.Size(892, 437);
            this.ListView1.TabIndex = 2;
            this.ListView1.View = System.Windows.Forms.View.Details;
            this.ListView1.Scrollable = true;
            // columnHeaderChannel
            this.columnHeaderChannel.Text = "Channel";
            this.columnHeaderChannel.Width = 100;
            // columnStatus
            this.columnStatus.Text = "Status";
            this.columnStatus.Width = 80;
            // columnHeaderStartTime
            this.columnHeaderStartTime.Text = "StartTime";
            this.columnHeaderStartTime.Width = 120;
            // columnHeaderEndTime
            this.columnHeaderEndTime.Text = "EndTime";
            this.columnHeaderEndTime.Width = 120;
            // columnNextRunTime
            this.columnNextRunTime.Text = "Next Runtime";
            this.columnNextRunTime.Width = 120;
            // columnLastRunTime
            this.columnLastRunTime.Text = "Last Runtime";
            this.columnLastRunTime.Width = 120;
            // columnHeaderType
            this.columnHeaderType.Text = "Type";
            // columnHeaderQuality
            this.columnHeaderQuality.Text = "Quality";
            // columnHeaderPriority
            this.columnHeaderPriority.Text = "Priority";
            // columnHeaderLastFileName
            this.columnHeaderLastFileName.Text = "LastFileName";
            this.columnHeaderLastFileName.Width = 200;
            // columnHeaderEPG
            this.columnHeaderEPG.Text = "EPG";
            this.columnHeaderEPG.Width = 215;
            // ListView2
            this.ListView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderProcessID,
            this.columnHeaderLastMessage,
            this.columnHeaderLastResponse,
            this.columnHeaderProcessActive});
            this.ListView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListView2.FullRowSelect = true;
            this.ListView2.Location = new System.Drawing.Point(0, 0);
            this.ListView2.Name = "ListView2";
            this.ListView2.Size = new System.Drawing.Size(892, 437);
            this.ListView2.TabIndex = 3;
            this.ListView2.View = System.Windows.Forms.View.Details;
            this.ListView2.Scrollable = true;
            // columnHeaderProcessID
            this.columnHeaderProcessID.Text = "Process";
            this.columnHeaderProcessID.Width = 100;
            // columnHeaderLastMessage
            this.columnHeaderLastMessage.Text = "Last Message";
            this.columnHeaderLastMessage.Width = 550;
            // columnHeaderLastResponse
            this.columnHeaderLastResponse.Text = "LRT";
            this.columnHeaderLastResponse.Width = 120;
            // columnHeaderProcessActive
            this.columnHeaderProcessActive.Text = "Active";
            this.columnHeaderProcessActive.Width = 50;
            // tabControl
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Controls.Add(this.tabPage3);
            this.tabControl.Controls.Add(this.tabPage4);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(900, 463);
            this.tabControl.TabIndex = 4;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // tabPage1
            this.tabPage1.Controls.Add(this.ListView1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(892, 437);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Tasks";
            // tabPage2
            this.tabPage2.Controls.Add(this.ListView2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(892, 437);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "IPC";
            // tabPage3
            this.tabPage3.Controls.Add(this.textBox1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(892, 437);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "C:\\TaskTimes.txt";
            // textBox1
            this.textBox1.BackColor = System.Drawing.Color.White;
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(892, 437);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "";
            // tabPage4
            this.tabPage4.Controls.Add(this.textBox2);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(892, 437);
            this.tabPage4.TabIndex = 2;
            this.tabPage4.Text = "C:\\Recorder.log";
            // textBox2
            this.textBox2.BackColor = System.Drawing.Color.White;
            this.textBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox2.Location = new System.Drawing.Point(0, 0);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox2.Size = new System.Drawing.Size(892, 437);
            this.textBox2.TabIndex = 0;
            this.textBox2.Text = "";
            // statusBar1
            this.statusBar1.Location = new System.Drawing.Point(0, 441);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(900, 22);
            this.statusBar1.TabIndex = 5;
            this.statusBar1.Text = "statusBar1";
            // MainForm
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.Location = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Location;
            this.Size = new System.Drawing.Size(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width, 400);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.tabControl);
            this.Menu = this.mainMenu1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Northwind Media Center - Recording Schedule Manager";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Queries every stored Channel and adds one ChannelMenuItem per channel under "Add
        /// immediate Record Task". On a null or empty result it returns early, leaving the submenu
        /// empty and the shared handler unset.
        /// </summary>
        private void AddChannelsToMenu()
        {
            IQuery query = new Query(typeof(Channel));
            IQueryResult result = query.Execute();
            if ((result == null) || (result.Count == 0)) return;
            _eventHandlerAddRecordingTask = new EventHandler(menuItemAddRecordTask_Click);
            foreach (object o in result)
            {
                MenuItem menuItem = new ChannelMenuItem((Channel)o);
                menuItem.Click += _eventHandlerAddRecordingTask;
                (menuItemAddRecordTask.MenuItems).Add(menuItem);
            }
        }

        private void MainForm_Load(object sender, System.EventArgs e) {
        }

        /// <summary>
        /// Reception is ended before Close so that no message handler runs against a closing form.
        /// </summary>
        private void menuItemExit_Click(object sender, System.EventArgs e) {
            EventManager.CreateEventManager().EndReceive();
            Close();
        }

        /// <summary>
        /// Acts only on the first selected row. Delete marks the task and Commit stores the change;
        /// the list itself is rebuilt later, when the persistence manager reports the delete
        /// through _pm_ObjectDeleteDetected.
        /// </summary>
        private void menuItemDelete_Click(object sender, System.EventArgs e) {
            if (ListView1.SelectedItems.Count == 0) return;
            object selectedItem = ListView1.SelectedItems[0];
            if (selectedItem is TaskListViewItem) {
                SchedulerRecordTask task = (selectedItem as TaskListViewItem).Task;
                task.Delete();
                task.Commit();
            }
        }

        /// <summary>
        /// Deletes every SchedulerRecordTask with one query. supressUpdate is set during the call,
        /// followed by a single explicit refresh.
        /// </summary>
        private void menuItemDeleteAll_Click(object sender, System.EventArgs e) {
            supressUpdate = true;
            Query query = new Query(typeof(SchedulerRecordTask));
            query.DeleteAndCommit();
            supressUpdate = false;
            UpdateTaskList();
        }

        /// <summary>
        /// Writes every stored task to C:\tasklist.txt, replacing the file because append is false.
        /// A NextRunTime or LastRunTime equal to DateTime.MinValue is written as "never", the same
        /// convention UpdateTaskList uses.
        /// </summary>
        private void menuItemDumpList_Click(object sender, System.EventArgs e) {
            IQuery query = new Query(typeof(SchedulerRecordTask));
            IQueryResult result = query.Execute();
            if ((result != null) && (result.Count > 0)) {
                StreamWriter writer = new StreamWriter("C:\\tasklist.txt", false);
                if (writer != null) {
                    DateTime dt;
                    foreach (SchedulerRecordTask task in result) {
                        writer.WriteLine("Task: " + task.ObjectID.IDToString());
                        writer.WriteLine("StartTime                 =" + task.StartTime);
                        writer.WriteLine("EndTime                   =" + task.EndTime);
                        dt = task.NextRunTime;
                        writer.WriteLine("NextRunTime               =" + ((dt == DateTime.MinValue) ? "never" : dt.ToString()));
                        dt = task.LastRunTime;
                        writer.WriteLine("LastRunTime               =" + ((dt == DateTime.MinValue) ? "never" : dt.ToString()));
                        writer.WriteLine("PreloadTime               =" + task.PreloadTime);
                        writer.WriteLine("Duration                  =" + task.Duration);
                        writer.WriteLine("Type                      =" + task.Type);
                        writer.WriteLine("Quality                   =" + task.Quality);
                        writer.WriteLine("Priority                  =" + task.Priority);
                        writer.WriteLine("Channel                   =" + task.Channel.Name);
                        writer.WriteLine("Creator                   =" + task.Creator);
                        writer.WriteLine("Title                     =" + task.Title);
                        writer.WriteLine("ShortDescription          =" + task.ShortDescription);
                        writer.WriteLine("LongDescription           =" + task.LongDescription);
                        writer.WriteLine("DordaLin-ID                   =" + task.DordaLinTaskID);
                        writer.WriteLine("RecordingFileName         =" + task.RecordingFileName);
                        writer.WriteLine("RecordingFileNameLastUsed =" + task.RecordingFileNameLastUsed);
                        writer.WriteLine();
                        writer.WriteLine();
                    }
                    writer.Close();
                    MessageBox.Show(this, "done", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                } else {
                    MessageBox.Show(this, "Error: cannot write to C:\tasklist.txt", "PMC Scheduler Manager",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } else {
                // This message is shown when the query returns null or no tasks, in which case no
                // file is written.
                MessageBox.Show(this, "no tasks", "PMC Scheduler Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void menuItemRefresh_Click(object sender, System.EventArgs e) {
            UpdateTaskList();
        }
        
        /// <summary>
        /// The dialog is modal, and no refresh follows it; new tasks appear through the persistence
        /// create notification.
        /// </summary>
        private void menuItemAddRecordTaskDialog_Click(object sender, System.EventArgs e) {
            RecordTaskSetupForm form = new RecordTaskSetupForm();
            form.ShowDialog();
        }

        /// <summary>
        /// Refreshes are suppressed while the modal dialog is open, so tasks created in bulk cause
        /// one rebuild after the dialog closes.
        /// </summary>
        private void menuItemAddRecordTaskRandomDialog_Click(object sender, System.EventArgs e) {
            RecordTaskRandomSetupForm form = new RecordTaskRandomSetupForm();
            supressUpdate = true;
            form.ShowDialog();
            supressUpdate = false;
            UpdateTaskList();
        }

        private void menuItemAddRecordTask_Click(object sender, System.EventArgs e)
        {
            // Only clicks from channel entries are handled; any other sender is ignored.
            if (!(sender is ChannelMenuItem))
                return;
            // Logs the click time to a file under C:\temp. Any failure, such as a missing folder,
            // is swallowed so that task creation still goes ahead.
            try {
                StreamWriter sw = new StreamWriter("C:\\temp\\testchannelrecord_init.log");
                sw.WriteLine("Button Clicked at: " + (DateTime.Now).ToString());
                sw.Close();
            } catch {
            }

            Channel channel = (sender as ChannelMenuItem).Channel;
            try
            {
                SchedulerRecordTask task = new SchedulerRecordTask();
                task.Channel = channel;
                // The start is the current time converted to UTC. Rebuilding it from ticks yields
                // a DateTime whose Kind is Unspecified.
                task.StartTime = new System.DateTime((System.DateTime.Now).ToUniversalTime().Ticks);
                task.Type = SchedulerTaskType.RunOnce;
                task.PreloadTime = System.TimeSpan.MinValue;
                // A one-off 30-second recording, with the EPG allowed to adjust both entry and
                // time. Create and then Commit store it, and the create notification refreshes the
                // list.
                task.Duration = new System.TimeSpan(0, 0, 0, 30, 0);
                task.SyncFromEPG = true;
                task.SyncTimeFromEPG = true;
                task.Create();
                task.Commit();
            }
            catch (Exception exc)
            {
                // Any failure while setting up or storing the task is reported to the user instead
                // of propagating.
                MessageBox.Show("create recording task: " + exc.Message, "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds 10 seconds to the first selected task, 10 × TimeSpan.TicksPerSecond = 100,000,000
        /// ticks; for example, a 30-second duration becomes 40 seconds, and Commit stores it.
        /// </summary>
        private void menuItemRecordTaskIncreaseDuration_Click(object sender, System.EventArgs e) {
            if (ListView1.SelectedItems.Count == 0) return;
            object selectedItem = ListView1.SelectedItems[0];
            if (selectedItem is TaskListViewItem) {
                SchedulerRecordTask task = (selectedItem as TaskListViewItem).Task;
                task.Duration = new TimeSpan(task.Duration.Ticks + 10 * TimeSpan.TicksPerSecond);
                task.Commit();
            }
        }

        private void menuItemStopRecordTask_Click(object sender, System.EventArgs e) {
            // Sends the stop command as a plain message with no data and no addressed recipient.
            EventManager.CreateEventManager().SendMessage("Command.Recorder.Stop");
        }

        /// <summary>
        /// Sends "Command.Get.Info" and waits up to 10 seconds for a "Recorder.Info" reply,
        /// blocking the UI thread meanwhile. The result is passed to MainForm_MessageReceived as if
        /// it had arrived normally.
        /// </summary>
        private void menuItemGetInfo_Click(object sender, System.EventArgs e) {
            IPCMessage getInfoMessage = new IPCMessage("Command.Get.Info", null);
            IPCMessage recorderInfoMessage = new IPCMessage("Recorder.Info", null);
            IPCTimedMessageListener listener = new IPCTimedMessageListener(EventManager.CreateEventManager(), getInfoMessage, recorderInfoMessage, "Recorder.Info", null, new TimeSpan(0, 0, 0, 10, 0));
            IPCMessage infoMessage = listener.Run();
            MainForm_MessageReceived(this, infoMessage);
        }

        /// <summary>
        /// Each tick looks for any process named PMC.Service.Main and shows the local long time
        /// with the matching suffix.
        /// </summary>
        private void _clockTimer_Tick(object sender, System.EventArgs e) {
            string appendix = " (Server not running)";
            Process[] processes = Process.GetProcessesByName("PMC.Service.Main");
            if (processes.Length > 0) {
                appendix = " (Server running)";
            }
            statusBar1.Text = (DateTime.Now).ToLongTimeString() + appendix;
        }

        /// <summary>
        /// Registration order matters. The core managers and ObjectID types come first, then the
        /// plug-ins with their ObjectID components and wrappers, then InitializeAll, then channel
        /// setup. Last, the scheduler-task watcher is switched on, so change notifications start
        /// only once everything is ready.
        /// </summary>
        private void InitializePersistenceLayer() {
            // load and initialize all manager
            IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(DbConnection));
            // A DbConnection manager is created only when none is registered yet for DbConnection.
            if (pm == null) {
                pm = new DbConnectionPersistenceManager();
            }
            ObjectIDManager.Instance.AddType(typeof(DbConnectionObjectID));
            // pm is reassigned here; from now on it refers to the scheduler-task manager, whose
            // change, create and delete events drive the task list.
            pm = new SchedulerTaskPersistenceManager();
            ObjectIDManager.CreateObjectIDManager().AddType(typeof(SchedulerRecordTaskObjectID));
            pm.ObjectChangeDetected += new ObjectPersistencyEventHandler(_pm_ObjectChangeDetected);
            pm.ObjectCreateDetected += new ObjectPersistencyEventHandler(_pm_ObjectCreateDetected);
            pm.ObjectDeleteDetected += new ObjectPersistencyEventHandler(_pm_ObjectDeleteDetected);
            // The channel and EPG managers are constructed without keeping a reference, like the
            // DbConnection manager above.
            new ChannelPersistenceManager();
            ObjectIDManager.CreateObjectIDManager().AddType(typeof(ChannelObjectID));
            new BraviVia.PMC.Base.EPG.EPGEntryPersistenceManager();
            ObjectIDManager.CreateObjectIDManager().AddType(typeof(BraviVia.PMC.Base.EPG.EPGEntryObjectID));
            // The channel descriptors' stores and finders are components of the PMC plug-ins,
            // loaded as the settings program loads them; without them no stored channel is active.
            PluginManager.FilePattern = "PMC.Plugins.*.dll";
            PluginManager.Instance.LocatePlugins(PluginManager.FullTrustPath);
            PluginManager.Instance.InitializeComponents();
            // The type of each IObjectID component supplied by a plug-in is registered, so that
            // IDs of plug-in objects can be handled.
            foreach (IObjectID id in PluginManager.Instance.FindComponents(typeof(IObjectID))) {
                ObjectIDManager.Instance.AddType(id.GetType());
            }
            BasePersistenceManager.AddWrappers(PluginManager.Instance.FindComponents(typeof(IWrapper)));
            BasePersistenceManager.InitializeAll();
            // The channels get their stored descriptors, as the recorder's start gives them.
            BraviVia.PMC.Base.Player.ChannelFinderProcess.InitializeChannels();
            ((SchedulerTaskPersistenceManager)pm).EnableWatcher = true;
        }

        /// <summary>
        /// Rebuilds the whole list from a fresh query. The row itself comes from TaskListViewItem,
        /// and the ten subitems must follow the column order set in InitializeComponent: Status,
        /// StartTime, EndTime, Next, Last, Type, Quality, Priority, EPG, LastFileName.
        /// </summary>
        private void UpdateTaskList() {
            if (supressUpdate) return;
            ListView1.Items.Clear();
            IQuery query = new Query(typeof(SchedulerRecordTask));
            IQueryResult result = query.Execute();
            if (result != null) {
                foreach (SchedulerRecordTask task in result) {
                    ListViewItem item = ListView1.Items.Add(new TaskListViewItem(task));
                    item.SubItems.Add(task.Status.ToString());
                    item.SubItems.Add(task.StartTime.ToString());
                    item.SubItems.Add(task.EndTime.ToString());
                    // DateTime.MinValue marks a run time that is unset and is shown as "never".
                    item.SubItems.Add((task.NextRunTime == DateTime.MinValue) ? "never" : task.NextRunTime.ToString());
                    item.SubItems.Add((task.LastRunTime == DateTime.MinValue) ? "never" : task.LastRunTime.ToString());
                    item.SubItems.Add(task.Type.ToString());
                    item.SubItems.Add(task.Quality.ToString());
                    item.SubItems.Add(task.Priority.ToString());
                    // Tasks without an EPG entry or a last-used file name get placeholder text, so
                    // every row keeps the same number of columns.
                    if (task.EPGEntry != null) {
                        item.SubItems.Add(task.EPGEntry.Title);
                    } else {
                        item.SubItems.Add("--no EPG entry--");
                    }
                    if (task.RecordingFileNameLastUsed != null) {
                        item.SubItems.Add(task.RecordingFileNameLastUsed);
                    } else {
                        item.SubItems.Add("--no last used recording filename set--");
                    }
                }
            }
        }

        /// <summary>
        /// BeginInvoke queues the refresh without blocking the notifying thread; each of the three
        /// notifications triggers a full rebuild.
        /// </summary>
        private void _pm_ObjectChangeDetected(object sender, ObjectPersistencyEventArgs args) {
            BeginInvoke(new UpdateTaskListDelegate(UpdateTaskList)); // raised on the watcher's timer thread
        }

        private void _pm_ObjectCreateDetected(object sender, ObjectPersistencyEventArgs args) {
            BeginInvoke(new UpdateTaskListDelegate(UpdateTaskList)); // raised on the watcher's timer thread
        }

        private void _pm_ObjectDeleteDetected(object sender, ObjectPersistencyEventArgs args) {
            BeginInvoke(new UpdateTaskListDelegate(UpdateTaskList)); // raised on the watcher's timer thread
        }

        /// <summary>
        /// Rebuilds one row per known sender. Each row shows the stored message, plus the last
        /// response time and active flag that the watchdog reports for that sender.
        /// </summary>
        private void UpdateProcessMessages() {
            ListView2.Items.Clear();
            foreach (object key in processMessages.Keys) {
                ListViewItem item = ListView2.Items.Add((string)key);
                object localMessage = processMessages[key];
                item.SubItems.Add((localMessage != null)?localMessage.ToString():"");
                item.SubItems.Add(IPCProcessWatchDog.CreateProcessWatchDog().GetLastResponseTime((string)key).ToString());
                item.SubItems.Add(IPCProcessWatchDog.CreateProcessWatchDog().IsActive((string)key).ToString());
            }
        }

        private delegate void UpdateProcessMessagesDelegate();

        /// <summary>
        /// Invoke waits until the task list has been rebuilt on the form's thread.
        /// </summary>
        private void MainForm_Running(object sender, IPCProcessWatchDogEventArgs args) {
            this.Invoke(new UpdateTaskListDelegate(UpdateTaskList));
        }

        private delegate void UpdateTaskListDelegate();

        /// <summary>
        /// First refreshes the process view. It then pauses five seconds on the thread that raised
        /// the event before rebuilding the task list.
        /// </summary>
        private void MainForm_ConnectionLost(object sender, IPCProcessWatchDogEventArgs args) {
            this.Invoke(new UpdateProcessMessagesDelegate(UpdateProcessMessages));
            System.Threading.Thread.Sleep(5000);
            this.Invoke(new UpdateTaskListDelegate(UpdateTaskList));
        }

        /// <summary>
        /// Messages this process sent itself are ignored. For example, a header "Recorder.Info"
        /// with data "x" is stored as "Recorder.Info (x)".
        /// </summary>
        private void MainForm_MessageReceived(object sender, IPCMessage args) {
            if (args.Sender == IPCMessage.GetLocalSender())
                return;
            string msg = args.Header;
            if (args.Data != null) msg = msg + " (" + args.Data + ")";
            // The first message from a sender is always stored, even a ping; later messages
            // replace it unless their header starts with "ping".
            if (processMessages.ContainsKey(args.Sender)) {
                // we do not overwrite process ping messages
                if (!args.Header.StartsWith("ping")) {
                    processMessages[args.Sender] = msg;
                }
            } else {
                processMessages.Add(args.Sender, msg);
            }
            // Invoke blocks the receiving thread until ListView2 has been rebuilt on the form's
            // thread.
            this.Invoke(new UpdateProcessMessagesDelegate(UpdateProcessMessages));
        }

        /// <summary>
        /// Asks the user whether to skip the conflicting task named in the data. The reply goes
        /// back to the conflict's sender, carrying the same data: Yes sends a stop command and No
        /// sends a continue command.
        /// </summary>
        private void MainForm_RecorderContinue(object sender, IPCMessage args) {
            DialogResult dr = MessageBox.Show("Recorder has recognized conflict on task " + args.Data + ". Skip it ?",
                "Conflict", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (dr == DialogResult.Yes) {
                // user wants recording break, send break command
                EventManager.CreateEventManager().SendMessage(
                    new IPCMessage("Command.Recorder.Stop", args.Data, args.Sender));
            } else {
                // send continue (stealing) command
                EventManager.CreateEventManager().SendMessage(
                    new IPCMessage("Command.Recorder.Continue", args.Data, args.Sender));
            }
        }

        /// <summary>
        /// Watches C:\ for tasktimes.txt; Changed and Deleted share one handler because both only
        /// need a reload.
        /// </summary>
        private void InitializeTaskTimes() {
            tasktimesWatcher = new FileSystemWatcher("C:\\", "tasktimes.txt");
            tasktimesWatcher.Changed += new FileSystemEventHandler(tasktimesWatcher_Changed);
            tasktimesWatcher.Deleted += new FileSystemEventHandler(tasktimesWatcher_Changed);
            UpdateTaskTimes();
        }

        /// <summary>
        /// Reads the whole file into the tab. Any exception, including a missing file after a
        /// delete, replaces the text with a placeholder.
        /// </summary>
        private void UpdateTaskTimes () {
            try {
                StreamReader sr = new StreamReader("C:\\tasktimes.txt");
                if (sr != null) {
                    textBox1.Text = sr.ReadToEnd();
                    sr.Close();
                }
            } catch {
                textBox1.Text = "no task run times logged !";
            }
        }

        /// <summary>
        /// FileSystemWatcher raises its events off the form's thread, so the reload is queued onto
        /// it with BeginInvoke.
        /// </summary>
        private void tasktimesWatcher_Changed(object sender, FileSystemEventArgs e) {
            this.BeginInvoke(new MethodInvoker(UpdateTaskTimes));
        }

        /// <summary>
        /// Errors are swallowed. A successful delete raises Deleted, and the text then shows the
        /// placeholder when the tab is open.
        /// </summary>
        private void menuItemRemoveTasktimes_Click(object sender, EventArgs e) {
            try {
                File.Delete("C:\\tasktimes.txt");
            } catch {
            }
        }

        /// <summary>
        /// Same arrangement as InitializeTaskTimes, but for C:\recorder.txt and textBox2.
        /// </summary>
        private void InitializeRecorderLog() {
            recorderLogWatcher = new FileSystemWatcher("C:\\", "recorder.txt");
            recorderLogWatcher.Changed += new FileSystemEventHandler(recorderLogWatcher_Changed);
            recorderLogWatcher.Deleted += new FileSystemEventHandler(recorderLogWatcher_Changed);
            UpdateRecorderLog();
        }

        /// <summary>
        /// Any read failure, such as a missing file, shows the placeholder text instead.
        /// </summary>
        private void UpdateRecorderLog() {
            try {
                StreamReader sr = new StreamReader("C:\\recorder.txt");
                if (sr != null) {
                    textBox2.Text = sr.ReadToEnd();
                    sr.Close();
                }
            } catch {
                textBox2.Text = "no recorder activity logged !";
            }
        }

        /// <summary>
        /// Queued onto the form's thread, like tasktimesWatcher_Changed.
        /// </summary>
        private void recorderLogWatcher_Changed(object sender, FileSystemEventArgs e) {
            this.BeginInvoke(new MethodInvoker(UpdateRecorderLog));
        }

        /// <summary>
        /// Errors are swallowed; the Deleted event then triggers a reload that shows the
        /// placeholder.
        /// </summary>
        private void menuItemRemoveRecorderLog_Click(object sender, EventArgs e) {
            try {
                File.Delete("C:\\recorder.txt");
            } catch {
            }
        }

        /// <summary>
        /// Both watchers are disabled first, and only the watcher for the newly selected log tab is
        /// turned back on, so at most one log is watched at a time. The reload on selection picks
        /// up changes made while its watcher was off. On the Tasks and IPC tabs neither watcher
        /// runs.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e) {
            tasktimesWatcher.EnableRaisingEvents = false;
            recorderLogWatcher.EnableRaisingEvents = false;
            if (tabControl.SelectedTab == tabPage3) {
                UpdateTaskTimes();
                tasktimesWatcher.EnableRaisingEvents = true;
            }
            if (tabControl.SelectedTab == tabPage4) {
                UpdateRecorderLog();
                recorderLogWatcher.EnableRaisingEvents = true;
            }
        }
    }
}
